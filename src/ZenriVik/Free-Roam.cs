/*
 * Holds the free-roam intro and play states and the shared end-of-level state. The intro targets
 * the camera at the free-roam bread, takes control and plays the level transition, then starts the
 * level and moves to "Play". The play state hides the stats bar, starts the level and keeps the
 * cursor visibility matched to the control scheme each frame. GameEndState slows time while the
 * end screen shows and, for restart, next-level and return-to-menu signals, restores normal time
 * before starting the matching level transition; subclasses override the completion callbacks to
 * pick the next state.
 */
using Engine.Messaging;
using Engine.Systems.FSM;
using ZenriVik.Services;

namespace ZenriVik
{
	public class FreeRoamIntroState : GameState
	{
		#region GameState implementation
		
		protected override void OnEnter ()
		{
			base.OnEnter ();
			
			Level level = Game.CurrentLevel;
			
			level.PlayableBread.SetCameraTargetToFreeRoamBread();
			
			level.AquireControl();
			BaseLevelIntroState.DoLevelIntroSoundShenanigans(Game);
			
			Game.IntroSequence.FadeInBackdrop();
			Game.IntroSequence.PlayTransitionToLevel(Game.Levels.Current.Venue, OnTransitionedToLevel, true);
		}

		protected override void OnExit ()
		{
			base.OnExit();
		}
		
		#endregion
		
		private void OnTransitionedToLevel()
		{
			Game.CurrentLevel.StartLevel();
			AttemptTransition("Play");
		}
	}

	public class FreeRoamPlayState : BasePlayState
	{
		/// <summary>
		/// A reload re-targets the camera at the free-roam bread and re-enters play.
		/// </summary>
		protected override void OnLevelReloaded()
		{
			Level level = Game.CurrentLevel;
			
			level.PlayableBread.SetCameraTargetToFreeRoamBread();
			
			AttemptTransition("Play");
		}
		
		#region GameState implementation
		
		protected override void OnEnter ()
		{
			base.OnEnter ();
			Game.HUDView.StatsBar.gameObject.SetActive(false);
			Game.CurrentLevel.Bread.GrabTimeEnabled = false;
			Game.CurrentLevel.AquireControl();
			Game.CurrentLevel.StartLevel();
		}

		/// <summary>
		/// Keyboard and mouse always show the cursor; a gamepad shows it only while the game is not
		/// playable; any other scheme hides it.
		/// </summary>
		private void UpdateCursor()
		{
			bool shouldBeVisible = false;
			switch (Game.Player.ControlSelection.ActiveScheme)
			{
			    case ControlSchemes.KeyboardAndMouse:
				
				shouldBeVisible = true;
				break;
			case ControlSchemes.Gamepad:
				
			    shouldBeVisible = !GameManager.Instance.Playable;
				break;
			}

			Game.Cursor.Visible = shouldBeVisible;
		}
		
		protected override void OnExecute ()
		{
			base.OnExecute ();
			UpdateCursor ();
		}

		protected override void OnExit ()
		{
			// The stats bar hidden in OnEnter is shown again before leaving.
			Game.HUDView.StatsBar.gameObject.SetActive(true);
			base.OnExit();
		}

		#endregion

		protected override void OnLevelLoaded (LTVenue venue, LTGameMode mode)
		{
			AttemptTransition("Intro");
		}
	}

	public class GameEndState : GameState
	{

		/// <summary>
		/// Sets normal speed and a 0.02 second physics step, matching the product of timeScale and
		/// 0.02.
		/// </summary>
		private void ResetTimeScales() {
			UnityEngine.Time.timeScale = 1f;
			UnityEngine.Time.fixedDeltaTime = UnityEngine.Time.timeScale * 0.02f;
		}
		protected override void OnInit() 
		{
			base.OnInit();
			AddSignalHandler<RestartLevelSignal>(OnRestartLevelRequested);
			AddSignalHandler<NextLevelSignal>(OnNextLevelRequested);
			AddSignalHandler<ReturnToMenuSignal>(OnReturnToMenuRequested);
		}

		private void OnReturnToMenuRequested(ISignal stateSignal) 
		{
			// Time is restored first so the menu transition and the loaded menu run at normal
			// speed.
			ResetTimeScales ();

			// Needed when we have hops in story mode
			GameManager.Instance.AbandonLevel();

			GameServices.Get<ILevelTransition>().TransitionToMenu(1f, 2f, OnMainMenuLevelLoaded);
			// Crashes if TP was destroyed when gameover loads the next level
			// The player object gets a new instance when the next level loads
			if (TeleportManager.Instance != null)
				TeleportManager.Instance.ClearPositionList ();
		}

		#region GameState implementation

		protected override void OnEnter ()
		{
			base.OnEnter ();

			// The effects volume fades to 0 over 0.5 as the end screen opens.
			GameServices.Get<IAudioService>().LerpSfxVolume(0f, 0.5f);

			Game.Cursor.Visible = true;

			// Physics steps shrink by the same factor as time, so a 0.02 step becomes 0.002 and
			// motion stays smooth in slow motion.
			UnityEngine.Time.timeScale = 0.1f;
			UnityEngine.Time.fixedDeltaTime *= UnityEngine.Time.timeScale;
			// Crashes if TP was destroyed when gameover loads the next level
			// The player object gets a new instance when the next level loads
			if (TeleportManager.Instance != null)
				TeleportManager.Instance.ClearPositionList ();
		}
		
		protected override void OnExit ()
		{
			base.OnExit ();

			Game.Cursor.Visible = true;

			Game.StoryEndLevelController.HideBackdrop();
			LTGame.Instance.MasterCamera.UnityCamera.enabled = true;
		}
		
		#endregion

		private void OnNextLevelRequested(ISignal stateSignal)
		{
			ResetTimeScales ();
			// With no next venue the handler returns after restoring time, and no transition
			// starts.
			var nextVenue = LTProgress.GetNextVenue(Game.Session.Level.LTVenue);
			if (nextVenue == null) {
				return;
			}
			var mode = LTGame.Instance.Session.Level.GameMode;
			// A finished tutorial leads into the story mode version of the next venue.
			if (mode == LTGameMode.Tutorial)
				mode = LTGameMode.Story;
			GameServices.Get<ILevelTransition>().TransitionTo(nextVenue.Value, mode, 0.5f, 2f, OnNextLevelLoaded);
		}

		private void OnRestartLevelRequested(ISignal stateSignal)
		{
			ResetTimeScales ();
			GameManager.Instance.AbandonLevel();
			GameManager.Instance.RestartLevel(OnLevelReloaded);
		}

		/// <summary>
		/// After a restart, control comes back to the player and teleport positions are loaded and
		/// set up again when a teleport manager exists.
		/// </summary>
		virtual protected void OnLevelReloaded()
		{
			Game.CurrentLevel.ResumeControl();
			// Crashes if TP was destroyed when gameover loads the next level
			// The player object gets a new instance when the next level loads
			if (TeleportManager.Instance != null)
			{
				TeleportManager.Instance.LoadTeleportPositions ();
				TeleportManager.Instance.SetupTeleportPositions();
			}
		}

		virtual protected void OnNextLevelLoaded()
		{
			Game.CurrentLevel.AquireControl();
		}

		/// <summary>
		/// The menu's level select is set before the game state machine enters the main menu.
		/// </summary>
		virtual protected void OnMainMenuLevelLoaded()
		{
			LTGame.MainMenuLogic.StateMachine.Goto(UI.MainMenuStates.LevelSelect, true);
			GotoState(GameLogic.States.MainMenu);
		}
	}
}
