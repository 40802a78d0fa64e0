// Stand-in for UnityEngine.ParticleSystem: play state, emission switch and emitted count held; no particles are simulated.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool m_playing;

        public bool enableEmission { get; set; } = true;
        public bool isPlaying { get { return m_playing; } }
        public int particleCount { get; private set; }

        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
        public void Clear() { particleCount = 0; }
        public void Emit(int count) { particleCount += count; }
    }
}
