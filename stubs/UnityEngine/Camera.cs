// Stand-in for UnityEngine's Camera: a plain perspective projection over Screen's size from the camera's transform; no rendering.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;

        // The enabled camera tagged "MainCamera" on an active object, or null.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy)
                        return camera;
                }
                return null;
            }
        }

        // Screen units per unit of (camera-space x or y) / depth.
        private float Focal { get { return Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        // x and y in pixels from the bottom left; z is the distance along the camera's forward axis.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3(Screen.width * 0.5f + local.x / depth * Focal,
                               Screen.height * 0.5f + local.y / depth * Focal, local.z);
        }

        // A ray from the near plane through the screen point (z ignored).
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - Screen.width * 0.5f) / Focal, (position.y - Screen.height * 0.5f) / Focal, 1f);
            Vector3 direction = transform.rotation * local;
            return new Ray(transform.position + direction * nearClipPlane, direction);
        }
    }
}
