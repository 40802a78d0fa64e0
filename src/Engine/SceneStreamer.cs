/*
 * A persistent singleton component that queues scene loads, starts them one at a time, and tracks
 * loaded Scene markers by name. LoadScene first unloads any loaded scene of the same name. It then
 * queues a SceneLoader with OnSceneLoaded subscribed and pumps the queue. Update, which Unity also
 * runs each frame, starts the next request when none is active and advances the active loader.
 * OnSceneLoaded records the scene, frees the active slot and raises SceneLoaded. The scene's
 * Unloaded event later removes its entry.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Engine
{
    public class SceneStreamer : MonoBehaviour, IService, IGameService
    {
        /// <summary>
        /// Event that fires when a scene has completed loading.
        /// </summary>
        public static event Action<Scene> SceneLoaded;
        
        public static SceneStreamer Instance
        {
            get
            {
                return Singleton.GetOrCreateComponent<SceneStreamer>();
            }
        }

        public Scene GetLoadedScene(string sceneName)
        {
            Scene scene;
            if (this.m_loadedScenesByName.TryGetValue(sceneName, out scene))
            {
                return scene;
            }

            // Returns null when no scene of that name is recorded.
            return null;
        }

        public bool IsSceneLoaded(string sceneName)
        {
            return this.m_loadedScenesByName.ContainsKey(sceneName);
        }

        public static SceneLoader Load(string sceneName, Action<Scene> onComplete, bool async = true, bool additive = false, int postLoadFrameDelay = 2)
        {
            // Load the level...
            return Instance.LoadScene(sceneName, onComplete, async, additive, postLoadFrameDelay);
        }

        /// <summary>
        /// The request that is currently loading. While it is null the queue may advance.
        /// </summary>
        private SceneLoader m_activeloader;

        private Queue<SceneLoader> m_requests = new Queue<SceneLoader>();

        private Dictionary<string, Scene> m_loadedScenesByName = new Dictionary<string, Scene>();

        public SceneLoader LoadScene(string sceneName, Action<Scene> onComplete, bool async = true, bool additive = false, int postLoadFrameDelay = 2)
        {
            Scene existingScene;
            // Unload raises the scene's Unloaded event, and OnSceneUnloaded then removes the
            // entry. The queued request therefore performs a fresh load instead of reusing the old
            // marker.
            if (this.m_loadedScenesByName.TryGetValue(sceneName, out existingScene))
            {
                // Scene is already loaded...
                existingScene.Unload();
            }

            var sceneLoader = new SceneLoader(sceneName, onComplete, async, additive, postLoadFrameDelay);
            // This handler is added after the caller's callback, so the caller's callback runs
            // first and OnSceneLoaded second.
            sceneLoader.Complete += OnSceneLoaded;

            m_requests.Enqueue(sceneLoader);

            // Pumps the queue at once, so an idle streamer starts this load within the same call.
            Update();

            return sceneLoader;
        }

        private void OnSceneLoaded(Scene loadedScene)
        {
            // Removing before adding leaves a single subscription even when the same marker is
            // reported more than once.
            loadedScene.Unloaded -= OnSceneUnloaded;
            loadedScene.Unloaded += OnSceneUnloaded;

            this.m_loadedScenesByName[loadedScene.SceneName] = loadedScene;
            // Clearing the active loader lets the next Update start the next queued request.
            this.m_activeloader = null;

            GameExtensions.SafeInvoke(SceneLoaded, loadedScene);
        }

        public void UnloadScene(string sceneName)
        {
            Scene existingScene;
            if (this.m_loadedScenesByName.TryGetValue(sceneName, out existingScene))
            {
                existingScene.Unload();
            }
        }

        private void OnSceneUnloaded(Scene scene)
        {
            scene.Unloaded -= OnSceneUnloaded;

            if (scene == null)
            {
                throw new ArgumentNullException("scene");
            }

            if (!m_loadedScenesByName.ContainsKey(scene.SceneName))
            {
                // We're already unloaded...
                return;
            }

            m_loadedScenesByName.Remove(scene.SceneName);

            System.GC.Collect();
        }

        public void SetLoaded(Scene scene)
        {
            OnSceneLoaded(scene);
        }

        private void Update()
        {
            while(m_activeloader == null && m_requests.Count > 0)
            {
                var request = m_requests.Dequeue();

                // A request for a scene that is already recorded completes at once with the
                // existing marker. The loop then moves on to the next request.
                if (this.m_loadedScenesByName.ContainsKey(request.SceneName))
                {
                    request.ForceRaiseCompletedEvent(this.m_loadedScenesByName[request.SceneName]);
                    continue;
                }

                request.Load();
                this.m_activeloader = request;
                // Only one loader runs at a time, and it is advanced below on every pump.
                break;
            }

            if (this.m_activeloader != null)
            {
                this.m_activeloader.Update();
            }
        }

        private void Awake()
        {
            // Keeps the streamer alive across non-additive level loads.
            DontDestroyOnLoad(this);
        }
    }
}
