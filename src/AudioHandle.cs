/*
 * Plays one randomly chosen clip for an id through a source taken from AudioHandleManager, either
 * flat (2D), at a fixed point, or following a transform. The manager calls Execute every frame,
 * which mutes the source while the application lacks focus, tracks the followed transform, and
 * hands the source back once playback has ended on its own. If the id is unknown, no source is
 * created, the handle is never registered, and it stays inactive.
 */
using UnityEngine;
using System;
using Assets.Scripts.Core;
using UnityEngine.Audio;

public class AudioHandle : IAudioHandle
{
	private AudioSource _source;
	private Transform _followTransform;
	private Action _destroyCallback;

	public AudioHandle(string name)
	{
		if (LoadFile(name))
		{
			_source.spatialBlend = 0f;
		}
	}

	public AudioHandle(string name, Vector3 pos)
	{
		if (LoadFile(name))
		{
			_source.spatialBlend = 1f;
			MoveTo(pos);
		}
	}

	public AudioHandle(string name, Transform target)
	{
		if (LoadFile(name))
		{
			_source.spatialBlend = 1f;
			_followTransform = target;
			_source.transform.position = target.position;
		}
	}

	public string Name { get; private set; }

	public bool DestroyWhenFinished { get; set; }

	public bool IsPlaying
	{
		get
		{
			return _source != null && _source.isPlaying;
		}
	}

	public float Doppler
	{
		get
		{
			return Source.dopplerLevel;
		}
		set
		{
			Source.dopplerLevel = value;
		}
	}

	public float Duration
	{
		get { return _source != null ? _source.clip.length : 0f; }
	}

	public float Progress
	{
		get { return _source != null ? _source.time / _source.clip.length : 0f; }
		set { Source.time = Mathf.Clamp01(value) * _source.clip.length; }
	}

	public float RemainingTime
	{
		get { return _source != null ? _source.clip.length - _source.time : 0f; }
	}

	private AudioSource Source
	{
		get { return _source; }
	}

	private bool LoadFile(string name)
	{
		Name = name;
 		IAudioFile file = GameServices.Get<IAudioFileService>().GetRandomAudioFile(Name);

		if (file != null)
		{
			_source = AudioHandleManager.CreateAudioSourceAndRegisterHandle(this, name);
			// Every setting is written here because a source taken from the pool still carries the
			// previous sound's values.
			_source.clip = file.AudioClip;
			_source.time = 0f;
			_source.loop = false;
			_source.priority = 128;
			_source.volume = UnityEngine.Random.Range(file.MinVolume, file.MaxVolume);
			_source.pitch = UnityEngine.Random.Range(file.MinPitch, file.MaxPitch);
			_source.outputAudioMixerGroup = GameServices.Get<IAudioFileService>().SoundEffectsGroup;
			_source.dopplerLevel = 0f;
			_source.minDistance = file.RolloffMinimumDistance;
			_source.maxDistance = file.RolloffMaximumDistance;
			_source.rolloffMode = file.RolloffMode;
			_source.mute = !AudioHandleManager.HasFocus;
			_source.Play();

			IsPaused = false;
			DestroyWhenFinished = true;
		}
		else
		{
			return false;
		}

		return true;
	}

	public void StopAndDestroy()
	{
		if (_source != null && _source.isPlaying)
		{
			_source.Stop();
		}

		// The manager pools or destroys the source. Clearing the callbacks keeps a second call
		// from running them again.
		AudioHandleManager.OnHandleDestroyed(this, _source);
		_destroyCallback.SafeInvoke();
		_destroyCallback = null;
		_source = null;
	}

	public void TogglePause()
	{
		if(_source != null)
		{
			// Pausing a source that is not playing only sets the flag. Unpausing calls Play on any
			// stopped source, which resumes a paused one.
			IsPaused = !IsPaused;

			if(_source.isPlaying && IsPaused)
			{
				_source.Pause();
			}
			else if(_source.isPlaying == false && IsPaused == false)
			{
				_source.Play();
			}
		}
	}

	public bool IsPaused { get; private set; }

	public bool IsFinished
	{
		get
		{
			// A paused source also reports that it is not playing, so the flag keeps Execute from
			// treating a pause as the end.
			return IsPlaying == false && IsPaused == false;
		}
	}
		
	public void Execute()
	{
		if(_source == null || (IsFinished && DestroyWhenFinished))
		{
			StopAndDestroy();
		}
		else
		{
			_source.mute = AudioHandleManager.HasFocus == false;

			if(_followTransform != null)
			{
				_source.transform.position = _followTransform.position;
			}
			else
			{
				// A followed transform that has been destroyed compares equal to null, so this
				// drops the stale reference and the source stays where it last was.
				_followTransform = null;
			}
		}
	}

	public void MoveTo(Vector3 pos)
	{
		_source.transform.position = pos;	
	}

	public void AddDestroyCallback(Action callback)
	{
		// On an inactive handle the callback runs at once rather than waiting for a destruction
		// that already happened or never will.
		if(Active == false)
		{
			callback.Invoke();
		}
		else
		{
			_destroyCallback += callback;
		}
	}

	public bool Loop
	{
		get { return Source.loop; }
		set { Source.loop = value; }
	}

	public bool Active
	{
		get { return _source != null; }
	}

	public float Volume
	{
		get { return Source.volume; }
		set { Source.volume = value; }
	}

	public int Priority
	{
		get { return Source.priority; }
		set { Source.priority = value; }
	}

	public float Pitch
	{
		get { return Source.pitch; }
		set { Source.pitch = value; }
	}

	public AudioMixerGroup MixerGroup
	{
		get { return Source.outputAudioMixerGroup; }
		set { Source.outputAudioMixerGroup = value; }
	}
}
