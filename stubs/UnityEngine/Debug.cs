// Stand-in for UnityEngine's Debug: log lines become EngineHost notes ("log: ...", "error: ...").
namespace UnityEngine {
    public static class Debug {
        private static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { EngineHost.Note("log: " + Text(message)); }
        public static void LogError(object message) { EngineHost.Note("error: " + Text(message)); }
    }
}
