using UnityEngine;
using System.Collections;
using Syrania;
using System.Collections.Generic;


public class GameManager : MonoBehaviour {

    // Static
    public static GameManager Current;  // The current GameManager in the scene

    // View
    public GuiController guiController; // The GUI Controller
    public int levelId;                 // the id for the level (analytics)
    public static Sprite UnlockItemSprite;
    public static string UnlockItemName;
    public static string UnlockItemNextLevel;
    public Sprite unlockSprite;
    public string unlockName;
    public bool waitForTutorial; // For the first level, we want to wait for the tutorial to be completed to start the level.

    public bool addToCubeScore;


    private bool levelStarted;
    private bool countingDown;
    protected bool levelBeaten;

    // The game objects that we want to manage
    public RobotController[] robots;
    protected int activeRobotIndex;
    public RailController[] railControllers;
    public CubeSpawner[] cubeSpawners;
    public CubeGoalSpawner goalCubeSpawner;

    public GameObject[] gameObjectsToNotifyCountdown;

    // Prefabs to spawn in at game start.
    public GameObject[] prefabsToSpawn;
    public Vector3[] spawnPositions;
    public Quaternion[] spawnRotations;
    private List<GameObject> spawnedPrefabs;

    // Scoring
    public int redirectLevelId = 5;

    // Star scoring: Array of three numbers, score requirements for 1/2/3 stars
    public int[] starRequirements;
    public bool cancelTutorialInAutomatic = true;

    public string nextLevelName = string.Empty;

    // Automatic
    public int automaticTimeAllowed = 30; // seconds
    public int baseCubeScoreRequired = 5; // The base nubmer of cubes required to win (let us cheat this number down on low spawn levels. 
    protected int cubeScore = 0;
    protected bool manualMode = true; // whether we are in manual mode or not


    /// <summary>
    /// The Game Version, with versions >1.0 corresponding with 
    /// working builds available.
    /// </summary>
    public static string version = "1.3.1_Release";


    static string UnlockItemSceneName = "X-UnlockItem";
    private static string postLoadLevel = string.Empty;
    // The level that we are loading through the standard level loading screen. Only should be used for that purpose, but
    // anything can set it.
    public static string PostLoadLevel {
        get { return postLoadLevel; }
    }

    private int lastPlayedInt = -1;

    void Awake() {
        // Only one GameManager may exist at a time. OnDestroy clears Current so the next scene's
        // instance can register.
        if (Current == null) {
            Current = this;
        } else {
            throw new SyraniaException("Setting single instance of scene manager, should I overwrite?");
        }
    }

    void OnDestroy() {
        Current = null;
    }

    // Use this for initialization
    public virtual void Start () {
        setCubeScore(0);
        levelStarted = false;
        levelBeaten = false;
        spawnedPrefabs = new List<GameObject>();
        
        setActiveRobot(0);
        Time.timeScale = 1f;

        // If we are using a tutorial and waiting for it to end, don't start the level until the tutorial is done.
        if (!guiController.useTutorial || !waitForTutorial) {
            TutorialDone();
        }

        // At the start of any level, track the start
        Analytics.TrackStartLevel(levelId);
    }

    public virtual void TutorialDone() {
        if (!levelStarted) {
            Invoke("startLevel", 1f);
        }
    }

    private void startLevel() {
        spawnAllPrefabs();
        sendCubeSpawnersMessage("EnteringManualMode");
        levelStarted = true;
    }

    /// <summary>
    /// Loads the level.
    /// </summary>
    public static void LoadLevel(string levelName) {
        Application.LoadLevel("Y-LoadingScreen");
        // postLoadLevel is set after the load request. Application.LoadLevel finishes at the end
        // of the frame, so the loading screen still sees the new value.
        postLoadLevel = levelName;
    }
    
    /// <summary>
    /// Toggles the mode!
    /// </summary>
    public virtual void switchMode() {
        // Reset the view
        Time.timeScale = 1f;
        
        
        setRobotsJointFocus(0);
        setActiveRobot(0);
        
        // Cubes and props are cleared before the mode flips so that no objects from the previous
        // mode carry over. The score is reset here too.
        clearAllCubes();
        clearAllPrefabs();
        setCubeScore(0);
        
        // We are back to the base state
        manualMode = !manualMode;
        
        // manualMode has already been flipped, so this branch runs when entering automatic mode.
        if (!manualMode) {
            // Go to automatic mode
            StartCoroutine("CountdownInSeconds", 3);
            // The no-clip window matches the 3-second countdown, so the arm can be moved clear
            // before automatic spawning begins.
            noClipRobots(3f); //Give the player 3 seconds to move the robot out of the way
            if (cancelTutorialInAutomatic) {
                guiController.cancelTutorial();
            }
        }
        else {
            // Back to manual mode; a countdown still running is called off
            StopCoroutine("CountdownInSeconds");
            countingDown = false;
            guiController.hideCountdown();
            sendCubeSpawnersMessage("EnteringManualMode");
            noClipRobotsUntilInput();
            // Put the cubes back
            spawnAllPrefabs();
            
            stopTimer();
        }
    }
    public bool inManualMode() {
        return manualMode;
    }

    // Update the cube score
    // No scores in manual mode
    public int getScore() {
        return cubeScore;
    }
    
    public void setCubeScore(int score) {
        // The score is clamped to zero or above; the upper bound is Infinity, so no upper clamp
        // applies in practice.
        cubeScore = (int) Mathf.Clamp(score, 0, Mathf.Infinity);
        guiController.setBinScoreDisplay(cubeScore);
        
        // At all times, update the cube spawners with the counts
        if (!manualMode) {
            // Spawners only hear about score changes in automatic mode, so manual-mode scoring
            // never drives spawner behaviour.
            sendCubeSpawnersMessage("NewCubeScore");
        }
    }

    public void exitLevel() {
        Application.LoadLevel("B-MainMenu");
        Analytics.TrackExitLevel(levelId, Analytics.LeaveType.Exit);
    }

    public void loadNextLevel() {

        LevelLocks.UnlockLevel(levelId + 1);

        if (levelBeaten) {
            Analytics.TrackExitLevel(levelId, Analytics.LeaveType.Finish);
        }
        else {
            Analytics.TrackExitLevel(levelId, Analytics.LeaveType.Skip);
        }

        GameManager.LoadLevel(nextLevelName);
    }

    public void spawnAllPrefabs() {
        // Spawn in any additional props we want in both automatic mode and manual mode.
        if (spawnedPrefabs.Count == 0 && prefabsToSpawn != null) {
            for (int i = 0; i < prefabsToSpawn.Length; i++) {
                spawnedPrefabs.Add((GameObject)Instantiate(prefabsToSpawn[i], spawnPositions[i], spawnRotations[i]));
            }
        }
    }

    public void clearAllPrefabs() {
        foreach (GameObject go in spawnedPrefabs) {
            Destroy(go);
        }
        spawnedPrefabs.Clear();
    }

    public virtual void retryLevel() {
        // Retry relies on OnClickMode toggling back through switchMode, so it is only valid from
        // automatic mode.
        if (manualMode) {
            throw new SyraniaException("You can't call retry level in manual mode!");
        }
        
        // Hide the score screen
        guiController.hideScore();
        
        // Return to the mode
        guiController.OnClickMode();
        
        // Reset the camera
        Camera.main.SendMessage("Reset");
        
        // Let the robots make sounds again
        setMuteRobots(false);
    }

    protected void retryNoTimer(bool resetRobot) {
        guiController.hideScore();

        setCubeScore(0);

        Time.timeScale = 1f;

        clearAllCubes();
        clearAllPrefabs();
        sendCubeSpawnersMessage("EnteringManualMode");

        if (resetRobot) {
            // Reset the robot back to its original position.
            resetRobots();
        }

        setRobotsJointFocus(0);
        setActiveRobot(0);
        
        // Give the robots their voices back 
        setMuteRobots(false);
    }
    
    /// <summary>
    /// End level! You stupid puppets!
    /// </summary>
    protected void endLevel() {
        guiController.cancelTutorial();

		// The pause waits one frame so the sounds, score screen and mute below run before the time
		// scale drops to zero. Anything started here that relies on scaled time stays frozen until
		// Start, switchMode or retryNoTimer sets the time scale back to 1.
		StartCoroutine("PauseInFrames", 1);

        // Figure out how many stars they will get based on the cube score.
        int stars = 0;
        // Star requirements are read highest first: index 0 is the three-star threshold when there
        // are three entries. With requirements {10, 6, 3} and a score of 7, index 0 fails, index 1
        // passes and stars = 3 - 1 = 2. The loop stops at the first match, so the array must be in
        // descending order.
        for (int i = 0; i < starRequirements.Length && stars == 0; i++) {
            if (cubeScore >= starRequirements[i]) {
                stars = starRequirements.Length - i;
            }
        }
        

        LevelLocks.setStarCount(levelId, stars);

        // - Just level it up, out of next level completion - (i'm giving them a star for completing the level)
        if (stars > 0) {
            SoundManager.playRandomClip(new string[] {"ChildrenCheer1", "ChildrenCheer2"}, 1f);
            // Unlock the next level
            if (LevelLocks.IsLevelLocked(levelId + 1) && unlockSprite != null) {
                
                UnlockItemSprite = unlockSprite;
                UnlockItemName = unlockName;
                UnlockItemNextLevel = nextLevelName;

                nextLevelName = UnlockItemSceneName;
                
            }
            LevelLocks.UnlockLevel(levelId + 1);
            levelBeaten = true;

            if (addToCubeScore) {
                CubeScoreInterface.addToCubeScore(cubeScore);
            }
        }
        else {
            SoundManager.playRandomClip(new string[] {"Fart1", "Fart2"}, 1f);
            levelBeaten = false;
        }
        
        // Track the score
        Analytics.TrackScore(levelId, stars);

        // The purchase redirect is checked after the unlock step, so it replaces any unlock-scene
        // routing that was set above.
        if (levelId == redirectLevelId && !PurchaseGameManager.isLevelPack1Bought()) {
            	nextLevelName = "E-AppPurchase";
            	guiController.showScore(cubeScore, stars, true);
        }
        else {      
		    // Show the score
		    guiController.showScore(cubeScore, stars, false);
        }
        
		// Shut the robots up
		setMuteRobots(true);
    }

	IEnumerator PauseInFrames(int frames)
	{
		for(int i = 0; i < frames; i++)
		{
			yield return 0;
		}
		
		// Pause the level
		Time.timeScale = 0f;
		
	}
    
    /// <summary>
    /// Send center position of the currently active unit to the camera
    /// So that we can focus on it.
    /// </summary>
    public virtual void FocusCamera(GameObject obj) {
        Camera.main.SendMessage("CameraFocusOnObject", obj);
    }

    // Use to receive and redirect events
    public void HandleEvent(GameEvent eventIn) {
        if (guiController.useTutorial) {
            guiController.gameObject.SendMessage("HandleEvent", eventIn,SendMessageOptions.RequireReceiver);
        }
    }

    /// <summary>
    /// Gets the position of the current joint of the current robot.
    /// </summary>
    /// <returns>The robot joint position.</returns>
    public Vector3 getRobotJointPosition() {
        Vector3 position = robots[activeRobotIndex].getInactiveJointPosition();
        return position;
    }

    // Get all of the top-level robot positions
    public Vector3[] getRobotArmPositions() {
        Vector3[] positions = new Vector3[robots.Length];
        for (int i = 0; i < robots.Length; i++)
        {
            positions[i] = robots[i].baseBottom.transform.position;
        }
        return positions;
    }

    /// <summary>
    /// Gets the robot index from a transform.
    /// 
    /// The expectation here is that the given transform has a Robot Controller
    /// on one of its children, and that that robot controller is part of the list
    /// of robots that we have access to.
    /// 
    /// Once we have confirmed these things, we get a unique Index for the robot corresponding to
    /// it's spot in the robot controller list.
    /// </summary>
    /// <returns>The robot index from transform.</returns>
    /// <param name="rootTrans">Root trans.</param>
    public int getRobotIndexFromTransform(Transform rootTrans) {
        RobotController controller = rootTrans.GetComponentInChildren<RobotController>();

        if (controller == null) {
            throw new SyraniaException("Can't find robot controller in any children of: " + rootTrans.name);
        }

        int index = -1;

        // A cached index of -1 means not yet looked up. A controller that isn't in robots caches
        // -1 again and is searched on every call. Callers must treat -1 as not found.
        if (controller.indexInGameManager == -1) {

            // Cache this lookup so we don't have to go through this all the time.
            List<RobotController> list = new List<RobotController>(robots);
            index = list.IndexOf(controller);

            controller.indexInGameManager = index;
        }
        else {
            index = controller.indexInGameManager;
        }
    
        return index;
    }


    /// <summary>
    /// Sets the focus of a joint of a given robot, as well as the index of the
    /// joint (from the top of the given robot). If rootTransform is null,
    /// it will simply set the focus of all robots.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="rootTransform">Root transform.</param>
    public virtual void setJointFocus(int index, Transform rootTransform, bool onlySwitchRobots = false) {
        // Set the focus of all robots
        if (rootTransform == null) {
            setRobotsJointFocus(index);
        }
        else {
            // Get the index of the given robot controller
            int controllerIndex = getRobotIndexFromTransform(rootTransform);

            // If we said only switch robots, and we don't actually have a new
            // robot, don't do anything else
            if (onlySwitchRobots && controllerIndex == activeRobotIndex) {
                return;
            }

            // Index found
            if (controllerIndex > -1) {
                // Set the joint focus of the given controller
                robots[controllerIndex].setJointFocus(index);
                setActiveRobot(controllerIndex);
            }
            else {
                throw new SyraniaException("Couldn't find robot from " + rootTransform.name + " in list of robots");
            }
        }

        HandleEvent(GameEvent.JointFocusSwitch);
    }

    //! \brief Sets the interfaces for the robots. Must be the same length!
    public void setRobotInterfaces(RobotInterface[] inRobots) {
        // Interfaces are matched to robots by position, so the order of both arrays matters.
        if (inRobots.Length != robots.Length) {
            throw new SyraniaException("Trying to set robot interfaces, with in list of length" + inRobots.Length + 
                                " and an internal robots list of length " + robots.Length);
        }
        
        for (int i = 0; i < robots.Length; i++) {
            robots[i].setRobotInterface(inRobots[i]);
        }
    }

    /// <summary>
    /// Sets the rail targets.
    /// </summary>
    /// <param name="targets">Targets.</param>
    public void setRailTargets(float[] targets) {
        // targets must have at least one entry per rail controller.
        if (railControllers.Length != 0) {
            
            for (int i = 0; i < railControllers.Length; i++) {
                railControllers[i].setTargetValue(targets[i]);
            }
        }
        else {
            throw new SyraniaException("Trying to set the rail target when there hasn't been one assigned to the game manager. Whoops!");
        }
    }

    // When the player controls the robot, we want to allow a small window of time for them to back up and stop interacting
    // with things before we turn the clipping back on.
    public void robotResumeClipping() {
        foreach (RobotController robot in robots) {
            robot.noClipInput = true;
        }
    }

    // The robot has a toggle grip method that ignores the possibility
    // of cubes not existing, and can also handle the magnet.
    public void toggleRobotGrip() {
        robots[activeRobotIndex].toggleGrip();
    }

    //! \brief Set the active robot. Turn off the active robot, and every other robot in our list
    protected void setActiveRobot(int index) {
        StartCoroutine(activeRobotCoroutine(index));
    }

    IEnumerator activeRobotCoroutine(int index) {
        // Waiting one frame lets the previously active robot finish its own update before control
        // is taken away. It also means activeRobotIndex is stale for the rest of the current
        // frame.
        yield return 0; // Needed to ensure the last inactive robot has gotten past its own update loop.
        foreach (var robot in robots) {
            robot.ActiveControl = false;
        }
        robots[index].ActiveControl = true;
        activeRobotIndex = index;
    }

    //! \brief Reset position of all robots
    public void resetRobots() {
        foreach (RobotController robot in robots) {
            robot.reset();
        }
    }
    
    public void setMuteRobots(bool muted) {
        foreach (RobotController robot in robots) {
            robot.setMute(muted);
        }
    }

    public void noClipRobotsUntilInput() {
        foreach (var robot in robots) {
            robot.NoClipRobotUntilInput();
        }
    }

    public void noClipRobots(float time) {
        foreach (var robot in robots) {
            robot.NoClipRobot(time);
        }
    }

    //! \brief Set all robots to same joint focus.
    private void setRobotsJointFocus(int focusIndex) {
        
        foreach (RobotController robot in robots) {
            robot.setJointFocus(focusIndex);
        }
    }

    private void robotsForgetCubes() {
        foreach (RobotController robot in robots) {
            robot.ForgetGripCube();
        }
    }

    private void sendCubeSpawnersMessage(string message) {
        if (message == "AllSpawnersEmpty") {
            foreach (CubeSpawner cs in cubeSpawners) {
                cs.SendMessage(message, manualMode, SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (message == "NewCubeScore") {
            // pass cube score
            foreach (CubeSpawner cs in cubeSpawners) {
                cs.SendMessage(message, cubeScore, SendMessageOptions.DontRequireReceiver);
            }
        }
        else {
            foreach (CubeSpawner cs in cubeSpawners) {
                cs.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    public void CubeSpawnerEmpty() {
        bool done = true;
        
        // Check for any spawners with a non-zero cube count left,
        // if they are all zero, we are done with the level
        foreach (CubeSpawner cs in cubeSpawners) {
            // With no spawners at all, done stays true.
            done = done && (cs.getCubeCount() == 0);
        }
        
        // The all-empty message is held back before the level starts and during the countdown,
        // because spawners being reset or empty at those times doesn't mean the round is finished.
        if (done && levelStarted && !countingDown) {
            sendCubeSpawnersMessage("AllSpawnersEmpty");
        }

        HandleEvent(GameEvent.CubeSpawnerEmpty);
    }

    //! \brief Sent by the goal colliders, adds one to the score
    virtual public void CubeScoredBin() { 
        HandleEvent(GameEvent.CubeScore);
        AddToCubeScore(1);
    }

    // Punish the cube loss, in automatic mode of course.
    //! \brief When the cube is dropped through, we explode all cubes of the goal spawner
    public void PunishCubeLoss() {
        goalCubeSpawner.ExplodeAllCubes();
    }

    //! \brief Redirect the score to the setting number
    virtual public void AddToCubeScore(int amount) {
        setCubeScore(cubeScore + amount);
    }

    //! \brief When the cube is finally destroyed, we can now spawn a new one.
    public void ScoredCubeDestroyed() {
        if (goalCubeSpawner) {
            goalCubeSpawner.SendMessage("SpawnCube");
        }
    }

    //! \brief Spawn a new cube as soon as any are ready to be spawned.
	public void spawnNewCube() {
		spawnWhenAble(-1f);
	}

    private void spawnWhenAble(float timeout) {
        foreach (CubeSpawner cs in cubeSpawners){
            cs.SendMessage("SpawnWhenNextAble", timeout);
        }
    }

    //! \brief Clear all cubes and refresh the count back to 0 (usually called after the level is done)
    public void clearAllCubes() {
        foreach (CubeSpawner cs in cubeSpawners) {
            cs.SendMessage("ResetCubeCount");
        }
        goalCubeSpawner.ResetSpawnedCubesList();

        robotsForgetCubes();

        // Destroy all cubes in play
        GameObject[] gos = GameObject.FindGameObjectsWithTag("RobotCube");
        foreach (Object go in gos){
            Destroy(go);
        }
        
        gos = GameObject.FindGameObjectsWithTag("RobotCubeScored");
        foreach (Object go in gos){
            Destroy(go);
        }
    }
    
	IEnumerator CountdownInSeconds(int seconds) {
        countingDown = true;
        sendCubeSpawnersMessage("CountdownStarted");

        sendCountdownObjectsMessage("CountdownStarted");

		int time = seconds;
		while (time >0) {
            guiController.showCountdownNumber(time);
			yield return new WaitForSeconds(1f);
		    --time;	
		}
        sendCubeSpawnersMessage("EnteringAutomaticMode");

        sendCountdownObjectsMessage("EnteringAutomaticMode");
        spawnAllPrefabs();

        guiController.hideCountdown();

		startTimer();
        countingDown = false;
	}

    void sendCountdownObjectsMessage(string message) {
        foreach (GameObject go in gameObjectsToNotifyCountdown) {
            go.SendMessage(message, SendMessageOptions.RequireReceiver);
        }
    }

	void startTimer()  {
		StartCoroutine("TimerForSeconds", automaticTimeAllowed);
		
	}
	void stopTimer() {
		StopCoroutine("TimerForSeconds");
        guiController.hideTimer();
	}

	IEnumerator TimerForSeconds(float timerLength) { 
        float startTime = Time.time;
        float timePassed = (Time.time - startTime); 
        
        // The loop leaves either when time runs out or as soon as the win condition holds. Either
        // way, endLevel runs exactly once, unless stopTimer cancels the coroutine first.
        while (timePassed < timerLength && !levelDoneCheck()) {
            guiController.setTimerText(timerLength - timePassed);
            int intTimePassed = (int)Mathf.Floor(timePassed);
            // The ding plays on each whole second that is a multiple of ten, and on every second
            // of the final five. lastPlayedInt keeps each second to one ding even though this
            // check runs every frame. With a 30-second timer, it dings at 0, 10, 20 and 25 through
            // 29.
            if (intTimePassed % 10 == 0 || intTimePassed >= timerLength - 5) {
                // Let the play know that the timer is running at every 10th second mark and in the final 5 seconds
                if (intTimePassed != lastPlayedInt) {
                    lastPlayedInt = intTimePassed;
                    SoundManager.playClip("TimerDing", 0.5f);
                }
            }
            yield return 0;
			timePassed = (Time.time - startTime); 
		}
        endLevel();
	}


    public virtual bool levelDoneCheck() {
        return (cubeScore >= baseCubeScoreRequired); 
    }
}
