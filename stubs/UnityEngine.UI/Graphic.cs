// Stand-in for UnityEngine.UI's Graphic base: a UI element's tint colour (nothing is drawn).
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }
}
