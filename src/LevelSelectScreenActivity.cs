/*
 * Level-select state built around the calendar. Hovering a day sets the selected day, and clicking
 * a game-mode tab switches mode and moves the day selection to an unlocked level. Clicking a day
 * either starts that level or, in free roam, goes on to bread selection. Exits to mode select,
 * community or bread select each run through a camera transition, and m_isTransitioning lets only
 * one start per visit. MainMenuState.SelectedMode carries the chosen mode between this state and
 * the mode-select and bread-select states.
 */
using ZenriVik;
using System.Collections.Generic;
using Engine.Systems.FSM;
using ZenriVik.MainMenu.Signals;
using ZenriVik.UI;
using UnityEngine;

public class LevelSelectScreenActivity : MainMenuUIState
{
  /// <summary>
  /// Holds the result of AttemptTransition, so a refused camera transition leaves it false and a
  /// later request may try again; OnEnter clears it.
  /// </summary>
  bool m_isTransitioning = false;
  UserInputInterface _input;

  protected override void OnInit() {
    base.OnInit();
    gameObject.EnsureComponent(ref _input);
    AddSignalHandler<ViewCommunity>(OnCommunityRequested);
    AddSignalHandler<CalendarDayMouseOverSignal>(OnCalendarDaySelected);
    AddSignalHandler<CalendarDayClickedSignal>(OnStartLevelByDayRequested);
    AddSignalHandler<GameModeClickedSignal>(OnCalendarGameModeSelected);
    AddSignalHandler<ViewModeSelect>(OnViewGameModeSelectScreen);
    AddSignalHandler<ChooseBreadRequested>(OnRequestedBreadSelect);
  }

  void OnRequestedBreadSelect(IStateSignal obj) {
    // Bread selection only applies to free roam; the request is ignored in every other mode.
    if (MainMenuState.SelectedMode == LTGameMode.FreeRoam) {
      TransitionToBreadSelect();
    }
  }

  void OnStartLevelByDayRequested(IStateSignal obj) {
    if (m_isTransitioning) {
      return;
    }

    var request = (CalendarDayClickedSignal)obj;

    // Fetch the game mode and set it
    var mode = Menu.CalendarController.SelectedGameMode;
    MainMenuState.SelectedMode = mode;

    // Use the game mode to fetch the venue and set it
    var levelList = new List<ZenriVik.LevelAsset>(LTGame.Instance.GameModes[mode].Levels);
    // The day enum value is used as an index into the mode's level list. A value beyond the list
    // throws, and MainMenuUIState.OnSignal catches and logs the exception.
    var selectedVenue = levelList[(int)request.Day].Venue;
    MainMenuState.SelectedVenue = selectedVenue;

    // If if the mode is free roam, we need to select the player's bread, all others we can go straight to gameplay
    if (mode == LTGameMode.FreeRoam) {
      TransitionToBreadSelect();
    }
    else {
      // All modes other than free roam start straight away with the chosen venue and mode; no
      // state change happens here.
      LTGame.Broadcast(new StartLevelSignal(selectedVenue, mode));
    }
  }

  protected override void OnEnter() {
    m_isTransitioning = false;
    base.OnEnter();
    // Locks each bread whose unlock mode the player has not yet unlocked; this loop only ever sets
    // Lock to true.
    Menu.Breads.SelectableBreads.ForEach((SelectableBreadType selectableBread) => {
      if (!LTProgress.HasUnlockedMode(selectableBread.UnlockMode)) {
        selectableBread.Lock = true;
      }
    });
    Menu.CalendarController.RevealTabs();
    Menu.CalendarController.SelectedGameMode = MainMenuState.SelectedMode;
    // When the camera is already moving toward this view, the jump is skipped so the running
    // animation is not cut short.
    if (!Menu.Camera.IsTransitioningTo(MainMenuCameraController.Views.LevelSelect)) {
      Menu.Camera.JumpTo(MainMenuCameraController.Views.LevelSelect);
    }
    Menu.CalendarController.OpenCalendarCover();
    // Starts with no day chosen until the pointer hovers over one.
    Menu.CalendarController.SelectedDay = CalendarWeekdays.Undefined;
	}

	protected override void OnExit() {
		base.OnExit();
	}

  protected override void OnExecute() {
    base.OnExecute();
    var context = _input.Context<MainMenuInputContext>();
    if (context.IsPerforming(MainMenuInputContext.Gestures.Back)) {
      // Back reuses the mode-select handler, which does not use its signal argument.
      OnViewGameModeSelectScreen(null);
    }
  }

  void TransitionToBreadSelect() {
    // Refused while the camera is moving or after a transition has already been accepted.
    if (!Menu.Camera.IsTransitioning && !m_isTransitioning) {
      Menu.CalendarController.CursorCurrentArea = CalendarController.UIArea.BreadTypes;
      // Resets the bread camera to the Wholemeal view before the transition begins.
      Menu.BreadSelectCameras.JumpTo("Wholemeal");
      m_isTransitioning = Menu.Camera.AttemptTransition("level-select-bread-select", OnTransitionedToBreadSelect);
    }
  }

  void OnViewGameModeSelectScreen(IStateSignal stateSignal) {
    if (m_isTransitioning) {
      return;
    }

    if (!Menu.Camera.IsTransitioning && !m_isTransitioning) {
      // The tabs and the cover close only if the camera accepted the transition.
      m_isTransitioning = Menu.Camera.AttemptTransition("level-select-mode-select", OnTransitionedToGameMode);
      if (m_isTransitioning) {
        Menu.CalendarController.HideTabs();
        Menu.CalendarController.CloseCalendarCover();
      }
    }
  }

  private void OnCalendarDaySelected(IStateSignal stateSignal) {
    var calendarDayMouseOverSignal = (CalendarDayMouseOverSignal)stateSignal;
    Menu.CalendarController.SelectedDay = calendarDayMouseOverSignal.Day;
	}

  private void OnCalendarGameModeSelected(IStateSignal stateSignal) {
    var day = Menu.CalendarController.SelectedDay;

    var signal = (GameModeClickedSignal)stateSignal;
    Menu.CalendarController.SelectedGameMode = signal.Mode;
    MainMenuState.SelectedMode = signal.Mode;
    // The current day may have no venue in the new mode, and that counts as locked.
    var venue = LTProgress.GetLTVenueFromDay(day, signal.Mode);
    var unlocked = venue.HasValue && LTProgress.IsLevelUnlocked(venue.Value, signal.Mode);
    var lastVenue = LTProgress.GetLastUnlockedVenue(signal.Mode);
    var lastUnlockedVenue = (lastVenue == null) ? LTVenue.Kitchen : lastVenue.Value;

    // Example: if the hovered day's venue is locked in the new mode but some venue is unlocked,
    // the selection moves to the day of the last unlocked venue. If no venue is unlocked, this
    // handler leaves the selected day as it was.
    if (unlocked) {
      Menu.CalendarController.SelectedDay = day;
    }
    else if (lastVenue != null) {
      var lastDay = LTProgress.GetDayFromVenue(lastUnlockedVenue, signal.Mode);
      Menu.CalendarController.SelectedDay = lastDay;
    }
  }

  void OnCommunityRequested(IStateSignal stateSignal) {
		if (!Menu.Camera.IsTransitioning && !m_isTransitioning) {
      // Same pattern as the mode-select exit: the flag takes AttemptTransition's result, and the
      // calendar closes only when the transition is accepted.
      m_isTransitioning = Menu.Camera.AttemptTransition("community", OnTransitionedToCommunity);
      if (m_isTransitioning) {
        Menu.CalendarController.HideTabs();
        Menu.CalendarController.CloseCalendarCover();
      }
		}
	}

	private void OnTransitionedToBreadSelect() {
    GotoState(MainMenuStates.BreadSelect);
	}

	private void OnTransitionedToGameMode() {
    GotoState(MainMenuStates.ModeSelect);
	}

	private void OnTransitionedToCommunity() {
		GotoState(MainMenuStates.Community);
	}
}
