/*
 * Plays the game's sounds by id (2D, at a point, or following a transform) and keeps the volume
 * levels. AudioService is the implementation; it is ticked as an updatable service so that Init
 * runs once the mixer is there.
 */
using UnityEngine;

public interface IAudioService : IGameService, IUpdatableService
{
	bool Initialised { get; }
	void Init();

	float MasterVolume { get; set; }
	float SFXMasterVolume { get; set; }
	float MusicMasterVolume { get; set; }
	float SFXVolume { set; }
	float SFXLowPassCutoutFrequency { set; }
	void LerpSfxVolume(float value, float time);

	IAudioHandle Play2DSound(string name);
	IAudioHandle Play3DSoundAtPosition(string name, Vector3 pos);
	IAudioHandle Play3DSoundAtPosition(string name, Vector3 pos, bool loop);
	IAudioHandle Play3DSoundFollowingTransform(string name, Transform t);
	IAudioHandle Play3DSoundFollowingTransform(string name, Transform t, bool loop);
}
