/*
 * End-to-end tests for the game's levels. Each test starts with Open, which calls Play.Start and
 * loads a level from the menu. g.Do then sends text commands to the host (click, wait, joy, tap,
 * drag, enter and exit of triggers, break) and returns the notes those commands logged. The
 * assertions then look up scene objects by name through Play.Find. Play.Mark and Play.NotesSince
 * collect the notes logged after a point, such as sounds, spawns and analytics. g.Run is used
 * where the commands are expected to log an error or an exception.
 */
using System.Collections.Generic;
using Soomla.Store;
using Syrania;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level jobs (11-19 of JOBS.md) and the rules they rest on, played through the host.</summary>
public class LevelTests {

    // ---- helpers

    /// <summary>
    /// A new game, the level opened from the menu with the earlier levels won (saved progress);
    /// the level pack's levels with the pack given by the test's own call.
    /// </summary>
    static Game Open(int level) {
        Game g = Play.Start();
        // The level is unlocked before the menu is opened, so its button can be clicked.
        LevelLocks.UnlockLevel(level);
        // Only levels 6 and up get the pack item. Level5_WonWhileUnpaid relies on level 5 being
        // opened without it, so that the purchase button appears.
        if (level > 5) {
            StoreInventory.GiveItem(PurchaseGameManager.levelPack1Id, 1);
        }
        // Opening level 2 must end in the scene named "Level2", or the assert below fails the
        // test.
        g.Do("click Menu", "click Level" + level);
        Assert.Equal("Level" + level, EngineHost.LoadedSceneName);
        return g;
    }

    static RobotController Arm(string name = "Claw") { return Play.Find<RobotController>(name); }

    /// <summary>
    /// The angle array of the arm's robot interface is indexed by joint number.
    /// </summary>
    static float Angle(int joint, string arm = "Claw") { return Arm(arm).getRobotInterface().angle[joint]; }

    /// <summary>Turns the focused joint for half a second at full joystick; returns the new angle.</summary>
    static float Turn(Game g, int joint = 0) {
        // With a full joystick for 0.5 s, ManualPlay expects an angle between 40 and 50 degrees.
        g.Do("joy 1 0", "wait 0.5", "joy 0 0");
        // The joint argument only chooses which angle is read back. The joint that turns is
        // whichever one has the focus.
        return Angle(joint);
    }

    /// <summary>The unscored cube in play (the newest when several).</summary>
    static string Cube() {
        GameObject[] cubes = GameObject.FindGameObjectsWithTag("RobotCube");
        Assert.NotEmpty(cubes);
        // An empty scene fails the NotEmpty assert rather than the index.
        return cubes[cubes.Length - 1].name;
    }

    /// <summary>Drops the cube in play into the bin, n times, each time as soon as a cube is there.</summary>
    static void Score(Game g, int n) {
        for (int i = 0; i < n; i++) {
            // The loop polls in 0.1 s steps, at most 50 times (5 s of game time), because in timed
            // rounds and after a goal the next cube arrives later.
            for (int t = 0; GameObject.FindGameObjectsWithTag("RobotCube").Length == 0; t++) {
                Assert.True(t < 50, "no cube came");
                g.Do("wait 0.1");
            }
            // Entering the bin's trigger is what scores the cube.
            g.Do("enter Bin " + Cube());
        }
    }

    static string Text(string name) { return Play.Find<Text>(name).text; }

    static string PanelText() { return Play.Find<NotificationPanelAnimator>("NotificationPanel").text.text; }

    static int Count(List<string> notes, string note) { return notes.FindAll(n => n == note).Count; }

    /// <summary>
    /// A null result from Find is taken to mean the object is inactive or gone.
    /// </summary>
    static bool Active(string name) { return Play.Find<Transform>(name) != null; }

    // ---- the jobs

    [Fact]
    public void ManualPlay_JoystickTurnsFocusedJoint_TapFocuses_GripNewCubePanelCameraExit() {
        Game g = Open(2);
        // In manual play, clicking NewCube spawns Cube1 at once.
        Assert.Contains("spawned: Cube1", g.Do("click NewCube"));
        g.Do("wait 1.5");
        NotificationPanelAnimator panel = Play.Find<NotificationPanelAnimator>("NotificationPanel");
        Assert.True(panel.IsDown());
        // After 1.5 s the panel is down, showing the level's goal.
        Assert.Equal("Press Start, then put 5 cubes in the bin within 30 seconds.", PanelText());

        RobotController arm = Arm();
        float a0 = Turn(g);
        Assert.InRange(a0, 40f, 50f);
        // The joint's target rotation is expected to be the angle about the x axis. Joint 2 is
        // still at identity, because only the focused joint 0 turned.
        Assert.True(arm.joints[0].targetRotation == Quaternion.AngleAxis(a0, Vector3.right));
        Assert.True(arm.joints[2].targetRotation == Quaternion.identity);
        // "tap 2" focuses the joint sphere named "2", so the joystick at -1 now turns joint 2 and
        // leaves joint 0 where it was.
        g.Do("tap", "doubletap", "tap 2", "joy -1 0", "wait 0.5", "joy 0 0");
        Assert.Equal(a0, Angle(0));
        Assert.InRange(Angle(2), -50f, -40f);
        Assert.True(arm.joints[2].targetRotation == Quaternion.AngleAxis(Angle(2), Vector3.right));

        g.Do("wait 3");
        // After 3 more seconds the panel is up again. Clicking it brings it down within 0.6 s.
        Assert.False(panel.IsDown());
        g.Do("click NotificationPanel", "wait 0.6");
        Assert.True(panel.IsDown());

        g.Do("enter Claw Cube1", "click Grip");
        // The claw inside Cube1's trigger plus Grip gives a FixedJoint holding the cube's body,
        // and a second Grip removes the joint.
        Assert.Same(Play.Find<Rigidbody>("Cube1"), arm.GetComponent<FixedJoint>().connectedBody);
        g.Do("click Grip");
        Assert.Null(arm.GetComponent<FixedJoint>());

        Transform cam = Camera.main.transform;
        FocusSwitchCamera focus = cam.GetComponent<FocusSwitchCamera>();
        g.Do("drag 100 -50");
        // A drag orbits the camera. Its height stays at 8.5 while x moves away from 0.
        Assert.Equal(8.5f, cam.position.y, 3);
        Assert.True(Mathf.Abs(cam.position.x) > 1f);
        float distance = Vector3.Distance(cam.position, Vector3.zero);
        g.Do("pinch 10");
        // A pinch must bring the camera at least 0.05 closer to the origin.
        Assert.True(Vector3.Distance(cam.position, Vector3.zero) < distance - 0.05f);
        g.Do("doubletap Bin");
        Assert.Equal("Bin", focus.target.name);
        g.Do("doubletap Floor");
        Assert.Equal("Floor", focus.target.name);
        g.Do("doubletap Cube1", "enter Bin Cube1");
        // The focus stays on the scored cube at first. Two seconds later it has gone back to
        // Floor.
        Assert.Equal("Cube1", focus.target.name);
        g.Do("wait 2");
        Assert.Equal("Floor", focus.target.name);

        g.Do("click Exit");
        Assert.Equal("B-MainMenu", EngineHost.LoadedSceneName);
    }

    [Fact]
    public void TimedRound_Countdown_AutomaticSpawns_BinScores_EndsOnRequiredScore_StarsPanelPause_Retry() {
        Game g = Open(2);
        g.Do("wait 1.5", "click Mode");
        // Clicking Mode starts a 3 s countdown. The button now reads "Reset" and the NewCube
        // button is gone.
        Assert.Equal("3", Text("CountdownText"));
        Assert.Equal("Reset", Play.Find<Button>("Mode").GetComponentInChildren<Text>().text);
        Assert.Null(Play.Find<Button>("NewCube"));
        g.Do("wait 1");
        Assert.Equal("2", Text("CountdownText"));
        int mark = Play.Mark;
        // That is 3.1 s after the Mode click. The countdown is over, the timer has started from
        // 30, and one TimerDing has played.
        g.Do("wait 2.1");
        Assert.False(Active("CountdownText"));
        Assert.InRange(float.Parse(Text("Timer"), System.Globalization.CultureInfo.InvariantCulture), 29f, 30f);
        Assert.Contains("sound: TimerDing volume 0.5", Play.NotesSince(mark));

        Score(g, 4);
        Assert.Equal("4", Text("BinScore"));
        // Four cubes are one short of the five the goal asks for, so no score panel appears yet.
        Assert.False(Active("ScorePanel"));
        mark = Play.Mark;
        Score(g, 1);
        // The extra 0.1 s lets the score panel fill in.
        g.Do("wait 0.1");
        Assert.Equal("Score: 5", Text("ScoreText"));
        Assert.Equal("Success!", Text("GoalText"));
        Assert.Equal("Cubes in total: 5", Text("TotalCubes"));
        Assert.True(Active("Star1") && Active("Star2") && Active("Star3") && Active("NextLevel") && Active("Retry"));
        Assert.False(Active("Skip") || Active("BuyLevels"));
        Assert.Equal(3, LevelLocks.getStarCount(2));
        Assert.False(LevelLocks.IsLevelLocked(3));
        Assert.Equal(5, CubeScoreInterface.getCubeScore());
        Assert.Contains(Play.NotesSince(mark), n => n.StartsWith("sound: ChildrenCheer"));
        // The score panel pauses the game with a timeScale of 0.
        Assert.Equal(0f, Time.timeScale);

        g.Do("click Retry");
        Assert.False(Active("ScorePanel"));
        Assert.Equal("Start", Play.Find<Button>("Mode").GetComponentInChildren<Text>().text);
        Assert.True(GameManager.Current.inManualMode());
        // Retry returns the level to manual mode and unpauses it.
        Assert.Equal(1f, Time.timeScale);

        // The second Mode click (now "Reset") comes 1 s into the countdown and cancels it. Even
        // 3.5 s after the first click, neither the countdown nor the timer is showing.
        g.Do("click Mode", "wait 1", "click Mode", "wait 2.5");
        Assert.False(Active("CountdownText") || Active("Timer"));
    }

    [Fact]
    public void ScorePanel_RetryThenSecondWinShowsTheNewTotal() {
        Game g = Open(2);
        for (int round = 1; round <= 2; round++) {
            g.Do("wait 1.5", "click Mode", "wait 3.1");
            Score(g, 5);
            g.Do("wait 0.1");
            // 5 * round is worked out before the concatenation, so round 2 expects "Cubes in
            // total: 10". The total carries over across Retry.
            Assert.Equal("Cubes in total: " + 5 * round, Text("TotalCubes"));
            g.Do("click Retry");
        }
    }

    [Fact]
    public void ProgrammedPlay_SaveFlashesAndFlies_LoadRestoresPose_ModeReplaysTheSlots() {
        Game g = Open(3);
        g.Do("wait 1.5");
        float a = Turn(g);
        g.Do("click SavePosition");
        // The camera flash (0.3 s) comes first, then the button flies to its slot.
        Assert.NotNull(Play.Find<FlashAnimator>("FlashPanel(Clone)"));
        Button slot0 = Play.Find<Button>("RobotButton0");
        Assert.False(slot0.interactable);
        g.Do("wait 0.4");
        Assert.NotNull(Play.Find<Image>("FlyingButton(Clone)"));
        g.Do("wait 1.2");
        // After 1.6 s in all the flying button is gone, and the filled slot is highlighted.
        Assert.Null(Play.Find<Image>("FlyingButton(Clone)"));
        Assert.True(slot0.interactable);
        Assert.Equal("ArmPositionHighlighted", slot0.image.sprite.name);

        g.Do("click SaveCube");
        Button slot1 = Play.Find<Button>("RobotButton1");
        Assert.True(slot1.interactable);
        Assert.Equal("CubeSpawnHighlighted", slot1.image.sprite.name);
        // Saving into slot 1 moves the highlight there, and slot 0 falls back to its plain sprite.
        Assert.Equal("ArmPosition", slot0.image.sprite.name);

        Assert.NotEqual(a, Turn(g));
        g.Do("click RobotButton0");
        // Clicking a slot sets the arm back to the pose saved in it.
        Assert.Equal(a, Angle(0));

        Turn(g);
        g.Do("click Mode");
        Assert.False(GameManager.Current.inManualMode());
        // Switching to automatic mode puts the arm back at slot 0's pose, and the joystick no
        // longer moves it.
        Assert.Equal(a, Angle(0));
        Assert.Equal(a, Turn(g));
        // The cube spawn saved while the pad was full came in the countdown; once its
        // replacement is scored too, the pad is free for the replayed spawn.
        g.Do("wait 3.1");
        g.Do("enter Bin " + Cube());
        g.Do("enter Bin " + Cube());
        Assert.Contains("spawned: ", g.Do("click Next"));
        Assert.Equal("CubeSpawnHighlighted", slot1.image.sprite.name);
    }

    /// <summary>Level 1 with its tutorial played up to the section that starts the level.</summary>
    static Game Level1Started() {
        Game g = Open(1);
        // The timings and the three joystick nudges follow Tutorial_CountsOnlyTheWaitedEvent. The
        // intro lasts past 4 s, the joystick section needs three nudges, and the section that taps
        // a joint ends after "tap 2".
        g.Do("wait 5.5", "joy 1 0", "joy 0 0", "joy 1 0", "joy 0 0", "joy 1 0", "joy 0 0", "wait 2.5", "tap 2", "wait 1.5");
        Assert.Equal("Move the gripper onto the cube and press Grip.", PanelText());
        return g;
    }

    [Fact]
    public void LevelsWithoutTimer_EndAtRequiredCount_RetryResets_OnlyManualResetsRobot() {
        Game g = Open(4);
        g.Do("wait 1.5");
        // Level 4 has no Mode button, because it has no timed round.
        Assert.False(Active("Mode"));
        float a = Turn(g);
        g.Do("click SavePosition", "wait 1.5");
        Score(g, 2);
        Assert.False(Active("ScorePanel"));
        Score(g, 1);
        Assert.Equal("Success!", Text("GoalText"));
        // The third cube ends the level without a timer, and a win at the required count gives 3
        // stars.
        Assert.Equal(3, LevelLocks.getStarCount(4));
        g.Do("click Retry");
        Assert.False(Active("ScorePanel"));
        Assert.Equal("0", Text("BinScore"));
        // Retry clears the bin score but keeps the arm's pose on level 4.
        Assert.Equal(a, Angle(0));

        g = Level1Started();
        // Joint 0 is above 0 because of the tutorial's joystick nudges.
        Assert.True(Angle(0) > 0f);
        Score(g, 3);
        Assert.Equal("Score: 3", Text("ScoreText"));
        g.Do("click Retry");
        Assert.False(Active("ScorePanel"));
        // On level 1, Retry puts joint 0 back to 0 and unpauses the game.
        Assert.Equal(0f, Angle(0));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Tutorial_SectionsShowTextPingAndPoint_MoveOnByEvent_CancelInAutomatic() {
        Game g = Open(3);
        g.Do("wait 2.2");
        Assert.Equal("Move the arm, then press Save Position to remember the pose.", PanelText());
        Transform arrow = Play.Find<Transform>("CalloutArrow");
        // After 2.2 s the callout arrow sits at the Save Position button's x, to 3 decimal places,
        // and plays Ping.
        Assert.Equal(Play.Find<Transform>("SavePosition").position.x, arrow.position.x, 3);
        Assert.True(arrow.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Ping"));

        g.Do("click SavePosition", "wait 2.2");
        Assert.Equal("Tap a saved slot to move the arm back to it.", PanelText());
        Animator slot0 = Play.Find<Animator>("RobotButton0");
        Assert.True(slot0.GetCurrentAnimatorStateInfo(0).IsName("Ping"));
        // Once the save is made, the next section points at and pings slot 0.
        Assert.Equal(slot0.transform.position.x, Play.Find<Transform>("CalloutArrow").position.x, 3);

        g.Do("click Mode");
        // Switching to automatic mode removes the callout arrow.
        Assert.False(Active("CalloutArrow"));
        g.Do("click RobotButton0", "wait 3");
        Assert.Equal("Tap a saved slot to move the arm back to it.", PanelText());
        // Clicking the slot in automatic mode does not move the tutorial on. Its text stays and
        // the panel stays up.
        Assert.False(Play.Find<NotificationPanelAnimator>("NotificationPanel").IsDown());
    }

    [Fact]
    public void Cubes_HiddenWhileSpawning_Blink_SmileAndSelfDestruct_GoalRespawn_LostCubeExplodesPile_ThrowerSpeedsUp() {
        Game g = Open(8);
        g.Do("click NewCube");
        MeshRenderer face = Play.Find<MeshRenderer>("Face0");
        // A cube's face is hidden while it spawns and shows 0.5 s later.
        Assert.False(face.enabled);
        g.Do("wait 0.5");
        Assert.True(face.enabled);
        g.Do("wait 7");
        // After 7 more seconds the face material is one whose name starts with Frown.
        Assert.StartsWith("Frown", face.material.name);

        g.Do("enter Bin Cube1");
        Assert.Equal("Smile", face.material.name);
        Assert.Equal("SmileBody", Play.Find<MeshRenderer>("BodyMesh").material.name);
        Assert.True(Play.Find<ParticleSystem>("HappyParticles").isPlaying);
        int mark = Play.Mark;
        g.Do("wait 1.1");
        // A scored cube smiles. About 1.1 s later its face goes out with a teleport sound, and 0.6
        // s after that a GoalCube replaces it and Cube1 is gone.
        Assert.False(face.enabled);
        Assert.Contains("sound: CubeTeleport volume 1", Play.NotesSince(mark));
        Assert.Contains("spawned: GoalCube1", g.Do("wait 0.6"));
        Assert.Null(Play.Find<Transform>("Cube1"));
        Assert.Equal("1", Text("BinScore"));

        g.Do("enter DropThrough Cube2", "wait 1.7");
        Text countdown = Play.Find<Text>("CountdownText");
        // A cube falling through the floor leads, 1.7 s later, to a BombCube with its own
        // countdown child.
        Assert.Equal("BombCube1", countdown.transform.parent.name);
        Assert.Equal("3", countdown.text);
        g.Do("wait 1");
        Assert.Equal("2", countdown.text);
        mark = Play.Mark;
        g.Do("wait 2.1");
        Assert.Contains("sound: Explosion volume 1", Play.NotesSince(mark));
        Assert.True(Play.Find<Rigidbody>("GoalCube1").velocity.magnitude > 0f);
        g.Do("wait 0.5");
        Assert.Null(Play.Find<Transform>("GoalCube1"));
        // The explosion pushes GoalCube1. Half a second later GoalCube1 is destroyed and the bin
        // score drops from 1 to 0.
        Assert.Equal("0", Text("BinScore"));

        g = Open(7);
        g.Do("click NewCube", "wait 0.5");
        CubeThrowSpawner thrower = Play.Find<CubeThrowSpawner>("Spawner");
        Assert.Equal(thrower.throwForce * 0.02f, Play.Find<Rigidbody>(Cube()).velocity);
        g.Do("wait 1", "click Mode", "wait 3.1");
        Score(g, 4);
        Assert.Equal(3f, thrower.aggressiveSpawnInterval);
        Score(g, 1);
        // The spawn interval halves on the fifth scored cube, from 3 to 1.5.
        Assert.Equal(1.5f, thrower.aggressiveSpawnInterval);
    }

    [Fact]
    public void Rails_TapMovesCarriageWithinLimit_FocusesItsRobot_TargetSavedWithPosition() {
        Game g = Open(13);
        g.Do("wait 1.5");
        RailController rail = Play.Find<RailController>("Rail");
        g.Do("tap Rail 0 -50");
        float target = rail.getTargetValue();
        // Tapping below the rail moves its target to between -3.9 and -0.5.
        Assert.InRange(target, -3.9f, -0.5f);
        float before = Angle(0);
        g.Do("joy 1 0", "wait 0.5", "joy 0 0");
        Assert.Equal(before, Angle(0));
        // The tap also gives the focus to the rail's arm, Claw2, so the joystick turns Claw2 and
        // leaves Claw at its angle.
        Assert.InRange(Angle(0, "Claw2"), 40f, 50f);

        g.Do("click SavePosition", "wait 1.5", "tap Rail 0 150");
        // A tap far above is held at the limit of 4.
        Assert.Equal(4f, rail.getTargetValue());
        g.Do("click RobotButton0");
        // A saved slot stores the rail target along with the pose.
        Assert.Equal(target, rail.getTargetValue());

        g.Do("click Mode", "tap Rail 0 150");
        // In automatic mode, taps on the rail leave its target alone.
        Assert.Equal(target, rail.getTargetValue());
    }

    [Fact]
    public void Stacking_StackedCubesGiveScore_ModeSwitchResets_ExplosiveChance() {
        Game g = Open(9);
        g.Do("wait 1.5", "enter Platform Cube1", "enter Platform Cube2");
        Assert.Equal("2", Text("BinScore"));
        g.Do("exit Platform Cube2");
        // Each cube on the platform counts, and one leaving takes its point back.
        Assert.Equal("1", Text("BinScore"));

        GameManager.Current.SendMessage("SetExplosiveChance", 1f);
        // With a chance of 1, the next spawn, once Cube3 leaves the pad, is a bomb.
        Assert.Contains("spawned: BombCube1", g.Do("enter Claw Cube3", "exit Spawner Cube3"));
        // The chance is set back to 0 so that later spawns in this test are plain cubes.
        GameManager.Current.SendMessage("SetExplosiveChance", (object)0f);

        g.Do("click SavePosition", "wait 1.5", "click Mode");
        // Switching mode with a slot saved clears the stack's score.
        Assert.Equal("0", Text("BinScore"));
        g.Do("wait 3.1");
        g.Do("enter Platform " + Cube());
        Assert.Equal("1", Text("BinScore"));
    }

    [Fact]
    public void Stacking_RefusedModeSwitchKeepsTheStackedCubes() {
        Game g = Open(9);
        g.Do("wait 1.5", "enter Platform Cube1", "enter Platform Cube2", "click Mode");
        // Level 9 with no saved slot refuses the switch and stays in manual mode.
        Assert.True(GameManager.Current.inManualMode());
        g.Do("enter Platform Cube3");
        Assert.Equal("3", Text("BinScore"));
        g.Do("exit Platform Cube3", "exit Platform Cube2", "click Mode", "exit Platform Cube1");
        // Each switch is refused, so the stack keeps counting until its last cube leaves.
        Assert.Equal("0", Text("BinScore"));
    }

    [Fact]
    public void FinalLevel_MagnetOpensDoors_PhaseTwoSphereAndBouncers_AllRescuedEndInFinale() {
        Game g = Open(15);
        g.Do("wait 1.5", "enter Magnet Handle1a", "click Grip");
        FixedJoint[] door1 = Play.Find<Transform>("Door1").GetComponents<FixedJoint>();
        Assert.Equal(Color.green, Play.Find<MeshRenderer>("Handle1a").material.color);
        // One handle in the magnet turns it green but leaves the door joints unbreakable.
        Assert.All(door1, j => Assert.True(float.IsPositiveInfinity(j.breakForce)));
        g.Do("click Grip", "enter Magnet Handle1b", "click Grip");
        // With both handles of the door in the magnet, the door's joints break at a force of 3.
        Assert.All(door1, j => Assert.Equal(3f, j.breakForce));
        g.Do("break Door1", "click Grip", "exit Magnet Handle1a", "exit Magnet Handle1b");
        FocusSwitchCamera focus = Camera.main.GetComponent<FocusSwitchCamera>();
        // Once door 1 is broken and the handles have left, the focus is back on Floor.
        Assert.Equal("Floor", focus.target.name);

        int mark = Play.Mark;
        g.Do("enter Magnet Handle2a", "enter Magnet Handle2b", "click Grip", "break Door2");
        Assert.Contains("sound: PositiveBrass volume 0.5", Play.NotesSince(mark));
        Assert.Equal("Sphere", focus.target.name);
        // Breaking door 2 starts phase two. The focus goes to the sphere, and the magnet arm loses
        // control.
        Assert.False(Arm("Magnet").ActiveControl);
        Transform sphere = Play.Find<Transform>("Sphere");
        g.Do("wait 1");
        Assert.Equal(3.5f, sphere.position.y, 1);
        // After 1 s the sphere is at a height of 3.5 and the bouncers are unparented.
        Assert.Null(Play.Find<Transform>("Bouncer0").parent);
        float x = sphere.position.x;
        g.Do("joy 1 0", "wait 0.2", "joy 0 0");
        // The joystick now moves the sphere.
        Assert.NotEqual(x, sphere.position.x);

        g.Do("enter Sphere Bouncer0", "enter Sphere Bouncer1", "enter Sphere Bouncer2", "enter Sphere Bouncer3", "wait 1.2");
        // Four of the five bouncers are not enough for the finale.
        Assert.DoesNotContain("sound: PositiveFinale volume 0.5", Play.NotesSince(mark));
        g.Do("enter Sphere Bouncer4", "wait 1.2");
        Assert.Contains("sound: PositiveFinale volume 0.5", Play.NotesSince(mark));
        Assert.True(Active("FadePanel"));
        g.Do("wait 1.2");
        Assert.Contains("analytics: ExitLevel-Success {levelId=lvl-15, version=1.3.1_Release}", Play.NotesSince(mark));
        // After the finale a fade panel shows, the exit-success analytics note is logged, and the
        // menu scene loads.
        Assert.Equal("B-MainMenu", EngineHost.LoadedSceneName);
    }

    // ---- the rules

    [Fact]
    public void Stars_ReadFromDescendingRequirements_RoundEndsOnTime_ReplayKeepsTheBest() {
        Game g = Open(2);
        int mark = Play.Mark;
        g.Do("wait 1.5", "click Mode", "wait 3.1");
        Score(g, 3);
        g.Do("wait 30");
        // The timer runs out with 3 cubes, so the round ends on time.
        Assert.Equal("Score: 3", Text("ScoreText"));
        Assert.True(Active("Star2"));
        Assert.False(Active("Star3"));
        // Three cubes reach the second star but not the third. TimerDing is logged 8 times over
        // the round.
        Assert.Equal(2, LevelLocks.getStarCount(2));
        Assert.Equal(8, Count(Play.NotesSince(mark), "sound: TimerDing volume 0.5"));

        g.Do("click Retry", "click Mode", "wait 3.1");
        Score(g, 1);
        g.Do("wait 30");
        Assert.Equal("Success!", Text("GoalText"));
        Assert.True(Active("Star1"));
        Assert.False(Active("Star2"));
        // One cube still gives "Success!" with one star, but the saved count stays at the earlier
        // 2.
        Assert.Equal(2, LevelLocks.getStarCount(2));
    }

    [Fact]
    public void Level5_WonWhileUnpaid_LeadsToPurchaseScreen_WithPackToLevel6() {
        Game g = Open(5);
        g.Do("wait 1.5", "click Mode", "wait 3.1");
        Score(g, 5);
        Assert.Equal("Success!", Text("GoalText"));
        Assert.True(Active("BuyLevels"));
        // Unpaid, a win on level 5 offers only the purchase button.
        Assert.False(Active("NextLevel") || Active("Skip"));
        g.Do("click BuyLevels");
        Assert.Equal("E-AppPurchase", EngineHost.LoadedSceneName);

        g = Open(5);
        StoreInventory.GiveItem("level.pack.1.id", 1);
        g.Do("wait 1.5", "click Mode", "wait 3.1");
        Score(g, 5);
        Assert.False(Active("BuyLevels"));
        g.Do("click NextLevel");
        // With the pack held, NextLevel leads to level 6.
        Assert.Equal("Level6", EngineHost.LoadedSceneName);
    }

    [Fact]
    public void ProgramSlots_ModeRefusedEmpty_NextWraps_LongTapOverwrites_TrashShifts_PosesKeptAsCopies() {
        Game g = Open(3);
        g.Do("wait 1.5", "click Mode", "wait 1");
        // With no slot filled, Mode is refused. No countdown starts and the button keeps "Start".
        Assert.True(GameManager.Current.inManualMode());
        Assert.False(Active("CountdownText"));
        Assert.Equal("Start", Play.Find<Button>("Mode").GetComponentInChildren<Text>().text);
        int mark = Play.Mark;
        g.Do("click Trash");
        // Trash with no slots logs nothing.
        Assert.Empty(Play.NotesSince(mark));

        float[] pose = new float[3];
        for (int i = 0; i < 3; i++) {
            // pose[i] is joint 0's angle after i + 1 turns, saved into slot i.
            pose[i] = Turn(g);
            g.Do("click SavePosition", "wait 1.5");
        }
        // Next from the last slot wraps to slot 0.
        g.Do("click RobotButton2", "click Next");
        Assert.Equal(pose[0], Angle(0));
        Assert.Equal("ArmPositionHighlighted", Play.Find<Button>("RobotButton0").image.sprite.name);
        Turn(g);
        g.Do("click RobotButton0");
        // The slot keeps its own copy, so turning the arm afterwards does not change what slot 0
        // holds.
        Assert.Equal(pose[0], Angle(0));
        g.Do("click Next");
        Assert.Equal(pose[1], Angle(0));

        float d = Turn(g);
        // A long tap on slot 0 overwrites it with the current angle d.
        g.Do("longtap RobotButton0", "wait 1.5", "click RobotButton2", "click RobotButton0");
        Assert.Equal(d, Angle(0));

        g.Do("click Trash", "wait 0.6");
        // Trash deletes the selected slot 0. Slots 1 and 2 shift down, the arm goes to the new
        // slot 0 (pose[1]), and slot 2 is left empty.
        Assert.Equal(pose[1], Angle(0));
        Assert.False(Play.Find<Button>("RobotButton2").interactable);
        g.Do("click RobotButton1");
        Assert.Equal(pose[2], Angle(0));
        g.Do("click Next");
        // Slot 1 now holds pose[2], and Next wraps to slot 0, which holds pose[1].
        Assert.Equal(pose[1], Angle(0));
    }

    [Fact]
    public void Tutorial_CountsOnlyTheWaitedEvent_TimerSectionMovesOnByTime_LevelStartsAtItsIndex() {
        Game g = Open(1);
        g.Do("wait 4", "joy 1 0", "joy 0 0", "joy 1 0", "joy 0 0");
        // Joystick moves made before the joystick section appears are not counted.
        Assert.Equal("Welcome to the robot lab!", PanelText());
        g.Do("wait 1.5");
        Assert.Equal("Move the joystick to turn the arm's joint.", PanelText());
        g.Do("joy 1 0", "joy 0 0", "joy 1 0", "joy 0 0", "wait 3");
        // Two nudges in that section are not enough. The third moves it on.
        Assert.Equal("Move the joystick to turn the arm's joint.", PanelText());
        g.Do("joy 1 0", "joy 0 0", "wait 2.5");
        Assert.Equal("Tap one of the arm's spheres to pick that joint.", PanelText());
        g.Do("wait 5");
        Assert.Empty(GameObject.FindGameObjectsWithTag("RobotCube"));
        g.Do("tap 2", "wait 0.9");
        Assert.Empty(GameObject.FindGameObjectsWithTag("RobotCube"));
        // The section after "tap 2" is timed. No cube comes within 0.9 s, and one does within 1.1
        // s.
        Assert.Contains("spawned: Cube1", g.Do("wait 0.2"));

        g = Open(1);
        TutorialGuiController tutorial = Play.Find<TutorialGuiController>("GUI");
        tutorial.indexToStartLevel = 0;
        tutorial.startTutorial(Play.Find<NotificationPanelAnimator>("NotificationPanel"));
        // With indexToStartLevel at 0, restarting the tutorial starts the level at once, and a
        // cube spawns within 1.2 s.
        Assert.Contains("spawned: Cube1", g.Do("wait 1.2"));
    }

    [Fact]
    public void Joystick_UnknownNamesThrow() {
        Game g = Open(2);
        g.Do("wait 1.5", "joy 0.5 -0.25");
        // Joystick values are read back by name, as the host set them.
        Assert.Equal(new Vector2(0.5f, -0.25f), JoystickInterface.getValue("JointSlider"));
        Assert.Throws<SyraniaException>(() => JoystickInterface.getValue("Nope"));
        Assert.Throws<SyraniaException>(() => JoystickInterface.getValueY("Nope"));
        Assert.Throws<SyraniaException>(() => Play.Find<JoystickInterface>("Input").resetValues("Nope"));
        Assert.True(JoystickInterface.JoyInUse);

        Arm().joystickName = "Nope";
        // An arm set to an unknown joystick name throws on the next frame, and the host logs the
        // exception.
        Assert.Contains("exception: SyraniaException: joystick name not found in dictionary:Nope", g.Run("wait 0.1"));
    }

    [Fact]
    public void Spawner_CubeOrArmOnPadBlocks_RefillOnlyInItsPhase_NegativeCountThrows() {
        Game g = Open(2);
        g.Do("click NewCube", "wait 1.5");
        // While Cube1 is on the pad, NewCube spawns nothing.
        Assert.DoesNotContain("spawned", g.Do("click NewCube", "wait 0.5"));
        Assert.DoesNotContain("spawned", g.Do("enter Spawner Arm0", "exit Spawner Cube1", "wait 0.5"));
        // The arm on the pad also blocks spawning. The spawn comes only when both have left.
        Assert.Contains("spawned: Cube2", g.Do("exit Spawner Arm0"));

        g.Do("click Mode", "wait 3.1");
        string cube = Cube();
        Assert.DoesNotContain("spawned", g.Do("exit Spawner " + cube, "wait 0.5"));
        // In the timed round, the refill comes later, between 0.5 and 2 s after the cube leaves.
        Assert.Contains("spawned", g.Do("wait 1.5"));

        cube = Cube();
        g.Do("exit Spawner " + cube);
        // A second exit for a cube no longer in the trigger is rejected by the host with an error.
        Assert.Contains("error: " + cube + " is not in Spawner's trigger", g.Run("exit Spawner " + cube));
        // No physics engine reports that second exit: the spawner's handler is called directly.
        Play.Find<CubeSpawner>("Spawner").OnTriggerExit(Play.Find<Collider>(cube));
        // The count driven below zero throws on the next update.
        Assert.Contains("exception: SyraniaException: negative item or cube count", g.Run("wait 2"));
    }

    [Fact]
    public void ErrorPaths_RetryInManual_NoTimerSwitchMode_FocusSphereNotANumber_WrongPoseLengths() {
        Game g = Open(2);
        g.Do("wait 1.5");
        // retryLevel in manual mode throws, and the mode is left as it was.
        Assert.Throws<SyraniaException>(() => GameManager.Current.retryLevel());
        Assert.True(GameManager.Current.inManualMode());
        // An array of two robot interfaces is refused with an exception.
        Assert.Throws<SyraniaException>(() => GameManager.Current.setRobotInterfaces(new RobotInterface[2]));

        float a = Turn(g);
        Play.Find<Transform>("2").gameObject.name = "Two";
        // Tapping a joint sphere whose name is not a number throws.
        Assert.Contains("exception: SyraniaException: Tried to parse the name:Two", g.Run("tap Two"));

        RobotInterface pose = Arm().getRobotInterface();
        float[] angles = { 1, 2, 3, 4, 5 };
        Assert.False(pose.setAngles(new float[4]));
        // Four angles are refused, and the pose keeps its old values.
        Assert.Equal(a, pose.angle[0]);
        Assert.True(pose.setAngles(angles));
        angles[0] = 9;
        // Five angles are taken, and the pose keeps its own copy, so later writes to the array do
        // not reach it.
        Assert.Equal(1f, pose.angle[0]);

        Open(1);
        Assert.Throws<SyraniaException>(() => GameManager.Current.switchMode());
        Open(4);
        // Levels 1 and 4 have no timed round, so switchMode throws and manual mode stays.
        Assert.Throws<SyraniaException>(() => GameManager.Current.switchMode());
        Assert.True(GameManager.Current.inManualMode());
    }

    [Fact]
    public void ErrorPaths_ClearCommandOutOfRange_StarAndScoreCountsOutOfRange() {
        Game g = Open(3);
        AutomaticGuiController gui = Play.Find<AutomaticGuiController>("GUI");
        g.Do("wait 1.5");
        Assert.Throws<SyraniaException>(() => gui.ClearCommand(0));
        g.Do("click SavePosition", "wait 1.5");
        Assert.Throws<SyraniaException>(() => gui.ClearCommand(1));
        Assert.Throws<SyraniaException>(() => gui.ClearCommand(-1));
        // ClearCommand only accepts an index of a filled slot. Out-of-range calls throw and leave
        // the one saved slot in place.
        Assert.Equal(1, gui.getSavedPositionCount());
        Assert.Throws<SyraniaException>(() => gui.scorePanelGui.updateStars(4, false));

        g.Do("click Exit");
        StarPanelManager stars = Play.Find<StarPanelManager>("Stars1");
        Assert.Throws<SyraniaException>(() => stars.showStars(4));
        Assert.Throws<SyraniaException>(() => stars.showStars(-1));
        // Star counts outside 0 to 3 throw, and the menu's star image stays at its zero sprite.
        Assert.Equal("Stars0", stars.GetComponent<Image>().sprite.name);
    }
}
