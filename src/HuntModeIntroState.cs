/*
 * Hunt mode intro: takes control of the level, plays the intro sounds and the transition to the
 * venue, then starts the level and moves to hunt play.
 */
using ZenriVik;
using UnityEngine;

public class HuntModeIntroState : GameState
{
	#region GameState implementation
	
	protected override void OnEnter ()
	{
		base.OnEnter ();

		if (Game.CurrentLevel == null)
		{
			Debug.LogWarning("LevelIntroState.OnEnter: Game.CurrentLevel is null");
		}

		// This runs even after the warning above, so a null level still fails here.
		Game.CurrentLevel.AquireControl();

		BaseLevelIntroState.DoLevelIntroSoundShenanigans(Game);

		Game.IntroSequence.FadeInBackdrop();
		Game.IntroSequence.PlayTransitionToLevel(Game.Levels.Current.Venue, OnTransitionedToLevel, true);
	}

	private void OnTransitionedToLevel()
	{
		Game.CurrentLevel.StartLevel();
		GotoState(GameLogic.States.HuntModePlay);
	}

	protected override void OnExit ()
	{
		base.OnExit();
	}
	#endregion
}
