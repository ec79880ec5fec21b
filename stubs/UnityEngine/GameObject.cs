// Stand-in for UnityEngine's GameObject: name, tag, layer, active state, its components, messages and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool activeSelfField = true;
        internal bool isPrefab;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept as the layer here, unlike Unity, which logs an error for a layer outside
        /// 0 to 31.
        /// </summary>
        public int layer;

        public GameObject(string name) {
            this.name = name;
            transformField = (Transform)CreateComponent(typeof(Transform));
            EngineHost.Register(this);
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy {
            get {
                Transform parent = transformField.parent;
                return activeSelfField && ((object)parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public void SetActive(bool value) {
            if (activeSelfField == value)
                return;
            activeSelfField = value;
            EngineHost.Activate(this);
        }

        // ---- Components

        // Makes the component and puts it on this object, nothing else (no defaults, no life cycle).
        internal Component CreateComponent(Type type) {
            GameObject previous = EngineHost.constructing;
            EngineHost.constructing = this;
            try {
                Component c = (Component)Activator.CreateInstance(type, true);
                c.gameObjectField = this;
                components.Add(c);
                return c;
            } finally {
                EngineHost.constructing = previous;
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) {
            if (typeof(Transform).IsAssignableFrom(type)) {
                // A RectTransform replaces the plain Transform (same place in the hierarchy).
                if (!type.IsInstanceOfType(transformField)) {
                    Transform old = transformField;
                    transformField = (Transform)CreateComponent(type);
                    components.RemoveAt(components.Count - 1);
                    components[0] = transformField;
                    transformField.TakePlaceOf(old);
                    old.destroyed = true;
                }
                return transformField;
            }
            Component c = CreateComponent(type);
            EngineHost.ApplySerializerDefaults(c);
            if (c is Behaviour)
                EngineHost.Activate((Behaviour)c);
            return c;
        }

        public T GetComponent<T>() {
            foreach (Component c in components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        public T[] GetComponents<T>() { return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        // Depth first, this object first; inactive objects only when asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive) {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (Component c in components)
                if (c is T)
                    found.Add((T)(object)c);
            foreach (Transform child in transformField.children.ToArray())
                child.gameObject.CollectInChildren(found, includeInactive);
        }

        // ---- Messages: every MonoBehaviour on the object that has the method (any visibility, base classes too).

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            Report(Deliver(methodName, value), "SendMessage", methodName, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options) {
            bool received = false;
            foreach (Transform t in GetComponentsInChildren<Transform>())
                received |= t.gameObject.Deliver(methodName, null);
            Report(received, "BroadcastMessage", methodName, options);
        }

        private void Report(bool received, string kind, string methodName, SendMessageOptions options) {
            if (!received && options == SendMessageOptions.RequireReceiver && activeInHierarchy && !destroyed)
                Debug.LogError(kind + " " + methodName + " has no receiver!");
        }

        // A message to an inactive object is ignored.
        internal bool Deliver(string methodName, object value) {
            if (destroyed || !activeInHierarchy)
                return false;
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && EngineHost.CallMessage((MonoBehaviour)c, methodName, value))
                    received = true;
            return received;
        }

        // ---- Finding scene objects (active, not prefabs)

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return EngineHost.SceneObjects().FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }
}
