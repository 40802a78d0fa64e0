// Stand-in for UnityEngine.Animation (legacy), AnimationState, AnimationClip and AnimationEvent: clips by name, each with its
// state's speed, and what plays, held as set.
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

    public sealed class AnimationState
    {
        public float speed { get; set; } = 1f;
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
        readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        string m_playing;

        public bool playAutomatically { get; set; } = true;
        public bool isPlaying { get { return m_playing != null; } }

        public void AddClip(AnimationClip clip, string newName) { m_clips[newName] = clip; m_states[newName] = new AnimationState(); }
        public AnimationState this[string name] { get { AnimationState state; m_states.TryGetValue(name, out state); return state; } }
        /// <summary>
        /// Nothing advances here, so a clip stays playing until Stop, while Unity's stops once a
        /// clip that does not loop runs out.
        /// </summary>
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
