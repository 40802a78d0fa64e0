/*
 * The sound catalogue: the mixer, its groups, and a random file for a sound id.
 * AudioFileService is the implementation.
 */
using UnityEngine.Audio;

public interface IAudioFileService : IGameService
{
	AudioMixer AudioMixer { get; }
	AudioMixerGroup SoundEffectsGroup { get; }
	AudioMixerGroup MusicGroup { get; }
	AudioMixerGroup UISoundsGroup { get; }
	IAudioFile GetRandomAudioFile(string audioFileId);
}
