// Stand-in for UnityEngine's Resources: Load gives a blank placeholder asset (AudioClip, Sprite, Material) named by the path's last segment.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Resources {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void Clear() { cache.Clear(); }

        // With no type asked for, nothing is known about the asset: null.
        public static Object Load(string path) { return null; }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type) {
            string key = type.FullName + ":" + path;
            Object asset;
            if (cache.TryGetValue(key, out asset))
                return asset;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(AudioClip))
                asset = new AudioClip(name, 1f);
            else if (type == typeof(Sprite))
                asset = new Sprite(name);
            else if (type == typeof(Material))
                asset = new Material(name);
            else
                return null;
            cache[key] = asset;
            return asset;
        }
    }
}
