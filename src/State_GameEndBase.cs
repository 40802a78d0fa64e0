/*
 * Defines end-of-level signals and a base end state. On entry it fades sound effects, shows the
 * cursor and slows time to a tenth. Each signal handler first restores normal time, then restarts
 * the level, loads the next venue, or returns to the menu. After a load, the state fires a named
 * transition or jumps to the main menu.
 */
using UnityEngine;
using ZenriVik;
using ZenriVik.Services;
using Engine.Messaging;
using Engine.Systems.FSM;

public class LoseGameSignal : IStateSignal { }

/// <summary>
/// Signal to play the review app, passing in the grade the player got
/// </summary>
public class RateAppSignal : IStateSignal
{
    public EGrades Grade;

    public RateAppSignal(EGrades grade)
    {
        this.Grade = grade;
    }
}
public class RestartLevelSignal : IStateSignal { }
public class NextLevelSignal : IStateSignal { }
public class ReturnToMenuSignal : IStateSignal { }

public abstract class BaseGameEndState : ZenriVik.GameState
{
	protected BaseGameEndState() { }

	/// <summary>
	/// Sets fixedDeltaTime back to 0.02 instead of undoing the multiply in OnEnter, so any other
	/// fixed step value is overwritten.
	/// </summary>
	void ResetTimeScales()
	{
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.02f;
	}

	protected override void OnInit()
	{
		base.OnInit();
		AddSignalHandler<RestartLevelSignal>(OnRestartLevelRequested);
		AddSignalHandler<NextLevelSignal>(OnNextLevelRequested);
		AddSignalHandler<ReturnToMenuSignal>(OnReturnToMenuRequested);
	}

	void OnReturnToMenuRequested(ISignal stateSignal)
	{
		this.ResetTimeScales();
		GameManager.Instance.AbandonLevel();
		GameServices.Get<ILevelTransition>().TransitionToMenu(1f, 2f, OnMainMenuLevelLoaded);
	}

	protected override void OnEnter()
	{
		base.OnEnter();
	
		GameServices.Get<IAudioService>().LerpSfxVolume(0, 0.5f);
        this.Game.Cursor.Visible = true;
    
		// Scales the physics step with the time scale, for example 0.02 × 0.1 = 0.002, so physics
		// stays smooth in slow motion.
		Time.timeScale = 0.1f;
		Time.fixedDeltaTime *= Time.timeScale;
	}

	protected override void OnExit()
	{
		base.OnExit();
		this.Game.Cursor.Visible = true;
		LTGame.Instance.MasterCamera.UnityCamera.enabled = true;
	}

	void OnNextLevelRequested(ISignal stateSignal)
	{
		this.ResetTimeScales();

		// If there is no next venue the handler just returns, after time has already been reset,
		// and the state stays where it is.
		var next = LTProgress.GetNextVenue(this.Game.Session.Level.LTVenue);
		if (next == null)
            return;

		// The next level keeps the current session's game mode.
		var nextGameMode = LTGame.Instance.Session.Level.GameMode;
		
		GameServices.Get<ILevelTransition>().TransitionTo(
			next.Value,
			nextGameMode,
			0.5f,
			2f,
			OnNextLevelLoaded);
	}

	void OnRestartLevelRequested(ISignal stateSignal)
	{
		ResetTimeScales();

		GameManager.Instance.AbandonLevel();

		GameManager.Instance.RestartLevel(OnLevelReloaded);
	}

	void OnLevelReloaded()
	{
        this.Game.CurrentLevel.ResumeControl();

        // "Play" from an End state leads into play for most modes but into the intro for demolish
        // mode, as declared in GameLogic.
        AttemptTransition("Play");
	}

	void OnNextLevelLoaded()
	{
        this.Game.CurrentLevel.AquireControl();

        AttemptTransition("Intro");
	}

	protected virtual void OnMainMenuLevelLoaded()
	{
		// Selects the main menu's Community screen before this machine switches to MainMenu.
		LTGame.MainMenuLogic.StateMachine.Goto(ZenriVik.UI.MainMenuStates.Community, false);
		this.GotoState(GameLogic.States.MainMenu);
	}
}
