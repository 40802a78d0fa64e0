/*
 * A level's music: the clip ids it plays in order, the last one looping. Play() stops the playlist
 * that is playing and hands this one to the AudioSequencePlayer on the music mixer group.
 */
using UnityEngine;

public class PlaylistAsset : ScriptableObject
{
	public string[] Tracks;

	private static AudioSequencePlayer _player;

	public void Play()
	{
		if (Tracks == null || Tracks.Length == 0)
			return;

		if (_player == null)
		{
			_player = GameExtensions.CreateComponent<AudioSequencePlayer>("Music Playlist");
			DontDestroyOnLoad(_player.gameObject);
		}

		_player.Stop();
		_player.Priority = 0;
		if (GameServices.Has<IAudioFileService>())
			_player.MixerGroup = GameServices.Get<IAudioFileService>().MusicGroup;

		AudioSequence sequence = new AudioSequence();
		for (int i = 0; i < Tracks.Length; i++)
		{
			AudioSequenceNode node = sequence.Add(new AudioSequenceNode(Tracks[i]));
			if (i == Tracks.Length - 1)
				node.Loop();
		}
		_player.Play(sequence);
	}
}
