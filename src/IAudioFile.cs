using UnityEngine;

/// <summary>
/// One clip of a sound id, with the ranges its volume and pitch are drawn from and its 3D rolloff.
/// </summary>
public interface IAudioFile
{
	AudioClip AudioClip { get; }
	float MinVolume { get; }
	float MaxVolume { get; }
	float MinPitch { get; }
	float MaxPitch { get; }
	float RolloffMinimumDistance { get; }
	float RolloffMaximumDistance { get; }
	AudioRolloffMode RolloffMode { get; }
	int RandomSelectionWeight { get; }
}
