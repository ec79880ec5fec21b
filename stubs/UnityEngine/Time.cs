// Stand-in for UnityEngine's Time: the host's frame clock; time and deltaTime are scaled by timeScale.
namespace UnityEngine {
    public static class Time {
        internal static double timeD, unscaledTimeD, fixedAccumulator;
        internal static float frameDeltaTime;
        internal static bool inFixedUpdate;
        private static float scale = 1f;

        public static float time { get { return (float)timeD; } }
        public static float unscaledTime { get { return (float)unscaledTimeD; } }
        public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : frameDeltaTime; } }
        public static float unscaledDeltaTime { get; internal set; }
        // One FixedUpdate a frame at timeScale 1.
        public static float fixedDeltaTime { get { return EngineHost.FrameLength; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }

        internal static void Reset() {
            timeD = unscaledTimeD = fixedAccumulator = 0;
            frameDeltaTime = unscaledDeltaTime = 0f;
            inFixedUpdate = false;
            scale = 1f;
            frameCount = 0;
        }

        // Start of a frame: one frame of the host's length passes.
        internal static void Advance() {
            frameCount++;
            unscaledDeltaTime = EngineHost.FrameLength;
            frameDeltaTime = EngineHost.FrameLength * scale;
            unscaledTimeD += unscaledDeltaTime;
            timeD += frameDeltaTime;
            fixedAccumulator += frameDeltaTime;
        }
    }
}
