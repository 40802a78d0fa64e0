/*
 * Runs the cheese hunt play phase. On entry it counts the cheese slices in the scene and sets the
 * HUD counter, and each collected slice plays a numbered pickup sound and updates the counter
 * until all are taken, which wins. A bread-smashed signal loses, a crack from a fall shakes the
 * camera, and a smash caused by a bread applies fall damage to that bread. Winning grades the
 * elapsed game time, records progress, uploads the score and shows the win screen; both outcomes
 * end the session and move to the hunt end state.
 */
using System.Collections.Generic;
using Engine.Systems.FSM;
using ZenriVik.Services;
using UnityEngine;

namespace ZenriVik
{
	public class HuntModePlayState : BasePlayState
	{
		const string c_cheesePickupAudioPrefix = "CheesePickup";

		int CollectedCount;
		/// <summary>
		/// Starts at 5 but is overwritten with the scene's slice count whenever the counter is
		/// reset.
		/// </summary>
		int SlicesToCollect = 5;

		
		protected override void OnInit()
		{
			base.OnInit();

			AddSignalHandler<BreadCrackedFromFall>(OnBreadCracked);
			AddSignalHandler<CollectableAquired>(OnCollectableAquired);

			AddSignalHandler<BreadSmashed>(OnBreadSmashed);
			AddSignalHandler<SmashableSmashedSignal>(OnSomethingSmashed);
		}

		void OnSomethingSmashed(IStateSignal stateSignal)
		{
			SmashableSmashedSignal signal = stateSignal as SmashableSmashedSignal;
			if (signal != null) {
				var smashable = signal.Old.GetComponent<Smashable>();
				if (smashable != null) {
					// Finds the bread whose collider caused the smash; smashes by anything else
					// deal no damage.
					var bread = BreadBody.Find(smashable.Smasher.collider);
					if (bread != null) {
						var damage = bread.GetComponentInChildren<CrackerbreadDamage>();
						if (damage != null) {
							damage.TakeFallDamage();
						}
					}
				}
			}
		}
		
		private void PlayDamageShake()
		{
			Game.Bread.Camera.ShakeCamera.PlayShake(1f, 0.1f, 0.45f);
		}
		
		private void OnBreadCracked(IStateSignal stateSignal)
		{
			PlayDamageShake();
		}
		
		private void OnBreadSmashed(IStateSignal stateSignal)
		{
			OnGameLost();
		}
		
		private void OnCollectableAquired(IStateSignal stateSignal)
		{
			CollectedCount++;
			// The sound name carries the running count, so the third slice plays "CheesePickup3".
			AudioService.PlayUISound(c_cheesePickupAudioPrefix + CollectedCount);
			Game.HUDView.CrackerCounter.SetCount(CollectedCount);
			Game.HUDView.CrackerCounter.FlashText();
			
			// Winning needs an exact match, so it fires once, when the last slice is collected.
			if (CollectedCount == SlicesToCollect)
			{
				OnGameWon ();
			}
		}
		
		protected override void OnLevelReloaded()
		{
			base.OnLevelReloaded ();
			ResetCrackerCounter();
		}
		
		protected override void PopulateGoals ()
		{
			base.PopulateGoals ();
			LTGame.Instance.GoalsPanel.SetCheeseHuntGoals ();
		}
		
		/// <summary>
		/// LoseGame ends the session only if still in game, but the lose event, lose screen and
		/// state change happen on every call.
		/// </summary>
		private void OnGameLost()
		{
			LoseGame();
			RaiseLoseEvent();
			
			Game.CheeseEndLevelController.ShowLoseScreen(1f);
			
			GotoState(GameLogic.States.HuntModeEnd);
		}
		
		private void OnGameWon()
		{
			EndGame();
			GotoState(GameLogic.States.HuntModeEnd);
		}
		
		private void EndGame() {
			GameManager.Instance.inGame = false;
			var venue = LTGame.Instance.Session.Level.LTVenue;
			float time = GameManager.Instance.gameTimer;
			EGrades grade = LTScore.GetCheeseGradeFromTime(time, venue);
			float hp = LTGame.Instance.Bread.rootRb.GetComponent<CrackerbreadDamage>().DamageLevelPercent;
			
			// Locked venues are recorded before the progress update so the unlocks from this clear
			// can be found afterwards.
			var lockedVenues = GetLockedVenues (LTGameMode.CheeseHunt);
			var lockedVenuesFR = GetLockedVenues (LTGameMode.FreeRoam);
			
			LTProgress.OnCheeseHuntLevelCleared (venue, grade, hp, time);
			var eventArgs = new Dictionary<string, object> ();
			eventArgs.Add ("venue", LTGame.Instance.CurrentLevel.Venue);
			eventArgs.Add ("grade", grade);
			LTGame.Events.Raise(GameEvents.LevelWon, eventArgs);
			
			// The uploaded score is the time in whole milliseconds, so 12.345 seconds uploads as
			// 12345.
			UploadScore ((int)(time * 1000));
			
			var newlyUnlockedFreeRoam = GetNewlyUnlockedVenue (lockedVenuesFR, LTGameMode.FreeRoam);
			
			LTGame.Instance.CheeseEndLevelController.ShowWinScreen(GetNewlyUnlockedVenue (lockedVenues, LTGameMode.CheeseHunt), newlyUnlockedFreeRoam);
			
			LTGame.Instance.Session.Level.End();

			GameManager.Instance.ShowControlOverlays = false;

			var achSvc = GameServices.Get<AchievementsService> ();
			// The second argument is true only when the damage percent is at least 100.
			achSvc.OnCheeseHuntLevelCleared (grade, hp >= 100f);
		}
		
		public void LoseGame()
		{
			if (!GameManager.Instance.inGame)
				return;
			
			GameManager.Instance.inGame = false;
			
			LTGame.Instance.Session.Level.End();
			GameManager.Instance.ShowControlOverlays = false;
		}
		
		private void ResetCrackerCounter()
		{
			var cheeses = Object.FindObjectsOfType<StickyCheeseSlice>();
			// A scene with no slices sets the target to 0, which the collected count never equals
			// after a pickup, so collecting cannot win.
			SlicesToCollect = cheeses == null ? 0 : cheeses.Length;
			CollectedCount = 0;
			Game.HUDView.CrackerCounter.SetCapacity(SlicesToCollect);
			Game.HUDView.CrackerCounter.SetCount(CollectedCount);
		}
		
		protected override void OnEnter ()
		{
			// The counter is reset before base.OnEnter so the HUD already shows the right capacity
			// when the level begins.
			ResetCrackerCounter();
			
			base.OnEnter ();

			Game.HUDView.StatsBar.Show(visible: false);
			Game.HUDView.SetHealthLocalizedText("integrity");

			Game.HUDView.CrackerCounter.Show();
		}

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

			// The HUD time only follows the game timer while in game, so it stops at the final
			// time once the level ends.
			if (GameManager.Instance.inGame)
			{
				LTGame.Instance.HUDView.Time = GameManager.Instance.gameTimer;
			}

			UpdateCursor();
		}
		
		protected override void OnExit ()
		{
			Game.CheeseEndLevelController.HideCrackerCounter();
			base.OnExit();
		}

		protected override void OnLevelLoaded (LTVenue venue, LTGameMode mode)
		{
			AttemptTransition("Intro");
		}
	}
}
