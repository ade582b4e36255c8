// Stand-in for the Unity engine's Time: frame time values, advanced by EngineHost.Step.
namespace UnityEngine
{
    public static class Time
    {
        static float s_time;
        static float s_unscaledTime;
        static float s_deltaTime;
        static float s_unscaledDeltaTime;
        static float s_realtime;
        static float s_levelLoadTime;
        static int s_frameCount;

        static Time()
        {
            Reset();
        }

        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        /// <summary>
        /// Unity reads this from the real clock, but here it grows only by the deltaTime passed to
        /// Advance.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }
        public static int frameCount { get { return s_frameCount; } }
        public static float timeScale { get; set; }
        public static float fixedDeltaTime { get; set; }
        /// <summary>
        /// This value is only stored here: Unity steps time by 1/captureFramerate each frame, but
        /// Advance never reads it.
        /// </summary>
        public static int captureFramerate { get; set; }

        internal static void Advance(float deltaTime)
        {
            s_frameCount++;
            s_unscaledDeltaTime = deltaTime;
            s_unscaledTime += deltaTime;
            s_realtime += deltaTime;
            s_deltaTime = deltaTime * timeScale;
            s_time += s_deltaTime;
        }

        internal static void LevelLoaded()
        {
            s_levelLoadTime = s_time;
        }

        internal static void Reset()
        {
            s_time = 0f;
            s_unscaledTime = 0f;
            s_deltaTime = 0f;
            s_unscaledDeltaTime = 0f;
            s_realtime = 0f;
            s_levelLoadTime = 0f;
            s_frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
