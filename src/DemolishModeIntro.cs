using System.Collections;
using ZenriVik;
using UnityEngine;

public class DemolishModeIntro : GameState
{
	[SerializeField]
	private LevelIntroPopupUI _introPopup;

	#region GameState implementation

	protected override void OnEnter ()
	{
		base.OnEnter ();

		if (Game.CurrentLevel == null)
		{
			Debug.LogWarning("LevelIntroState.OnEnter: Game.CurrentLevel is null");
		}

		Game.HUDView.StatsBar.GripMeterRoot.SetActive(false);
		Game.HUDView.StatsBar.EdibilityRoot.SetActive(false);
		Game.HUDView.StatsBar.TimeRoot.SetActive(false);

		Game.HUDView.RampageHUD.Hide();

		StartCoroutine (StartLevelOnVenueLoaded ());

		BaseLevelIntroState.DoLevelIntroSoundShenanigans(Game);
	}

	private IEnumerator StartLevelOnVenueLoaded(){
		// Wait for the venue to load, then start the level
		while (Scene.FindMarkerByScenePath (Game.CurrentLevel.VenueScene.ScenePath) == null) {
			yield return null;
		}

		StartLevel();
	}

	private void StartLevel(){
		
		if (Game.CurrentLevel == null)
		{
			Debug.LogWarning("LevelIntroState.OnEnter: Game.CurrentLevel is null");
		}

		// This will disable content while the level isn't playing;
		// and renable it once the level transition animation is played
		Game.CurrentLevel.AquireControl();

		Game.IntroSequence.FadeInBackdrop ();
		Game.IntroSequence.PlayTransitionToLevel(Game.Levels.Current.Venue, OnTransitionedToLevel, true);
	}

	protected override void OnExit ()
	{
		base.OnExit();
	}
	#endregion

	private void OnTransitionedToLevel()
	{
		Game.HUDView.RampageHUD.Reset();
		Game.CurrentLevel.StartLevel();
		AttemptTransition("Play");
	}
}
