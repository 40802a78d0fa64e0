/*
 * Builds and drives the top-level game state machine from GameState components assigned in the
 * inspector. Awake registers one state per States value, each bound to the LTGame singleton, then
 * declares named transitions and subscribes SendSignal to LTGame's signal broadcast. Start runs
 * the machine, Update ticks it every frame, and OnDestroy unsubscribes. Transition names are
 * reused across modes, so the target that a name like "Play" reaches depends on the current state.
 */
using ZenriVik;
using ZenriVik.MainMenu;
using Engine.Systems.FSM;
using Engine.UI;
using UnityEngine;


public class GameLogic : MonoBehaviour
{
	/// <summary>
	/// Keys for the state machine. Awake pairs each value with the matching field below, so a new
	/// value needs a field, an AddState call and any transitions it takes part in.
	/// </summary>
	public enum States
	{
		RunGame,
		MainMenu,
		GameStart,
		LevelIntro,
		GamePlay,
		GameEnd,
		HuntModeIntro,
		HuntModePlay,
		HuntModeEnd,
		DemolishModeIntro,
		DemolishModePlay,
		DemolishModeEnd,
		CircuitModeIntro,
		CircuitModeCountdown,
		CircuitModePlay,
		CircuitModeEnd,
		ZeroGravityModeIntro,
		ZeroGravityModePlay,
		ZeroGravityModeEnd,
		FreeRoamIntro,
		FreeRoamPlay,
		TutorialPlay,
		EpilogueCarCrash,
		TutorialEnd,
		PointToPointIntro,
		PointToPointPlay,
		PointToPointEnd,
		None,
	}

	/// <summary>
	/// When set, OnGUI draws the current state's name in a 100x100 box at the screen's top-left
	/// corner.
	/// </summary>
	[SerializeField]
	private bool _debug;

	/// <summary>
	/// Each of these must be assigned in the inspector, because AddState writes to the state before
	/// registering it and a null field throws during Awake.
	/// </summary>
	public GameState StartState;
	public GameState MainMenuState;
	public GameState GameStartState;
	public GameState LevelIntroState;
	public GameState GamePlayState;
	public GameState GameEndState;
	public GameState HuntModeIntro;
	public GameState HuntModePlayState;
	public GameState HuntModeEndState;
	public GameState DemolishModeIntro;
	public GameState DemolishModePlayState;
	public GameState DemolishModeEndState;
	public GameState CircuitModeIntro;
	public GameState CircuitModePlay;
	public GameState CircuitModeEnd;
	public GameState ZeroGravityModeIntro;
	public GameState ZeroGravityModePlay;
	public GameState ZeroGravityModeEnd;
	public GameState FreeRoamIntroState;
	public GameState FreeRoamPlayState;
	public GameState CircuitModeCountdown;
	public GameState TutorialPlayState;
	public GameState TutorialEndState;
	public GameState EpilogueCarCrashState;
	public GameState PointToPointIntroState;
	public GameState PointToPointPlayState;
	public GameState PointToPointEndState;
	public GameState NoneState;

	/// <summary>
	/// Created with the component so Awake can register into it. The StateMachine property exposes
	/// this same instance.
	/// </summary>
	private readonly StateMachine<States, IState<States>> m_gameStates = new StateMachine<States, IState<States>>();

	/// <summary>
	/// Token from LTGame.ListenForSignals. OnDestroy hands it back to unsubscribe and then clears
	/// it, so null means either not yet subscribed or already unsubscribed.
	/// </summary>
	private object SignalListenDeletionHandler = null;
	public StateMachine<States, IState<States>> StateMachine { get { return m_gameStates; } }


	void OnGUI()
	{
		if (_debug)
		{
			GUI.TextField(new Rect(0, 0, 100, 100), m_gameStates.CurrentState.ToString());
		}
	}

	/// <summary>
	/// This is the callback registered with LTGame in Awake, so broadcast signals reach the current
	/// state through here.
	/// </summary>
	public void SendSignal(Engine.Messaging.ISignal signal)
	{
		this.StateMachine.SendSignal(signal);
	}

	void Awake()
	{
		AddState(States.RunGame, StartState);
		AddState(States.MainMenu, MainMenuState);
		AddState(States.GameStart, GameStartState);
		AddState(States.LevelIntro, LevelIntroState);
		AddState(States.GamePlay, GamePlayState);
		AddState(States.GameEnd, GameEndState);
		AddState(States.HuntModeIntro, HuntModeIntro);
		AddState(States.HuntModePlay, HuntModePlayState);
		AddState(States.HuntModeEnd, HuntModeEndState);
		AddState(States.DemolishModeIntro, DemolishModeIntro);
		AddState(States.DemolishModePlay, DemolishModePlayState);
		AddState(States.DemolishModeEnd, DemolishModeEndState);
		AddState(States.CircuitModeIntro, CircuitModeIntro);
		AddState(States.CircuitModeCountdown, CircuitModeCountdown);
		AddState(States.CircuitModePlay, CircuitModePlay);
		AddState(States.CircuitModeEnd, CircuitModeEnd);
		AddState(States.ZeroGravityModeIntro, ZeroGravityModeIntro);
		AddState(States.ZeroGravityModePlay, ZeroGravityModePlay);
		AddState(States.ZeroGravityModeEnd, ZeroGravityModeEnd);
		AddState(States.FreeRoamIntro, FreeRoamIntroState);
		AddState(States.FreeRoamPlay, FreeRoamPlayState);
		AddState(States.TutorialPlay, TutorialPlayState);
		AddState(States.EpilogueCarCrash, EpilogueCarCrashState);
		AddState(States.TutorialEnd, TutorialEndState);
		AddState(States.PointToPointIntro, PointToPointIntroState);
		AddState(States.PointToPointPlay, PointToPointPlayState);
		AddState(States.PointToPointEnd, PointToPointEndState);
		AddState(States.None, NoneState);

		// In free roam, "Play" flips between intro and play, so sending it during play returns to
		// the intro.
		AddTransition("Play", States.FreeRoamIntro, States.FreeRoamPlay);
		AddTransition("Play", States.FreeRoamPlay, States.FreeRoamIntro);

		// Each mode's End state offers "Intro" and "Play". BaseGameEndState fires "Intro" after
		// loading the next level and "Play" after reloading the current one.
		AddTransition("Intro", States.HuntModeEnd, States.HuntModeIntro);
		AddTransition("Play", States.HuntModeEnd, States.HuntModePlay);
		// "Play" sent during HuntModePlay leads back to HuntModeIntro instead of restarting play
		// directly.
		AddTransition("Play", States.HuntModePlay, States.HuntModeIntro);
		AddTransition("Play", States.HuntModeIntro, States.HuntModePlay);

		AddTransition("Intro", States.CircuitModeEnd, States.CircuitModeIntro);
		// In circuit mode every "Play" lands on the countdown, whether it comes from the end,
		// intro or play state.
		AddTransition("Play", States.CircuitModeEnd, States.CircuitModeCountdown);
		AddTransition("Play", States.CircuitModeIntro, States.CircuitModeCountdown);
		AddTransition("Play", States.CircuitModePlay, States.CircuitModeCountdown);
		AddTransition("End", States.CircuitModePlay, States.CircuitModeEnd);

		AddTransition("Intro", States.ZeroGravityModeEnd, States.ZeroGravityModeIntro);
		AddTransition("Play", States.ZeroGravityModeEnd, States.ZeroGravityModePlay);
		AddTransition("Play", States.ZeroGravityModeIntro, States.ZeroGravityModePlay);
		// This self-transition maps "Play" during play back onto the same play state. GamePlay,
		// TutorialPlay and PointToPointPlay do the same below.
		AddTransition("Play", States.ZeroGravityModePlay, States.ZeroGravityModePlay);
		AddTransition("End", States.ZeroGravityModePlay, States.ZeroGravityModeEnd);

		AddTransition("Intro", States.DemolishModeEnd, States.DemolishModeIntro);
		// Unlike the other modes, "Play" from DemolishModeEnd goes to the intro, the same target
		// as "Intro".
		AddTransition("Play", States.DemolishModeEnd, States.DemolishModeIntro);
		AddTransition("Play", States.DemolishModeIntro, States.DemolishModePlay);
		AddTransition("Play", States.DemolishModePlay, States.DemolishModeIntro);
		AddTransition("End", States.DemolishModePlay, States.DemolishModeEnd);

		// Story mode cycles LevelIntro, GamePlay and GameEnd. EpilogueCarCrash also continues into
		// GamePlay on "Play".
		AddTransition("Intro", States.GameEnd, States.LevelIntro);
		AddTransition("Play", States.GameEnd, States.GamePlay);
		AddTransition("Play", States.GamePlay, States.GamePlay);
		AddTransition("Play", States.LevelIntro, States.GamePlay);
		AddTransition("Play", States.EpilogueCarCrash, States.GamePlay);

		// The tutorial has no intro state, so after it ends "Play" goes straight back to
		// TutorialPlay.
		AddTransition("End", States.TutorialPlay, States.TutorialEnd);
		AddTransition("Play", States.TutorialEnd, States.TutorialPlay);
		AddTransition("Play", States.TutorialPlay, States.TutorialPlay);

		AddTransition("Intro", States.PointToPointEnd, States.PointToPointIntro);
		AddTransition("Play", States.PointToPointEnd, States.PointToPointPlay);
		AddTransition("Play", States.PointToPointIntro, States.PointToPointPlay);
		AddTransition("Play", States.PointToPointPlay, States.PointToPointPlay);
		AddTransition("End", States.PointToPointPlay, States.PointToPointEnd);


		// Subscribes only after the machine is fully built. The returned token is kept for
		// OnDestroy.
		LTGame.ListenForSignals(this.SendSignal, out this.SignalListenDeletionHandler);
	}

	protected void OnDestroy()
	{
		// A null token means Awake never subscribed or this has already run, so only a warning is
		// logged.
		if(this.SignalListenDeletionHandler != null)
		{
			LTGame.StopListeningForSignals(this.SignalListenDeletionHandler);
			this.SignalListenDeletionHandler = null;
		}
		else
		{
			Debug.LogWarning("GameLogic: OnDestroy is either being called multiple times or before awake (SignalListenDeletionHandler is null)");
		}
	}

	private void AddTransition(string name, States from, States to)
	{
		m_gameStates.AddTransition(name, from, to);
	}

	private void AddState(States id, GameState state)
	{
		// Each state gets the LTGame singleton as its Game, which the intro and end states use for
		// the current level, session and cursor. LTGame.Instance must therefore exist when this
		// Awake runs.
		state.Game = LTGame.Instance;
		m_gameStates.AddState(id, state);
	}

	void Start()
	{
		// Because this runs in Start rather than Awake, the Awake of every object in the scene,
		// including this registration, has finished before the machine starts.
		m_gameStates.Run();
	}

	void Update()
	{
		m_gameStates.Update();
	}

    /// <summary>
    /// Opens the pause menu through a broadcast: the Epilogue venue gets the Quit option and every
    /// other venue gets Goals. It needs LTGame.Instance.Session.Level to be set.
    /// </summary>
    public void ShowPauseMenuFromResume(string message)
    {
        var game = LTGame.Instance;
		var venue = game.Session.Level.LTVenue;

        if (venue == LTVenue.Epilogue)
        {
			LTGame.Broadcast(new ShowPauseMenu(PauseMenuOptions.Quit));
        }
        else
        {
            LTGame.Broadcast(new ShowPauseMenu(PauseMenuOptions.Goals));
        }
    }
}
