// Stand-in engine internals: the registered scene builders, the loaded scenes and pending (async) loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.Internal
{
    static class Scenes
    {
        internal const int DontDestroyHandle = -1;
        // Prefabs the host makes live outside every scene: never active in the hierarchy, kept across loads.
        internal const int PrefabHandle = -2;
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static readonly List<string> s_order = new List<string>();
        static readonly SortedDictionary<int, string> s_loaded = new SortedDictionary<int, string> { { 1, "" } };
        static readonly List<Tuple<string, LoadSceneMode, AsyncOperation>> s_pending = new List<Tuple<string, LoadSceneMode, AsyncOperation>>();
        static int s_next = 1, s_active = 1, s_building;

        internal static int Active { get { return s_active; } }
        internal static int Target { get { return s_building != 0 ? s_building : s_active; } }
        internal static string Name(int handle)
        {
            string n;
            if (handle == DontDestroyHandle) return "DontDestroyOnLoad";
            return s_loaded.TryGetValue(handle, out n) ? n : null;
        }
        internal static bool IsLoaded(int handle) { return s_loaded.ContainsKey(handle); }
        internal static int BuildIndex(string name) { return name == null ? -1 : s_order.IndexOf(name); }
        internal static string NameAt(int index) { return index >= 0 && index < s_order.Count ? s_order[index] : "Scene " + index; }

        internal static void Register(string name, Action build)
        {
            if (!s_order.Contains(name)) s_order.Add(name);
            s_builders[name] = build;
        }

        internal static void Queue(string name, LoadSceneMode mode, AsyncOperation op)
        {
            s_pending.Add(Tuple.Create(name, mode, op));
        }

        internal static void ProcessPending()
        {
            while (s_pending.Count > 0)
            {
                var p = s_pending[0];
                if (p.Item3 != null && !p.Item3.allowSceneActivation) { p.Item3.m_progress = 0.9f; return; }
                s_pending.RemoveAt(0);
                Load(p.Item1, p.Item2);
                if (p.Item3 != null) p.Item3.Complete();
            }
        }

        internal static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var g in ObjectOps.LiveGameObjects())
                    if (g.transform.m_parent == null && g.m_scene.m_handle > 0) ObjectOps.DestroyNow(g);
                s_loaded.Clear();
            }
            int handle = ++s_next;
            s_loaded[handle] = name;
            if (mode == LoadSceneMode.Single)
            {
                s_active = handle;
                Time.s_levelLoadTime = Time.s_time;
            }
            Action build;
            s_builders.TryGetValue(name, out build);
            int outer = s_building;
            s_building = handle;
            Lifecycle.s_defer++;
            try { if (build != null) build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Lifecycle.s_defer--; s_building = outer; }
            Lifecycle.RefreshAll();
            int index = BuildIndex(name);
            foreach (var b in Lifecycle.s_behaviours.ToArray())
                if (!b.m_destroyed && b.m_gameObject.activeInHierarchy) Lifecycle.Message(b, "OnLevelWasLoaded", index);
            SceneManager.RaiseLoaded(new Scene(handle), mode);
        }

        internal static void Reset()
        {
            s_builders.Clear(); s_order.Clear(); s_pending.Clear();
            s_loaded.Clear(); s_loaded[1] = ""; s_next = 1; s_active = 1; s_building = 0;
        }
    }
}
