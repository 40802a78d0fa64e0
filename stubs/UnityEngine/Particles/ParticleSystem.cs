// Stand-in for UnityEngine.ParticleSystem: play state and settings held; emitted particles live for startLifetime in game time, nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; set; }
        public Vector3 normal { get; set; }
        public Vector3 velocity { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        readonly List<float> m_deaths = new List<float>();
        bool m_playing;

        public bool enableEmission { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public int maxParticles { get; set; } = 1000;
        public float playbackSpeed { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public bool isPlaying { get { return m_playing; } }
        public int particleCount { get { m_deaths.RemoveAll(t => t <= Time.time); return m_deaths.Count; } }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (var ps in Systems(withChildren)) ps.m_playing = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (var ps in Systems(withChildren)) ps.m_playing = false; }
        /// <summary>
        /// Only this system's particles are cleared. Unity's Clear() with no argument also clears
        /// the child systems.
        /// </summary>
        public void Clear() { m_deaths.Clear(); }

        public void Emit(int count)
        {
            for (int i = 0; i < count && particleCount < maxParticles; i++) m_deaths.Add(Time.time + startLifetime);
        }

        // Alive while it plays (a looping system) or while an emitted particle lives.
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
                if (ps.m_playing || ps.particleCount > 0) return true;
            return false;
        }

        // Particles collide with nothing here.
        public int GetSafeCollisionEventSize() { return 0; }
        public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents) { return 0; }
    }
}
