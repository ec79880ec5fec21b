// Stand-in for UnityEngine.EventSystems.EventSystem: the current selection and a host-set "pointer over UI" flag.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        // Set by the host while the simulated touch is over a UI element.
        public bool pointerOverUI;

        private GameObject m_CurrentSelected;

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        public void SetSelectedGameObject(GameObject selected) { m_CurrentSelected = selected; }

        public bool IsPointerOverGameObject() { return pointerOverUI; }

        void OnEnable() { current = this; }

        void OnDisable()
        {
            if (current == this)
                current = null;
        }
    }
}
