// Stand-in for UnityEngine.Animator and its controllers: parameters, layer weights and the current state kept; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    /// <summary>
    /// The host's form of an animator controller asset: the layers it holds below its base layer, by name.
    /// </summary>
    public class AnimatorControllerAsset : RuntimeAnimatorController
    {
        public string[] Layers = new string[0];
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return name == m_name; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        readonly Dictionary<int, float> m_weights = new Dictionary<int, float>();
        readonly Dictionary<int, AnimatorStateInfo> m_states = new Dictionary<int, AnimatorStateInfo>();

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        T Get<T>(string name) { object v; return m_params.TryGetValue(name, out v) && v is T t ? t : default(T); }

        public void SetBool(string name, bool value) { m_params[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetFloat(string name, float value) { m_params[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        // With no state machine to consume it, a trigger stays set.
        public void SetTrigger(string name) { m_params[name] = true; }

        // The base layer, then the controller's.
        List<string> Layers
        {
            get
            {
                var layers = new List<string> { "Base Layer" };
                var asset = runtimeAnimatorController as AnimatorControllerAsset;
                if (asset != null) layers.AddRange(asset.Layers);
                return layers;
            }
        }

        public int GetLayerIndex(string layerName) { return Layers.IndexOf(layerName); }
        public void SetLayerWeight(int layerIndex, float weight)
        {
            if (layerIndex < 0 || layerIndex >= Layers.Count) { Debug.LogError("Invalid Layer Index '" + layerIndex + "'"); return; }
            m_weights[layerIndex] = weight;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // Layer -1 goes to the base layer here, while Unity plays the first state of that name
            // in any layer.
            int l = layer < 0 ? 0 : layer;
            // An unset time always restarts at 0 here, while Unity keeps a state that is already
            // playing at its current time.
            m_states[l] = new AnimatorStateInfo { m_name = stateName, normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime };
        }
        /// <summary>
        /// Switches at once and from time 0, while Unity blends over transitionDuration.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) { Play(stateName, layer, 0f); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo s; return m_states.TryGetValue(layerIndex, out s) ? s : default(AnimatorStateInfo);
        }
    }
}
