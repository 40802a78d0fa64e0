/*
 * Owns the main-menu state machine. Awake gives each state object the game instance and menu data,
 * registers it under its MainMenuStates id, and then subscribes to game-wide signals. Start runs
 * the machine, Update ticks it once per frame, and every received signal is passed to the machine,
 * which delivers it to the states. OnDestroy unsubscribes with the handle that Awake stored.
 */
using System;
using Engine.Messaging;
using Engine.Systems.FSM;
using ZenriVik;
using ZenriVik.UI;
using UnityEngine;

public class MainMenuNavigation : MonoBehaviour
{
	private readonly StateMachine<MainMenuStates, IState<MainMenuStates>> m_gameStates = new StateMachine<MainMenuStates, IState<MainMenuStates>>();

  public MainMenuData Data = null;

	[SerializeField]
	private bool _debug = false;

  public MainMenuUIState LoadingState;
  public MainMenuUIState CompanyLogoState;
  public MainMenuUIState LogoState;
  public MainMenuUIState CommunityState;
  public MainMenuUIState LevelSelectState;
  public MainMenuUIState CreditsState;
  public MainMenuUIState ModeSelectState;
  public MainMenuUIState BreadSelectState;
  public MainMenuUIState LevelInspectState;

  /// <summary>
  /// Handle returned by ListenForSignals; it is null before Awake and after OnDestroy.
  /// </summary>
  private System.Object SignalListenDeletionHandler;

	public StateMachine<MainMenuStates, IState<MainMenuStates>> StateMachine {
		get { return m_gameStates; }
	}

	private void Awake() {
		AddState(MainMenuStates.CompanyLogo, CompanyLogoState);
		AddState(MainMenuStates.Title, LogoState);
		AddState(MainMenuStates.Community, CommunityState);
		AddState(MainMenuStates.LevelSelect, LevelSelectState);
		AddState(MainMenuStates.Credits, CreditsState);
		AddState(MainMenuStates.ModeSelect, ModeSelectState);
		AddState(MainMenuStates.BreadSelect, BreadSelectState);
    AddState(MainMenuStates.LevelInspect, LevelInspectState);
		// Subscription comes after the AddState calls, so no signal is forwarded before the states
		// are registered.
		LTGame.ListenForSignals(ForwardSignal,out SignalListenDeletionHandler);
	}

  protected void OnDestroy()
  {
      if (SignalListenDeletionHandler != null)
      {
          LTGame.StopListeningForSignals(SignalListenDeletionHandler);
          SignalListenDeletionHandler = null;
      }
      else
      {
          // A null handle here means Awake never subscribed or the handle was already released, so
          // there is nothing to stop.
          Debug.LogWarning("MainMenuNavigation: OnDestroy is either being called multiple times or before awake (SignalListenDeletionHandler is null)");
      }
  }

  private void AddState(MainMenuStates id, MainMenuUIState state) {
		// States read Game and Menu during their callbacks, so both are set before the state is
		// handed to the machine.
		state.Game = LTGame.Instance;
		state.Menu = Data;
		m_gameStates.AddState(id, state);
	}

	public void Goto(MainMenuStates state) {
		m_gameStates.Goto(state);
	}

	private void Start() {
		// Run is deferred to Start, so for scene objects it follows every Awake, including those
		// of the state objects.
		m_gameStates.Run();
	}

	private void Update() {
		m_gameStates.Update();
	}

  public void ForwardSignal(ISignal signal) {
  	m_gameStates.SendSignal(signal);
  }

	private void OnGUI() {
		if (_debug) {
			// Debug overlay that shows the current state id in the top-left corner.
			GUI.TextField(new Rect(0, 0, 100, 100), m_gameStates.CurrentState.ToString());
		}
	}
}
