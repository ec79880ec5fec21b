// Stand-in for the EasyTouch input plug-in: its static gesture events, raised by the host instead of by real touches.
using UnityEngine;

public delegate void GestureHandler(Gesture gesture);

public class EasyTouch : MonoBehaviour
{
    public static event GestureHandler On_SimpleTap;
    public static event GestureHandler On_DoubleTap;
    public static event GestureHandler On_LongTap;
    public static event GestureHandler On_LongTapEnd;
    public static event GestureHandler On_Drag;
    public static event GestureHandler On_DragEnd;
    public static event GestureHandler On_Pinch;
    public static event GestureHandler On_PinchEnd;

    // Host raisers: each calls the subscribers of its event, nothing when there are none.
    public static void RaiseSimpleTap(Gesture gesture) { if (On_SimpleTap != null) On_SimpleTap(gesture); }
    public static void RaiseDoubleTap(Gesture gesture) { if (On_DoubleTap != null) On_DoubleTap(gesture); }
    public static void RaiseLongTap(Gesture gesture) { if (On_LongTap != null) On_LongTap(gesture); }
    public static void RaiseLongTapEnd(Gesture gesture) { if (On_LongTapEnd != null) On_LongTapEnd(gesture); }
    public static void RaiseDrag(Gesture gesture) { if (On_Drag != null) On_Drag(gesture); }
    public static void RaiseDragEnd(Gesture gesture) { if (On_DragEnd != null) On_DragEnd(gesture); }
    public static void RaisePinch(Gesture gesture) { if (On_Pinch != null) On_Pinch(gesture); }
    public static void RaisePinchEnd(Gesture gesture) { if (On_PinchEnd != null) On_PinchEnd(gesture); }

    // Drops every subscriber (EngineHost.Reset calls it).
    public static void ResetForHost()
    {
        On_SimpleTap = null;
        On_DoubleTap = null;
        On_LongTap = null;
        On_LongTapEnd = null;
        On_Drag = null;
        On_DragEnd = null;
        On_Pinch = null;
        On_PinchEnd = null;
    }
}
