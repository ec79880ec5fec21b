// Stand-in for the engine's player loop: the host's API (scenes, frames, notes, contacts) and the life cycle, coroutine and Invoke machinery behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
    public static class EngineHost {
        public const float FrameLength = 1f / 60f;   // unscaled seconds per frame
        public static bool QuitRequested;
        public static List<string> Notes = new List<string>();

        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static int loadedLevel = -1;
        private static int pendingLoad = -1;
        private static bool sceneLoaded;   // objects made before the first load stay in it
        internal static readonly List<AsyncOperation> loadOperations = new List<AsyncOperation>();

        private static readonly List<GameObject> objects = new List<GameObject>(); // every live GameObject, prefabs too
        internal static GameObject constructing;   // the object a component is being made for
        internal static int suspended;             // > 0 while a scene or a clone is being built: no life cycle yet
        private static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        private static List<Action> nextFrame = new List<Action>();

        private static int guardDepth;
        private static Exception firstError;

        internal class Invocation {
            public MonoBehaviour owner;
            public string methodName;
            public float repeatRate;   // < 0: once
            public double due;
        }

        // ================= Host API

        // Destroys everything (OnDisable/OnDestroy run, their errors ignored) and clears every stand-in's state.
        public static void Reset() {
            try {
                Guard(() => Array.ForEach(objects.ToArray(), DestroyNow));
            } catch (Exception) {
            }
            objects.Clear();
            scenes.Clear();
            loadedLevel = pendingLoad = -1;
            sceneLoaded = false;
            loadOperations.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            nextFrame = new List<Action>();
            constructing = null;
            suspended = guardDepth = 0;
            firstError = null;
            Time.Reset();
            PlayerPrefs.Load();
            Resources.Clear();
            Screen.sleepTimeout = -2;
            AudioListener.volume = 1f;
            QuitRequested = false;
            Notes = new List<string>();
            // The other stand-ins' static state (UI, input and store plug-ins).
            UnityEngine.EventSystems.EventSystem.current = null;
            global::EasyTouch.ResetForHost();
            Soomla.Store.SoomlaStore.ResetForHost();
        }

        // Build order = registration order (index 0 first).
        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        public static void LoadFirstScene() {
            if (scenes.Count == 0)
                throw new InvalidOperationException("No scene registered.");
            Guard(() => LoadScene(0));
        }

        public static string LoadedSceneName { get { return loadedLevel >= 0 && loadedLevel < scenes.Count ? scenes[loadedLevel].Key : ""; } }

        // One frame. An exception from game code does not stop the frame; the first one is thrown once it ended.
        // The input (the host's touches) runs at the start of the Update pass, where the engine's input events come.
        public static void RunFrame(Action input = null) { Guard(() => Frame(input)); }

        public static void RunSeconds(float seconds) {
            int frames = (int)Math.Ceiling(seconds / FrameLength - 1e-3);
            Guard(() => {
                for (int i = 0; i < frames; i++)
                    Frame(null);
            });
        }

        public static void Note(string line) {
            Notes.Add(line);
            Console.Out.WriteLine(line);
        }

        // Runs once at the end of the next frame.
        public static void NextFrame(Action action) { nextFrame.Add(action); }

        // Marks go and its children as a prefab asset: no life cycle, not found, kept across scene loads.
        // (Make prefabs in a scene's build action, where no Awake runs before the build ends.)
        public static GameObject Prefab(GameObject go) {
            go.isPrefab = true;
            foreach (Transform child in go.transform.children)
                Prefab(child.gameObject);
            return go;
        }

        public static void TriggerEnter(Collider trigger, Collider other) { Contact("OnTriggerEnter", trigger, other); }
        public static void TriggerExit(Collider trigger, Collider other) { Contact("OnTriggerExit", trigger, other); }

        private static void Contact(string message, Collider trigger, Collider other) {
            Guard(() => {
                Safely(() => trigger.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver));
                Safely(() => other.gameObject.SendMessage(message, trigger, SendMessageOptions.DontRequireReceiver));
            });
        }

        public static void BreakJoint(Joint joint) {
            Object.Destroy(joint);
            joint.gameObject.SendMessage("OnJointBreak", joint.breakForce, SendMessageOptions.DontRequireReceiver);
        }

        // The editor action: calls target's method marked [ContextMenu(menuItem)].
        public static void InvokeContextMenu(MonoBehaviour target, string menuItem) {
            for (Type t = target.GetType(); !IsEngineBase(t); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    foreach (ContextMenu menu in m.GetCustomAttributes(typeof(ContextMenu), false))
                        if (menu.menuItem == menuItem) {
                            CallMethod(m, target, null);
                            return;
                        }
            throw new ArgumentException("No [ContextMenu(\"" + menuItem + "\")] on " + target.GetType().Name);
        }

        // ================= Frame

        private static void Frame(Action input) {
            List<Action> due = nextFrame;
            nextFrame = new List<Action>();
            Time.Advance();

            foreach (MonoBehaviour b in Behaviours())
                if (b.enabledCalled && !b.started && !b.destroyed) {
                    b.started = true;
                    Safely(() => CallLifeCycle(b, "Start"));
                }
            // At timeScale 1 one FixedUpdate a frame (Time.fixedDeltaTime is FrameLength), none at 0.
            for (; Time.fixedAccumulator + 1e-6 >= Time.fixedDeltaTime; Time.fixedAccumulator -= Time.fixedDeltaTime) {
                Time.inFixedUpdate = true;
                try { Pass("FixedUpdate"); }
                finally { Time.inFixedUpdate = false; }
            }
            if (input != null)
                Safely(input);
            Pass("Update");

            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.Ready())
                    Safely(co.Step);
            coroutines.RemoveAll(co => co.done);

            foreach (Invocation inv in invokes.ToArray()) {
                if (!invokes.Contains(inv) || Time.timeD + 1e-5 < inv.due)
                    continue;
                if (inv.repeatRate >= 0f)
                    inv.due += inv.repeatRate;
                else
                    invokes.Remove(inv);
                MethodInfo method = FindMethod(inv.owner.GetType(), inv.methodName, 0);
                if (method == null)
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
                else
                    Safely(() => CallMethod(method, inv.owner, null));
            }

            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (!c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabledField))
                            Safely(c.EngineUpdate);

            Pass("LateUpdate");

            // End of frame: destroys (also those asked for meanwhile), then a pending scene load, then NextFrame actions.
            for (int round = 0; round < 10; round++) {
                Predicate<KeyValuePair<Object, double>> isDue = e => e.Value <= Time.timeD + 1e-5;
                List<Object> now = destroyQueue.FindAll(isDue).ConvertAll(e => e.Key);
                destroyQueue.RemoveAll(isDue);
                if (now.Count == 0)
                    break;
                now.ForEach(DestroyNow);
            }
            if (pendingLoad >= 0) {
                int index = pendingLoad;
                pendingLoad = -1;
                LoadScene(index);
            }
            due.ForEach(action => Safely(action));
        }

        private static void Pass(string method) {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.enabledCalled && !b.destroyed)
                    Safely(() => CallLifeCycle(b, method));
        }

        private static List<MonoBehaviour> Behaviours() {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour)
                        all.Add((MonoBehaviour)c);
            return all;
        }

        // ================= Scenes

        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

        internal static bool RequestLoad(int index, string label) {
            if (index < 0 || index >= scenes.Count) {
                Debug.LogError("Level '" + label + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            pendingLoad = index;
            return true;
        }

        // The old scene's objects are destroyed, the new scene is built, then its objects wake up.
        private static void LoadScene(int index) {
            if (sceneLoaded) {
                foreach (GameObject go in objects.ToArray())
                    if (!go.isPrefab)
                        DestroyNow(go);
                destroyQueue.Clear();
            }
            loadedLevel = index;
            Note("scene: " + scenes[index].Key);
            suspended++;
            try { Safely(scenes[index].Value); }
            finally { suspended--; }
            sceneLoaded = true;
            foreach (GameObject go in SceneObjects())
                if ((object)go.transform.parent == null)
                    Activate(go);
            loadOperations.ForEach(operation => operation.isDone = true);
            loadOperations.Clear();
        }

        // ================= Objects and life cycle

        internal static void Register(GameObject go) { objects.Add(go); }

        // Live scene objects (no prefabs), in the order they were made.
        internal static List<GameObject> SceneObjects() { return objects.FindAll(go => !go.isPrefab && !go.destroyed); }

        internal static void ScheduleDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t)); }

        internal static void Activate(GameObject go) {
            if (suspended == 0 && !go.isPrefab && !go.destroyed)
                Guard(() => UpdateTree(go));
        }

        internal static void Activate(Behaviour b) {
            if (suspended == 0 && !b.gameObject.isPrefab && !b.destroyed)
                Guard(() => UpdateBehaviour(b));
        }

        private static void UpdateTree(GameObject go) {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour)
                    UpdateBehaviour((Behaviour)c);
            foreach (Transform child in go.transform.children.ToArray())
                UpdateTree(child.gameObject);
        }

        // Awake the first time the object is active; OnEnable/OnDisable as "active and enabled" changes;
        // an object that went inactive loses its coroutines (its Invokes go on, as in the engine).
        private static void UpdateBehaviour(Behaviour b) {
            GameObject go = b.gameObject;
            if (b.destroyed || go.isPrefab)
                return;
            if (!b.awoken && go.activeInHierarchy) {
                b.awoken = true;
                Safely(() => CallLifeCycle(b, "Awake"));
            }
            bool on = b.awoken && !b.destroyed && b.enabledField && go.activeInHierarchy;
            if (on != b.enabledCalled) {
                b.enabledCalled = on;
                Safely(() => CallLifeCycle(b, on ? "OnEnable" : "OnDisable"));
            }
            if (!go.activeInHierarchy && b is MonoBehaviour)
                ((MonoBehaviour)b).StopAllCoroutines();
        }

        private static void DestroyNow(Object o) {
            if (o.destroyed)
                return;
            GameObject go = o as GameObject;
            if ((object)go != null) {
                DestroyTree(go);
                go.transform.Attach(null);
            } else if (o is Transform)
                Debug.LogError("Can't destroy Transform component of '" + o.name + "'. Destroy the game object instead.");
            else if (o is Component) {
                Retire((Component)o);
                ((Component)o).gameObject.components.RemoveAll(c => ReferenceEquals(c, o));
            } else
                o.destroyed = true;
        }

        private static void DestroyTree(GameObject go) {
            Array.ForEach(go.components.ToArray(), Retire);
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            go.destroyed = true;
            objects.RemoveAll(x => ReferenceEquals(x, go));
        }

        // OnDisable (if enabled) and OnDestroy (if it ever woke), then gone with its coroutines and Invokes.
        private static void Retire(Component c) {
            Behaviour b = c as Behaviour;
            if ((object)b != null && b.enabledCalled) {
                b.enabledCalled = false;
                Safely(() => CallLifeCycle(b, "OnDisable"));
            }
            if ((object)b != null && b.awoken)
                Safely(() => CallLifeCycle(b, "OnDestroy"));
            c.destroyed = true;
            coroutines.ForEach(co => co.done |= ReferenceEquals(co.owner, c));
            invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
        }

        // Public and [SerializeField] arrays and List<> fields left null become empty, strings "" (as the serializer leaves them).
        internal static void ApplySerializerDefaults(object o) {
            if (!(o is MonoBehaviour) && !(o is ScriptableObject))
                return;
            for (Type t = o.GetType(); !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(o) != null)
                        continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                        f.SetValue(o, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1)
                        f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(o, Activator.CreateInstance(ft));
                }
        }

        // ================= Reflection calls

        // The stand-in's own base classes, where the search for a script's fields and methods stops.
        internal static bool IsEngineBase(Type t) {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        private static readonly Dictionary<(Type, string), List<MethodInfo>> methodCache = new Dictionary<(Type, string), List<MethodInfo>>();

        // The instance methods of that name, any visibility, on the class and then its base classes.
        private static List<MethodInfo> Methods(Type type, string name) {
            List<MethodInfo> list;
            if (methodCache.TryGetValue((type, name), out list))
                return list;
            list = new List<MethodInfo>();
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition)
                        list.Add(m);
            return methodCache[(type, name)] = list;
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters) {
            return Methods(type, name).Find(m => m.GetParameters().Length == parameters);
        }

        // Calls with no argument or with value (default for a value type when null); exceptions come out unwrapped.
        internal static object CallMethod(MethodInfo method, object target, object value) {
            ParameterInfo[] ps = method.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
                args = new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try {
                return method.Invoke(target, args);
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // Awake, Start, Update, ... when the class has it; an IEnumerator result runs as a coroutine.
        internal static void CallLifeCycle(object target, string name) {
            MethodInfo method = FindMethod(target.GetType(), name, 0);
            object result = method == null ? null : CallMethod(method, target, null);
            if (result is IEnumerator && target is MonoBehaviour)
                ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
        }

        // One MonoBehaviour's part of SendMessage: a one-parameter method that takes the value, else a
        // parameterless one. True when it has a method of that name.
        internal static bool CallMessage(MonoBehaviour target, string name, object value) {
            List<MethodInfo> methods = Methods(target.GetType(), name).FindAll(m => m.GetParameters().Length < 2);
            if (methods.Count == 0)
                return false;
            MethodInfo chosen = methods.Find(m => {
                ParameterInfo[] ps = m.GetParameters();
                return ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value));
            }) ?? FindMethod(target.GetType(), name, 0);
            if (chosen == null) {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": its parameter does not take "
                    + (value == null ? "no value" : "a " + value.GetType().Name) + ".");
                return true;
            }
            object result = CallMethod(chosen, target, value);
            if (result is IEnumerator)
                target.StartCoroutine((IEnumerator)result);
            return true;
        }

        // ================= Errors: game code's exceptions do not stop the engine's work; the first comes out at the end.

        private static void Guard(Action body) {
            guardDepth++;
            try {
                body();
            } catch {
                if (guardDepth == 1 && firstError != null)
                    NoteError(TakeError());
                throw;
            } finally {
                guardDepth--;
            }
            if (guardDepth == 0 && firstError != null)
                ExceptionDispatchInfo.Capture(TakeError()).Throw();
        }

        private static void Safely(Action action) {
            try {
                action();
            } catch (Exception e) {
                if (guardDepth == 0)
                    throw;
                if (firstError == null)
                    firstError = e;
                else
                    NoteError(e);
            }
        }

        private static Exception TakeError() {
            Exception e = firstError;
            firstError = null;
            return e;
        }

        private static void NoteError(Exception e) { Note("error: " + e.GetType().Name + ": " + e.Message); }
    }
}
