using UnityEngine;

/// <summary>
/// A goal collider. A cube that enters its trigger is scored once; where the goal marks a drop
/// through, the cube is punished instead.
/// </summary>
public class CubeGoal : MonoBehaviour
{
    public bool dropThrough;

    void OnTriggerEnter(Collider other) {
        GameObject cube = other.gameObject;
        if (cube.tag != "RobotCube") {
            return;
        }
        cube.tag = "RobotCubeScored";

        if (dropThrough) {
            cube.SendMessage("SetPunishOnDestruct", true);
            cube.SendMessage("SelfDestruct", false);
        }
        else {
            cube.SendMessage("Smile", true);
            cube.SendMessage("SelfDestruct", true);
            GameManager.Current.CubeScoredBin();
        }
    }
}
