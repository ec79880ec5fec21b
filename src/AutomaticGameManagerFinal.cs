/*
 * Runs the final level's two phases. After the second door opens, it locks robot control, moves
 * and fixes the camera, raises the cube target, and starts the lightning and cube release. It then
 * counts cubes scored in the bin until it reaches the coordinator's cube count, and fades out
 * before loading the next level. The doorsOpened flag blocks the base manager's camera focusing
 * from then on. Physics solver iterations drop to 6 for phase two and are set to 100 when the
 * object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class AutomaticGameManagerFinal : AutomaticGameManager
{
	public GameObject fadeOutObject;
	public BouncingCubeCoordinator cubeCoordinator;
	public GameObject cubeTarget;
	public GameObject lightningBoltsParent;

	public Vector3 cameraPosPhaseTwo;

	private int numDoorsOpened = 0;
	
	private int requiredCubeCount;
	private int rescuedCubeCount = 0;

	private bool doorsOpened = false;

	private void DoorOpened()
	{
		++numDoorsOpened;

		// Only the second opening switches phases; the first call returns here, and so does every
		// later call, because the count has then passed 2.
		if (numDoorsOpened != 2)
			return;

		doorsOpened = true; // disable camera change on robot select

		Physics.solverIterationCount = 6;

		Camera.main.transform.position = cameraPosPhaseTwo;
		Camera.main.SendMessage("CameraFocusOnObject", cubeTarget);

		// The string form passes 3.5f as targetHeight, so the target rises to y = 3.5 before it is
		// activated.
		StartCoroutine ("MoveAndActivateSphere", 3.5f);

		// Read at the phase change; CubeScoredBin compares the running rescue count against this
		// value.
		requiredCubeCount = cubeCoordinator.getCubeCount();


		foreach (RobotController robot in robots)
			robot.ActiveControl = false;

		startParticles();
		SoundManager.playClip("PositiveBrass", .5f);
		GuiController.hideAll(guiController.manualSpecificGui);
	}

	private void OnDestroy()
	{
		Physics.solverIterationCount = 100;
	}

	public override void CubeScoredBin()
	{	
		++rescuedCubeCount;

		// Equality means EndFinalLevel is scheduled once, on the score that hits the total
		// exactly.
		if (rescuedCubeCount == requiredCubeCount)
		{
			Invoke("EndFinalLevel", 1.0f);
		}
	}


	// re-implement camera focuses to disable camera change when doors are opened
	public override void setJointFocus(int index, Transform rootTransform, 
	                                   bool onlySwitchRobots=false)
	{
		if (!doorsOpened)
			base.setJointFocus(index, rootTransform, onlySwitchRobots);
	}

	public override void FocusCamera(GameObject obj)
	{
		if (!doorsOpened)
			base.FocusCamera(obj);
	}

	private void EndFinalLevel()
	{
		SoundManager.playClip("PositiveFinale", .5f);

		fadeOutObject.SetActive(true);
		fadeOutObject.SendMessage("StartFade");
	}

	private void FadeEnded()
	{
		// Set before loadNextLevel so the level is marked beaten first.
		levelBeaten = true;
		loadNextLevel();
	}

	private void startParticles()
	{
		ParticleSystem[] lightning = lightningBoltsParent.GetComponentsInChildren<ParticleSystem>();
		// GetComponentsInChildren includes the parent's own system, so the first system found sets
		// the reference point.
		Vector3 startingPoint = lightning[0].transform.position;
		foreach (ParticleSystem bolt in lightning)
		{
			// Only direct children are repositioned, each up to 15 units further along x and
			// within 25 units either way on z, at the same height.
			if (bolt.transform.parent == lightningBoltsParent.transform)
			{
				Vector3 point = new Vector3(startingPoint.x + Random.Range(0f, 15f), startingPoint.y,
				                            startingPoint.z + Random.Range(-25f, 25f));
				bolt.transform.position = point;
				bolt.startDelay = Random.Range(.1f, 1.5f);
				
				ParticleSystem[] childBolts = bolt.GetComponentsInChildren<ParticleSystem>();
				foreach (ParticleSystem cb in childBolts)
				{
					// The child list also contains the bolt itself, which is skipped so its delay
					// is not doubled. Nested bolts are offset by the parent's delay, e.g. 0.8 plus
					// 0.2 gives 1.0.
					if (cb.gameObject != bolt.gameObject)
						cb.startDelay = cb.startDelay + bolt.startDelay;
				}
				
				bolt.Play();
			}
		}
	}

	private IEnumerator MoveAndActivateSphere(float targetHeight)
	{
		float currentHeight = cubeTarget.transform.position.y;
		Vector3 targetVec = new Vector3(cubeTarget.transform.position.x, targetHeight,
		                              cubeTarget.transform.position.z);
		// Moves at 10 units per second, one step per frame; rising from y = 0 to 3.5 takes about
		// 0.35 s, and the loop stops within 0.1 of the target.
		while (Mathf.Abs(targetHeight - currentHeight) > .1f)
		{
			cubeTarget.transform.position = Vector3.MoveTowards (cubeTarget.transform.position,
			                                                     targetVec,
			                                                     Time.deltaTime * 10.0f);
			yield return 0;
			currentHeight = cubeTarget.transform.position.y;
		}

		cubeTarget.SendMessage ("Activate");
		cubeCoordinator.SendMessage ("StartReleasingCubes");
	}

}
