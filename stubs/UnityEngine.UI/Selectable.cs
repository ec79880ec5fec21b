// Stand-in for UnityEngine.UI.Selectable (and its ColorBlock / SpriteState): the interactable state shared by Button and Toggle.
namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color disabledColor;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock block;
                block.disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f);
                return block;
            }
        }
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public SpriteState spriteState;

        [SerializeField] private Image m_TargetImage;

        // The Image it tints or swaps: the one set here, else the Image on the same GameObject.
        public Image image
        {
            get { return m_TargetImage != null ? m_TargetImage : GetComponent<Image>(); }
            set { m_TargetImage = value; }
        }

        public bool IsInteractable()
        {
            return interactable && IsActive();
        }

        public bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }
}
