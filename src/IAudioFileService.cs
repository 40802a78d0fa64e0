using UnityEngine.Audio;

/// <summary>
/// The sound catalogue: the clips by id, and the mixer with its groups that sounds play through.
/// </summary>
public interface IAudioFileService : IGameService
{
	AudioMixer AudioMixer { get; }

	AudioMixerGroup SoundEffectsGroup { get; }
	AudioMixerGroup MusicGroup { get; }
	AudioMixerGroup UISoundsGroup { get; }

	/// <summary>
	/// A weighted random file of the id, or null when the id is unknown.
	/// </summary>
	IAudioFile GetRandomAudioFile(string audioFileId);
}
