// Stand-in for UnityEngine's Component: a part of a GameObject; name, tag, lookups and messages go to that object.
namespace UnityEngine {
    public class Component : Object {
        internal GameObject gameObjectField;

        // Set before the constructor body runs, so a component's constructor may already use gameObject.
        public Component() { gameObjectField = EngineHost.constructing; }

        public GameObject gameObject { get { return gameObjectField; } }
        public Transform transform { get { return gameObjectField.transform; } }
        public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
        public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }
        public Rigidbody rigidbody { get { return gameObjectField.rigidbody; } }

        public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObjectField.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObjectField.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, SendMessageOptions options) { gameObjectField.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            gameObjectField.SendMessage(methodName, value, options);
        }

        // Engine parts (Animator, ...) override this; called once a frame after coroutines and Invokes, before
        // LateUpdate, while the object is active in the hierarchy (and, for a Behaviour, enabled).
        protected internal virtual void EngineUpdate() { }
    }
}
