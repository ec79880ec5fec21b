/*
 * Command whose Execute asks the current GameManager to spawn a new cube.
 */
using UnityEngine;

public class CubeSpawnCommand : Command {
    public override void Execute() {
        GameManager.Current.spawnNewCube();
    }
}
