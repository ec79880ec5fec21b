// Stand-in for UnityEngine.UI.Button: a Selectable whose onClick the host invokes when it clicks it.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
