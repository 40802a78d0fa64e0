/*
 * Play state for zero gravity levels and the space battle variant. OnEnter adds an
 * OccludableObject to every non-static renderer, turns on fog and depth of field, and either
 * muffles audio or switches the HUD to space battle mode. It also spawns a starting volume whose
 * exit starts the music. A win comes from PresentedOnPlateSignal with enough coverage and is
 * graded, recorded and reported. A loss comes from lost edibility or a baguette death. Both paths
 * show the end level screen and call AttemptTransition("End"). OnExit undoes the occlusion
 * components, effects and audio changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Engine.Messaging;
using Engine.Systems.FSM;
using Gameboard;
using ZenriVik;
using ZenriVik.UI;
using ZenriVik.Cameras;
using UnityEngine;

public class ZeroGravityModePlay : BasePlayState
{
	#region Editor Properties
	public Shader TransparencyShader;

	[SerializeField]
	private ZeroGravityEndLevelController _endLevelController;

	[SerializeField]
	private float _May4thDelayForFighterExplosion;

	#endregion

	/// <summary>
	/// Filled in OnEnter and emptied in OnExit. Every component added here is destroyed on exit.
	/// </summary>
	List<OccludableObject> m_allOccludableObjects = new List<OccludableObject>();

	public StartingAreaVolume StartingVolumePrefab;

	/// <summary>
	/// Reset on each entry, so music is scheduled at most once per play session.
	/// </summary>
	bool m_musicPlayed;

	/// <summary>
	/// Set in OnMay4thEnter and cleared in OnExit.
	/// </summary>
	bool _inSpaceBattle = false;

	#region State Logic

	protected override void OnInit()
	{
		base.OnInit();

		AddSignalHandler<PresentedOnPlateSignal>( OnWon );
        AddSignalHandler<BreadBecameInedibleSignal>( OnBreadEdibilityDepleted );
        AddSignalHandler<BaguetteDeathSignal>(OnBaguetteKilled);
	}

	protected virtual void OnBreadEdibilityDepleted(IStateSignal stateSignal)
	{
        InvincibilityCheat.OnLevelLost();

        // In a space battle the fighter is destroyed first, and the lose screen waits for the
        // configured explosion delay.
        if (LTGame.Instance.InSpaceBattle)
        {
            LTGame.Instance.Bread.GetComponent<PlayerShipControlWithRoll>().KillFighter();
            StartCoroutine(May4thLoseDelayForExplosion());
        }
        else
        {
            OnLost();
        }
    }

    /// <summary>
    /// StopAllCoroutines in OnExit cancels this if the state is left before the delay ends.
    /// </summary>
    IEnumerator May4thLoseDelayForExplosion()
    {
        yield return new WaitForSeconds( _May4thDelayForFighterExplosion );

        OnLost();
    }

    private void OnBaguetteKilled(IStateSignal stateSignal)
    {
        OnLost();
    }

	protected override void PopulateGoals()
	{
		// The base goals are not added; only the mode's own goal set is shown.
		LTGame game = LTGame.Instance;
		if( !game.InSpaceBattle )
		{
			game.GoalsPanel.SetZeroGravityGoals();
		}
		else
		{
			game.GoalsPanel.SetMay4thGoals();
		}
	}

	void OnMay4thEnter()
	{
		// The space battle uses a countdown instead of the elapsed time, fuel and grip displays.
		Game.HUDView.StatsBar.TimeRoot.SetActive(false);
		Game.HUDView.CountdownTimer.Show(true);
		Game.HUDView.HideFuelMeter();
		Game.HUDView.StatsBar.GripMeterRoot.SetActive(false);
		_inSpaceBattle = true;
	}

	protected override void OnEnter()
	{
		m_musicPlayed = false;
		base.OnEnter();

		Game.MainCamera.enabled = true;
		Game.HUDView.StatsBar.Show( false );
		LTGame.Instance.HUDView.SetHealthLocalizedText("edibility");
		Game.HUDView.ShowFuelMeter();
        Game.HUDView.StatsBar.GripMeterRoot.SetActive(false);

		_endLevelController.ConcealToastPrompt();

		Game.CurrentLevel.Bread.GrabTimeEnabled = false;
		Game.DoFTarget.Target = Game.Bread.Model.RootRigidbody.transform;
		Game.MainCamera.GetComponent<CameraEffectController>().DepthOfFieldOn = true;
		var globalFog = GetCameraEffect("GlobalFog");

		if(globalFog != null)
		{
			globalFog.enabled = true;
		}

		// Static renderers are skipped. Each other renderer gets a component that uses
		// TransparencyShader.
		var renderers = FindObjectsOfType<Renderer>().Where(x => !x.gameObject.isStatic).ToList();
		foreach(var r in renderers)
		{
			var occ = r.AddComponent<OccludableObject>();
			occ.TransparentShader = TransparencyShader;
			m_allOccludableObjects.Add(occ);
		}

		if( !LTGame.Instance.InSpaceBattle )
		{
			ZeroGravityModeIntro.SetLowpassCutoutFrequencyToZeroG();
		}
		else
		{
			OnMay4thEnter();
		}
		 
		// The volume is placed at the bread's spawn position, so music starts only after the
		// player leaves it.
		var startingVolume = (StartingAreaVolume)(UnityEngine.Object.Instantiate(StartingVolumePrefab, Game.Bread.transform.position, Quaternion.identity));
		
		if( startingVolume != null )
		{
			startingVolume.OnExited += () => OnExitedStartingVolume( startingVolume );
		}
	}

	private void OnExitedStartingVolume( StartingAreaVolume area )
	{
		PlayMusicDelayed();
	}

    protected override void PlayMusicOnIntro()
    {
        // Music plays when user leaves starting area volume
    }

    protected void PlayMusicDelayed()
    {
		if (m_musicPlayed)
			return;

        // The method is scheduled by name after a random 4 to 8 seconds. The flag is set right
        // away, so leaving the volume again does not schedule it twice.
        float delayBeforePlayback = UnityEngine.Random.Range(4f, 8f);
        this.Invoke("PlayMusic", delayBeforePlayback);
	    m_musicPlayed = true;
    }

	protected override void OnExit()
	{
		StopAllCoroutines();
		base.OnExit();

		foreach(var occ in m_allOccludableObjects)
		{
			// Renderers destroyed during play leave destroyed components, which Unity compares as
			// null.
			if(occ != null)
			{
				Destroy(occ);
			}
		}
		m_allOccludableObjects.Clear();

		Game.HUDView.HideFuelMeter();
        Game.MainCamera.GetComponent<CameraEffectController>().DepthOfFieldOn = false;
        var globalFog = GetCameraEffect("GlobalFog");


        if (globalFog != null)
		{
			globalFog.enabled = false;
		}

        ZeroGravityModeIntro.SetLowpassCutoutFrequencyToNormal();

		if( _inSpaceBattle )
		{
			_inSpaceBattle = false;
		}
	}

	#region May 4th

	void OnMay4thExecute()
	{

	}

	#endregion

	protected override void OnExecute()
	{
		base.OnExecute();
		var inGame = GameManager.Instance.inGame;

		if(inGame)
		{
			LTGame.Instance.HUDView.Time = GameManager.Instance.gameTimer;
		}

		// The toast prompt only appears here; winning still needs PresentedOnPlateSignal.
		if(inGame && LTGame.Instance.HasMinimumCoverageToEndLevel)
		{
			_endLevelController.RevealToastPrompt();
		}
	}

	void OnWon(IStateSignal stateSignal)
	{
		// inGame is cleared first, so repeated plate signals after a win are ignored.
		if(GameManager.Instance.inGame && LTGame.Instance.HasMinimumCoverageToEndLevel)
		{
			GameManager.Instance.inGame = false;

            LTGame game = LTGame.Instance;

		    // Space battle wins skip grading, analytics and progress, and unlock only the
		    // achievement.
		    if( game.InSpaceBattle )
		    {
				GameServices.Try<AchievementsService>(service => service.UnlockAchievement(LTAchievements.May4thComplete));
				_endLevelController.ShowWinScreen(null, null);
				AttemptTransition("End");
		    }
		    else
		    {
				var level = game.Session.Level;
				LTVenue venue = level.LTVenue;
				float endTime = GameManager.Instance.gameTimer;
				BreadControl bread = game.Bread;
				// ToastQuality is scaled to a whole percent, for example 0.874 becomes 87.
				int actualToastPercent = (int) ( 100f * bread.health.ToastQuality );
				float fuel = LTGame.Instance.Bread.GetComponent<BreadZeroGThrustersController>().Fuel;
				int endingEdibility = (int)GameManager.Instance.breadHealth.edibility.Percent;
                EGrades grade = LTScore.GetZeroGravityGrade( venue, endTime, endingEdibility, actualToastPercent, fuel );

				// Send an analytics event
				var data = new Dictionary<string, object>
				{
					{"venue", LTGame.Instance.CurrentLevel.Venue},
					{"grade", grade},
					{"fuel", fuel},
                    {"edibility", (float)endingEdibility},
				};

				LTGame.Events.Raise(GameEvents.LevelWon, data);

				// Locked venues are recorded before the level is marked cleared. They are compared
				// with the state afterwards to find which venues this win unlocked.
				var lockedZeroGravityVenuesBeforeCompletion = GetLockedVenues(LTGameMode.ZeroGravity);
				var lockedFreeRoamVenuesBeforeCompletion = GetLockedVenues(LTGameMode.FreeRoam);

                LTProgress.OnZeroGravityLevelCleared(venue, grade, endTime, fuel, endingEdibility);

				GameManager.Instance.ShowControlOverlays = false;

				Game.HUDView.ToastMeter.Hide();

				UploadScore((int)(endTime * 1000f));

				var newlyUnlockedFreeRoamVenue = GetNewlyUnlockedVenue(lockedFreeRoamVenuesBeforeCompletion, LTGameMode.FreeRoam);
				var newlyUnlockedZeroGravityVenue = GetNewlyUnlockedVenue(lockedZeroGravityVenuesBeforeCompletion, LTGameMode.ZeroGravity);
				_endLevelController.ShowWinScreen(newlyUnlockedZeroGravityVenue, newlyUnlockedFreeRoamVenue);

				AttemptTransition("End");

				// Check for any newly earned achievements
				GameServices.Get<AchievementsService>().OnZeroGravityLevelCleared(grade, fuel <= 100);
			}
		}
	}

	void OnLost()
	{
		GameManager.Instance.ShowControlOverlays = false;

		Game.HUDView.ToastMeter.Hide();

		RaiseLoseEvent();

		// The lose screen appears with no delay, and the cursor is made visible so the player can
		// use it.
		_endLevelController.ShowLoseScreen(0f);

		Game.Cursor.Visible = true;
		AttemptTransition("End");
	}
	#endregion

	protected override void OnMainMenuLevelLoaded()
	{
		if( _inSpaceBattle )
		{
			LTGame.MainMenuLogic.StateMachine.Goto( MainMenuStates.Community, false );
			GotoState( GameLogic.States.MainMenu );
		}
		else
		{
			base.OnMainMenuLevelLoaded();
		}
	}
}
