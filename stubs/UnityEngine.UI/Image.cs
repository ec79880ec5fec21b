// Stand-in for UnityEngine.UI.Image: the sprite it shows, its colour and (from Behaviour) enabled.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
