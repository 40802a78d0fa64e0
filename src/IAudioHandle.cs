using System;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// One playing sound: the source an id's clip plays through, while it lasts. An inactive handle
/// (unknown id) answers with its defaults.
/// </summary>
public interface IAudioHandle
{
	string Name { get; }

	bool Active { get; }
	bool IsPlaying { get; }
	bool IsPaused { get; }
	bool IsFinished { get; }

	bool DestroyWhenFinished { get; set; }
	bool Loop { get; set; }

	float Volume { get; set; }
	float Pitch { get; set; }
	float Doppler { get; set; }
	float Progress { get; set; }
	float Duration { get; }
	float RemainingTime { get; }
	int Priority { get; set; }

	AudioMixerGroup MixerGroup { get; set; }

	void StopAndDestroy();
	void TogglePause();
	void MoveTo(Vector3 pos);
	void AddDestroyCallback(Action callback);
}
