/*
 * Wraps one Unity level load, either asynchronous or blocking and either additive or single, and
 * reports the scene's marker when it is found. Load starts loading the level named SceneName with
 * "_baked" appended. The owner then calls Update each frame: it waits for the async operation to
 * finish, then waits the post-load frame delay, then looks up the Scene marker by the plain
 * SceneName. A found marker is stored in LoadedScene, which calls its OnLoaded, and Complete is
 * raised. SceneLoadException only carries a scene name.
 */
using System;

using UnityEngine;

namespace Engine
{
    public class SceneLoadException : Exception
    {
        public string SceneName;

        public SceneLoadException(string sceneName)
        {
            this.SceneName = sceneName;
        }
    }

    /// <summary>
    /// Wraps additive Unity level loading.
    /// </summary>
    public class SceneLoader
    {
        /// <summary>
        /// Subscribers receive the found Scene marker. The constructor assigns the callback passed
        /// to it, which replaces any earlier subscribers.
        /// </summary>
        public event Action<Scene> Complete;
        
        /// <summary>
        /// The name of the scene to load.
        /// </summary>
        public string SceneName { get; set; }

        /// <summary>
        /// Are we loading additively?
        /// </summary>
        public bool Additive { get; set; }

        /// <summary>
        /// Are we loaded async?
        /// </summary>
        public bool ASync { get; set; }

        public bool IsLoaded { get; private set; }
        public bool IsLoading { get; private set; }

        public Scene LoadedScene
        {
            get
            {
                return this.m_loadedScene;
            }

            // Setting a non-null marker calls its OnLoaded hook on every assignment, not just the
            // first.
            private set
            {
                this.m_loadedScene = value;
                if (this.m_loadedScene != null)
                {
                    this.m_loadedScene.OnLoaded();
                }
            }
        }

        /// <summary>
        /// Default number of frames to wait after loading before the marker lookup runs.
        /// </summary>
        private const int   c_postLoadDelay = 2;

        private int         m_loadCompleteFrame;
        private Scene       m_loadedScene;
        private AsyncOperation  m_asyncloader;
        private int m_postLoadFrameDelay;

        public SceneLoader(string sceneName, Action<Scene> onComplete, bool async = true, bool additive = false, int postLoadFrameDelay = c_postLoadDelay)
        {
            this.Complete = onComplete;
            
            SceneName = sceneName;
            Additive = additive;
            ASync = async;
            this.m_postLoadFrameDelay = postLoadFrameDelay;
        }

        /// <summary>
        /// Each subscriber is invoked on its own and any exception it throws is logged. One failing
        /// handler therefore does not stop the later ones. With no subscribers nothing happens.
        /// </summary>
        public void ForceRaiseCompletedEvent(Scene loadedScene)
        {
            if (Complete != null) 
            {
                Delegate[] invocationList = Complete.GetInvocationList();
                
                foreach (Delegate subscriber in invocationList) 
                {
                    try 
                    {
                        subscriber.DynamicInvoke(loadedScene);
                    } 
                    catch (Exception e) 
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        public void Update()
        {
            if (IsLoading)
            {
                // IsLoading stays true across frames only for an async load, so m_asyncloader is
                // set whenever this check runs.
                if (m_asyncloader.isDone)
                {
                    this.m_loadCompleteFrame = Time.frameCount;

                    IsLoading = false;
                    IsLoaded = true;
                }
            }
            else
            {
                if (IsLoaded)
                {
                    // Example: the load completes on frame 100 with a delay of 2, so the first
                    // lookup runs on frame 103. With a delay of 0 it runs on frame 101, the frame
                    // after completion.
                    if (Time.frameCount - this.m_loadCompleteFrame >= m_postLoadFrameDelay + 1)
                    {
                        // The lookup repeats on each Update until a marker whose SceneName matches
                        // has been loaded.
                        this.LoadedScene = Scene.FindMarker(this.SceneName);

                        if (this.LoadedScene != null)
                        {
                            ForceRaiseCompletedEvent(m_loadedScene);
                        }
                    }
                }
            }
        }

        public void Load()
        {
            // Calling Load again while an async load is in progress is ignored.
            if (!this.IsLoading)
            {
                // Load the scene...
                string sceneName = SceneName;
                sceneName += "_baked";

                if (ASync)
                {
                    // If no operation is returned, IsLoading stays false. Update then does nothing
                    // and no event is raised.
                    m_asyncloader = (Additive) ? Application.LoadLevelAdditiveAsync(sceneName) : Application.LoadLevelAsync(sceneName);

                    IsLoading = m_asyncloader == null ? false : true;
                }
                else
                {
                    IsLoading = true;
                    // The fixed timestep is held at zero during the blocking load and set to 0.02
                    // afterwards. The value it had before is not restored.
                    Time.fixedDeltaTime = 0;

                    if (Additive)
                    {
                        Application.LoadLevelAdditive(sceneName);
                    }
                    else
                    {
                        Application.LoadLevel(sceneName);
                    }

                    IsLoading = false;
                    IsLoaded = true;

                    // For a blocking load, the post-load delay counts from the frame in which Load
                    // ran.
                    this.m_loadCompleteFrame = Time.frameCount;
                    Time.fixedDeltaTime = 0.02f;
                }
            }
        }

        public float GetProgressPercent()
        {
            // Blocking loads and loads that never started report 0. Otherwise this returns Unity's
            // async progress value.
            return !ASync || m_asyncloader == null ? 0 : m_asyncloader.progress;
        }
    }
}
