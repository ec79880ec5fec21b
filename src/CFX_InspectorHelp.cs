/*
 * Holds inspector help data (title, text and message type) and a Locked flag that the component's
 * context-menu entry clears.
 */
using UnityEngine;

public class CFX_InspectorHelp : MonoBehaviour {
    public bool Locked;
    public string Title;
    public string HelpText;
    public int MsgType;

    [ContextMenu("Unlock editing")]
    void Unlock() {
        Locked = false;
    }
}
