/*
 * Shared behaviour for in-level play states. It wires state-machine signals for starting,
 * restarting and leaving a level and for the pause menu, and keeps cursor visibility in step with
 * the control scheme and whether the game is playable. OnEnter starts the loaded level and its
 * music and subscribes to scheme changes; OnExit removes that subscription, closes the pause menu,
 * hides HUD pieces and saves progress. Level loads go through ILevelTransition or GameManager with
 * callbacks that subclasses override to pick the next state. Static helpers find venues unlocked
 * by a result and upload scores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets;
using Assets.Scripts.Core;
using Engine.Systems.FSM;
using Engine.Util;
using static GameLogic;
using ZenriVik;
using ZenriVik.MainMenu;
using ZenriVik.Server.Leaderboard;
using ZenriVik.Services;
using ZenriVik.UI;
using InControl;
using UnityEngine;

public abstract class BasePlayState : GameState
{
	private UserInputInterface _input;

	protected BasePlayState()
	{
	}

	protected override void OnInit()
	{
		base.OnInit();
		// EnsureComponent takes the field by ref and writes the component on this state's game
		// object into _input.
		GameExtensions.EnsureComponent<UserInputInterface>(gameObject, ref _input);
		// Each handler runs when a signal of that type reaches this state; subclasses register
		// more after calling base.OnInit.
		AddSignalHandler<StartLevelSignal>(OnStartLevelRequested);
		AddSignalHandler<RestartLevelSignal>(OnRestartLevelRequested);
		AddSignalHandler<ReturnToMenuSignal>(OnReturnToMenuRequested);
		AddSignalHandler<ShowPauseMenu>(OnShowSettingsRequested);
		AddSignalHandler<HideSettingsMenu>(OnHideSettingsRequested);
		AddSignalHandler<ToggleSettingsMenu>(OnToggleSettingsRequested);
	}

	/// <summary>
	/// Reverses OnShowSettingsRequested: it unpauses with UpdateCursor passed as a callback, hides
	/// the pause menu and re-enables the snapshot button. The argument is never read, so
	/// OnToggleOptionsMenu and OnExit pass null.
	/// </summary>
	protected virtual void OnHideSettingsRequested(IStateSignal obj)
	{
		GameManager.Instance.UnpauseGame(UpdateCursor);
		LTGame.Instance.InGamePauseMenu.Hide();
		// Guards scenes that have no SnapshotService or no polaroid view.
		if (GameServices.Get<SnapshotService>() != null && GameServices.Get<SnapshotService>().SnapshotPolaroidView != null)
		{
			GameServices.Get<SnapshotService>().SnapshotPolaroidView.SetButtonInteractable(true);
		}
	}

	private void OnStartLevelRequested(IStateSignal obj)
	{
		StartLevelSignal startLevelSignal = obj as StartLevelSignal;
		// A missing or wrongly typed signal throws instead of being ignored.
		if (startLevelSignal == null)
		{
			throw new NullReferenceException("typedSignal");
		}
		StartLevel(startLevelSignal.Venue, startLevelSignal.Mode);
	}

	protected void StartLevel(LTVenue venue, LTGameMode mode)
	{
		// OnLevelLoaded runs from the transition's completion callback, using the venue and mode
		// captured here.
		GameServices.Get<ILevelTransition>().TransitionTo(venue, mode, 0.5f, 2f, delegate
		{
			OnLevelLoaded(venue, mode);
		});
	}

	/// <summary>
	/// Empty hook that subclasses override to act once a level started through StartLevel has
	/// loaded.
	/// </summary>
	protected virtual void OnLevelLoaded(LTVenue venue, LTGameMode mode)
	{
	}

	/// <summary>
	/// Called each time the pause menu opens; CircuitModePlay overrides it to add circuit goals.
	/// </summary>
	protected virtual void PopulateGoals()
	{
		LTGame.Instance.GoalsPanel.HideIfTutorial();
	}

	/// <summary>
	/// Opens the pause menu. A ShowPauseMenu signal picks its own Option. When the menu is opened
	/// by toggle (obj is null), the Epilogue venue shows only Quit and any other venue shows the
	/// default menu.
	/// </summary>
	protected virtual void OnShowSettingsRequested(IStateSignal obj)
	{
		rcUIDisablerManager.Instance.ForceAwake(rcUIDisabler.DisablerType.PauseMenu);
		GameManager.Instance.PauseGame();
		PopulateGoals();
		ShowPauseMenu showPauseMenu = obj as ShowPauseMenu;
		if (showPauseMenu != null)
		{
			Game.InGamePauseMenu.Show(showPauseMenu.Option);
		}
		else if (Game.Levels.Current.Venue == LTVenue.Epilogue)
		{
			Game.InGamePauseMenu.Show(PauseMenuOptions.Quit);
		}
		else
		{
			Game.InGamePauseMenu.Show();
		}
	}

	private void OnToggleSettingsRequested(IStateSignal obj)
	{
		OnToggleOptionsMenu();
	}

	/// <summary>
	/// Shared by the toggle signal and the key check in OnExecute; it flips the menu by IsOpen,
	/// then recomputes the cursor after the pause state has changed.
	/// </summary>
	private void OnToggleOptionsMenu()
	{
		if (LTGame.Instance.InGamePauseMenu.IsOpen)
		{
			OnHideSettingsRequested(null);
		}
		else
		{
			OnShowSettingsRequested(null);
		}
		UpdateCursor();
	}

	/// <summary>
	/// Expects a level to be loaded already, since it reads the loaded venue and mode from the
	/// scene manager to report to GameManager and LTProgress.
	/// </summary>
	protected override void OnEnter()
	{
		base.OnEnter();
		// Removed again in OnExit, so the cursor follows scheme changes only while this state is
		// active.
		Game.Player.ControlSelection.SchemeChanged += OnControlSchemeChanged;
		Game.CurrentLevel.AquireControl();
		Game.CurrentLevel.StartLevel();
		GameManager.Instance.StartLevel((Game.SceneManager.LoadedLTVenue).Value, (Game.SceneManager.LoadedLTGameMode).Value);
		LTProgress.OnLevelPlayed((Game.SceneManager.LoadedLTGameMode).Value, (Game.SceneManager.LoadedLTVenue).Value, true);
		SnapshotService snapshotService = GameServices.Get<SnapshotService>();
		if (snapshotService != null && snapshotService.SnapshotPolaroidView != null)
		{
			GameServices.Get<SnapshotService>().SnapshotPolaroidView.gameObject.SetActive(true);
		}
		UpdateCursor();
		PlayMusicOnIntro();
		GameServices.Get<IAudioService>().LerpSfxVolume(0.8f, 5f);
		// The end-game UI disabler is also killed on restart and on return to menu.
		rcUIDisablerManager.Instance.ForceKill(rcUIDisabler.DisablerType.EndGame);
	}

	private void OnControlSchemeChanged(ControlSchemes controlSchemes)
	{
		UpdateCursor();
	}

	/// <summary>
	/// Hook called from OnEnter; the base plays the playlist straight away.
	/// </summary>
	protected virtual void PlayMusicOnIntro()
	{
		PlayMusic();
	}

	protected virtual void PlayMusic()
	{
		LevelAsset currentLevel = Game.Levels.Current;
		// Does nothing when there is no current level or it has no playlist.
		if (currentLevel != null && currentLevel.MusicPlaylist != null)
		{
			currentLevel.MusicPlaylist.Play();
		}
	}

	protected override void OnExit()
	{
		base.OnExit();
		Game.Player.ControlSelection.SchemeChanged -= OnControlSchemeChanged;
		// Goes through the same hide path as the toggle, so leaving play also unpauses.
		OnHideSettingsRequested(null);
		if (Game.HUDView.RampageHUD != null)
		{
			Game.HUDView.RampageHUD.Hide();
		}
		SnapshotService snapshotService = GameServices.Get<SnapshotService>();
		if (snapshotService != null && snapshotService.SnapshotPolaroidView != null)
		{
			GameServices.Get<SnapshotService>().SnapshotPolaroidView.gameObject.SetActive(false);
		}
		// Set directly rather than through UpdateCursor, so the cursor shows after play under any
		// scheme.
		Game.Cursor.Visible = true;
		TouchHUD touchHUD = FindObjectOfType<TouchHUD>();
		touchHUD.LookAnalog.Visible = false;
		touchHUD.CameraTurnUI.IsVisible = false;
		LTProgress.Save();
	}

	protected virtual void OnReturnToMenuRequested(IStateSignal stateSignal)
	{
		if (TeleportManager.Instance != null)
		{
			TeleportManager.Instance.ClearPositionList();
		}
		Game.Cursor.Locked = false;
		GameManager.Instance.AbandonLevel();
		// OnMainMenuLevelLoaded runs after the menu loads and hands control to the MainMenu state.
		GameServices.Get<ILevelTransition>().TransitionToMenu(1f, 1f, OnMainMenuLevelLoaded);
		rcUIDisablerManager.Instance.ForceKill(rcUIDisabler.DisablerType.EndGame);
	}

	protected virtual void OnRestartLevelRequested(IStateSignal stateSignal)
	{
		LTGame.Events.Raise(GameEvents.LevelRestart);
		LTGame.Instance.InGamePauseMenu.Hide();
		Game.StoryEndLevelController.ConcealToastPrompt();
		GameManager.Instance.AbandonLevel();
		// OnLevelReloaded runs once the reload completes.
		GameManager.Instance.RestartLevel(OnLevelReloaded);
		rcUIDisablerManager.Instance.ForceKill(rcUIDisabler.DisablerType.EndGame);
	}

	protected virtual void OnLevelReloaded()
	{
		// Gives control back to the reloaded level and rebuilds teleport positions when a
		// TeleportManager exists, then moves on to Play.
		Game.CurrentLevel.ResumeControl();
		if (TeleportManager.Instance != null)
		{
			TeleportManager.Instance.LoadTeleportPositions();
			TeleportManager.Instance.SetupTeleportPositions();
		}
		AttemptTransition("Play");
	}

	protected virtual void OnMainMenuLevelLoaded()
	{
		// The calendar is filled before level select opens, then the game switches to the MainMenu
		// state.
		LTGame.MainMenuLogic.Data.CalendarController.PopulateCalendar();
		LTGame.MainMenuLogic.StateMachine.Goto(MainMenuStates.LevelSelect);
		GotoState(States.MainMenu);
	}

	protected void RaiseLoseEvent()
	{
		// LevelLost carries the bread's root rigidbody position as a string under the key "pos".
		string deathPositionFormatted = GetDeathPositionFormatted();
		LTGame.Events.Raise(GameEvents.LevelLost, new Dictionary<string, object>
		{
			{
				"pos",
				deathPositionFormatted
			}
		});
	}

	/// <summary>
	/// Keyboard and mouse shows the cursor. Gamepad shows it only when GameManager reports the game
	/// not playable. Any other scheme hides it.
	/// </summary>
	private void UpdateCursor()
	{
		bool visible = false;
		switch (Game.Player.ControlSelection.ActiveScheme)
		{
		case ControlSchemes.KeyboardAndMouse:
			visible = true;
			break;
		case ControlSchemes.Gamepad:
			visible = !(GameManager.Instance.Playable);
			break;
		}
		Game.Cursor.Visible = visible;
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		// GetKeyDown and WasPressed are true only on the frame of the press, so holding Escape,
		// Start or Select toggles the menu once.
		bool menuTogglePressed = Input.GetKeyDown(KeyCode.Escape) || (InputManager.ActiveDevice.GetControl(InputControlType.Start)).WasPressed || (InputManager.ActiveDevice.GetControl(InputControlType.Select)).WasPressed;
		if (menuTogglePressed)
		{
			OnToggleOptionsMenu();
		}
	}

	protected string GetDeathPositionFormatted()
	{
		Vector3 position = Game.Bread.Model.RootRigidbody.position;
		Vector3StringFormatter vector3StringFormatter = new Vector3StringFormatter(2, 2, 2);
		string text = vector3StringFormatter.Format(position);
		return text;
	}

	/// <summary>
	/// Lists venues still locked for a mode. Tf2, May4th and Tutorial are never listed, and
	/// Epilogue is listed only in Story mode. Callers take this before recording progress and
	/// compare afterwards with GetNewlyUnlockedVenue.
	/// </summary>
	public static LTVenue[] GetLockedVenues(LTGameMode mode)
	{
		return (from v in LTEnumUtils.GetEnumList<LTVenue>()
			where v != LTVenue.Tf2 && v != LTVenue.May4th && v != LTVenue.Tutorial && (v != LTVenue.Epilogue || mode == LTGameMode.Story) && !LTProgress.IsLevelUnlocked(v, mode)
			select v).ToArray();
	}

	public static LTVenue? GetNewlyUnlockedVenue(LTVenue[] lockedVenuesBefore, LTGameMode mode)
	{
		// Returns the first venue in the earlier locked list that is now unlocked, or null. For
		// example, with a before list of [A, B, C] where B and C are now unlocked, it returns B,
		// so only one unlock is reported.
		LTVenue[] nowUnlocked = (from v in lockedVenuesBefore
			where LTProgress.IsLevelUnlocked(v, mode)
			select v).ToArray();
		if (nowUnlocked.Length > 0)
		{
			return nowUnlocked[0];
		}
		return null;
	}

	public static void UploadScore(int score)
	{
		// The score goes to the level's leaderboard through LeaderboardService, then to the mobile
		// leaderboard under the level's Google Play ID.
		Server.Remote.Request<LeaderboardService>(steam => steam.UploadGlobalScore(LTGame.Instance.Levels.Current.LeaderboardName, score, true, null), null);
		string googlePlayLeaderboardID = LTGame.Instance.Levels.Current.GooglePlayLeaderboardID;
		MobileLeaderboardService service = Server.Remote.Service<MobileLeaderboardService>();
		service.UploadGlobalScore(googlePlayLeaderboardID, score);
	}
}
