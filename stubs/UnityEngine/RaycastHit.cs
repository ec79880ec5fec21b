// Stand-in for UnityEngine's RaycastHit: where Physics.Raycast hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }
}
