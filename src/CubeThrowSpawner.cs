/*
 * Pushes each spawned cube along throwForce in the spawner's local frame, either at spawn or, for
 * hidden spawns, when the cube appears. It also halves the aggressive spawn interval when the
 * score reaches 5.
 */
using UnityEngine;

public class CubeThrowSpawner : CubeSpawner
{

	public Vector3 throwForce;
	private float startingAggressiveInterval = -1.0f;

	public override void SpawnCube ()
	{
		base.SpawnCube ();

		// Apply throw force to the cube on creation
		if (spawnedCube != null && !hideWhileSpawn)
			spawnedCube.rigidbody.AddForce(transform.TransformDirection(throwForce));
	}

	// Apply throw force to a hidden cube once it appears
	protected override void onCubeAppear(GameObject cube)
	{
		cube.rigidbody.AddForce(transform.TransformDirection(throwForce));
	}

	protected override void NewCubeScore(int cubeScore)
	{
		if (cubeScore == 5)
		{
			// -1 marks the first value as unsaved, so it is stored only once. For example, 4 s
			// becomes 2 s at score 5, then 1 s at the next 5, and is reset to 4 s on a score of 0.
			if (startingAggressiveInterval == -1.0f)
				startingAggressiveInterval = aggressiveSpawnInterval;
			aggressiveSpawnInterval /= 2.0f;
			SetSpawnAggressive(false);
			SetSpawnAggressive(true);
		}
		else if (cubeScore == 0)
		{
			if (startingAggressiveInterval != -1.0f)
				aggressiveSpawnInterval = startingAggressiveInterval;
			SetSpawnAggressive(false);
			SetSpawnAggressive(true);
		}
	}
	
}
