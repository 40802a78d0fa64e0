/*
 * Runs gameplay for a level. Each frame it updates the HUD timer and wins the level once the game
 * reports enough coverage. Winning also comes from bread presented on the plate: EndGame grades
 * the run, records progress, uploads a time score unless the cheat was used, shows the win screen
 * and raises a level-won event. Losing comes from edibility running out when DieWhenHealthDepleted
 * is set. In the epilogue, a scheduled car bump runs, touching Bob leads to the crash scene, and
 * hitting the road restarts the level.
 */
using ZenriVik;
using System;
using System.Collections.Generic;
using Engine;
using Engine.Activity;
using Engine.Services;
using Engine.Systems.FSM;
using UnityEngine;
using Assets.Scripts.Core;
using Assets.Scripts.Utils;
using Assets.Scripts.Tweening;
using InControl;
using ZenriVik.UI;

using ZenriVik.Types;

using UnityEngine.UI;
using Ext = ZenriVik.Bot.Helper;

using ZenriVik.Business;
using ZenriVik.Events;

public class PlayState : BasePlayState
{
	/// <summary>
	/// When this is false, bread becoming inedible is ignored and play continues.
	/// </summary>
	public bool DieWhenHealthDepleted;
	public string CarCrashSceneName;
	
    protected override void OnInit ( ) {
        base.OnInit ( );
        AddSignalHandler < PresentedOnPlateSignal > ( OnBreadPresentedOnPlate );
        AddSignalHandler < LoseGameSignal > ( OnGameLost );
        AddSignalHandler < BreadBecameInedibleSignal > ( OnBreadEdibilityDepleted );
		AddSignalHandler < BreadHitRoad > (OnBreadHitEpilogueGround);
		AddSignalHandler < BreadTouchedBobSignal > (OnBreadTouchedBob);
    }
	void OnBreadTouchedBob (IStateSignal stateSignal)
	{
		BreadTouchedBobSignal bob;
		// The signal is cast and assigned in one step; any other signal type is ignored.
		if ( null != ( bob = stateSignal as BreadTouchedBobSignal ) )
		{
			LTGame.Instance.HUDView.StatsBar.Hide(false);
			
			bob.Bob.PlayShockSequence(()=>{
				// The crash scene starts only after Bob's shock sequence has completed.
				TransitionToCrashScene();
			});
		}
	}
	void TransitionToCrashScene()
	{
		// With a null grade, the event carries only the venue, with no grade or cheat values.
		RaiseWonEvent(null,LTGame.Instance.Bread);
		GotoState(GameLogic.States.EpilogueCarCrash);
	}
	void OnBreadHitEpilogueGround (IStateSignal stateSignal)
	{
		// The restart is deferred by the scheduler with a delay of 2 rather than run at once.
		Scheduler.Schedule(()=>{
			OnRestartLevelRequested(null);
		}, 2);
	}
	
	
	protected virtual void OnBreadEdibilityDepleted(IStateSignal stateSignal)
	{
		if(DieWhenHealthDepleted)
		{
			InvincibilityCheat.OnLevelLost();
			rcUIDisablerManager.Instance.ForceAwake(rcUIDisabler.DisablerType.EndGame);
            // LoseGame broadcasts LoseGameSignal, which OnGameLost handles by raising the lose
            // event and showing the lose screen.
            LoseGame();
            GotoState(GameLogic.States.GameEnd);
	
		}
	}
	
	private void OnGameLost(IStateSignal stateSignal)
	{
		RaiseLoseEvent();
		LTGame.Instance.StoryEndLevelController.ShowLoseScreen(1f);
	}

	protected override void OnLevelLoaded (LTVenue venue, LTGameMode mode)
	{
		// A freshly loaded level goes through the intro state first, while a reload, handled
		// below, returns straight to gameplay.
		GotoState(GameLogic.States.LevelIntro);
	}


    protected override void OnLevelReloaded() {
        base.OnLevelReloaded();

        LTGame.Instance.StoryEndLevelController.ConcealToastPrompt();
        GotoState(GameLogic.States.GamePlay);
    }
    protected override void OnEnter ( ) {
        base.OnEnter ( );

        Game.MainCamera.enabled = true;
		
		if(LTGame.Instance.Levels.Current.Venue == LTVenue.Epilogue)
		{
			// In the epilogue the stats bar, pause and grip displays are hidden; other venues show
			// the stats bar instead.
			LTGame.Instance.HUDView.StatsBar.Hide(true);
			LTGame.Instance.HUDView.StatsBar.PauseAnimator.Reveal(false);
			LTGame.Instance.HUDView.StatsBar.GripMeterAnimator.Reveal(false);
			
			RunningCar theCar = FindObjectOfType( typeof(RunningCar) ) as RunningCar;
			// The car is looked up once on entry, and its bump fires after the scheduler's delay
			// of 3.
			Scheduler.Schedule(()=>{
				theCar.Body.HitBump();
			}, 3f);
		}
		else
		{	
			LTGame.Instance.HUDView.StatsBar.Show(false);
		}

        LTGame.Instance.StoryEndLevelController.ConcealToastPrompt ( );
    }
    
    void OnBreadPresentedOnPlate ( IStateSignal stateSignal )
    {
		
        // Plate presentation counts only while inGame is set; once the level has ended it does
        // nothing.
        if(GameManager.Instance.inGame)
		{		
	        // Without enough coverage the level does not end; the not-toasted hook runs instead.
	        if ( Game.HasMinimumCoverageToEndLevel )
	        {
	            OnGameWon ( );
				rcUIDisablerManager.Instance.ForceAwake(rcUIDisabler.DisablerType.EndGame);
	            GotoState(GameLogic.States.GameEnd);
	
	        }
	        else
	        {
	            OnTriedToFinishButNotToasted ( );
	        }
		}
    }

	public void OnTriedToFinishButNotToasted ( )
	{
	}

    private void OnGameWon() {
		// EndGame clears inGame first, so the per-frame coverage check does not call OnGameWon
		// again on later frames.
		EndGame();
	
		rcUIDisablerManager.Instance.ForceAwake(rcUIDisabler.DisablerType.EndGame);
		GotoState(GameLogic.States.GameEnd);

    }

    private void RevealToastPrompt() {
		LTGame.Instance.StoryEndLevelController.RevealToastPrompt();
    }

	protected override void PopulateGoals() {
        base.PopulateGoals ( );

		LTGame.Instance.GoalsPanel.SetStoryGoals();
    }

    private void EndGame()
    {
		GameManager.Instance.inGame = false;
		
		int edibilityPercentage = (int)GameManager.Instance.breadHealth.edibility.Percent;
		int deliciousness = (int)LTGame.Instance.Score.Deliciousness;
		LTGame game = LTGame.Instance;
		BreadControl Bread = game.Bread;
		// Values are truncated to int; for example, a ToastQuality of 0.876 gives a toastQuality
		// of 87.
		int toastQuality = (int)(100*Bread.health.ToastQuality);
		float timer = GameManager.Instance.gameTimer;
		bool cheated = Bread.InvincibilityCheat;
		LTVenue venue = game.Session.Level.LTVenue;
		
		EGrades grade = LTScore.CalculateStoryGrade(venue,timer,edibilityPercentage,toastQuality,true,cheated);
		LTProgress.OnWholemealLevelCleared(venue,grade,edibilityPercentage,deliciousness,timer);
		
		// The timer becomes a whole number of thousandths for the score upload; for example,
		// 12.3456 becomes 12345.
		var levelValue = (int)(timer * 1000);
		
		if(cheated == false)
			UploadScore(levelValue);

		RaiseWonEvent(grade,Bread);

		LTVenue[] locked = GetLockedVenues(LTGameMode.Story);
		LTVenue[] lockedCasual = GetLockedVenues(LTGameMode.FreeRoam);
		
		// Venues never cleared in story mode are compared against F.
		EGrades priorBestGrade = LTProgress.HasLevelBeenCleared(venue, LTGameMode.Story) ? LTProgress.GetBestGradeForLevel(venue, LTGameMode.Story) : EGrades.F;
		
		// The tip prompt appears when the new grade compares lower than the prior best in the
		// enum's order.
		bool showToastTipPrompt = (grade < priorBestGrade);
		
		InvincibilityCheat.OnLevelWon();

		// Each locked list is checked again for its mode, giving a nullable newly unlocked venue
		// that is handed to the win screen.
		System.Nullable<LTVenue>	newVenue = GetNewlyUnlockedVenue(locked, LTGameMode.Story);
		System.Nullable<LTVenue>	newVenueCasual = GetNewlyUnlockedVenue(lockedCasual, LTGameMode.FreeRoam);
		
		LTGame.Instance.HUDView.ToastMeter.Hide();
		LTGame.Instance.StoryEndLevelController.ShowWinScreen(newVenue, newVenueCasual, showToastTipPrompt);
		LTGame.Instance.Session.Level.End();
		GameManager.Instance.ShowControlOverlays = false;
		AchievementsService achSer = GameServices.Get<AchievementsService>();
		achSer.OnStoryLevelCleared(grade, LTGame.Instance.Bread);
		if ( TeleportManager.Instance != null)
		{
			TeleportManager.Instance.ClearPositionList();
		}
    }

	public void LoseGame()
	{
		// This guard makes a loss run once per level; calls after inGame is cleared do nothing.
		if(!GameManager.Instance.inGame){
			return;
		}
		
		GameManager.Instance.inGame = false;
		
		// Edibility is forced to 0, so the bread reads as fully inedible after a loss.
		GameManager.Instance.breadHealth.edibility.Percent = 0;
		
		LTGame.Instance.HUDView.ToastMeter.Hide();
		LTGame.Broadcast(new LoseGameSignal());
		LTGame.Instance.Session.Level.End();
		GameManager.Instance.ShowControlOverlays = false;
	}
    
    protected override void OnExecute() {
        base.OnExecute ( );

        var flag = GameManager.Instance.inGame;

        if ( flag ) {
            
			LTGame.Instance.HUDView.Time = (float)GameManager.Instance.gameTimer;
        }

        // Coverage is checked every frame, regardless of whether the bread has been presented on
        // the plate.
        if ( flag && LTGame.Instance.HasMinimumCoverageToEndLevel ) {

			OnGameWon ( );
        }

        var statsBar = Game.HUDView.StatsBar;
        // The pause and share buttons are shown only while the game is not paused.
        statsBar.PauseButton.gameObject.SetActive ( !GameManager.Instance.Paused );
        statsBar.ShareButton.gameObject.SetActive ( !GameManager.Instance.Paused );

    }

	protected void RaiseWonEvent(EGrades? grade, BreadControl bread)
	{
		var eventData = new Dictionary<string, object> { {"venue", LTGame.Instance.CurrentLevel.Venue} };
		// The grade and the cheat flag, as 1 or 0, are added only for graded wins.
		if (grade != null) {
			eventData.Add("grade", grade);
			eventData.Add("cheat", bread.InvincibilityCheat ? 1 : 0);
		}
		
		LTGame.Events.Raise(GameEvents.LevelWon, eventData);
	}

    
    public void DebugFinishLevel () {
        // This skips the plate and coverage checks and goes straight to EndGame and the end state.
        OnGameWon ( );
    }
	
}
