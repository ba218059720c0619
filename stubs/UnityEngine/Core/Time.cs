// Stand-in for UnityEngine.Time: the player loop advances it each frame (scaled and unscaled time,
// frame count, fixed step); timeScale scales deltaTime, and in a fixed step deltaTime is the fixed one.
namespace UnityEngine
{
    public static partial class Time
    {
        static float deltaTimeValue;
        static float unscaledDeltaTimeValue;
        internal static float timeSinceLevelLoadStart;

        public static float timeScale { get; set; } = 1f;

        public static float deltaTime => inFixedTimeStep ? fixedDeltaTime : deltaTimeValue;

        public static float unscaledDeltaTime => unscaledDeltaTimeValue;

        /// <summary>
        /// Equals the last frame's deltaTime here, whereas Unity smooths it over several frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTimeValue;

        public static float time { get; private set; }

        public static double timeAsDouble => time;

        public static float unscaledTime { get; private set; }

        public static double unscaledTimeAsDouble => unscaledTime;

        /// <summary>
        /// Advances only when a frame begins, unlike Unity's, which follows the real clock between
        /// frames.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;

        public static double realtimeSinceStartupAsDouble => unscaledTime;

        public static float timeSinceLevelLoad => time - timeSinceLevelLoadStart;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float fixedUnscaledDeltaTime => fixedDeltaTime;

        public static float fixedTime { get; internal set; }

        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        public static int frameCount { get; private set; }

        public static bool inFixedTimeStep { get; internal set; }

        /// <summary>
        /// Stored but never read, whereas Unity uses it to fix the frame time.
        /// </summary>
        public static int captureFramerate { get; set; }

        internal static void BeginFrame(float realDelta)
        {
            frameCount++;
            unscaledDeltaTimeValue = realDelta;
            unscaledTime += realDelta;
            deltaTimeValue = System.Math.Min(realDelta, maximumDeltaTime) * timeScale;
            time += deltaTimeValue;
        }

        internal static void ResetClock()
        {
            time = 0f;
            unscaledTime = 0f;
            fixedTime = 0f;
            frameCount = 0;
            deltaTimeValue = 0f;
            unscaledDeltaTimeValue = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            timeSinceLevelLoadStart = 0f;
            inFixedTimeStep = false;
        }
    }
}
