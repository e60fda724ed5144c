// Stand-in for UnityEngine.Time (engine not available here): scaled and real time advanced by
// EngineHost's frames.
namespace UnityEngine
{
    public sealed class Time
    {
        internal static float _time;
        internal static float _deltaTime;
        internal static float _realtime;
        internal static float _levelLoadTime;
        internal static int _frameCount;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 0.3333333f;

        public static float time { get { return _time; } }
        public static float deltaTime { get { return _deltaTime; } }
        public static float realtimeSinceStartup { get { return _realtime; } }
        public static float timeSinceLevelLoad { get { return _time - _levelLoadTime; } }
        public static int frameCount { get { return _frameCount; } }
        public static float fixedTime { get { return _time; } }
        /// <summary>
        /// Unity smooths this value over several frames, but this stub gives the last frame's
        /// deltaTime unchanged.
        /// </summary>
        public static float smoothDeltaTime { get { return _deltaTime; } }
    }
}
