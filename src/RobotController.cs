using UnityEngine;
using System.Collections.Generic;
using Syrania;

/// <summary>
/// Drives one robot arm from its RobotInterface. Each frame every joint's drive is set from the
/// pose: target angle, spring from p, damper from d and the maximum force. While this robot has
/// the control in manual mode, the joystick turns the focused joint; in automatic mode the saved
/// commands set the pose.
/// </summary>
public class RobotController : MonoBehaviour
{
    public int indexInGameManager = -1; // Index in GameManager.robots, -1 until it is looked up
    public GameObject baseBottom;
    public ConfigurableJoint[] joints;
    public string joystickName = "JointSlider";
    public float jointSpeed = 90f; // Degrees per second at a full joystick
    public AudioSource motorSound;

    public bool ActiveControl;
    public bool noClipInput; // Set by player input, ends a no-clip that waits for input

    private RobotInterface robotInterface;
    private RobotInterface startInterface;
    private int focusIndex = 0;
    private bool manualMode = true;
    private bool muted;
    private bool clipUntilInput;

    private MagneticGrip magnet;
    private List<GameObject> touchingCubes = new List<GameObject>();
    private FixedJoint gripJoint;

    void Awake() {
        robotInterface = new RobotInterface();
        startInterface = robotInterface.Copy();
        magnet = transform.root.GetComponentInChildren<MagneticGrip>();
    }

    void Update() {
        bool driving = false;
        if (ActiveControl && manualMode) {
            float input = JoystickInterface.getValueX(joystickName);
            if (input != 0f) {
                robotInterface.angle[focusIndex] += input * jointSpeed * Time.deltaTime;
                noClipInput = true;
                driving = true;
            }
        }

        bool playMotor = driving && !muted && Settings.isRobotMotorSoundOn();
        if (playMotor && !motorSound.isPlaying) {
            motorSound.Play();
        }
        else if (!playMotor && motorSound.isPlaying) {
            motorSound.Stop();
        }

        if (clipUntilInput && noClipInput) {
            ResumeClipping();
        }
    }

    void FixedUpdate() {
        for (int i = 0; i < joints.Length; i++) {
            joints[i].targetRotation = Quaternion.AngleAxis(robotInterface.angle[i], Vector3.right);
            JointDrive drive = new JointDrive();
            drive.positionSpring = robotInterface.p_array[i];
            drive.positionDamper = robotInterface.d_array[i];
            drive.maximumForce = robotInterface.force[i];
            joints[i].angularXDrive = drive;
        }
    }

    public void setJointFocus(int index) {
        focusIndex = index;
    }

    // The world position of the focused joint
    public Vector3 getInactiveJointPosition() {
        return joints[focusIndex].transform.position;
    }

    // A copy, so that a saved position keeps its angles when the arm moves on
    public RobotInterface getRobotInterface() {
        return robotInterface.Copy();
    }

    // The pose brings its gripper state with it
    public void setRobotInterface(RobotInterface inInterface) {
        bool gripWasClosed = robotInterface.gripper;
        robotInterface = inInterface.Copy();
        if (robotInterface.gripper != gripWasClosed) {
            applyGrip();
        }
    }

    public void toggleGrip() {
        robotInterface.gripper = !robotInterface.gripper;
        applyGrip();
    }

    // Only called on a change, so the magnet is never switched off before it was first on
    private void applyGrip() {
        if (magnet != null) {
            magnet.On = robotInterface.gripper;
        }
        else if (robotInterface.gripper) {
            gripCube();
        }
        else {
            releaseCube();
        }
    }

    private void gripCube() {
        touchingCubes.RemoveAll(cube => cube == null);
        if (touchingCubes.Count > 0) {
            gripJoint = gameObject.AddComponent<FixedJoint>();
            gripJoint.connectedBody = touchingCubes[0].rigidbody;
        }
    }

    private void releaseCube() {
        if (gripJoint != null) {
            Destroy(gripJoint);
        }
        gripJoint = null;
    }

    // The cubes are being destroyed: let go of the joint without touching the cube
    public void ForgetGripCube() {
        releaseCube();
        touchingCubes.Clear();
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "RobotCube" && !touchingCubes.Contains(other.gameObject)) {
            touchingCubes.Add(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other) {
        touchingCubes.Remove(other.gameObject);
    }

    // Back to the pose that the robot started with
    public void reset() {
        setRobotInterface(startInterface);
    }

    public void setMute(bool mute) {
        muted = mute;
    }

    public void setMode(bool manual) {
        manualMode = manual;
    }

    // The arm passes through cubes for that many seconds
    public void NoClipRobot(float seconds) {
        clipUntilInput = false;
        setArmClipping(false);
        CancelInvoke("ResumeClipping");
        Invoke("ResumeClipping", seconds);
    }

    // The arm passes through cubes until the player gives input
    public void NoClipRobotUntilInput() {
        CancelInvoke("ResumeClipping");
        noClipInput = false;
        clipUntilInput = true;
        setArmClipping(false);
    }

    private void ResumeClipping() {
        clipUntilInput = false;
        setArmClipping(true);
    }

    private void setArmClipping(bool clip) {
        foreach (Collider armCollider in transform.root.GetComponentsInChildren<Collider>(true)) {
            if (armCollider.gameObject.tag == "RobotArmPart" && !armCollider.isTrigger) {
                armCollider.enabled = clip;
            }
        }
    }
}
