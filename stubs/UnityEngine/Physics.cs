// Stand-in for UnityEngine's Physics: queries against the colliders' world boxes; no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static int solverIterationCount = 6;

        public static bool Raycast(Ray ray) { RaycastHit hit; return Raycast(ray, out hit, Mathf.Infinity); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }

        // Hits the nearest enabled collider (triggers too, as the engine's default) on an active object.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider collider in ActiveColliders())
            {
                float distance;
                Vector3 normal;
                if (collider.bounds.IntersectRay(ray, out distance, out normal) && distance <= maxDistance
                    && (!found || distance < hitInfo.distance))
                {
                    hitInfo.collider = collider;
                    hitInfo.distance = distance;
                    hitInfo.point = ray.GetPoint(distance);
                    hitInfo.normal = normal;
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
