/*
 * Mode-select state on the calendar cover. Highlighting an unlocked game mode makes it the
 * selected mode and moves the navigation focus to its cover UI. Clicking a mode opens the calendar
 * and moves the camera to level select, while ViewCommunity or Back returns to the community
 * screen. ModeSelectNavigation is enabled only while this state is active, and m_isTransitioning,
 * once a transition is accepted, blocks further input until the next OnEnter.
 */
using Engine.Systems.FSM;
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using ZenriVik.UI;
using UnityEngine;

public class ModeSelectScreenActivity : MainMenuUIState
{
  bool m_isTransitioning = false;
  UserInputInterface _input;

  [SerializeField]
  ModeSelectNavigation _navigation;

	protected override void OnInit() {
    base.OnInit();
    gameObject.EnsureComponent(ref _input);
    // Navigation stays off until OnEnter, so it does not react while another state is showing.
    _navigation.enabled = false;
    AddSignalHandler<ViewCommunity>(OnCommunityRequested);
    AddSignalHandler<GameModeClickedSignal>(OnCalendarGameModeSelected);
    AddSignalHandler<GameModeSelectedSignal>(OnCalendarGameModeHighlighted);
	}

  void OnCalendarGameModeHighlighted(IStateSignal stateSignal) {
    if (m_isTransitioning) return;

    var gameModeSignal = (GameModeSelectedSignal)stateSignal;
    // Locked modes are ignored, so the highlight cannot land on them.
    if(LTProgress.HasUnlockedMode(gameModeSignal.Mode)) {
      MainMenuState.SelectedMode = gameModeSignal.Mode;

      Menu.CalendarController.SetCalendarCoverActiveMode(gameModeSignal.Mode);
      _navigation.SelectedElement = Menu.CalendarController.CalendarCoverActiveUI;
    }
  }

  void OnCalendarGameModeSelected(IStateSignal stateSignal) {
    if (m_isTransitioning) return;

    var signal = (GameModeClickedSignal)stateSignal;

    // Whatever mode was clicked, the selected tab and mode become Story here.
    Menu.CalendarController.SelectedGameMode = LTGameMode.Story;
    LTProgress.OnGameModeTabSelected(LTGameMode.Story, true);
    MainMenuState.SelectedMode = LTGameMode.Story;

    // A Tutorial click does not open the calendar or move the camera; only the cover's active mode
    // is cleared.
    if (signal.Mode != LTGameMode.Tutorial) {
      Menu.CalendarController.OpenCalendarCover();
      // The flag takes AttemptTransition's result, so a refused transition leaves the screen
      // responsive.
      m_isTransitioning = Menu.Camera.AttemptTransition("mode-select-level-select", OnTransitionedToLevelSelect);
    }
    Menu.CalendarController.SetCalendarCoverActiveMode(LTGameMode.Undefined);
  }

  protected override void OnExecute() {
    base.OnExecute();
    var context = _input.Context<MainMenuInputContext>();
    if (context.IsPerforming(MainMenuInputContext.Gestures.Back)) {
      OnCommunityRequested(null);
    }
  }

  void OnCommunityRequested(IStateSignal stateSignal) {
    if (!Menu.Camera.IsTransitioning && !m_isTransitioning) {
      Menu.CalendarController.SetCalendarCoverActiveMode(LTGameMode.Undefined);
      m_isTransitioning = Menu.Camera.AttemptTransition("mode-select-community", OnTransitionedToCommunity);
    }
  }

  private void OnTransitionedToLevelSelect() {
    GotoState(MainMenuStates.LevelSelect);
  }

	private void OnTransitionedToCommunity () {
    GotoState(MainMenuStates.Community);
	}

  protected override void OnEnter() {
    base.OnEnter();
    _navigation.enabled = true;
    if (!Menu.Camera.IsTransitioningTo(MainMenuCameraController.Views.ModeSelect)) {
      Menu.Camera.JumpTo(MainMenuCameraController.Views.ModeSelect);
    }

    // Before progress is loaded, the highlight defaults to Tutorial.
    if (!LTProgress.IsLoaded) {
      MainMenuState.SelectedMode = LTGameMode.Tutorial;
    }
    m_isTransitioning = false;
    Menu.CalendarController.HideTabs();
    Menu.CalendarController.CloseCalendarCover();
    // The cover shows the mode held in MainMenuState, such as one chosen on an earlier visit, and
    // navigation focus starts on its UI.
    Menu.CalendarController.SetCalendarCoverActiveMode(MainMenuState.SelectedMode);
    _navigation.SelectedElement = Menu.CalendarController.CalendarCoverActiveUI;
  }

  protected override void OnExit() {
    base.OnExit();
    _navigation.enabled = false;
    // Clears the highlighted cover mode so it does not show in the next state.
    Menu.CalendarController.SetCalendarCoverActiveMode(LTGameMode.Undefined);
  }
}
