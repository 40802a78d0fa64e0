/*
 * Intro state for zero gravity levels. It enables the camera, fog and depth of field, and for
 * normal levels it mutes high frequencies and plays the transition into the level. Play begins
 * through AttemptTransition("Play"), either after that transition or, in a space battle, when
 * May4thIntroCompleteSignal arrives.
 */
using Engine.Messaging;
using Engine.Systems.FSM;
using ZenriVik;
using UnityEngine;

public class ZeroGravityModeIntro : BaseLevelIntroState
{
	#region State Logic
	protected override void OnInit()
	{
		base.OnInit();
		AddSignalHandler<May4thIntroCompleteSignal>(OnTransitionedToMay4th);
	}

	protected override void OnEnter()
	{
		// The main camera is enabled before the base intro runs.
		Game.MainCamera.enabled = true;
		base.OnEnter();

		Game.CurrentLevel.AquireControl();
		Game.DoFTarget.Target = Game.HUDView.ZeroGravityIntroPopup.transform;
		Game.MainCamera.GetComponent<CameraEffectController>().DepthOfFieldOn = true;

		var globalFog = GetCameraEffect("GlobalFog");

		if(globalFog != null)
		{
			globalFog.enabled = true;
		}

		if (LTGame.Instance.InSpaceBattle)
		{
			// A space battle skips the low-pass filter and the transition, so play waits for
			// May4thIntroCompleteSignal.
			return;
		}

        SetLowpassCutoutFrequencyToZeroG();
		Game.IntroSequence.FadeInBackdrop();
		Game.IntroSequence.PlayTransitionToLevel(Game.Levels.Current.Venue, OnTransitionedToLevel, true);
	}

	/// <summary>
	/// Public so that the play and end states can apply the same cutoff of 680.
	/// </summary>
	public static void SetLowpassCutoutFrequencyToZeroG()
	{
        var audio = GameServices.Get<IAudioService>();
        audio.SFXLowPassCutoutFrequency = 680;
    }

	protected override void OnExit()
	{
		base.OnExit();
        SetLowpassCutoutFrequencyToNormal();
	}

	/// <summary>
	/// A cutoff of float.MaxValue lets every frequency through, which removes the muffling.
	/// </summary>
	public static void SetLowpassCutoutFrequencyToNormal()
	{
        var audio = GameServices.Get<IAudioService>();
        audio.SFXLowPassCutoutFrequency = float.MaxValue;
	}

	void OnTransitionedToLevel()
	{
		Game.CurrentLevel.StartLevel();
		AttemptTransition("Play");
	}

	void OnTransitionedToMay4th(IStateSignal stateSignal)
	{
		Game.CurrentLevel.StartLevel();
		AttemptTransition("Play");
	}
	#endregion
}
