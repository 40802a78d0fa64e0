/*
 * Starts a point-to-point level on entry. It mutes sound effects, enables the camera fish-eye,
 * gives the level control and starts it. The intro sequence then plays its transition with the
 * intro popup flag on. Sound-effect volume is lerped back up, and when the transition completes
 * the state machine moves to point-to-point play.
 */
using ZenriVik;
using ZenriVik.Services;
using ZenriVik.Reporting;
using UnityEngine;
using Assets.Scripts.Core;
using Assets.Scripts.Cinematic;
using Assets.Scripts.Constants;

public class PointToPointIntroState : GameState
{
    [SerializeField]
    LevelIntroPopupUI _introPopup;

	protected override void OnEnter()
	{
		IAudioService audio = GameServices.Get<IAudioService>();
		// Sound effects are muted before the base OnEnter runs and are restored by the lerp in
		// TransitionToLevel.
		audio.SFXVolume = 0;
		base.OnEnter();
		Game.MainCamera.enabled = true;

		Game.MainCamera.TryComponent<CameraEffectController>(fx =>
		{
			fx.FishEyeEffect.enabled = true;
		});
		
		if(Game.CurrentLevel == null)
			Debug.LogWarning("LevelIntroState.OnEnter: Game.CurrentLevel is null");
		Game.CurrentLevel.AquireControl();

		Invoke("RevealNoteDelayed", 0f);
		TransitionToLevel();
	}
	
	void TransitionToLevel()
	{
		Game.CurrentLevel.StartLevel();

		PointToPointModeLevelAsset pointLevel = Game.Levels.Current as PointToPointModeLevelAsset;
		if(pointLevel == null)
		{
			throw new System.Exception("Attempted to start story mode level using non story mode level asset.");
		}

		Game.IntroSequence.PlayTransitionToLevel(pointLevel.Venue, OnTransitionedToLevel, true);
		GameServices.Get<IAudioService>().LerpSfxVolume(0.8f, 5);
	}

	void OnTransitionedToLevel()
	{
		GotoState (GameLogic.States.PointToPointPlay);
	}
}
