// Stand-in for UnityEngine's MeshRenderer: a Renderer for a mesh.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
