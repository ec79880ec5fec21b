/*
 * Spawner that keeps the release-type cubes it spawns in a list and destroys them in batches. A
 * batch is cleared when the count reaches a multiple of five, or when the explosive cube's sound
 * finishes, which also sets the cube score to 0. ExplodeAllCubes spawns that explosive cube above
 * the spawner and passes this object to it as its parent spawner.
 */
using UnityEngine;
using System.Collections.Generic;

public class CubeGoalSpawner : CubeSpawner {
    List<GameObject> spawnedCubes;

    public override void Start() {
        base.Start();
        spawnedCubes = new List<GameObject>();
    }

    public override void SpawnCube() {
        base.SpawnCube();
        if(spawnedCube != null) {
            CubeStateManager manage = spawnedCube.GetComponent<CubeStateManager>();
            if(manage.cubeType == LanraRo.CUBE_TYPE.RELEASE) {
                spawnedCubes.Add(spawnedCube);
            }
            // This check also runs after non-release spawns, and an empty list passes it (0 % 5 ==
            // 0), which just resets the list. With five release cubes tracked, all five are
            // destroyed.
            if(spawnedCubes.Count%5 == 0) { DestroySpawnedCubes(); }
        }
    }

    public void ExplodeAllCubes() {
        // The position is the spawner's rigidbody centre of mass raised by spawnHeight, and the
        // rotation is spawnYRotation degrees about world up.
        Vector3 pos = this.rigidbody.worldCenterOfMass + new Vector3(0.0f, spawnHeight, 0.0f);
        Quaternion rot = Quaternion.AngleAxis(spawnYRotation, Vector3.up);
        GameObject cube = Instantiate(explosiveCubePrefab, pos, rot) as GameObject;
        cube.SendMessage("SetParentSpawner", gameObject, SendMessageOptions.DontRequireReceiver);
    }

    void DestroySpawnedCubes() {
        foreach(GameObject cube in spawnedCubes) {
            Destroy(cube);
        }
        ResetSpawnedCubesList();
    }
    public void ResetSpawnedCubesList() {
        spawnedCubes = new List<GameObject>();
    }

    /// <summary>
    /// Destroys every tracked cube, starts a new empty list and sets the cube score to 0.
    /// </summary>
    public void ExplodingCubeSoundDone() {
        DestroySpawnedCubes();
        GameManager.Current.setCubeScore(0);
    }

    /// <summary>
    /// Overridden with an empty body so the base class handling for this case does not run.
    /// </summary>
    protected override void CubeOnSpawnerDestroyed() {
        return; //Don't want this otherwise
    }
}
