/*
 * Runs the tutorial level through its steps in response to tutorial signals. OnEnter finds the
 * scene's TutorialUIController and out-of-bounds trigger. The step-complete, step-repeat and
 * continue handlers then hide controls, advance TutorialStep and show the matching panel. A win
 * can come from a TutorialLevelComplete signal, from the bread reaching a plate with enough
 * coverage, or from OnExecute once coverage is reached. Each win path goes through OnGameWon,
 * which calls EndGame and then moves to TutorialEnd. Losing edibility has no effect here.
 */
using System;
using System.Collections.Generic;
using Engine.Messaging;
using Engine.Systems.FSM;
using Gameboard;
using ZenriVik;
using ZenriVik.UI;
using ZenriVik.Cameras;
using UnityEngine;

public class TutorialPlayState : BasePlayState
{
	#region Inspector
	[SerializeField]
	private TutorialEndLevelController _endLevelController;
	#endregion

	/// <summary>
	/// Tracks the current step. OnEnter resets it to Movement, and each step completion advances it
	/// to the panel's NextTutorialStep.
	/// </summary>
	public TutorialSteps TutorialStep = TutorialSteps.Movement;
	private TutorialUIController _tutorialImagesController;
	private TutorialOutOfBoundsTrigger _outOfBoundsTrigger;

	protected override void OnInit()
	{
		base.OnInit();
		AddSignalHandler<BreadBecameInedibleSignal>( OnBreadEdibilityDepleted );
		AddSignalHandler<PresentedOnPlateSignal>(OnBreadPresentedOnPlate);
		AddSignalHandler<TutorialLevelComplete>(OnTutorialLevelWon);
		AddSignalHandler<TutorialStepComplete>(OnTutorialStepComplete);
		AddSignalHandler<TutorialStepRepeat>(OnTutorialStepRepeat);
		AddSignalHandler<TutorialContinueToNextStep>(OnTutorialContinue);
		AddSignalHandler<TutorialOutOfBoundsSignal>(OnTutorialOutOfBounds);
	}

	protected override void OnHideSettingsRequested(IStateSignal obj)
	{
		base.OnHideSettingsRequested(obj);

		// The tutorial images resume only if play is still running, so closing settings after the
		// level has ended does not restart them.
		if (GameManager.Instance.inGame)
		{
			_tutorialImagesController.OnUnpaused();
		}

		Game.HUDView.StatsBar.PauseButton.gameObject.SetActive(true);
	}

	protected override void OnShowSettingsRequested(IStateSignal obj)
	{
		base.OnShowSettingsRequested(obj);
		_tutorialImagesController.OnPaused();
		Game.HUDView.StatsBar.PauseButton.gameObject.SetActive(false);
	}

	protected void OnTutorialOutOfBounds(IStateSignal obj)
	{
		// Signals of any other type are ignored.
		var signal = obj as TutorialOutOfBoundsSignal;
		if (signal == null) return;

		signal.Trigger.Respawn();
	}

	/// <summary>
	/// Defaults to a 90 degree field of view. It does nothing when no bread exists.
	/// </summary>
	public void ZeroCameraAngle(float angle = 90f)
	{
		var breadControl = LTGame.Instance.Bread;
		
		if ( breadControl )
		{
			var camera = breadControl.Camera.PlayCamera as TrackingCamera;
			camera.SetPOV(angle);
		}
	}
	

	#region State Logic
	protected override void OnEnter()
	{
		base.OnEnter();

		Game.MainCamera.GetComponent<CameraEffectController>().DepthOfFieldOn = true;
		Game.HUDView.StatsBar.Hide(true);
		Game.HUDView.StatsBar.PauseAnimator.Reveal(true);
		TutorialStep = TutorialSteps.Movement;

		// The touch control scheme stays hidden for the whole tutorial; the step handlers disable
		// it again each time.
		var currentScheme = UnityEngine.Object.FindObjectOfType<ControlSchemeSelection>();
		var balanceControlScheme = currentScheme.TouchControlScheme;

		balanceControlScheme.gameObject.SetActive(false);
		// Both controllers are found here and cached. ZeroCameraAngle reads the current panel from
		// the images controller, so the lookup must come first.
		_tutorialImagesController = UnityEngine.Object.FindObjectOfType<TutorialUIController>();
		_outOfBoundsTrigger = UnityEngine.Object.FindObjectOfType<TutorialOutOfBoundsTrigger>();

		ZeroCameraAngle(_tutorialImagesController.CurrentPanelInstruction.StartingCameraPOV);
		_outOfBoundsTrigger.Respawn();

		// Tutorial completion is recorded as soon as play starts, not when the level is won.
		LTProgress.OnTutorialCompleted();
	}

	/// <summary>
	/// The tutorial will only have a looping song if the epilogue hasn't
	/// been seen yet!
	/// </summary>
	protected override void PlayMusic()
	{
		var level = Game.Levels.Current;
		// Music is also skipped when there is no current level or it has no playlist.
		if (level != null && level.MusicPlaylist != null && !LTProgress.HasEpilogueBeenCompleted)
		{
			level.MusicPlaylist.Play();
		}
	}

	protected override void OnExit()
	{
		LTGame.Instance.GoalsPanel.gameObject.SetActive(true);
		base.OnExit();
		Game.HUDView.StatsBar.PauseAnimator.Conceal(true);
		Game.MainCamera.GetComponent<CameraEffectController>().DepthOfFieldOn = false;
	}

	protected override void OnRestartLevelRequested(IStateSignal stateSignal)
	{
		// The exit position is logged before the base class restarts the level.
		LTGame.Events.Raise(GameEvents.LevelLeaveTutorial, getDeathPositionDict());

		base.OnRestartLevelRequested(stateSignal);
	}

	protected override void OnReturnToMenuRequested(IStateSignal stateSignal)
	{
		LTGame.Events.Raise(GameEvents.LevelLeaveTutorial, getDeathPositionDict());

		base.OnReturnToMenuRequested(stateSignal);
	}

	protected override void OnMainMenuLevelLoaded()
	{
		// Story mode is selected so that the level select screen the menu opens to shows story
		// levels.
		MainMenuState.SelectedMode = LTGameMode.Story;
		LTGame.MainMenuLogic.StateMachine.Goto(MainMenuStates.LevelSelect, false);
		GotoState(GameLogic.States.MainMenu);
	}

	private void OnBreadPresentedOnPlate(IStateSignal stateSignal)
	{
		// Presenting the bread after the game has ended is ignored. Presenting it without enough
		// toast coverage calls an empty handler, so play simply continues.
		if (GameManager.Instance.inGame)
		{
			if (LTGame.Instance.HasMinimumCoverageToEndLevel)
			{
				OnGameWon();
			}
			else
			{
				OnTriedToFinishButNotToasted();
			}
		}
	}

	private void OnTutorialLevelWon(IStateSignal stateSignal)
	{
		// The analytics event is sent even if the game already ended; only the win itself needs
		// inGame.
		SendStepCompleteAnalyticsEvent();
		_tutorialImagesController.ObjectivePanel.SetActive(false);

		if (GameManager.Instance.inGame)
		{
			OnGameWon();
		}
	}

	private void SendStepCompleteAnalyticsEvent()
	{
		// The event name comes from the enum name, for example "tutorial-step-complete-Movement".
		var analyticsStepEventName = "tutorial-step-complete-" + TutorialStep.ToString();
		Debug.Log(analyticsStepEventName);

		Bossalytics.SendEvent(analyticsStepEventName);
	}

	private void OnTutorialStepComplete(IStateSignal stateSignal)
	{
		// The analytics event is sent before TutorialStep advances, so it names the step that was
		// just finished.
		_endLevelController.ShowWinScreen(showRestartButton: false, tutorialStep: TutorialStep);
		SendStepCompleteAnalyticsEvent();

		TutorialStep = _tutorialImagesController.CurrentPanelInstruction.NextTutorialStep;

		var currentScheme = UnityEngine.Object.FindObjectOfType<ControlSchemeSelection>();
		var balanceControlScheme = currentScheme.TouchControlScheme;
		balanceControlScheme.gameObject.SetActive(false);

		_tutorialImagesController._infoButton.gameObject.SetActive(false);

		_tutorialImagesController.ObjectivePanel.SetActive(false);
	}


	/// <summary>
	/// Hides the same controls as a step completion but leaves TutorialStep unchanged, so the same
	/// step runs again.
	/// </summary>
	private void OnTutorialStepRepeat(IStateSignal stateSignal)
	{
		var currentScheme = UnityEngine.Object.FindObjectOfType<ControlSchemeSelection>();
		var balanceControlScheme = currentScheme.TouchControlScheme;
		balanceControlScheme.gameObject.SetActive(false);

		_tutorialImagesController._infoButton.gameObject.SetActive(false);

		_tutorialImagesController.ObjectivePanel.SetActive(false);
	}

	private void OnTutorialContinue(IStateSignal stateSignal)
	{
		// Movement has no case, so continuing in that step shows no panel.
		switch (TutorialStep)
		{
			case TutorialSteps.PreciseMovement:
				_tutorialImagesController.ShowPreciseMovement();
				break;
			case TutorialSteps.Climbing:
				_tutorialImagesController.ShowClimbing();
				break;
			case TutorialSteps.Nudging:
				_tutorialImagesController.ShowNudging();
				break;
			case TutorialSteps.Jumping:
				_tutorialImagesController.ShowJumping();
				break;
		}
	}

	#region Game Won/Lost
	/// <summary>
	/// EndGame clears inGame before the state change, so a second win trigger in the same frame is
	/// ignored by the inGame checks.
	/// </summary>
	private void OnGameWon()
	{
		EndGame();

		var data = getDeathPositionDict();

		LTGame.Events.Raise(GameEvents.LevelWon, data);

		GotoState(GameLogic.States.TutorialEnd);
	}

	private Dictionary<string, object> getDeathPositionDict()
	{
		var pos = GetDeathPositionFormatted();

		var data = new Dictionary<string, object>
		{
			{"pos", pos},
		};
		return data;
	}

	/// <summary>
	/// Marks the game over, uploads the timer in milliseconds unless the invincibility cheat is on,
	/// and shows the win screen with a restart button.
	/// </summary>
	public void EndGame()
	{
		GameManager.Instance.inGame = false;
		var game = LTGame.Instance;
		var bread = game.Bread;
		var time = GameManager.Instance.gameTimer;

		if(!bread.InvincibilityCheat)
		{
			UploadScore((int)(time * 1000f));
		}

		Game.HUDView.ToastMeter.Hide();

		_endLevelController.ShowWinScreen(showRestartButton: true, tutorialStep: TutorialStep);

		LTGame.Instance.Session.Level.End();
		GameManager.Instance.ShowControlOverlays = false;
		_tutorialImagesController._infoButton.gameObject.SetActive(false);
	}

	public void OnTriedToFinishButNotToasted() { }

	#endregion

	/// <summary>
	/// Left empty, so running out of edibility does not end the tutorial.
	/// </summary>
	protected virtual void OnBreadEdibilityDepleted(IStateSignal stateSignal)
	{
	}

	private void RevealToastPrompt()
	{
		_endLevelController.RevealToastPrompt();
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		var inGame = GameManager.Instance.inGame;

		// Reaching minimum coverage ends the tutorial without needing a plate. This fires only
		// once, because OnGameWon clears inGame.
		if (inGame && LTGame.Instance.HasMinimumCoverageToEndLevel)
		{
			RevealToastPrompt();
			OnGameWon();
		}
	}

	#endregion
}
