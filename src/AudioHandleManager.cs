/*
 * Keeps every live AudioHandle, drives each one once per frame from Update, and recycles up to 25
 * AudioSources in a static pool shared by all handles. A handle gets its source from
 * CreateAudioSourceAndRegisterHandle, which also registers it. It gives the source back through
 * OnHandleDestroyed, which removes the handle and pools or destroys the source. Removals that
 * happen while Update walks the handles are deferred until the walk ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioHandleManager : MonoBehaviour
{
	public static bool HasFocus						{ get; private set; }

	private static Transform _parent;
	private static readonly AudioSource[] Pool 		= new AudioSource[25];
	private static readonly HashSet<AudioHandle>_activeHandles	= new HashSet<AudioHandle>();
	private static readonly HashSet<AudioHandle> _deferredHandles = new HashSet<AudioHandle>();
	private static bool _iteratingActiveHandles;

	public static void TogglePauseAllSounds()
	{
		foreach(AudioHandle h in _activeHandles)
		{
			h.TogglePause();
		}
	}

	public void OnApplicationFocus(bool focusState)
	{
		HasFocus = focusState;
	}

	protected void Update()
	{
		for(int i = 0; i < Pool.Length; ++i)
		{
			if(Pool[i] == null) Pool[i] = null; // see https://forum.unity3d.com/threads/are-references-to-destroyed-objects-really-null.467148/
		}

		if(_parent == null)
		{
			_parent = null;
		}

		_iteratingActiveHandles = true;

		foreach(AudioHandle handle in _activeHandles)
		{
			handle.Execute();
		}

		_iteratingActiveHandles = false;

		foreach(AudioHandle deferredHandle in _deferredHandles)
		{
			_activeHandles.Remove(deferredHandle);
		}
		_deferredHandles.Clear();
	}

	private void Awake()
	{
		HasFocus = true;
	}

	public static AudioSource CreateAudioSourceAndRegisterHandle(AudioHandle handle, string soundId)
	{
		_activeHandles.Add(handle);

		// Takes the first idle source, which is renamed but keeps its parent.
		for (int i = 0; i < Pool.Length; ++i)
		{
			if (Pool[i] != null)
			{
				AudioSource src = Pool[i];
				Pool[i] = null;
				src.gameObject.name = GetNameFor(soundId);
				return src;
			}
		}

		GameObject go = new GameObject(GetNameFor(soundId));

		// The parent is created lazily and recreated if it has been destroyed.
		if (_parent == null)
		{
			_parent = new GameObject("Sound Effects").transform;
		}

		go.transform.parent = _parent;
		return go.AddComponent<AudioSource>();
	}

	public static void OnHandleDestroyed(AudioHandle handle, AudioSource source)
	{
		// Avoid removing from hashset while iterating it. Instead use a deferred list and remove after
		if(_iteratingActiveHandles)
		{
			_deferredHandles.Add(handle);
		}
		else
		{
			_activeHandles.Remove(handle);
		}

		if (source != null)
		{
			for (int i = 0; i < Pool.Length; ++i)
			{
				if(Pool[i] == null)
				{
					Pool[i] = source;
					source.gameObject.name = "Sound (In pool)";
					return;
				}
			}

			// All 25 slots are full, so the extra source is discarded.
			Destroy(source.gameObject);
		}
	}

	private static string GetNameFor(string soundId)
	{
		return "Sound - " + soundId;
	}
}
