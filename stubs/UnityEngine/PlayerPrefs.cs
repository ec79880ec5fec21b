// Stand-in for UnityEngine's PlayerPrefs: saved settings, kept in memory for the run; where the host names a prefs
// file, EngineHost.Reset reads them from it, and Save (and the host at the end of its run) writes them to it.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
    public static class PlayerPrefs {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>The host's prefs file (plain text, a line a key: "key int 1", "key string text"), or null.</summary>
        public static string file;

        private static T Get<T>(string key, T defaultValue) {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { values[key] = value; }

        public static void Save() {
            if (file == null)
                return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
                lines.Add(pair.Key + (pair.Value is int ? " int " : " string ") + pair.Value);
            File.WriteAllLines(file, lines);
        }

        // Host side: the prefs as the file holds them (none without a file, or before its first write).
        internal static void Load() {
            values.Clear();
            if (file == null || !File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file)) {
                string[] parts = line.Split(new[] { ' ' }, 3);
                if (parts.Length == 3)
                    values[parts[0]] = parts[1] == "int" ? (object)int.Parse(parts[2]) : parts[2];
            }
        }
    }
}
