// Stand-in for UnityEngine.AudioSource/AudioClip/AudioListener/AudioSettings: a source plays for its clip's length on the frame clock.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        /// <summary>
        /// The stream flag is ignored and no sample data is held, so a clip here is only a length.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public sealed class AudioSettings
    {
        /// <summary>
        /// Fixed at 48000 in this stub, where Unity reports the output device's actual rate.
        /// </summary>
        public static int outputSampleRate { get { return 48000; } }
        // The audio clock: the frame loop's unscaled time.
        public static double dspTime { get { return Time.unscaledTime; } }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    /// <summary>
    /// No sound is produced: playback is only a position tracked against dspTime, so volume, mute,
    /// mixer and 3D settings change nothing. A negative pitch still moves the position forward
    /// here, where Unity plays backwards.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        bool m_playing, m_paused;
        double m_startedAt;   // dspTime at which position m_offset was reached
        float m_offset;
        AudioClip m_clip;

        public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
        public bool loop { get; set; }
        public int priority { get; set; } = 128;
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        float Length { get { return m_clip == null ? 0f : m_clip.length; } }

        // Where playback stands now, advancing with the audio clock at the source's pitch.
        float Position
        {
            get
            {
                if (!m_playing || m_paused) return m_offset;
                float p = m_offset + (float)(AudioSettings.dspTime - m_startedAt) * Mathf.Abs(pitch);
                if (p < m_offset) return m_offset;
                if (loop && Length > 0f) return p % Length;
                return p;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_playing || m_paused || m_clip == null) return false;
                if (loop || AudioSettings.dspTime < m_startedAt) return true;
                return Position < Length;
            }
        }

        // A clip that has run to its end is back at 0, as in Unity.
        public float time
        {
            get { return m_playing && !m_paused && !isPlaying ? 0f : Position; }
            set { m_offset = Mathf.Clamp(value, 0f, Length); m_startedAt = AudioSettings.dspTime; }
        }

        public void Play()
        {
            if (m_paused) { UnPause(); return; }
            if (m_playing) m_offset = 0f;
            m_playing = m_clip != null;
            m_startedAt = AudioSettings.dspTime;
        }

        public void PlayScheduled(double time)
        {
            m_offset = 0f; m_paused = false;
            m_playing = m_clip != null;
            m_startedAt = time;
        }

        public void Stop() { m_playing = false; m_paused = false; m_offset = 0f; }

        public void Pause()
        {
            if (!isPlaying) return;
            m_offset = Position;
            m_paused = true;
        }

        void UnPause()
        {
            if (!m_paused) return;
            m_paused = false;
            m_startedAt = AudioSettings.dspTime;
        }

    }
}
