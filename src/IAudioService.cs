using UnityEngine;

/// <summary>
/// Starts sounds by id and keeps the volume settings. Its container updates it each frame, which
/// is when it applies the saved volumes to the mixer.
/// </summary>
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
