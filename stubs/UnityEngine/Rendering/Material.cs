// Stand-in for UnityEngine.Material and Shader: named properties and keywords kept as set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly HashSet<string> s_keywords = new HashSet<string>();
        static readonly Dictionary<string, Shader> s_found = new Dictionary<string, Shader>();

        Shader(string name) { this.name = name; }

        // Shaders have no source here: Find hands back one shader object per name.
        public static Shader Find(string name)
        {
            Shader s;
            // Any name, including one that no shader has, gets a shader object here. Unity's
            // Shader.Find returns null for a name it cannot find.
            if (!s_found.TryGetValue(name, out s)) s_found[name] = s = new Shader(name);
            return s;
        }
        public static int globalMaximumLOD { get; set; } = int.MaxValue;
        public static void EnableKeyword(string keyword) { s_keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_keywords.Remove(keyword); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
        readonly HashSet<string> m_keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
        [System.Obsolete("Creating materials from shader source is no longer supported")]
        public Material(string contents) { shader = Shader.Find("Hidden/Internal-Colored"); name = ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var kv in source.m_props) m_props[kv.Key] = kv.Value;
            foreach (var k in source.m_keywords) m_keywords.Add(k);
        }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        T Get<T>(string name, T fallback) { object v; return m_props.TryGetValue(name, out v) && v is T t ? t : fallback; }

        /// <summary>
        /// This is true only for a property that has been set on this material. In Unity,
        /// HasProperty asks whether the material's shader declares the property.
        /// </summary>
        public bool HasProperty(string name) { return m_props.ContainsKey(name); }
        public void SetFloat(string name, float value) { m_props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { m_props[name] = (float)value; }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public void SetColor(string name, Color value) { m_props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetTexture(string name, Texture value) { m_props[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { m_props[name + "_ST.offset"] = value; }
        public void SetTextureScale(string name, Vector2 value) { m_props[name + "_ST.scale"] = value; }
        public void EnableKeyword(string keyword) { m_keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_keywords.Remove(keyword); }
        /// <summary>
        /// This always returns true and activates nothing. In Unity, SetPass activates the pass for
        /// drawing and returns false when nothing should be rendered with it.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }
}
