/*
 * Static hub holding the user object and the context registry. Its per-frame Update ticks
 * ServiceProviders before updating the contexts.
 */
using UnityEngine;

public static class Game
{
    public static class Debug
    {
        public static bool Enabled = false;

        /// <summary>
        /// The Conditional attribute removes calls, including evaluation of their arguments,
        /// whenever UNITY_EDITOR is not defined.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void AssertFormatted(bool condition, string message, params object[] args)
        {
            var formattedMessage = string.Format(message, args);
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                UnityEngine.Debug.LogError(message);
                // Debug.Break pauses the editor after the error is logged.
                UnityEngine.Debug.Break();
            }
        }
    }

    public static Engine.Core.Users User = new Engine.Core.Users();
    public static Engine.GameContext Context = new Engine.GameContext();

    public static float deltaTime
    {
        get
        {
            // Returns 1 in the editor outside play mode, so code that multiplies by this value
            // takes one full step per call there.
            return Application.isEditor && !Application.isPlaying ? 1f : Time.deltaTime;
        }
    }

    public static void Update()
    {
        ServiceProviders.Update();
        Context.Update();
    }
}
