// Stand-in for UnityEngine.SceneManagement: scenes built from what the host registered, loaded single or additive.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Internal;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int m_handle;
        internal Scene(int handle) { m_handle = handle; }

        public int handle { get { return m_handle; } }
        public string name { get { return Scenes.Name(m_handle); } }
        public string path { get { return name; } }
        public int buildIndex { get { return Scenes.BuildIndex(name); } }
        public bool isLoaded { get { return Scenes.IsLoaded(m_handle); } }
        public bool IsValid() { return m_handle != 0; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects()
        {
            int h = m_handle;
            return ObjectOps.LiveGameObjects().Where(g => g.transform.parent == null && g.m_scene.m_handle == h).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.m_handle == b.m_handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_handle != b.m_handle; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).m_handle == m_handle; }
        public override int GetHashCode() { return m_handle; }
    }

    public class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        internal static void RaiseLoaded(Scene s, LoadSceneMode m) { var h = sceneLoaded; if (h != null) h(s, m); }
        internal static void RaiseUnloaded(Scene s) { var h = sceneUnloaded; if (h != null) h(s); }
        internal static void RaiseActiveChanged(Scene a, Scene b) { var h = activeSceneChanged; if (h != null) h(a, b); }
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }

        public static int sceneCount { get { return Scenes.LoadedCount; } }
        public static int sceneCountInBuildSettings { get { return Scenes.RegisteredCount; } }
        public static Scene GetActiveScene() { return new Scene(Scenes.Active); }
        public static bool SetActiveScene(Scene scene) { return Scenes.SetActive(scene.m_handle); }
        public static Scene GetSceneByName(string name) { return new Scene(Scenes.HandleOf(name)); }
        public static Scene GetSceneAt(int index) { return new Scene(Scenes.LoadedAt(index)); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Scenes.Queue(sceneName, mode, null); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(Scenes.NameAt(sceneBuildIndex), mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Scenes.Queue(sceneName, mode, op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(Scenes.NameAt(sceneBuildIndex), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(Scenes.NameAt(sceneBuildIndex), mode); }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Scenes.Unload(Scenes.HandleOf(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return Scenes.Unload(scene.m_handle); }
    }
}
