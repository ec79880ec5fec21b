// Stand-in for UnityEngine's Object: name, destroyed-equals-null, Destroy at the end of the frame, Instantiate by reflection, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    public class Object {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object (or a real null) counts as null.
        internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b) {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) {
            if (other == null || other is Object)
                return this == (Object)other;
            return false;
        }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Destroyed at the end of the frame (or once t seconds of scaled time have passed).
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) {
            if (IsNull(obj))
                return;
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            return Clone(original, true, position, rotation);
        }

        // Active scene objects only (no prefabs); the array's element type is `type`.
        public static Object[] FindObjectsOfType(Type type) {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineHost.SceneObjects()) {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c))
                        found.Add(c);
            }
            Array result = Array.CreateInstance(type, found.Count);
            Array.Copy(found.ToArray(), result, found.Count);
            return (Object[])result;
        }

        // ---- Instantiate: the hierarchy is copied first, then every field, with references into it remapped.

        private static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation) {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            // Only GameObjects can be cloned here. A Component, Material or other Object original
            // fails this cast with InvalidCastException. The engine's Instantiate clones those
            // too; for a component it copies the whole GameObject and returns the copied
            // component.
            GameObject source = (GameObject)original;

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject clone;
            EngineHost.suspended++;
            try {
                clone = CloneTree(source, null, map, sources);
                clone.name = source.name + "(Clone)";
                clone.transform.localPosition = placed ? position : source.transform.position;
                clone.transform.localRotation = placed ? rotation : source.transform.rotation;
                foreach (Component c in sources) {
                    Component target = (Component)map[c];
                    CopyFields(c, target, map);
                    if (c is Behaviour)
                        ((Behaviour)target).enabledField = ((Behaviour)c).enabledField;
                    EngineHost.ApplySerializerDefaults(target);
                }
            } finally {
                EngineHost.suspended--;
            }
            EngineHost.Activate(clone);
            return clone;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources) {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfField = source.activeSelf;
            if (source.transform is RectTransform)
                copy.AddComponent<RectTransform>();
            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            if ((object)parent != null)
                copy.transform.Attach(parent);
            foreach (Component c in source.components) {
                if (c is Transform)
                    continue;
                map[c] = copy.CreateComponent(c.GetType());
                sources.Add(c);
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map, sources);
            return copy;
        }

        // All instance fields of the class chain down to the engine's own base classes.
        private static void CopyFields(object source, object target, Dictionary<object, object> map) {
            // Every instance field is copied, private and unserialized ones included. The engine's
            // Instantiate copies serialized fields only, and the rest keep their initial values.
            for (Type t = source.GetType(); t != null && !EngineHost.IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        // Objects inside the hierarchy map to their copies, others stay shared; containers and the plain
        // classes of the game and the stand-ins are copied.
        private static object CopyValue(object value, Dictionary<object, object> map) {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            object done;
            if (map.TryGetValue(value, out done))
                return done;
            if (value is Object)
                return value;
            Type type = value.GetType();
            if (value is Array) {
                Array source = (Array)value;
                Array array = (Array)source.Clone();
                map[value] = array;
                if (!type.GetElementType().IsValueType)
                    for (int i = 0; i < array.Length; i++)
                        array.SetValue(CopyValue(source.GetValue(i), map), i);
                return array;
            }
            if (value is IList && type.GetConstructor(Type.EmptyTypes) != null) {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map));
                return list;
            }
            // The engine does not serialize dictionaries, so its clone gets the field's initial
            // value rather than a copy.
            if (value is IDictionary && type.GetConstructor(Type.EmptyTypes) != null) {
                IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                map[value] = dict;
                foreach (DictionaryEntry e in (IDictionary)value)
                    dict[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return dict;
            }
            string assembly = type.Assembly.GetName().Name;
            if ((assembly == "Game" || assembly == "Stubs") && !type.IsDefined(typeof(CompilerGeneratedAttribute), false)
                && type.GetInterface("IEnumerator") == null) {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
