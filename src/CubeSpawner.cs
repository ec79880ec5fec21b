using UnityEngine;
using System.Collections;

public class CubeSpawner : MonoBehaviour {

	public GameObject cubePrefab;
	public GameObject explosiveCubePrefab;
	public ParticleSystem spawnParticles;
	public ParticleSystem badSpawnParticles;
	public float spawnHeight = .1f;
	//Y rotation given to the spawned item
	public float spawnYRotation = 0;

	//how often the spawner should attempt to spawn cubes when there isn't any more room
	public float aggressiveSpawnInterval = 1;

	public GameObject redZone;

	/* This is how different spawners know when it is appropriate to spawn. Is it defined in the Inspector
	 * 	Never	
	 *		does not give itself a reason to spawn
	 *	AutomaticOnly	
	 *		If an aggressive spawner: it will aggressively spawn in automatic rounds, and only when it's space has been filled.
	 *		If a passive spawner(green outline): it will spawn during manual countdowns after the spawners are emptied.
	 *	ManualOnly
	 *		If an aggressive spawner: it will aggressively spawn during manual rounds, and only when it's space has been filled.
	 *		If a passive spwaner: it will spawn after automatic countdowns when it's's emptied
	 *	BothPhases
	 *		Combines previous two passive categories, combines the two aggressive categories.
	 */
	public CubeSpawnSystem whenSpawnAggressive;
	public CubeSpawnSystem whenSpawnRefill;

	public enum CubeSpawnSystem
	{
		Never,
		ManualOnly,	
		AutomaticOnly,
		BothPhases
	}
	private bool aggressiveSpawning = false;

	public bool playSound;
	public bool allowMultipleSpawnsPerFrame = false;
	public float explosiveCubeChance = 0;

	protected AudioSource audioSource;

	//Since spawning processing happens on the LateUpdate, after trigger events are determined and things are picked up.
	protected bool spawnedThisFrame = false;
	protected bool waitingToSpawn = false;

	//The amount of cubes currenty in this spawner
	protected int cubeCount = 0;
	//The amount of items currenty in this sppawner
	protected int itemCount = 0;
	protected GameObject spawnedCube;

	//whether or not to hide the cubes while they are being spawned, not to be confused with NIC hiding
	public bool hideWhileSpawn = true;

	// Use this for initialization
	public virtual void Start () {
		audioSource = GetComponent<AudioSource>();
	}


	private void LateUpdate(){
		// Reset after trigger events and pickups, so the one-spawn-per-frame guard holds across
		// coroutine, invoke and message calls in the same frame.
		spawnedThisFrame = false;

	}

	//instantiate a new cube
	public virtual void SpawnCube () {

		//Don't spawn if there be stuff in the way, and it won't have already spawned this frame
		if(!spawnCheck() && !spawnedThisFrame){

			// Measured from the pad's center of mass, e.g. a center at y 0.5 with spawnHeight 0.1
			// spawns at y 0.6.
			Vector3 spawnPosition = rigidbody.worldCenterOfMass + new Vector3(0, spawnHeight, 0);
			Quaternion spawnAngle = Quaternion.AngleAxis(spawnYRotation, Vector3.up);
			GameObject prefab = cubePrefab;
			// A chance of 0 never picks the explosive prefab; 0.25 picks it about a quarter of the
			// time.
			if(Random.Range(0f,1f) < explosiveCubeChance){
				prefab = explosiveCubePrefab;
			}
			spawnedCube = Instantiate(prefab, spawnPosition,spawnAngle) as GameObject;

			//tell the cube it was spawned from this object
			spawnedCube.SendMessage("SetParentSpawner", gameObject, SendMessageOptions.DontRequireReceiver);


			// if you want to hide it, start a savagely painful coroutine to hide and show it at the right time, because hide/show mechanic is bad
			if(hideWhileSpawn){
				// Hidden for 40% of the particle duration, e.g. 0.8s for a 2s effect.
				StartCoroutine(hideUntilSpawnDone(spawnedCube, .4f));
			}

			//if we're only allowed to spawn once per frame, mark true
			if(!allowMultipleSpawnsPerFrame){
				spawnedThisFrame = true;
			}

			//if sounds need to play, and they are turned on in game
			if(playSound && Settings.isSoundFxOn()){
				audioSource.Play();
			}

			//start playing the cube spawning effect
			spawnParticles.Stop();
			// Stop first so the effect restarts even if still playing.
			spawnParticles.Play();

			//if we were previously waiting to spawn, we're not anymore
			if(waitingToSpawn){
				// Stopping by name only works because SpawnWhenNextAble starts this coroutine by
				// its string name.
				StopCoroutine("SpawnWhenAble");
				waitingToSpawn = false;
			}

		}else{
			//spawn check failed

			//mark that spawn didn't happen
			spawnedCube = null;

			//if is not an aggressive spawner. Can't count on aggressive spawners to be able to time the badSpawnParticle spawn correctly
			if(!aggressiveSpawning && !spawnedThisFrame && badSpawnParticles != null){
				//play the "can't spawn" particles
				badSpawnParticles.Stop();
				// Aggressive spawners retry every interval, so their blocked attempts never play
				// the failure effect.
				badSpawnParticles.Play();
			}

		}
	}



	private void CountdownStarted(){
		//if the phase changed, change the only aggression to false, in case this spawner was "aggressive" it probably won't be now
		SetSpawnAggressive(false);
	}

	private void EnteringAutomaticMode(){

		//regardless of spawner type, they should attempt to intiially spawn once before doing anything else
		SpawnWhenNextAble(-1);

		//if is is aggresive spawner and should be aggressive, turn on aggressive spawning (this takes care of future spawns for when it's allowed)
		if(whenSpawnAggressive == CubeSpawnSystem.AutomaticOnly || whenSpawnAggressive == CubeSpawnSystem.BothPhases){
			SetSpawnAggressive(true);
		}
		else{
		//should not be aggressive during this phase, so disable aggressive
			SetSpawnAggressive(false);
		}

		//no action for a passive spawner, it already tried to (fill up / spawn in the beginning of the round). It doesn't really care about this phase

	}

	private void EnteringManualMode(){
		//regardless of spawner type, they should attempt to initially spawn once before doing anything else
		SpawnWhenNextAble(-1);

		//if is is aggresive spawner and should be aggressive, turn on aggressive spawning (this takes care of future spawns for when it's allowed)
		if(whenSpawnAggressive == CubeSpawnSystem.BothPhases || whenSpawnAggressive == CubeSpawnSystem.ManualOnly){
			SetSpawnAggressive(true);
		}
		else{
		//should not be aggressive during this phase, so disable aggressive
			SetSpawnAggressive(false);
		}

		
		//no action for a passive spawner, it already tried to (fill up / spawn in the beginning of the round). It doesn't really care about this phase
	}



	// This is called by the game manger when all the spawners are empty
	//we can assume that it is not the first round, because cubeSpawners will deal with that first round scenario on their own and recieve
	//the FIRST_CUBE_SPAWNER_EMPTY signal instead
	private void AllSpawnersEmpty(bool manualMode){

		// The phase decides which refill setting applies.
		if(manualMode){
			//this is called during manual mode

			//if this is a Manual cubeSpawner and it is emtpy, queue this spawner up at the earliest chance for a cube spawn, in being manual mode
			// if is spawns both when empty, but is an aggressive spawner, it won't accomplish anything since it will spawn before this event is called
			if(whenSpawnRefill == CubeSpawnSystem.ManualOnly || whenSpawnRefill == CubeSpawnSystem.BothPhases){
				SpawnWhenNextAble(-1);
			}
		}
		//same thing, but tell the spawner that is isn't manual mode
		if(!manualMode){
			if(whenSpawnRefill == CubeSpawnSystem.AutomaticOnly || whenSpawnRefill == CubeSpawnSystem.BothPhases){
				SpawnWhenNextAble(-1);
			}
		}
	}

	protected virtual void NewCubeScore(int cubeScore){

	}

	public IEnumerator hideUntilSpawnDone(GameObject cube, float percentage){

		//hide the cube
		cube.SendMessage("Hide");

		//wait some percentage of the length of the spawn particles
		yield return new WaitForSeconds(spawnParticles.duration * percentage);

		//check that it exists before retrieving the handle and revealing it
		if(cube){
			cube.SendMessage("UnHide");
			onCubeAppear(cube);
		}
	}

	protected virtual void onCubeAppear(GameObject cube){

	}
	private void SpawnWhenNextAble(float timeout){
		//if we're not already waiting to spawn, start waiting to spawn
		if(!waitingToSpawn){
		// Started by name so SpawnCube can stop it with StopCoroutine("SpawnWhenAble");
		// waitingToSpawn keeps a second waiter from starting.
		StartCoroutine("SpawnWhenAble", timeout);
		}
	}

	//wait until spawn conditions are fulfilled, then spawn a cube
	private IEnumerator SpawnWhenAble(float timeout){
		//mark that we're waiting to spawn
		waitingToSpawn = true;

		float startTime = Time.time;

		//while we're waiting for spawnCheck to be true, or the timeout hasn't been passed
		while(((Time.time - startTime < timeout) || timeout < 0) && spawnCheck()){
			//wait a frame
			yield return 0;
		}

		//OK, spawn
		SpawnCube();
		// Covers a failed attempt after a timeout, where SpawnCube leaves waitingToSpawn set.
		waitingToSpawn = false;
	}

	protected void SetSpawnAggressive(bool b){
		//save state
		aggressiveSpawning = b;

		//if the passed value is true and we aren't already spawning, start spawning baby
		if(aggressiveSpawning && !IsInvoking("SpawnCube")){
			// The IsInvoking check keeps repeated calls from stacking several schedules. The first
			// attempt comes after one interval, e.g. interval 1 gives attempts at 1s, 2s, 3s.
			InvokeRepeating("SpawnCube", aggressiveSpawnInterval, aggressiveSpawnInterval);
		}
		//if should stop spawning
		else if(!aggressiveSpawning){
			CancelInvoke("SpawnCube");
		}
	}

	//returns true if something is in the way
	public bool spawnCheck(){
		//cube count should not be negative, if so something needs fixed
		if(itemCount<0 || cubeCount < 0){
			throw new SyraniaException("negative item or cube count in cube spawner, this shouldn't happen. itemCount:" + itemCount + ", cubeCount:" + cubeCount);
		}
		// Any arm trigger or cube on the pad blocks spawning; only 0 + 0 counts as clear.
		return (itemCount + cubeCount != 0);
	}

	public int getCubeCount(){
		return cubeCount;
	}

	private void ResetCubeCount(){
		cubeCount = 0;
		// Only cubeCount is cleared; itemCount keeps tracking arm parts.
		setRedZoneVisible (true);
	}

	private void setRedZoneVisible(bool visible){
		if (redZone) {
			redZone.SetActive(visible);		
		}
	}



	//THIS STUFF IS MOSTLY HOUSEKEEPING

	//remove a cube from cube count if it has been destroyed
	protected virtual void CubeOnSpawnerDestroyed(){

		cubeCount--;
		if(cubeCount < 0) {
			// The count stays negative after throwing, so later spawnCheck calls also throw.
			throw new SyraniaException("Whoa bro, when a cube told it's parent spawner it was destroyed, it already hade a cube count of 0. new cube count:" + cubeCount);
		}
	}


	public virtual void OnTriggerEnter(Collider other){

		//if it's a GetPart
		if(other.gameObject.tag == "RobotArmPart" || other.gameObject.tag == "Grip"){
			//if it's just a trigger (not hitbox)
			if(other.isTrigger){
			//if it is the beginning of this taking place in the spawner, increment item count
			itemCount++;
			}
		}
		//else if it's a GetCube
		else if(other.gameObject.tag == "RobotCube"){
			//increment cube count
			cubeCount++;
			//wihtdraw the hide on the red Zone (if it exists)



			//tell the cube that it was spawned from this object
			other.gameObject.SendMessage("SetParentSpawner", gameObject, SendMessageOptions.DontRequireReceiver);
			// Hidden while a cube sits here; shown again when cubeCount returns to 0 or is reset.
			setRedZoneVisible(false);

		}
	}


	public virtual void OnTriggerExit(Collider other)
	{

		//if it's a GetPart
		if(other.gameObject.tag == "RobotArmPart" || other.gameObject.tag == "Grip"){
			//if it's just a trigger (not hitbox) {
			if(other.isTrigger){
			//decrement item count
			itemCount--;
			}
		}
		else if(other.gameObject.tag == "RobotCube"){
			//decrement cube count
			cubeCount--;
			other.gameObject.SendMessage("ForgetParentSpawner", SendMessageOptions.DontRequireReceiver);
		}
		
		//Finally once the cube leaves
		if(cubeCount == 0){
			// Runs on every exit while cubeCount is 0, including an arm part leaving an empty pad,
			// so the manager can be told more than once.
			GameManager.Current.CubeSpawnerEmpty();
			setRedZoneVisible(true);
		}
		
	}
}
