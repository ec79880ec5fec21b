using UnityEngine;

public class RailController : MonoBehaviour
{
    public ConfigurableJoint sliderJoint;
    public AudioClip slideSound;
    public AudioSource soundSource;
    public Transform mountedRobotTransform;

    /// <summary>
    /// Converts the point to a clamped slider target, applies it, then calls the GameManager to
    /// resume robot clipping and, when a robot is mounted, focus joint 0 on it.
    /// </summary>
    public void SetTargetFromWorldPoint(Vector3 position)
    {
        float targetValue = worldPosToTarget(position);
        setTargetValue(targetValue);
        
        GameManager.Current.robotResumeClipping();

        if (mountedRobotTransform != null)
        {
            GameManager.Current.setJointFocus(0, mountedRobotTransform, true);
        }
    }
    public float worldPosToTarget(Vector3 worldPos)
    {
        Vector3 localPoint = sliderJoint.gameObject.transform.InverseTransformPoint(worldPos);
        // The local z is scaled by the slider's local z scale and clamped to ±linearLimit; e.g. z
        // 2, scale 0.3, limit 0.5 gives 0.6, clamped to 0.5.
        float target = localPoint.z * sliderJoint.gameObject.transform.localScale.z;
        float limit = sliderJoint.linearLimit.limit;

        float finalValue = Mathf.Clamp(target, -limit, limit);
        return finalValue;
    }
    public void setTargetValue(float value)
    {
        Vector3 newPos = sliderJoint.targetPosition;
        // The target lives in targetPosition.x, which getTargetValue reads back.
        newPos.x = value;
        sliderJoint.targetPosition = newPos;
        // The sound plays on every call.
        soundSource.PlayOneShot(slideSound);
    }
    public float getCurrentValue()
    {
        // Uses the same conversion as the target, so both values share one scale.
        return worldPosToTarget(sliderJoint.connectedBody.worldCenterOfMass);
    }
    public float getTargetValue()
    {
        return sliderJoint.targetPosition.x;
    }
}
