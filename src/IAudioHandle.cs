<<<<<<< HEAD
=======
/*
 * One playing (or finished) sound started by the audio service. AudioHandle is the implementation;
 * a handle whose id was not found is inactive but never null.
 */
>>>>>>> services
using System;
using UnityEngine;
using UnityEngine.Audio;

<<<<<<< HEAD
/// <summary>
/// One playing sound: the source an id's clip plays through, while it lasts. An inactive handle
/// (unknown id) answers with its defaults.
/// </summary>
public interface IAudioHandle
{
	string Name { get; }

=======
public interface IAudioHandle
{
	string Name { get; }
>>>>>>> services
	bool Active { get; }
	bool IsPlaying { get; }
	bool IsPaused { get; }
	bool IsFinished { get; }
<<<<<<< HEAD

	bool DestroyWhenFinished { get; set; }
	bool Loop { get; set; }

=======
	bool DestroyWhenFinished { get; set; }
	bool Loop { get; set; }
>>>>>>> services
	float Volume { get; set; }
	float Pitch { get; set; }
	float Doppler { get; set; }
	float Progress { get; set; }
	float Duration { get; }
	float RemainingTime { get; }
	int Priority { get; set; }
<<<<<<< HEAD

=======
>>>>>>> services
	AudioMixerGroup MixerGroup { get; set; }

	void StopAndDestroy();
	void TogglePause();
	void MoveTo(Vector3 pos);
	void AddDestroyCallback(Action callback);
}
