// Stand-in for UnityEngine.UI.ToggleGroup: keeps at most one of its toggles (those active and enabled) on.
namespace UnityEngine.UI
{
    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        // The toggles of this group that are active and enabled, found when needed.
        private Toggle[] ActiveToggles()
        {
            Toggle[] all = FindObjectsOfType(typeof(Toggle)) as Toggle[];
            return System.Array.FindAll(all, t => t.group == this && t.IsActive());
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in ActiveToggles())
            {
                if (other != toggle)
                    other.isOn = false;
            }
        }

        public bool AnyTogglesOn()
        {
            return System.Array.Exists(ActiveToggles(), t => t.isOn);
        }
    }
}
