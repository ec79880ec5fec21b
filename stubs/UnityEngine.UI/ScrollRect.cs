// Stand-in for UnityEngine.UI.ScrollRect: only the horizontal scroll position, 0 (left end) to 1 (right end).
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private float m_HorizontalNormalizedPosition;

        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = Mathf.Clamp(value, 0f, 1f); }
        }
    }
}
