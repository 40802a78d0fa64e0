// Stand-in for UnityEngine.Animation (legacy), AnimationClip and AnimationEvent: clips by name and what plays, held as set.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AnimationEvent
    {
        public Object objectReferenceParameter { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
        string m_playing;

        public bool playAutomatically { get; set; } = true;
        public bool isPlaying { get { return m_playing != null; } }

        public void AddClip(AnimationClip clip, string newName) { m_clips[newName] = clip; }
        public bool Play(string animation)
        {
            if (!m_clips.ContainsKey(animation)) return false;
            m_playing = animation;
            return true;
        }
        public void Stop(string name) { if (m_playing == name) m_playing = null; }
        public bool IsPlaying(string name) { return m_playing == name; }
    }
}
