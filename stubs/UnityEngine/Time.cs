// Stand-in for UnityEngine.Time: fixed 1/60 s frames scaled by timeScale, advanced by the frame loop.
namespace UnityEngine
{
    public sealed class Time
    {
        internal const float FrameSeconds = 1f / 60f;
        internal static float s_time, s_unscaledTime, s_deltaTime, s_unscaledDeltaTime, s_fixedTime, s_levelLoadTime;
        internal static int s_frameCount;
        internal static bool s_inFixedStep;
        static float s_timeScale = 1f;

        public static float deltaTime { get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        public static float time { get { return s_inFixedStep ? s_fixedTime : s_time; } }
        public static float unscaledTime { get { return s_unscaledTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }
        public static int frameCount { get { return s_frameCount; } }
        // Game time runs at 60 frames a second, so real time since start is the unscaled game time.
        public static float realtimeSinceStartup { get { return s_unscaledTime; } }
        public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }

        internal static void Reset()
        {
            s_time = s_unscaledTime = s_deltaTime = s_unscaledDeltaTime = s_fixedTime = s_levelLoadTime = 0f;
            s_frameCount = 0; s_inFixedStep = false; s_timeScale = 1f; fixedDeltaTime = 0.02f; maximumDeltaTime = 1f / 3f;
        }
    }
}
