/*
 * Main-menu community screen state. It registers handlers for the signals that the menu's
 * clickable objects broadcast, and turns each one into a named camera transition whose completion
 * callback moves the state machine on. A single m_isTransitioning flag, reset on every entry, lets
 * only the first of those transition requests through, so repeated clicks during a camera move
 * cannot start a second transition.
 */
using Engine.Messaging;
using Engine.Systems.FSM;
using InControl;
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using ZenriVik.UI;
using UnityEngine;

public class CommunityScreenActivity : MainMenuUIState 
{
  [SerializeField]
  private Engine.CameraBase _communityCamera = null;

  /// <summary>
  /// Set by the first accepted transition request and cleared only in OnEnter. The leaderboard and
  /// option-selection handlers ignore it.
  /// </summary>
  private bool m_isTransitioning = false;

  protected override void OnInit() {
    base.OnInit();
    AddSignalHandler<ViewModeSelect>(OnModeSelectRequested);
    AddSignalHandler<ViewLevelSelect>(OnLevelSelectRequested);
    AddSignalHandler<ViewCreditsSignal>(OnCreditsScreenRequested);
    AddSignalHandler<SelectMenuOptionSignal>(OnMenuOptionSelected);
    AddSignalHandler<ViewLeaderboards>(OnLeaderboardsRequested);
  }

  private void OnLeaderboardsRequested(IStateSignal stateSignal) {
    Game.MainSettingsMenu.Show(OverlayMenuOptions.Leaderboard);
  }

  private void OnCreditsScreenRequested(IStateSignal stateSignal) {
    TransitionToCredits();
  }

  protected override void OnEnter() {
    base.OnEnter();
    m_isTransitioning = false;
    // Jumps to the view without animating, then gives UI focus to the button for the option stored
    // in MainMenuOptions.Selection, so keyboard or controller navigation resumes on that option.
    Menu.Camera.JumpTo(MainMenuCameraController.Views.Community);
    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(Menu.MainMenuOptions.Button(Menu.MainMenuOptions.Selection).gameObject);
	}

  private void OnModeSelectRequested(IStateSignal stateSignal) {
    if (!m_isTransitioning) {
      // Mode selection goes through the community-mode-select camera path; its callback enters the
      // ModeSelect state.
      Menu.Camera.AttemptTransition("community-mode-select", OnTransitionedToLevelSelect);
      m_isTransitioning = true;
    }
  }

  private void OnLevelSelectRequested(IStateSignal stateSignal) {
    if (!m_isTransitioning) {
      Menu.Camera.AttemptTransition("level-select", OnTransitionedToStoryMode);
      m_isTransitioning = true;
    }
  }

  private void OnMenuOptionSelected(IStateSignal stateSignal) {
    var optionHandler = (SelectMenuOptionSignal)stateSignal;
    // Records the option carried by the signal, so OnEnter can refocus it on the next entry.
    Menu.MainMenuOptions.Selection = optionHandler.Option.Option;
  }

  private void TransitionToCredits() {
    if (!m_isTransitioning) {
      // Calls Shuffle on the credits before the camera starts moving toward them.
      Menu.Credits.Shuffle();
      Menu.Camera.AttemptTransition("credits", OnTransitionedToCredits);
      m_isTransitioning = true;
    } 
  }

  private void OnTransitionedToCredits() {
    GotoState(MainMenuStates.Credits);
  }

  private void OnTransitionedToLevelSelect() {
		GotoState(MainMenuStates.ModeSelect);
	}

	private void OnTransitionedToStoryMode() {
		GotoState(MainMenuStates.LevelSelect);
	}
}
