// Stand-in for UnityEngine's Joint, FixedJoint, ConfigurableJoint, SoftJointLimit and JointDrive: settings only; breaks come from the host.
namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public float breakForce { get; set; } = Mathf.Infinity;
    }

    public class FixedJoint : Joint
    {
    }

    public class ConfigurableJoint : Joint
    {
        public Vector3 targetPosition { get; set; }
        public Quaternion targetRotation { get; set; } = Quaternion.identity;
        public SoftJointLimit linearLimit { get; set; }
        /// <summary>
        /// A new joint's drive is all zeros here; the engine's maximumForce starts at
        /// float.MaxValue.
        /// </summary>
        public JointDrive angularXDrive { get; set; }
    }

    public struct SoftJointLimit
    {
        public float limit { get; set; }
    }

    public struct JointDrive
    {
        public float positionSpring { get; set; }
        public float positionDamper { get; set; }
        public float maximumForce { get; set; }
    }
}
