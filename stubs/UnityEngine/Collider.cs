// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider and Bounds: world boxes for queries, no contacts.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>
        /// Only a Rigidbody on this same GameObject is found here. In Unity, attachedRigidbody also
        /// finds one on a parent object, which is the body that a child collider belongs to.
        /// </summary>
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

        // The world axis-aligned box; a plain collider is a point at its transform.
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        protected static Vector3 AbsScale(Vector3 s) { return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        // Placed at the transformed center and scaled by the lossy scale; rotation is ignored.
        public override Bounds bounds
        {
            // This box is returned even when the collider is disabled or its object is inactive.
            // In that case Unity returns an empty box instead.
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, AbsScale(transform.lossyScale))); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = AbsScale(transform.lossyScale);
                float d = 2f * radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
                return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d));
            }
        }
    }

    public struct Bounds
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        // Squared distance from the point to the box (0 inside).
        public float SqrDistance(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            Vector3 closest = new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
            return (closest - point).sqrMagnitude;
        }

        // Slab test. A ray starting inside hits at distance 0.
        public bool IntersectRay(Ray ray, out float distance)
        {
            Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
            float near = 0f, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
                float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float la = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z;
                float ha = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < la || oa > ha) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (la - oa) / da, t2 = (ha - oa) / da;
                if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
                near = Math.Max(near, t1);
                far = Math.Min(far, t2);
                if (near > far) { distance = 0f; return false; }
            }
            distance = near;
            return true;
        }
    }
}
