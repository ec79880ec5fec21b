// Stand-in for UnityEngine.UI.Toggle: isOn, onValueChanged on a change, and its ToggleGroup.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private bool m_IsOn;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                if (m_Group != null && m_IsOn && IsActive())
                    m_Group.NotifyToggleOn(this);
            }
        }

        // Setting a new value fires onValueChanged. In a group, turning one on turns the others off;
        // the group's last toggle on stays on unless the group allows switching off.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                if (m_Group != null && IsActive())
                {
                    if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                    {
                        m_IsOn = true;
                        m_Group.NotifyToggleOn(this);
                    }
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }
}
