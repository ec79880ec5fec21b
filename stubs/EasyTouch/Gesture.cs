// Stand-in for EasyTouch's Gesture: what a (host-made) gesture carries to its handlers.
using UnityEngine;

public class Gesture
{
    public GameObject pickedObject;
    public Vector2 position;
    public Vector2 deltaPosition;
    public float deltaPinch;
    // Set by the host when the touch is over a UI element.
    public bool overUI;

    public bool IsOverUIElement() { return overUI; }
}
