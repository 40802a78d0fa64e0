/*
 * On Awake, builds a table from id to clips by scanning active AudioFile components under this
 * object, using each file's GameObject name as its id, and then deactivates the direct children.
 * Files from different objects with the same name are merged under one id with a single warning.
 * Each file is repeated by its weight, so a uniform random pick becomes a weighted one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

public class AudioFileService : MonoBehaviour, IAudioFileService
{
	[SerializeField]
	private AudioMixer _mixer;
	[SerializeField]
	private AudioMixerGroup					_sfx;
	[SerializeField]
	private AudioMixerGroup					_music;
	[SerializeField]
	private AudioMixerGroup					_ui;
	private readonly Dictionary<string, AudioFile[]>_files = new Dictionary<string, AudioFile[]>();

	public AudioMixer AudioMixer					{ get{ return _mixer; } }

	public AudioMixerGroup SoundEffectsGroup	{ get{ return _sfx; } }
	public AudioMixerGroup MusicGroup			{ get{ return _music; } }
	public AudioMixerGroup UISoundsGroup		{ get{ return _ui; } }

	protected void Awake()
	{
		// Without includeInactive, files on inactive objects are skipped.
		AudioFile[] files = GetComponentsInChildren<AudioFile>();
		HashSet<string> duplicates = new HashSet<string>();
		Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
		Dictionary<string, LinkedList<AudioFile>> lists = new Dictionary<string, LinkedList<AudioFile>>();

		foreach(AudioFile file in files)
		{
			GameObject go = file.gameObject;
			string name = go.name;

			// A file with no clip is still registered and can be picked.
			if(file.AudioClip == null)
			{
				Debug.LogWarning("AudioFileService: AudioFile with id \"" + name + "\" has null AudioClip");
			}

			if(objects.ContainsKey(name))
			{
				// Several AudioFile components on the same object share its entry without a
				// warning.
				if(go != objects[name] && duplicates.Contains(name) == false)
				{
					Debug.LogWarning("AudioFileService: multiple entries with id \"" + name + "\"");
					duplicates.Add(name);
				}
			}
			else
			{
				lists.Add(name, new LinkedList<AudioFile>());
				objects.Add(name, go);
			}

			for(int i = 0; i < file.RandomSelectionWeight; ++i)
			{
				lists[name].AddLast(file);
			}
		}

		foreach(KeyValuePair<string, LinkedList<AudioFile>> pair in lists)
		{
			_files[pair.Key] = lists[pair.Key].ToArray();
		}

		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}
	}

	public IAudioFile GetRandomAudioFile(string audioFileId)
	{
		if(_files.ContainsKey(audioFileId) == false)
		{
			Debug.LogWarning("AudioFileService: Looking up inexistant sound: \"" + audioFileId + "\"");
			return null;
		}

		AudioFile[] files = _files[audioFileId];
		// The integer overload's maximum is exclusive, so every slot is reachable.
		return files[Random.Range(0, files.Length)];
	}
}
