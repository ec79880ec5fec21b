// Stand-in for UnityEngine's ScriptableObject: a data object made by CreateInstance (by class name).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class ScriptableObject : Object {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // The class of that name in a loaded assembly (the game's assembly "Game" first).
        public static ScriptableObject CreateInstance(string className) {
            Type type;
            if (!types.TryGetValue(className, out type)) {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                    Type[] all;
                    try { all = assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { all = e.Types; }
                    foreach (Type t in all)
                        if (t != null && (t.Name == className || t.FullName == className) && typeof(ScriptableObject).IsAssignableFrom(t)
                            && !t.IsAbstract && (type == null || assembly.GetName().Name == "Game"))
                            type = t;
                }
                types[className] = type;
            }
            if (type == null) {
                Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
                return null;
            }
            // Awake and OnEnable run at once, as the engine does for a new instance.
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            EngineHost.ApplySerializerDefaults(instance);
            EngineHost.CallLifeCycle(instance, "Awake");
            EngineHost.CallLifeCycle(instance, "OnEnable");
            return instance;
        }
    }
}
