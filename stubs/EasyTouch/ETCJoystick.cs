// Stand-in for EasyTouch Controls' ETCJoystick (and ETCAxis): axis values and move / touch-up events that the host sets and invokes.
using UnityEngine;
using UnityEngine.Events;

public class ETCAxis
{
    public float axisValue;
}

public class ETCJoystick : MonoBehaviour
{
    public ETCAxis axisX = new ETCAxis();
    public ETCAxis axisY = new ETCAxis();
    public UnityEvent onMove = new UnityEvent();
    public UnityEvent onTouchUp = new UnityEvent();
}
