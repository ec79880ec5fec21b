// Stand-in for UnityEngine's Physics: queries against the colliders' world boxes; no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static int solverIterationCount = 6;

        // Hits the nearest enabled collider (triggers too, as the engine's default) on an active object.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float nearest = 0f;
            foreach (Collider collider in ActiveColliders())
            {
                float distance;
                if (collider.bounds.IntersectRay(ray, out distance) && (!found || distance < nearest))
                {
                    nearest = distance;
                    hitInfo.point = ray.GetPoint(distance);
                    found = true;
                }
            }
            return found;
        }

        // The enabled colliders on active objects whose box comes within radius of position.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider collider in ActiveColliders())
            {
                if (collider.bounds.SqrDistance(position) <= radius * radius)
                    result.Add(collider);
            }
            return result.ToArray();
        }

        private static IEnumerable<Collider> ActiveColliders()
        {
            foreach (Object found in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider collider = found as Collider;
                if (collider != null && collider.enabled && collider.gameObject.activeInHierarchy)
                    yield return collider;
            }
        }
    }
}
