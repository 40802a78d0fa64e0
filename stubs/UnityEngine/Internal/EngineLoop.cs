// Stand-in engine internals: the host/test API that runs frames, registers scenes and resources, and resets the engine.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine.Internal
{
    public static class EngineLoop
    {
        /// <summary>Raised at the start of each frame, after time and input advanced.</summary>
        public static event Action FrameStarted;
        /// <summary>Raised each frame after Update, Invoke timers and coroutines, before LateUpdate.</summary>
        public static event Action BeforeLateUpdate;

        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested { get; private set; }
        /// <summary>What Debug.isDebugBuild answers (false: a release build).</summary>
        public static bool DebugBuild { get; set; }

        /// <summary>Runs one frame of 1/60 s (times Time.timeScale).</summary>
        public static void Step()
        {
            Scenes.ProcessPending();
            Time.s_frameCount++;
            Time.s_unscaledDeltaTime = Time.FrameSeconds;
            Time.s_deltaTime = Time.FrameSeconds * Time.timeScale;
            Time.s_unscaledTime += Time.s_unscaledDeltaTime;
            Time.s_time += Time.s_deltaTime;
            InputFeed.Snapshot();
            Raise(FrameStarted);

            Lifecycle.RunStarts();
            while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-5f && Time.fixedDeltaTime > 0f)
            {
                Time.s_fixedTime += Time.fixedDeltaTime;
                Time.s_inFixedStep = true;
                try { Lifecycle.Call("FixedUpdate"); Contacts.Step(); Coroutines.ResumeFixed(); }
                finally { Time.s_inFixedStep = false; }
            }

            Coroutines.s_tick = Time.s_frameCount;
            Lifecycle.Call("Update");
            Invokes.Run();
            Coroutines.ResumeAfterUpdate();
            Raise(BeforeLateUpdate);
            Lifecycle.Call("LateUpdate");
            Coroutines.ResumeEndOfFrame();

            ObjectOps.ProcessDestroys();
            Lifecycle.Compact();
            Scenes.ProcessPending();
        }

        /// <summary>Runs that many frames.</summary>
        public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }

        /// <summary>Registers what SceneManager.LoadScene / Application.LoadLevel build for that scene name
        /// (its build index is the order of registration). Objects made in it belong to the scene and get
        /// Awake/OnEnable once the whole builder has run, as in a loaded scene.</summary>
        public static void RegisterScene(string name, Action build) { Scenes.Register(name, build); }

        /// <summary>Loads a registered scene now, as a pending SceneManager.LoadScene would at the next frame.</summary>
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) { Scenes.Load(name, mode); }

        /// <summary>Makes a prefab: a GameObject outside every scene, like a prefab asset. It and what is put under it
        /// get no messages and are not found by Find/FindObjectOfType; Object.Instantiate makes live, active copies.</summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.m_scene = new Scene(Scenes.PrefabHandle);
            return go;
        }

        /// <summary>Makes Resources.Load(path) return that asset.</summary>
        public static void RegisterResource(string path, Object asset) { Resources.s_assets[path] = asset; }

        /// <summary>Gives a layer its name, for LayerMask.NameToLayer / LayerToName / GetMask.</summary>
        public static void DefineLayer(int layer, string name) { LayerMask.Define(layer, name); }

        /// <summary>Destroys every object, and clears scenes, resources, time, input and pending timers (for tests).
        /// PlayerPrefs are saved and read again from the file on next use.</summary>
        public static void Reset()
        {
            PlayerPrefs.SaveIfLoaded();
            ObjectOps.Reset();
            Lifecycle.Reset();
            Contacts.Reset();
            Coroutines.Reset();
            Invokes.Reset();
            Scenes.Reset();
            Resources.s_assets.Clear();
            Time.Reset();
            Input.Reset();
            InputFeed.Reset();
            PlayerPrefs.Forget();
            QuitRequested = false;
        }

        internal static void RequestQuit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            Lifecycle.Broadcast("OnApplicationQuit");
            PlayerPrefs.SaveIfLoaded();
        }

        static void Raise(Action a)
        {
            if (a == null) return;
            foreach (Action h in a.GetInvocationList())
            {
                try { h(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
