/*
 * Base for level-intro game states: on entry it takes control of the current level, runs the
 * subclass's intro hook, then sets sound-effect volume to zero through the audio service.
 */
using Engine.Messaging;
using Engine.Systems.FSM;

using UnityEngine;
using ZenriVik;

public abstract class BaseLevelIntroState : GameState
{
	[SerializeField]
	protected LevelIntroSequence m_introSequencePlayer;

	protected BaseLevelIntroState() { }

	protected override void OnEnter()
	{
		base.OnEnter();

		Level currentLevel = this.Game.CurrentLevel;
		currentLevel.AquireControl();

		this.PlayIntroSequence();

		BaseLevelIntroState.DoLevelIntroSoundShenanigans(this.Game);
	}

	protected override void OnExit()
	{
		base.OnExit();
	}

	public static void DoLevelIntroSoundShenanigans(LTGame game)
	{
		var audio = GameServices.Get<IAudioService>();
		
		audio.SFXVolume = 0f;
	}

	/// <summary>
	/// Empty by default, so only subclasses that override it play an intro.
	/// </summary>
	protected virtual void PlayIntroSequence() { }
}
