// Stand-in for UnityEngine's Screen: a fixed 1280x720 screen.
namespace UnityEngine {
    public static class Screen {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = -2; // the engine's SleepTimeout.SystemSetting
    }
}
