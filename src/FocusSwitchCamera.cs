/*
 * Orbit camera that follows a target at a stored offset. Messages set the rotate, zoom and height
 * inputs, and LateUpdate applies them to the offset before placing the camera and aiming it at the
 * target. Every target change goes through InitializeNewTarget, which resets the added height and
 * rebuilds the offset's direction and clamped length. If the target is destroyed, Update returns
 * to the starting target and offset, and GameManager is told about both resets and switches.
 */
using UnityEngine;

public class FocusSwitchCamera : MonoBehaviour {
    public GameObject target;
    GameObject defaultTarget;
    protected Vector3 targetPosition;
    public float minHeight;
    protected float zoom;
    protected float rotate;
    protected float addHeight;
    float lastAddedHeight;
    public float maxHeight=15.0f;
    protected Vector3 offset;
    Vector3 offsetUnitVector;
    float offsetMagnitude;
    float zoomFactor = 0.05f;
    float minMagnitude = 5.0f;
    public float maxMagnitude = 30.0f;
    Vector3 startingOffset;

    void Start() {
        // Stores the inspector target and the first offset as the defaults that Reset goes back
        // to.
        defaultTarget = target;
        InitializeNewTarget();
        startingOffset = offset;
    }

    void Update() {
        if(target == null) {
            Reset();
        }
        targetPosition = getTargetPos();
    }

    void SetRotate(float rotateIn) {
        rotate = rotateIn;
    }
    void SetHeight(float heightIn) {
        // Height builds up over calls, while rotate and zoom are per-frame rates that stay active
        // until set again. The last step is kept so UpdatePosition can undo it.
        addHeight += heightIn;
        lastAddedHeight = heightIn;
    }
    void SetZoom(float zoomIn) {
        zoom = zoomIn;
    }
    void setTarget(GameObject targetIn) {
        target = targetIn;
        // Keeps the camera on its current side of the new target but at the starting distance, so
        // a starting offset of length 12 puts it 12 units away.
        InitializeNewTarget((transform.position - target.transform.position).normalized * startingOffset.magnitude);
    }
    void InitializeNewTarget(Vector3? presetOffset=null) { //Need to call this every time target changes
        addHeight = 0.0f;
        targetPosition = getTargetPos();
        transform.LookAt(targetPosition);
        if(presetOffset == null) {
            offset = transform.position - targetPosition;
        } else {
            offset = (Vector3)presetOffset;
        }
        // The length is clamped after the direction is taken, so a length of 40 keeps its
        // direction and becomes 30 when LateUpdate rebuilds the offset.
        offsetMagnitude = Vector3.Magnitude(offset);
        offsetUnitVector = Vector3.Normalize(offset);
        offsetMagnitude = Mathf.Clamp(offsetMagnitude, minMagnitude, maxMagnitude);
    }
    Vector3 getTargetPos() {
        // Targets with a rigidbody are followed by their centre of mass; others by transform
        // position.
        if(target.rigidbody == null) {
            return target.transform.position;
        } else {
            return target.rigidbody.worldCenterOfMass;
        }
    }

    void LateUpdate () {
        if(target != null) {
            if(rotate != 0.0f) {
                // Turns the offset by rotate degrees about world up on every LateUpdate, so the
                // turn speed depends on frame rate.
                offset = Quaternion.AngleAxis(rotate, Vector3.up)*offset;
                offsetUnitVector = Vector3.Normalize(offset);
            }
            if(zoom != 0.0f) {
                // zoom is scaled by 0.05 each frame, so zoom 10 adds 0.5 units, and the length
                // then stays between 5 and maxMagnitude.
                offsetMagnitude += zoom*zoomFactor;
                offsetMagnitude = Mathf.Clamp(offsetMagnitude, minMagnitude, maxMagnitude);
            }
            // Rebuilds the offset from the stored length every frame, which is when a clamp made
            // in InitializeNewTarget takes effect.
            offset = offsetMagnitude*offsetUnitVector;
            UpdatePosition();
        }
    }

    public virtual void UpdatePosition() {
        Vector3 newCamPosition = targetPosition + offset + addHeight*Vector3.up;
        if(newCamPosition.y < minHeight || newCamPosition.y > maxHeight) {
            // Out-of-range heights undo the last height step once, so addHeight does not keep
            // growing while the position is pinned at the clamp.
            addHeight -= lastAddedHeight;
            lastAddedHeight = 0f;
        }
        // For example, target y 1, offset y 4 and addHeight 12 give 17, which is pinned to 15 with
        // the default maxHeight.
        newCamPosition.y = Mathf.Clamp(newCamPosition.y, minHeight, maxHeight);
        transform.position = newCamPosition;
        transform.LookAt(targetPosition);
    }

    void Reset() {
        target = defaultTarget;
        // Uses startingOffset directly, so the camera goes back to its first offset around the
        // default target.
        InitializeNewTarget(startingOffset);
        UpdatePosition();
        GameManager.Current.HandleEvent(GameEvent.CameraReset);
    }

    void CameraFocusOnObject(GameObject obj) { //obj here is the object it's focusing on
        // Focusing on an Environment-layer object sends the camera back to the default target
        // instead of following that object.
        if(obj.layer == LayerMask.NameToLayer("Environment")) {
            Reset();
        }
        else {
            setTarget(obj);
            GameManager.Current.HandleEvent(GameEvent.CameraSwitch);
        }
    }
}
