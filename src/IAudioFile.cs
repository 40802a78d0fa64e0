/*
 * One clip of the sound catalogue with its volume, pitch and roll-off ranges. AudioFile is the
 * implementation.
 */
using UnityEngine;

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
