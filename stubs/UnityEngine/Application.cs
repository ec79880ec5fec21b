// Stand-in for UnityEngine's Application: level loading (at the end of the frame, through EngineHost), Quit, OpenURL,
// platform (a non-iPhone player unless the host sets another before it builds the game; EngineHost.Reset leaves it).
namespace UnityEngine {
    public static class Application {
        public static int loadedLevel { get { return EngineHost.loadedLevel; } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static void LoadLevel(string name) { EngineHost.RequestLoad(EngineHost.SceneIndex(name), name); }
        public static void LoadLevel(int index) { EngineHost.RequestLoad(index, index.ToString()); }

        public static AsyncOperation LoadLevelAsync(string name) {
            AsyncOperation operation = new AsyncOperation();
            if (EngineHost.RequestLoad(EngineHost.SceneIndex(name), name))
                EngineHost.loadOperations.Add(operation);
            return operation;
        }

        public static void Quit() {
            EngineHost.QuitRequested = true;
            EngineHost.Note("quit");
        }

        public static void OpenURL(string url) { EngineHost.Note("open url: " + url); }
    }
}
