// Stand-in for UnityEngine's Transform: parent and children, local position/rotation/scale, world values composed up the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentField; } set { SetParent(value, true); } }

        public void SetParent(Transform parent, bool worldPositionStays) {
            Vector3 position = this.position, scale = lossyScale;
            Quaternion rotation = this.rotation;
            Attach(parent);
            if (worldPositionStays) {
                this.position = position;
                this.rotation = rotation;
                Vector3 parentScale = (object)parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            }
            EngineHost.Activate(gameObject);
        }

        // Moves this transform under parent (or to the root) without touching its local values.
        internal void Attach(Transform parent) {
            if ((object)parentField != null)
                parentField.children.RemoveAll(t => ReferenceEquals(t, this));
            parentField = parent;
            if ((object)parent != null)
                parent.children.Add(this);
        }

        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, whereas Unity
        /// throws a UnityException for a child index out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Transform root {
            get {
                Transform t = this;
                while ((object)t.parentField != null)
                    t = t.parentField;
                return t;
            }
        }

        public Vector3 position {
            get { return (object)parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = (object)parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return (object)parentField == null ? localRotation : parentField.rotation * localRotation; }
            set { localRotation = (object)parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 lossyScale {
            get { return (object)parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public void LookAt(Vector3 worldPosition) {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-12f)
                rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        public Vector3 TransformPoint(Vector3 point) {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return (object)parentField == null ? p : parentField.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 p = (object)parentField == null ? point : parentField.InverseTransformPoint(point);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        private static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        // Local values (RectTransform adds its own).
        internal virtual void CopyFrom(Transform source) {
            localPosition = source.localPosition;
            localRotation = source.localRotation;
            localScale = source.localScale;
        }

        // Used when a RectTransform replaces the plain Transform of an object.
        internal void TakePlaceOf(Transform old) {
            CopyFrom(old);
            parentField = old.parentField;
            if ((object)parentField != null)
                parentField.children[parentField.children.FindIndex(t => ReferenceEquals(t, old))] = this;
            children.AddRange(old.children);
            foreach (Transform child in children)
                child.parentField = this;
        }
    }
}
