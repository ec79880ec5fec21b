// Stand-in for UnityEngine's Rigidbody: keeps a body's settings and velocity; forces change the velocity only (no simulation).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        // The engine's default fixed time step, used to turn a continuous force into a velocity change.
        private const float FixedDeltaTime = 0.02f;

        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public Vector3 centerOfMass { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

        public void MovePosition(Vector3 position) { transform.position = position; }

        public bool IsSleeping() { return false; }
        public void WakeUp() { }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic)
                return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * FixedDeltaTime / mass; break;
                case ForceMode.Acceleration: velocity += force * FixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        // Pushes away from the explosion (its centre lowered by upwardsModifier), weaker with distance, nothing past radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
                                      float upwardsModifier, ForceMode mode)
        {
            Vector3 center = worldCenterOfMass;
            float distance = Vector3.Distance(center, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius)
                return;
            Vector3 direction = (center - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            if (direction == Vector3.zero)
                direction = Vector3.up;
            float strength = explosionRadius > 0f ? explosionForce * (1f - distance / explosionRadius) : explosionForce;
            AddForce(direction * strength, mode);
        }
    }
}
