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
        public int buildIndex { get { return Scenes.BuildIndex(name); } }
        public bool isLoaded { get { return Scenes.IsLoaded(m_handle); } }
        public bool IsValid() { return m_handle != 0; }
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

        internal static void RaiseLoaded(Scene s, LoadSceneMode m) { var h = sceneLoaded; if (h != null) h(s, m); }

        public static Scene GetActiveScene() { return new Scene(Scenes.Active); }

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
    }
}
