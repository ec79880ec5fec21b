/*
 * Builds every level scene in code from a table of level kinds. Register gives the host one
 * builder delegate per level name, and Build looks up the level's row. Build then places the
 * floor, camera and input, the game manager for the row's kind, the cube spawner pads and goals,
 * the robots, and the GUI, in that order, filling the manager's fields as each part is made. Later
 * steps read what earlier ones made: the GUI buttons go into the tutorial arrays, and the canvas
 * goes to the final level's fade panel. CubeNumber holds a static per-name counter that Build
 * clears, so the cubes spawned in each built level are numbered from 1.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fifteen level scenes, built in code from the game's own components. One builder makes every
/// level from a small table of level kinds (a row per kind with its options); the level numbers map
/// onto those rows, so the later levels reuse them.
/// </summary>
public static class Levels {

    /// <summary>
    /// Level n is Names[n - 1]; Build also uses Names[n] as the next level's name, so the order of
    /// this array is the play order.
    /// </summary>
    public static string[] Names = {
        "Level1", "Level2", "Level3", "Level4", "Level5", "Level6", "Level7", "Level8",
        "Level9", "Level10", "Level11", "Level12", "Level13", "Level14", "Level15"
    };

    /// <summary>
    /// Build sorts these kinds into two groups. ManualNoTimer and Timed count as manual; the other
    /// four get the automatic GUI. Timed, Automatic and Stacking are the only kinds with a Mode
    /// button.
    /// </summary>
    enum Kind { ManualNoTimer, Timed, Automatic, AutomaticNoTimer, Stacking, Final }

    /// <summary>A kind of level and its options.</summary>
    class Row {
        public Kind kind;
        /// <summary>
        /// Only a manual row waits for the tutorial. Build sets waitForTutorial to tutorial
        /// &amp;&amp; !automatic, so row 2, which is Automatic, shows its tutorial without waiting.
        /// </summary>
        public bool tutorial;       // EventCountTutorial on the GUI (a manual level waits for it)
        public bool rail;           // a second robot ("Robot2") on a slider rail
        public bool thrower;        // CubeThrowSpawner with explosive cubes and a prop to respawn
        public bool dropThrough;    // a "DropThrough" goal next to the bin
        public int[] stars;         // cubes for 3, 2 and 1 stars
        public int required;        // cubes that end the round (baseCubeScoreRequired / requiredCubeCount)
        public int seconds = 30;    // length of a timed round
        public string goal;         // the start panel's text
    }

    /// <summary>
    /// No row overrides seconds, so every level gets the default 30 for automaticTimeAllowed. The
    /// stars arrays run from the 3-star count down to the 1-star count.
    /// </summary>
    static readonly Row[] Rows = {
        /* 0 */ new Row { kind = Kind.ManualNoTimer, tutorial = true, stars = new[] { 3, 2, 1 }, required = 3,
                          goal = "Put 3 cubes in the bin." },
        /* 1 */ new Row { kind = Kind.Timed, stars = new[] { 5, 3, 1 }, required = 5,
                          goal = "Press Start, then put 5 cubes in the bin within 30 seconds." },
        /* 2 */ new Row { kind = Kind.Automatic, tutorial = true, stars = new[] { 4, 2, 1 }, required = 4,
                          goal = "Save arm positions and cube spawns, then press Start to replay them." },
        /* 3 */ new Row { kind = Kind.AutomaticNoTimer, stars = new[] { 3, 2, 1 }, required = 3,
                          goal = "Use saved positions to put exactly 3 cubes in the bin." },
        /* 4 */ new Row { kind = Kind.Automatic, rail = true, stars = new[] { 4, 2, 1 }, required = 4,
                          goal = "Tap the rail to slide the second robot, save positions, press Start." },
        /* 5 */ new Row { kind = Kind.Timed, thrower = true, stars = new[] { 8, 5, 2 }, required = 8,
                          goal = "Catch the thrown cubes. Careful, some explode!" },
        /* 6 */ new Row { kind = Kind.Timed, dropThrough = true, stars = new[] { 5, 3, 1 }, required = 5,
                          goal = "Score 5 cubes. Dropping one through the hole explodes the pile." },
        /* 7 */ new Row { kind = Kind.Stacking, stars = new[] { 4, 3, 2 }, required = 4,
                          goal = "Stack 4 cubes on the platform." },
        /* 8 */ new Row { kind = Kind.Final, stars = new[] { 3, 2, 1 }, required = 1,
                          goal = "Use the magnet on both handles of each door to free the cubes." },
    };

    // Level number - 1 -> row
    static readonly int[] LevelRows = { 0, 1, 2, 3, 1, 4, 5, 6, 7, 1, 2, 5, 4, 7, 8 };

    /// <summary>
    /// The loop copies i + 1 into a local that is declared inside the body, so each delegate
    /// captures its own level number. A C# for-loop variable is one shared variable, so capturing i
    /// would make every delegate see the value it has after the loop ends.
    /// </summary>
    public static void Register() {
        for (int i = 0; i < Names.Length; i++) {
            int level = i + 1;
            EngineHost.RegisterScene(Names[i], delegate { Build(level); });
        }
    }

    // ------------------------------------------------------------------ the builder

    static void Build(int level) {
        // Worked example: level 7 reads LevelRows[6] = 5, the thrower row. Levels 2, 5 and 10 all
        // map to row 1 (Timed), and level 15 maps to row 8 (Final).
        Row row = Rows[LevelRows[level - 1]];
        // This restarts cube numbering for each build, so rebuilding a level (for example on
        // retry) names its first spawned cube "Cube1" again instead of continuing the earlier
        // count.
        CubeNumber.counts.Clear();
        bool automatic = row.kind != Kind.ManualNoTimer && row.kind != Kind.Timed;
        // Two kinds are automatic but have no Mode button: AutomaticNoTimer (level 4) and Final
        // (level 15). Gui must therefore handle a null modeButton for those rows.
        bool hasModeButton = row.kind == Kind.Timed || row.kind == Kind.Automatic || row.kind == Kind.Stacking;

        // World, camera, input
        GameObject floor = Kit.Obj("Floor", null, 0, -0.1f, 0);
        floor.layer = LayerMask.NameToLayer("Environment");
        Box(floor, false, new Vector3(30, 0.2f, 30));
        // The camera sits 8 up and 12 back and LookAt turns it to face the origin, where the first
        // robot stands.
        Camera camera = Kit.MainCamera(0, 8, -12);
        FocusSwitchCamera focus = camera.gameObject.AddComponent<FocusSwitchCamera>();
        focus.target = floor;
        focus.minHeight = 1f;
        focus.maxHeight = 15f;
        Kit.EventSystem();
        GameObject input = Kit.Obj("Input");
        // The JoystickInterface is passed down to Gui, which wires the on-screen joystick's move
        // and touch-up events to it.
        JoystickInterface joystickInterface = input.AddComponent<JoystickInterface>();
        input.AddComponent<TouchInputManager>();

        // The game manager of the row's kind
        GameObject managerObject = Kit.Obj("GameManager");
        GameManager gm;
        // The default branch covers only Kind.Final, because the other five kinds each have their
        // own case.
        switch (row.kind) {
            case Kind.ManualNoTimer: gm = managerObject.AddComponent<ManualGameManagerNoTimer>(); break;
            case Kind.Timed: gm = managerObject.AddComponent<GameManager>(); break;
            case Kind.Automatic: gm = managerObject.AddComponent<AutomaticGameManager>(); break;
            case Kind.AutomaticNoTimer: gm = managerObject.AddComponent<AutomaticGameManagerNoTimer>(); break;
            case Kind.Stacking: gm = managerObject.AddComponent<AutomaticGameManagerStacking>(); break;
            default: gm = managerObject.AddComponent<AutomaticGameManagerFinal>(); break;
        }
        gm.levelId = level;
        // Level is 1-based, so Names[level] is the next level's name. Worked example: level 1
        // gives Names[1] = "Level2". Level 15 fails the bounds check and goes to "B-MainMenu".
        gm.nextLevelName = level < Names.Length ? Names[level] : "B-MainMenu";
        gm.starRequirements = row.stars;
        gm.baseCubeScoreRequired = row.required;
        gm.automaticTimeAllowed = row.seconds;
        gm.addToCubeScore = true;
        // Only the ManualNoTimer tutorial row makes the manager wait for the tutorial.
        gm.waitForTutorial = row.tutorial && !automatic;
        // These arrays start empty so that every level has non-null arrays. The thrower and rail
        // branches below replace them only when their row asks for them.
        gm.gameObjectsToNotifyCountdown = new GameObject[0];
        gm.railControllers = new RailController[0];
        gm.prefabsToSpawn = new GameObject[0];
        gm.spawnPositions = new Vector3[0];
        gm.spawnRotations = new Quaternion[0];
        // The two no-timer managers take their target count in a field of their own, so required
        // is written both to baseCubeScoreRequired and to requiredCubeCount.
        if (gm is ManualGameManagerNoTimer) ((ManualGameManagerNoTimer)gm).requiredCubeCount = row.required;
        if (gm is AutomaticGameManagerNoTimer) ((AutomaticGameManagerNoTimer)gm).requiredCubeCount = row.required;
        // Unlock rewards are tied to level numbers, not rows. Levels 5 and 10 share row 1, but
        // only level 10 awards the hat.
        if (level == 2) { gm.unlockSprite = Kit.Sprite("UnlockWrench"); gm.unlockName = "Golden Wrench"; }
        if (level == 10) { gm.unlockSprite = Kit.Sprite("UnlockHat"); gm.unlockName = "Party Hat"; }

        // Cubes and pads
        GameObject cube = CubePrefab("Cube", false, false);
        // The bomb prefab is passed to both spawner pads as their explosive prefab.
        GameObject bomb = CubePrefab("BombCube", true, false);
        // The release cube is tagged RobotCubeScored and cannot teleport. Only the goal spawner
        // below uses it.
        GameObject release = CubePrefab("GoalCube", false, true);
        CubeSpawner spawner = null;
        // The final level has no spawner pad. Its cubes are the bouncers that BuildFinal places,
        // so the manager gets an empty spawner array.
        if (row.kind != Kind.Final) {
            if (row.thrower) {
                CubeThrowSpawner thrower = Pad<CubeThrowSpawner>("Spawner", -3, 0, cube, bomb);
                thrower.throwForce = new Vector3(120, 60, 0);
                spawner = thrower;
            }
            else {
                spawner = Pad<CubeSpawner>("Spawner", -3, 0, cube, bomb);
            }
            // This spawner spawns on a 2 s interval when automatic and refills when manual. The
            // thrower rows (levels 7 and 12) change the interval to 3 s and make a quarter of
            // spawns explosive.
            spawner.whenSpawnAggressive = CubeSpawner.CubeSpawnSystem.AutomaticOnly;
            spawner.whenSpawnRefill = CubeSpawner.CubeSpawnSystem.ManualOnly;
            spawner.aggressiveSpawnInterval = 2f;
            if (row.thrower) { spawner.explosiveCubeChance = 0.25f; spawner.aggressiveSpawnInterval = 3f; }
            // Each level has at most one regular spawner, and the goal spawner is kept apart from
            // it in goalCubeSpawner.
            gm.cubeSpawners = new[] { spawner };
        }
        else {
            gm.cubeSpawners = new CubeSpawner[0];
        }
        // The goal spawner sits at x = 3, z = 2.5, just behind the bin at x = 3, z = 0. Both spawn
        // settings are Never, so it spawns only when something else asks it to.
        CubeGoalSpawner goalSpawner = Pad<CubeGoalSpawner>("GoalSpawner", 3, 2.5f, release, bomb);
        goalSpawner.whenSpawnAggressive = CubeSpawner.CubeSpawnSystem.Never;
        goalSpawner.whenSpawnRefill = CubeSpawner.CubeSpawnSystem.Never;
        goalSpawner.spawnHeight = 3f; // drops the scored cubes onto the pile from above
        gm.goalCubeSpawner = goalSpawner;

        // Goals
        if (row.kind == Kind.Stacking) {
            // On stacking levels (9 and 14) a 1.5 by 1.5 trigger platform takes the place of the
            // bin, and its StackScoreNotifier is handed to the stacking manager.
            GameObject platform = Kit.Obj("Platform", null, 3, 0.1f, 0);
            Box(platform, true, new Vector3(1.5f, 0.2f, 1.5f));
            ((AutomaticGameManagerStacking)gm).stackScoreNotifier = platform.AddComponent<StackScoreNotifier>();
        }
        else if (row.kind != Kind.Final) {
            // On the final level neither a bin nor a platform is made. Its scoring goal is the
            // sphere that BuildFinal creates.
            Goal("Bin", 3, 0.5f, 0, false);
            // The drop-through trigger is centred at y = -0.5 with height 1, so it spans -1 to 0,
            // below the floor's top face at y = 0.
            if (row.dropThrough) Goal("DropThrough", 0, -0.5f, 3.5f, true);
        }
        if (row.thrower) {
            // A prop that the level spawns at its start and again on a mode switch
            GameObject prop = Kit.Obj("CubeHandle");
            // The prop is built as a scene object and then turned into an asset. The manager
            // spawns it from prefabsToSpawn.
            prop.AddComponent<Rigidbody>();
            Box(prop, false, new Vector3(0.3f, 1f, 0.3f));
            prop.AddComponent<MeshRenderer>();
            prop.AddComponent<CubeHandleManager>().destroySound = Kit.Clip("HandleBreak");
            // prefabsToSpawn, spawnPositions and spawnRotations are read index by index, so each
            // must hold one entry here.
            gm.prefabsToSpawn = new[] { EngineHost.Prefab(prop) };
            gm.spawnPositions = new[] { new Vector3(1.5f, 0.5f, -1.5f) };
            gm.spawnRotations = new[] { Quaternion.identity };
        }

        // Robots
        RobotController robot = Robot("Robot", "", 0, 0, row.kind == Kind.Final);
        gm.robots = new[] { robot };
        // The rail rows (levels 6 and 13) add a second robot at x = -5, on the same x as the rail
        // built for it.
        if (row.rail) {
            RobotController robot2 = Robot("Robot2", "2", -5, 0, false);
            gm.robots = new[] { robot, robot2 };
            // The gripper is built under the robot's root object, which has no parent, so
            // transform.root gives that root ("Robot2") as the object the rail carries.
            gm.railControllers = new[] { Rail(-5, robot2.transform.root) };
        }

        // GUI
        GameObject canvas = Kit.Canvas();
        // The GUI is built after the robots and the manager's fields, and it returns the
        // controller the manager drives.
        gm.guiController = Gui(row, canvas, joystickInterface, automatic, hasModeButton);

        // BuildFinal runs last because the fade panel it makes needs the canvas that Gui has just
        // placed.
        if (row.kind == Kind.Final) BuildFinal((AutomaticGameManagerFinal)gm, canvas);
    }

    // ------------------------------------------------------------------ world parts

    static BoxCollider Box(GameObject go, bool trigger, Vector3 size) {
        // Each call adds a new collider, so calling Box twice on one object gives it two boxes.
        // Robot uses this to give each arm part a trigger and a solid box.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = trigger;
        box.size = size;
        return box;
    }

    static ParticleSystem Particles(string name, GameObject parent, float duration) {
        // The particle system lives on its own child object under the parent, and its duration is
        // given in seconds.
        ParticleSystem particles = Kit.Obj(name, parent).AddComponent<ParticleSystem>();
        particles.duration = duration;
        return particles;
    }

    static GameObject Mesh(string name, GameObject parent) {
        // This makes a child object that only renders, with a placeholder material and no
        // collider.
        GameObject go = Kit.Obj(name, parent);
        go.AddComponent<MeshRenderer>().material = new Material("Blank");
        return go;
    }

    /// <summary>A cube asset: faces, body, particles and sounds; explosive ones count down.</summary>
    static GameObject CubePrefab(string name, bool explosive, bool release) {
        // One builder makes all three cube assets. The explosive flag adds the countdown state
        // manager, and the release flag changes the tag, the cube type and the teleport setting.
        GameObject c = Kit.Obj(name);
        c.AddComponent<CubeNumber>();
        c.tag = release ? "RobotCubeScored" : "RobotCube";
        c.AddComponent<Rigidbody>();
        Box(c, false, new Vector3(0.5f, 0.5f, 0.5f));
        c.AddComponent<AudioSource>();
        GameObject faces = Kit.Obj("Faces", c);
        // This makes six face objects, Face0 to Face5, under "Faces", which becomes the state
        // manager's sidePanelsParent.
        for (int i = 0; i < 6; i++) Mesh("Face" + i, faces);
        GameObject body = Kit.Obj("Body", c);
        Mesh("BodyMesh", body);
        GameObject fx = Kit.Obj("Particles", c);
        fx.AddComponent<CFX_ShurikenThreadFix>();

        CubeStateManager state;
        // The explosive branch puts the explosive state manager in place of the plain one, and the
        // settings after the branch apply to both. Its 3 s countdown starts on spawn.
        if (explosive) {
            CubeStateManager_Explosive e = c.AddComponent<CubeStateManager_Explosive>();
            e.countdownTexts = new[] { Kit.Label("CountdownText", c, "") };
            e.explosionParticles = Particles("ExplosionParticles", c, 0.5f);
            e.explosionSound = Kit.Clip("Explosion");
            e.countdownSound = Kit.Clip("CountdownBeep");
            e.countdownLength = 3f;
            e.countdownOnSpawn = true;
            state = e;
        }
        else {
            state = c.AddComponent<CubeStateManager>();
        }
        // Only the release cube gets the RELEASE type, and only release cubes have canCubeTeleport
        // set to false.
        state.cubeType = release ? LanraRo.CUBE_TYPE.RELEASE : LanraRo.CUBE_TYPE.NORMAL;
        state.canCubeTeleport = !release;
        state.sidePanelsParent = faces;
        state.bodyParent = body;
        state.smileMat = new Material("Smile");
        state.smileBodyMat = new Material("SmileBody");
        state.smileBlinkMat = new Material("SmileBlink");
        state.frownMat = new Material("Frown");
        state.frownBodyMat = new Material("FrownBody");
        state.frownBlinkMat = new Material("FrownBlink");
        state.happyParticles = Particles("HappyParticles", fx, 1f);
        state.destroyParticles = Particles("DestroyParticles", fx, 0.5f);
        state.selfDestructDeathSound = Kit.Clip("CubeDeath");
        state.selfDestructTeleportSound = Kit.Clip("CubeTeleport");
        state.smileSounds = new[] { Kit.Clip("CubeGiggle") };
        state.frownSounds = new[] { Kit.Clip("CubeWhimper") };
        // CubeNumber is on this asset, so every copy spawned from it is renamed by that
        // component's Awake.
        return EngineHost.Prefab(c);
    }

    /// <summary>A spawner pad (tag "CubeSpawner", trigger) of the given kind.</summary>
    static T Pad<T>(string name, float x, float z, GameObject cube, GameObject bomb) where T : CubeSpawner {
        // The pad's centre is at y = 0.1 and its trigger is 0.2 tall, so it spans the floor top (y
        // = 0) up to 0.2.
        GameObject pad = Kit.Obj(name, null, x, 0.1f, z);
        pad.tag = "CubeSpawner";
        // The kinematic body holds the pad in place against gravity and collisions.
        pad.AddComponent<Rigidbody>().isKinematic = true;
        Box(pad, true, new Vector3(1, 0.2f, 1));
        pad.AddComponent<AudioSource>().clip = Kit.Clip("SpawnWhoosh");
        // The constraint T : CubeSpawner means the goal spawner, a CubeGoalSpawner, also gets
        // every setting below.
        T spawner = pad.AddComponent<T>();
        spawner.cubePrefab = cube;
        spawner.explosiveCubePrefab = bomb;
        spawner.spawnParticles = Particles("SpawnParticles", pad, 1f);
        spawner.badSpawnParticles = Particles("BadSpawnParticles", pad, 0.5f);
        spawner.redZone = Mesh("RedZone", pad);
        spawner.playSound = true;
        // Build overrides this 0.4 height with 3 for the goal spawner.
        spawner.spawnHeight = 0.4f;
        return spawner;
    }

    static CubeGoal Goal(string name, float x, float y, float z, bool dropThrough) {
        // Each goal is a 1.2 by 1 by 1.2 trigger with a mesh child. Its dropThrough flag decides
        // how the CubeGoal treats cubes that enter it.
        GameObject goal = Kit.Obj(name, null, x, y, z);
        Box(goal, true, new Vector3(1.2f, 1f, 1.2f));
        Mesh(name + "Mesh", goal);
        CubeGoal cubeGoal = goal.AddComponent<CubeGoal>();
        cubeGoal.dropThrough = dropThrough;
        return cubeGoal;
    }

    /// <summary>
    /// A robot arm as its own root: a base, five jointed parts (each with a trigger tagged
    /// "RobotArmPart", a solid hit box and a focus sphere "0".."4") and the gripper that carries the
    /// RobotController (a magnet gripper also carries MagneticGrip).
    /// </summary>
    static RobotController Robot(string rootName, string suffix, float x, float z, bool magnet) {
        // The robot is its own root, with every part parented to it. The rail uses that root as
        // the object it carries.
        GameObject root = Kit.Obj(rootName, null, x, 0, z);
        GameObject baseBottom = Kit.Obj("Base" + suffix, root, 0, 0.2f, 0);
        Rigidbody previous = baseBottom.AddComponent<Rigidbody>();
        previous.isKinematic = true;
        Box(baseBottom, false, new Vector3(1, 0.4f, 1));
        // The base's body is kinematic, and each new arm part's joint connects to the body made
        // just before it. This forms a chain: base, Arm0, Arm1 and so on up to Arm4.
        ConfigurableJoint[] joints = new ConfigurableJoint[5];
        for (int i = 0; i < 5; i++) {
            // Parts are spaced 0.8 apart starting at y = 0.6: 0.6, 1.4, 2.2, 3.0 and 3.8. The
            // gripper at 4.6 is the next step of that spacing.
            GameObject part = Kit.Obj("Arm" + i + suffix, root, 0, 0.6f + 0.8f * i, 0);
            part.tag = "RobotArmPart";
            // The trigger box (0.5 by 0.8) is slightly larger than the solid box (0.4 by 0.7) on
            // the same part.
            Box(part, true, new Vector3(0.5f, 0.8f, 0.5f));
            Box(part, false, new Vector3(0.4f, 0.7f, 0.4f));
            Rigidbody body = part.AddComponent<Rigidbody>();
            ConfigurableJoint joint = part.AddComponent<ConfigurableJoint>();
            joint.connectedBody = previous;
            joints[i] = joint;
            previous = body;
            // The focus sphere is named by its index ("0" to "4") and sits at the part's lower
            // end, at local y = -0.4.
            GameObject sphere = Kit.Obj(i.ToString(), part, 0, -0.4f, 0);
            sphere.tag = "JointFocusSphere";
            SphereCollider sphereCollider = sphere.AddComponent<SphereCollider>();
            sphereCollider.isTrigger = true;
            sphereCollider.radius = 0.3f;
        }
        // A magnet gripper is named "Magnet" with no suffix, and a claw is named "Claw" plus the
        // suffix, for example "Claw2" on the second robot.
        GameObject grip = Kit.Obj(magnet ? "Magnet" : "Claw" + suffix, root, 0, 4.6f, 0);
        grip.tag = "Grip";
        // The gripper's collider is a trigger tagged "Grip".
        Box(grip, true, new Vector3(0.8f, 0.5f, 0.8f));
        grip.AddComponent<Rigidbody>();
        RobotController controller = grip.AddComponent<RobotController>();
        controller.baseBottom = baseBottom;
        controller.joints = joints;
        controller.motorSound = grip.AddComponent<AudioSource>();
        controller.motorSound.clip = Kit.Clip("RobotMotor");
        controller.motorSound.loop = true;
        if (magnet) grip.AddComponent<MagneticGrip>();
        return controller;
    }

    /// <summary>A rail along z with its carriage; the robot stands on the carriage.</summary>
    static RailController Rail(float x, Transform mountedRobot) {
        // The rail is 10 long along z, and its slider joint limits the carriage to 4 each way from
        // the rail's centre.
        GameObject rail = Kit.Obj("Rail", null, x, 0, 0);
        rail.tag = "SliderRail";
        Box(rail, false, new Vector3(1, 0.1f, 10));
        rail.AddComponent<Rigidbody>().isKinematic = true;
        GameObject carriage = Kit.Obj("Carriage", null, x, 0.05f, 0);
        Rigidbody carriageBody = carriage.AddComponent<Rigidbody>();
        ConfigurableJoint slider = rail.AddComponent<ConfigurableJoint>();
        slider.connectedBody = carriageBody;
        // The slider joint sits on the rail and connects to the carriage's body, so the carriage
        // moves relative to the rail.
        SoftJointLimit limit = new SoftJointLimit();
        limit.limit = 4f;
        slider.linearLimit = limit;
        RailController controller = rail.AddComponent<RailController>();
        controller.sliderJoint = slider;
        controller.soundSource = rail.AddComponent<AudioSource>();
        controller.slideSound = Kit.Clip("RailSlide");
        // The controller carries the robot's root transform, which is how the second robot rides
        // the carriage.
        controller.mountedRobotTransform = mountedRobot;
        return controller;
    }

    /// <summary>
    /// The last level's parts: two doors held by fixed joints, each with two magnet handles, the
    /// cubes waiting behind them, the sphere that rises to collect them, the lightning and the fade.
    /// </summary>
    static void BuildFinal(AutomaticGameManagerFinal gm, GameObject canvas) {
        int grippable = LayerMask.NameToLayer("MagnetGrippable");
        // The doors stand at x = -1.5 and x = 1.5 on z = 4. They are 3 tall and centred at y =
        // 1.5, so each reaches from the floor up to y = 3.
        for (int d = 1; d <= 2; d++) {
            GameObject door = Kit.Obj("Door" + d, null, d == 1 ? -1.5f : 1.5f, 1.5f, 4);
            door.AddComponent<Rigidbody>();
            Box(door, false, new Vector3(2.5f, 3, 0.2f));
            Mesh("Door" + d + "Mesh", door);
            // Each door gets two fixed joints, and requiredGripCount is 2, which matches the two
            // handles built for each door below.
            door.AddComponent<FixedJoint>();
            door.AddComponent<FixedJoint>();
            door.AddComponent<DoorHandleCoordinator>().requiredGripCount = 2;
            foreach (string side in new[] { "a", "b" }) {
                // Handle "a" sits at x = -0.4 and handle "b" at x = 0.4. Both are at local z =
                // -0.2, just in front of the 0.2-thick door on the camera's side. Their layer is
                // MagnetGrippable.
                GameObject handle = Kit.Obj("Handle" + d + side, door, side == "a" ? -0.4f : 0.4f, 0, -0.2f);
                handle.layer = grippable;
                handle.AddComponent<Rigidbody>();
                Box(handle, false, new Vector3(0.2f, 0.4f, 0.2f));
                DoorHandle dh = handle.AddComponent<DoorHandle>();
                dh.parentCoordinator = door;
                dh.lockColorChangeRenderer = handle.AddComponent<MeshRenderer>();
                dh.lockColorChangeRenderer.material = new Material("Handle");
                dh.lockColor = Color.red;
                dh.unlockColor = Color.green;
                dh.audioSource = handle.AddComponent<AudioSource>();
                dh.unlockAudioClip = Kit.Clip("HandleUnlock");
                dh.lockAudioClip = Kit.Clip("HandleLock");
            }
        }

        // The sphere starts at y = -2, below the floor, behind the doors at z = 7. Gravity is off,
        // so it stays there until it is moved.
        GameObject sphere = Kit.Obj("Sphere", null, 0, -2, 7);
        Rigidbody sphereBody = sphere.AddComponent<Rigidbody>();
        sphereBody.useGravity = false;
        SphereCollider sphereCollider = sphere.AddComponent<SphereCollider>();
        sphereCollider.isTrigger = true;
        sphereCollider.radius = 1f;
        Mesh("SphereMesh", sphere);
        sphere.AddComponent<JoySphereControl>();
        sphere.AddComponent<CubeGoal>();

        GameObject coordinator = Kit.Obj("Bouncers", null, 0, 0, 8);
        // Bouncers are built from a plain cube asset with teleporting turned off before any copy
        // is made, so every copy is made with canCubeTeleport already false.
        GameObject bouncer = CubePrefab("Bouncer", false, false);
        bouncer.GetComponent<CubeStateManager>().canCubeTeleport = false;
        for (int i = 0; i < 5; i++) {
            // Instantiate places the copy at (-2 + i, 0.25, 0). SetParent with false then keeps
            // that vector as the local position under the coordinator, giving world positions x =
            // -2 to 2, y = 0.25, z = 8.
            GameObject c = (GameObject)Object.Instantiate(bouncer, new Vector3(-2 + i, 0.25f, 0), Quaternion.identity);
            // The name is set after Instantiate, so it replaces whatever name the copy came out
            // with and gives Bouncer0 to Bouncer4.
            c.name = "Bouncer" + i;
            c.transform.SetParent(coordinator.transform, false);
            c.AddComponent<CubeFollowAnimator>().target = sphere;
        }

        // This makes three bolt particle systems lasting 0.6 s, each with a 0.3 s spark system as
        // its child.
        GameObject lightning = Kit.Obj("Lightning", null, -6, 6, 10);
        for (int i = 0; i < 3; i++) {
            ParticleSystem bolt = Particles("Bolt" + i, lightning, 0.6f);
            Particles("Spark" + i, bolt.gameObject, 0.3f);
        }

        gm.cubeCoordinator = coordinator.AddComponent<BouncingCubeCoordinator>();
        gm.cubeTarget = sphere;
        gm.lightningBoltsParent = lightning;
        // The manager receives the second-phase camera position and an inactive fade panel on the
        // canvas, both for later use.
        gm.cameraPosPhaseTwo = new Vector3(0, 9, -6);
        gm.fadeOutObject = Kit.FadePanel(canvas);
    }

    // ------------------------------------------------------------------ the GUI

    static GuiController Gui(Row row, GameObject canvas, JoystickInterface joystickInterface,
                             bool automatic, bool hasModeButton) {
        // The GUI controller's own object sits on the canvas. The buttons below are placed on the
        // canvas itself, not under this object.
        GameObject guiObject = Kit.UI("GUI", canvas);
        // The automatic controller is needed on automatic levels because ProgrammingGui and the
        // programming tutorial cast gui to AutomaticGuiController.
        GuiController gui = automatic ? guiObject.AddComponent<AutomaticGuiController>() : guiObject.AddComponent<GuiController>();
        gui.startInfoText = row.goal;
        gui.manualModeSprite = Kit.Sprite("ManualMode");
        gui.automaticModeSprite = Kit.Sprite("AutomaticMode");

        // The button handlers are delegates that capture gui, so they call the controller built
        // above. On rows without a Mode button, modeButton stays null.
        if (hasModeButton) gui.modeButton = Kit.Button("Mode", canvas, delegate { gui.OnClickMode(); }, "Start");
        Kit.Button("Exit", canvas, delegate { gui.OnClickExit(); }, "Exit").transform.localPosition = new Vector3(80, 1020, 0);
        Button grip = Kit.Button("Grip", canvas, delegate { gui.OnClickGrip(); }, "Grip");
        grip.transform.localPosition = new Vector3(200, 200, 0);
        Button newCube = Kit.Button("NewCube", canvas, delegate { gui.OnClickNewCube(); }, "New Cube");
        newCube.transform.localPosition = new Vector3(200, 350, 0);

        // Start / notification panel: slides down on ShowStartPanel, up again when it is cleared
        Button panel = Kit.Button("NotificationPanel", canvas, delegate { gui.OnClickNotificatonPanel(); }, "");
        // The panel's label text comes from the child Text that Kit.Button creates.
        // NotificationPanelAnimator writes to that Text.
        panel.transform.localPosition = new Vector3(960, 1000, 0);
        NotificationPanelAnimator notification = panel.gameObject.AddComponent<NotificationPanelAnimator>();
        notification.text = panel.GetComponentInChildren<Text>();
        // A four-state loop driven by the ShowStartPanel bool. True slides the panel down, which
        // settles after 0.5 s. False slides it up, which settles after another 0.5 s.
        Animator animator = Kit.Animator(panel.gameObject, "StartPanelStayUp", "StartPanelSlideDown", "StartPanelStayDown", "StartPanelSlideUp");
        animator.AddTransition("StartPanelStayUp", "StartPanelSlideDown", "ShowStartPanel", true);
        animator.AddTransition("StartPanelSlideDown", "StartPanelStayDown", null, true, 0.5f);
        animator.AddTransition("StartPanelStayDown", "StartPanelSlideUp", "ShowStartPanel", false);
        animator.AddTransition("StartPanelSlideUp", "StartPanelStayUp", null, true, 0.5f);
        notification.animator = animator;
        gui.notificationPanel = notification;

        // The countdown panel and the score panel are both placed at (960, 540).
        GameObject countdown = Kit.UI("Countdown", canvas, 960, 540);
        Kit.Label("CountdownText", countdown, "3");
        gui.countdownPanel = countdown;
        gui.timerText = Kit.Label("Timer", canvas, "");
        gui.timerText.transform.localPosition = new Vector3(960, 900, 0);
        // The bin score is held in a one-element array, since only one bin exists on the levels
        // that have one.
        gui.binScoreTexts = new[] { Kit.Label("BinScore", canvas, "0") };
        gui.scorePanelGui = ScorePanel(canvas, gui);

        // Joystick
        GameObject joystickObject = Kit.UI("JointSlider", canvas, 1700, 250);
        joystickObject.AddComponent<Image>();
        ETCJoystick joystick = joystickObject.AddComponent<ETCJoystick>();
        // Moving the joystick feeds the JoystickInterface directly. Releasing it resets the values
        // under "JointSlider", the same name the joystick object is given.
        joystick.onMove.AddListener(joystickInterface.updateValues);
        joystick.onTouchUp.AddListener(delegate { joystickInterface.resetValues("JointSlider"); });
        gui.joystickRect = joystickObject.GetComponent<RectTransform>();
        gui.guiMoveRight = new[] { grip.GetComponent<RectTransform>(), newCube.GetComponent<RectTransform>() };
        // guiMoveLeft lists only the Mode button, and stays empty where there is none.
        gui.guiMoveLeft = hasModeButton ? new[] { gui.modeButton.GetComponent<RectTransform>() } : new RectTransform[0];

        gui.automatedSpecificGui = new GameObject[0];
        // Timed levels keep the Grip button out of manualSpecificGui, so only New Cube is listed.
        // Every other row lists Grip first and New Cube second, and ProgrammingGui relies on that
        // order.
        if (row.kind == Kind.Timed) gui.manualSpecificGui = new[] { newCube.gameObject };
        else gui.manualSpecificGui = new[] { grip.gameObject, newCube.gameObject };

        // The programming GUI must be built before the tutorial. The programming tutorial reads
        // manualSpecificGui[2] and positionButtons, which ProgrammingGui fills in.
        if (automatic) ProgrammingGui((AutomaticGuiController)gui, canvas);
        // The tutorial takes a manual or programming form depending on the row. The programming
        // form needs the Mode button, which row 2 (Automatic) has.
        if (row.tutorial) Tutorial(gui, canvas, !automatic, joystickObject, grip.gameObject, newCube.gameObject);
        return gui;
    }

    static ScorePanelGuiController ScorePanel(GameObject canvas, GuiController gui) {
        // This panel sits on the canvas, separate from the GUI object. Its text fields start with
        // the same placeholder strings as their defaults.
        GameObject panel = Kit.UI("ScorePanel", canvas, 960, 540);
        panel.AddComponent<Image>();
        ScorePanelGuiController score = panel.AddComponent<ScorePanelGuiController>();
        score.defaultScoreText = "Score: x";
        score.defaultTotalCubeText = "Cubes in total: x";
        score.scoreText = Kit.Label("ScoreText", panel, "Score: x");
        score.goalAchievedText = Kit.Label("GoalText", panel, "");
        score.totalCubeText = Kit.Label("TotalCubes", panel, "Cubes in total: x");
        // The three star images are named Star1 to Star3 and stored in order at indexes 0 to 2.
        score.stars = new Image[3];
        for (int i = 0; i < 3; i++) {
            score.stars[i] = Kit.UI("Star" + (i + 1), panel).AddComponent<Image>();
            score.stars[i].sprite = Kit.Sprite("Star");
        }
        score.nextLevelButton = Kit.Button("NextLevel", panel, delegate { gui.OnClickNextLevel(); }, "Next Level").gameObject;
        score.retryButton = Kit.Button("Retry", panel, delegate { gui.OnClickRetry(); }, "Retry").gameObject;
        // Skip and Next Level both call OnClickNextLevel. Only the button's name and label tell
        // them apart.
        score.skipLevelButton = Kit.Button("Skip", panel, delegate { gui.OnClickNextLevel(); }, "Skip").gameObject;
        // The buy button loads the purchase scene directly instead of going through the GUI
        // controller.
        score.buyButton = Kit.Button("BuyLevels", panel, delegate { Application.LoadLevel("E-AppPurchase"); }, "Buy more levels").gameObject;
        score.starReqPanel = Kit.UI("StarReqPanel", panel);
        Kit.Label("StarReqText", score.starReqPanel, "3 stars: # cubes, 2 stars: @, 1 star: !");
        return score;
    }

    /// <summary>An AnimationManager whose animator pings on the "Focus" trigger.</summary>
    static T Pinger<T>(GameObject go) where T : AnimationManager {
        // The focus animation is a trigger: "Focus" moves the animator from Idle to Ping, and it
        // returns to Idle after 0.5 s.
        T manager = go.AddComponent<T>();
        manager.focusTriggerName = "Focus";
        manager.animator = Kit.Animator(go, "Idle", "Ping");
        manager.animator.AddTransition("Idle", "Ping", "Focus");
        manager.animator.AddTransition("Ping", "Idle", null, true, 0.5f);
        return manager;
    }

    /// <summary>Slot buttons, save/next/trash buttons and the flash and fly animations.</summary>
    static void ProgrammingGui(AutomaticGuiController gui, GameObject canvas) {
        gui.canvas = canvas;
        // There are eight slot buttons labelled 1 to 8. Each passes its 0-based slot to
        // OnClickLoadPosition.
        gui.positionButtons = new Button[8];
        for (int i = 0; i < gui.positionButtons.Length; i++) {
            // This copy gives each delegate its own slot number. Capturing i would give every
            // button the value i has after the loop (8).
            int slot = i;
            Button b = Kit.Button("RobotButton" + i, canvas, delegate { gui.OnClickLoadPosition(slot); }, (i + 1).ToString());
            // Slots step 110 apart from x = 560 and are 100 wide, so slot 0 sits at 560 and slot 7
            // at 1330, with a 10 gap between neighbours.
            b.transform.localPosition = new Vector3(560 + 110 * i, 80, 0);
            b.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            Pinger<AnimationManager>(b.gameObject);
            gui.positionButtons[i] = b;
        }
        GameObject savePosition = Kit.Button("SavePosition", canvas, delegate { gui.OnClickNewPosition(); }, "Save Position").gameObject;
        GameObject saveCube = Kit.Button("SaveCube", canvas, delegate { gui.OnClickNewCubeSpawn(); }, "Save Cube").gameObject;
        GameObject trash = Kit.Button("Trash", canvas, delegate { gui.OnClickTrash(); }, "Trash").gameObject;
        Kit.Button("Next", canvas, delegate { gui.OnClickNextPosition(); }, "Next");
        savePosition.transform.localPosition = new Vector3(400, 80, 0);
        trash.transform.localPosition = new Vector3(1500, 80, 0);

        // The trash panel is a child of the Trash button. Its "Open" bool moves the panel between
        // the Closed and Opened states.
        GameObject trashPanel = Kit.UI("TrashPanel", trash);
        Kit.BoolAnimation(trashPanel, "Open", "Closed", "Opened");
        gui.trashPanel = trashPanel;

        // The flash object is built without a parent and then made into an asset, so the GUI
        // copies it when it is needed. Its "Flash" trigger plays CameraFlash for 0.3 s.
        GameObject flash = Kit.UI("FlashPanel", null);
        FlashAnimator flashAnimator = flash.AddComponent<FlashAnimator>();
        flashAnimator.focusTriggerName = "Flash";
        flashAnimator.animator = Kit.Animator(flash, "DoNothing", "CameraFlash");
        flashAnimator.animator.AddTransition("DoNothing", "CameraFlash", "Flash");
        flashAnimator.animator.AddTransition("CameraFlash", "DoNothing", null, true, 0.3f);
        // The flash image starts disabled.
        Kit.UI("FlashImage", flash).AddComponent<Image>().enabled = false;
        gui.flashPanelPrefab = EngineHost.Prefab(flash);

        // Two objects are made here: a parentless asset for the flying button to copy, and a
        // separate AnimatedButton on the canvas for the GUI to use directly.
        GameObject flying = Kit.UI("FlyingButton", null);
        flying.AddComponent<Image>().sprite = Kit.Sprite("ArmPosition");
        gui.animatedButtonPrefab = EngineHost.Prefab(flying);
        gui.animatedButton = Kit.UI("AnimatedButton", canvas);
        gui.animatedButton.AddComponent<Image>();

        gui.armPositionSprite = Kit.Sprite("ArmPosition");
        gui.armPositionHighlightedSprite = Kit.Sprite("ArmPositionHighlighted");
        gui.cubeSpawnSprite = Kit.Sprite("CubeSpawn");
        gui.cubeSpawnHighlightedSprite = Kit.Sprite("CubeSpawnHighlighted");
        // On automatic rows, Gui has set manualSpecificGui to Grip and New Cube. This rebuilds the
        // array as Grip, New Cube, Save Position, Save Cube and Trash, so index 2 is Save
        // Position.
        gui.manualSpecificGui = new[] { gui.manualSpecificGui[0], gui.manualSpecificGui[1], savePosition, saveCube, trash };
    }

    /// <summary>
    /// A tutorial on the GUI object (the game manager sends HandleEvent there), with a callout
    /// arrow. The manual one (first level): a timed section, a counted joystick section with the
    /// joystick pinging, a joint section pointing at the JointFocusPanel, grip and score sections;
    /// the level starts at section 3. The programming one: save, load, overwrite and start
    /// sections, cancelled when the mode switches to automatic.
    /// </summary>
    static void Tutorial(GuiController gui, GameObject canvas, bool manual, GameObject joystick,
                         GameObject grip, GameObject newCube) {
        // The tutorial sits on the GUI object itself. gui's useTutorial and tutorialGui point the
        // controller at it.
        EventCountTutorial tutorial = gui.gameObject.AddComponent<EventCountTutorial>();
        gui.useTutorial = true;
        gui.tutorialGui = tutorial;

        GameObject arrow = Kit.UI("CalloutArrow", canvas);
        arrow.AddComponent<Image>();
        arrow.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
        Pinger<AnimationManager>(arrow);
        tutorial.calloutArrow = arrow;

        // The arrays set in each branch are parallel: index i of tutorialStrings, tutorialLengths,
        // guiToFocusOn, focusAnimation and eventTriggers all describe section i.
        if (manual) {
            JoystickAnimator joyPing = joystick.AddComponent<JoystickAnimator>();
            joyPing.focusTriggerName = "Focus";
            joyPing.animator = Kit.Animator(joystick, "Idle", "Wiggle");
            joyPing.animator.AddTransition("Idle", "Wiggle", "Focus");

            GameObject jointPanel = Kit.UI("JointFocusPanel", canvas);
            jointPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
            jointPanel.AddComponent<JointFocusPanelAnimator>().animator = Kit.Animator(jointPanel, "Idle");
            // The joint focus panel starts inactive. The tutorial's joint section (index 2)
            // focuses on it.
            jointPanel.SetActive(false);

            tutorial.tutorialStrings = new[] {
                "Welcome to the robot lab!",
                "Move the joystick to turn the arm's joint.",
                "Tap one of the arm's spheres to pick that joint.",
                "Move the gripper onto the cube and press Grip.",
                "Now drop the cube into the bin!"
            };
            // The 3 on the first section pairs with GameEvent.Timer below. The other sections have
            // length 0 and advance on their events.
            tutorial.tutorialLengths = new[] { 3, 0, 0, 0, 0 };
            // A null entry means the section has no GUI to focus on, and those are also the
            // sections with focusAnimation set to false.
            tutorial.guiToFocusOn = new GameObject[] { null, joystick, jointPanel, grip, null };
            tutorial.focusAnimation = new[] { false, true, true, true, false };
            tutorial.eventTriggers = new[] {
                GameEvent.Timer, GameEvent.JoystickUse, GameEvent.JointFocusSwitch, GameEvent.RobotArmGrip, GameEvent.CubeScore
            };
            tutorial.guiToHide = new[] { newCube };
            // Index 3 is the grip section, so the level starts once the tutorial reaches "Move the
            // gripper onto the cube and press Grip."
            tutorial.indexToStartLevel = 3;
        }
        else {
            // This cast holds because only automatic rows reach this branch, and Gui gave those
            // rows an AutomaticGuiController.
            AutomaticGuiController auto = (AutomaticGuiController)gui;
            tutorial.tutorialStrings = new[] {
                "Move the arm, then press Save Position to remember the pose.",
                "Tap a saved slot to move the arm back to it.",
                "Long-press a slot to overwrite it with the arm's pose.",
                "Press Start to replay your program!"
            };
            tutorial.tutorialLengths = new[] { 0, 0, 0, 0 };
            // Index 2 of manualSpecificGui is Save Position, placed there by ProgrammingGui. The
            // load and overwrite sections both point at slot 1's button, and the last section
            // points at the Mode button.
            tutorial.guiToFocusOn = new GameObject[] {
                gui.manualSpecificGui[2], auto.positionButtons[0].gameObject, auto.positionButtons[0].gameObject, gui.modeButton.gameObject
            };
            tutorial.focusAnimation = new[] { true, true, false, true };
            tutorial.eventTriggers = new[] {
                GameEvent.NewPositionClick, GameEvent.LoadPositionClick, GameEvent.OverwritePositionClick, GameEvent.ModeSwitchClick
            };
            tutorial.guiToHide = new GameObject[0];
        }
        // This shares the focusAnimation array rather than copying it, so the arrow shows on
        // exactly the sections that animate their focus.
        tutorial.useCalloutArrow = tutorial.focusAnimation;
        // The delays array is sized from the strings, so it has 5 entries for the manual tutorial
        // and 4 for the programming one, each set to 2.
        tutorial.tutorialDelays = new int[tutorial.tutorialStrings.Length];
        for (int i = 0; i < tutorial.tutorialDelays.Length; i++) tutorial.tutorialDelays[i] = 2;
        // These counting settings are set for both tutorial forms: three joystick uses.
        tutorial.eventToCount = GameEvent.JoystickUse;
        tutorial.requiredEventCount = 3;
    }
}

/// <summary>
/// Host helper on the cube assets: Instantiate names every copy "Cube(Clone)", so each spawned cube
/// is renamed "Cube1", "Cube2", ... ("BombCube1", "GoalCube1", ...) for the player to type, and
/// the new name is printed (host output, not an engine note). A copy the host has named itself
/// (the last level's bouncers) keeps its name.
/// </summary>
public class CubeNumber : MonoBehaviour {
    /// <summary>
    /// The dictionary is static, so it lives across scenes. Build clears it at the start of each
    /// level.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, int> counts = new System.Collections.Generic.Dictionary<string, int>();

    void Awake() {
        // Only copies carry the "(Clone)" suffix, so the asset itself and any object without it
        // keep their names.
        if (!name.EndsWith("(Clone)")) {
            return;
        }
        // Worked example: "BombCube(Clone)" becomes "BombCube". A missing key leaves n at 0, so
        // ++n makes it 1 and the name becomes "BombCube1". The next bomb becomes "BombCube2".
        string baseName = name.Replace("(Clone)", "");
        int n;
        counts.TryGetValue(baseName, out n);
        // Each base name has its own counter, so Cube, BombCube and GoalCube are numbered
        // separately.
        counts[baseName] = ++n;
        name = baseName + n;
        System.Console.WriteLine("spawned: " + name);
        TouchPad();
    }

    // The physics engine reports a cube spawned on a pad as entering the pad's trigger at its next
    // step, before the player's next touch: done at once, so that a command right after the spawn
    // finds the cube counted on its pad.
    void TouchPad() {
        // The search radius of 0.5 matches the cube's box size. It finds triggers the cube
        // overlaps where it has just been placed.
        Collider cube = GetComponent<Collider>();
        foreach (Collider c in Physics.OverlapSphere(transform.position, 0.5f)) {
            // Any trigger that carries a CubeSpawner counts, including the goal spawner's pad,
            // because CubeGoalSpawner is a CubeSpawner.
            if (c.isTrigger && c.GetComponent<CubeSpawner>() != null) {
                Game.Touch(c, cube, true);
            }
        }
    }

    // A cube thrown or pushed off its pad leaves the pad's trigger.
    void Update() {
        // Any nonzero speed counts, so LeavePad is called on every frame the cube is moving,
        // whether it is thrown, pushed, falling or only drifting slightly.
        if (rigidbody.velocity.sqrMagnitude > 0f) {
            Game.LeavePad(GetComponent<Collider>());
        }
    }
}
