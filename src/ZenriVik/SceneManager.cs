/*
 * Swaps the one primary scene kept loaded beside the persistent one, with a full-screen overlay
 * faded over the swap. Every public entry point picks a scene name plus the venue and mode to
 * record, then starts the same Transition coroutine. The coroutine fades the overlay, waits out
 * the fade in real time and unloads the old primary scene. It then streams the new scene, polls
 * until the load callback delivers it, records scene, venue and mode, points LTGame's current
 * level at the Level found, calls back and fades the overlay away.
 */
using System;
using System.Collections;
using Engine;
using UnityEngine;
using ZenriVik.Services;

namespace ZenriVik
{
    /// <summary>
    /// Keeps one primary scene loaded beside the persistent one (the main menu or a level's venue) and swaps it.
    /// </summary>
    public class SceneManager : MonoBehaviour, ILevelTransition
    {
        public const string MainMenuSceneName = "MainMenu";

        public string EpilogueCarCrashSceneName = "epilogue_car_crash";

        public FullScreenOverlay Fader;

        public LTVenue? LoadedLTVenue { get; private set; }

        public LTGameMode? LoadedLTGameMode { get; private set; }

        public Scene PrimaryScene { get; private set; }

        public bool IsTransitioning { get; private set; }

        public void TransitionToMenu(float fadeOutDuration, float fadeInDuration, Action onLoaded)
        {
            // Venue and mode are recorded as null here, so a later Reload from the menu also
            // passes nulls.
            StartCoroutine(Transition(MainMenuSceneName, null, null, fadeOutDuration, fadeInDuration, onLoaded));
        }

        public void TransitionTo(LTVenue venue, LTGameMode mode, float fadeOutDuration, float fadeInDuration, Action onLoaded)
        {
            // A missing mode and venue pair throws right here, before any coroutine starts or the
            // overlay moves.
            var level = LTGame.Instance.GameModes[mode, venue];
            if (level == null)
            {
                throw new ArgumentException(string.Format("No {0} level for {1}.", mode, venue));
            }

            StartCoroutine(Transition(level.SceneName, venue, mode, fadeOutDuration, fadeInDuration, onLoaded));
        }

        public void Reload(float fadeOutDuration, float fadeInDuration, Action onReloaded)
        {
            // With no primary scene yet, Reload falls back to the main menu but still passes the
            // venue and mode last recorded.
            var sceneName = PrimaryScene != null ? PrimaryScene.SceneName : MainMenuSceneName;
            StartCoroutine(Transition(sceneName, LoadedLTVenue, LoadedLTGameMode, fadeOutDuration, fadeInDuration, onReloaded));
        }

        public void LoadEpilogueCarCrash(Action onLoaded)
        {
            // Both durations are zero, so the fade wait is skipped and the old scene is unloaded
            // in the same frame; the venue is forced to Epilogue while the current mode is kept.
            StartCoroutine(Transition(EpilogueCarCrashSceneName, LTVenue.Epilogue, LoadedLTGameMode, 0f, 0f, onLoaded));
        }

        private IEnumerator Transition(string sceneName, LTVenue? venue, LTGameMode? mode, float fadeOutDuration, float fadeInDuration, Action onLoaded)
        {
            IsTransitioning = true;

            if (Fader != null)
            {
                // The overlay's FadeIn runs over the fade-out time here, and its FadeOut over the
                // fade-in time at the end.
                Fader.FadeIn(fadeOutDuration);
            }
            if (fadeOutDuration > 0f)
            {
                // Real time, so a time scale of 0 (a paused game) does not stall the transition.
                yield return new WaitForSecondsRealtime(fadeOutDuration);
            }

            if (PrimaryScene != null)
            {
                PrimaryScene.Unload();
                PrimaryScene = null;
            }

            Scene loaded = null;
            // The callback fills the local and the loop polls it once a frame; if the callback
            // never delivers a scene, the coroutine waits forever with IsTransitioning left true.
            SceneStreamer.Load(sceneName, scene => loaded = scene, true, true, 0);
            while (loaded == null)
            {
                yield return null;
            }

            PrimaryScene = loaded;
            LoadedLTVenue = venue;
            LoadedLTGameMode = mode;

            // FindObjectOfType gives null when no Level exists in any loaded scene, as in the main
            // menu.
            LTGame.Instance.CurrentLevel = FindObjectOfType<Level>();

            // Cleared before onLoaded runs, so the callback already sees the transition finished
            // while the overlay has not yet started fading away.
            IsTransitioning = false;
            onLoaded.SafeInvoke();

            if (Fader != null)
            {
                Fader.FadeOut(fadeInDuration);
            }
        }
    }
}
