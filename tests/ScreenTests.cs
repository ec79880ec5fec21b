/*
 * Drives the game the way a player would, by clicking named buttons and waiting out timers, then
 * reads the engine's notes, the loaded scene, the prefs and found components to check each screen
 * and the level-lock, purchase-gate, settings and analytics rules. Most tests begin with
 * Play.Start, which resets the engine and opens the landing page, so one test's static state does
 * not carry into the next. Notes are checked against the whole log, against the slice written
 * after Play.Mark, or as an ordered subsequence through InOrder. Level2 is a shared setup that
 * opens level 2 from the menu.
 */
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The screens' jobs (1-10, 20-23 of JOBS.md) and the rules they rest on, played through the host.</summary>
public class ScreenTests {

    /// <summary>
    /// Every analytics note ends with this pair inside its braces, so the level tests build
    /// expected notes as "{levelId=lvl-2, " + Version + "}".
    /// </summary>
    const string Version = "version=1.3.1_Release";

    /// <summary>Each expected note appears, in this order.</summary>
    static void InOrder(List<string> notes, params string[] expected) {
        // Each search starts just past the previous match, which makes this a subsequence check:
        // other notes may sit between the expected ones, but each must come after the one before.
        // For notes [a, x, b] and expected (a, b), a is found at 0, the search for b starts at 1
        // and finds it at 2; for expected (b, a), a is not found from 3 and the assert fails.
        int at = 0;
        foreach (string e in expected) {
            at = notes.IndexOf(e, at);
            Assert.True(at >= 0, "missing in order: " + e + "\n" + string.Join("\n", notes));
            // Moving past the match means a note expected twice, such as ScoreLevel-Fail, must
            // appear twice and cannot match the same entry again.
            at++;
        }
    }

    /// <summary>
    /// Only level 1 is open on a fresh start, so level 2 is unlocked in the lock store before the
    /// clicks, and the assert makes any test built on this fail here if the level was not reached.
    /// </summary>
    static Game Level2() {
        Game g = Play.Start();
        LevelLocks.UnlockLevel(2);
        g.Do("click Menu", "click Level2");
        Assert.Equal("Level2", EngineHost.LoadedSceneName);
        return g;
    }

    // ---- the jobs

    [Fact]
    public void LandingPage_UnlocksLevel1_PlayFadesThenLoadsIt_SavedProgressPlaysOn_MenuAndQuit() {
        Game g = Play.Start();
        // Starting a game is enough to unlock level 1, with no click.
        Assert.Equal(1, PlayerPrefs.GetInt("lvl-1"));
        Assert.NotNull(Play.Find<HideAfterFade>("IntroPanel"));
        // The intro panel's fade-and-hide runs on game time, so a one-second wait removes it.
        g.Do("wait 1");
        Assert.Null(Play.Find<HideAfterFade>("IntroPanel"));
        g.Do("click Play");
        // Play first fades out on the landing page and loads the level only after the fade, hence
        // the 1.2-second wait.
        Assert.Equal("A-LandingPage", EngineHost.LoadedSceneName);
        Assert.NotNull(Play.Find<FadeOutAnimator>("FadePanel"));
        g.Do("wait 1.2");
        Assert.Equal("Level1", EngineHost.LoadedSceneName);

        // Progress saved by an earlier run, as the host's --prefs keeps it.
        PlayerPrefs.file = System.IO.Path.GetTempFileName();
        // With a prefs file set, prefs outlive the reset in Play.Start: the first start unlocks
        // level 2 and saves it, the second start reads it back, and Play then goes to the highest
        // unlocked level.
        try {
            Play.Start();
            LevelLocks.UnlockLevel(2);
            PlayerPrefs.Save();
            Play.Start().Do("click Play", "wait 1.2");
            Assert.Equal("Level2", EngineHost.LoadedSceneName);
        }
        finally {
            // Deleting the file and clearing the path in finally keeps later tests from reading or
            // writing it, even when an assert above fails.
            System.IO.File.Delete(PlayerPrefs.file);
            PlayerPrefs.file = null;
        }

        // Each check starts a new game so it begins on the landing page.
        Play.Start().Do("click Menu");
        Assert.Equal("B-MainMenu", EngineHost.LoadedSceneName);
        g = Play.Start();
        g.Do("click Quit");
        Assert.True(g.Ended);
    }

    [Fact]
    public void LoadingScreen_LoadsTheChosenLevel() {
        Game g = Play.Start();
        g.Do("click Menu");
        // Marking before the click limits the check to the notes this click produced.
        int mark = Play.Mark;
        g.Do("click Level1");
        // The level is reached through the loading scene, not loaded directly.
        InOrder(Play.NotesSince(mark), "scene: Y-LoadingScreen", "scene: Level1");
        Assert.Equal("Level1", EngineHost.LoadedSceneName);
    }

    [Fact]
    public void LevelSelect_LocksStarsPackIconsCheatAndOpening() {
        Game g = Play.Start();
        // Level 4 stays locked, so its stars show zero and take the button's disabled colour,
        // while levels 1 and 2 show their stored 3 and 1.
        LevelLocks.UnlockLevel(3);
        LevelLocks.setStarCount(1, 3);
        LevelLocks.setStarCount(2, 1);
        string look = g.Do("click Menu", "look");
        Assert.Contains("\"Version 1.3.1_Release\" | \"Cubes: 0\"", look);
        Assert.True(Play.Find<Button>("Level3").interactable);
        Button level4 = Play.Find<Button>("Level4");
        Assert.False(level4.interactable);
        Assert.Equal("Stars3", Play.Find<Image>("Stars1").sprite.name);
        Assert.Equal("Stars1", Play.Find<Image>("Stars2").sprite.name);
        Assert.Equal("Stars0", Play.Find<Image>("Stars4").sprite.name);
        Assert.Equal(level4.colors.disabledColor, Play.Find<Image>("Stars4").color);
        // Level 6 lies past the free range and no pack is given, so its button shows the buy icon
        // and the Buy button is present.
        Assert.Equal("BuyLevelIcon6", Play.Find<Button>("Level6").image.sprite.name);
        Assert.NotNull(Play.Find<Button>("Buy"));

        // The host's menu is a shipped one: the cheat opens nothing unless the test allows it.
        g.Do("click CheatUnlock");
        // With the controller's flag off, the cheat leaves level 15 locked.
        Assert.False(Play.Find<Button>("Level15").interactable);
        // The flag is set on the live controller; the cheat then toggles, with one click opening
        // level 15 and the next closing it again.
        Play.Find<MainMenuGuiController>("MainMenuGui").allowCheatLevelUnlock = true;
        g.Do("click CheatUnlock");
        Assert.True(Play.Find<Button>("Level15").interactable);
        g.Do("click CheatUnlock");
        Assert.False(Play.Find<Button>("Level15").interactable);

        int mark = Play.Mark;
        g.Do("click Level3");
        InOrder(Play.NotesSince(mark), "scene: Y-LoadingScreen", "scene: Level3");
    }

    [Fact]
    public void MainMenuPanels_OpenCloseEachOther_BackBuyExit() {
        Game g = Play.Start();
        g.Do("click Menu", "click Settings");
        Assert.NotNull(Play.Find<SettingsGuiController>("SettingsPanel"));
        // While Settings is open the level buttons are hidden, so Find returns null for Level1.
        Assert.Null(Play.Find<Button>("Level1"));
        // More replaces Settings rather than stacking on it, and a second click on More closes it
        // and brings the level buttons back.
        g.Do("click More");
        Assert.NotNull(Play.Find<MoreGuiController>("MorePanel"));
        Assert.Null(Play.Find<SettingsGuiController>("SettingsPanel"));
        g.Do("click More");
        Assert.Null(Play.Find<MoreGuiController>("MorePanel"));
        Assert.NotNull(Play.Find<Button>("Level1"));
        g.Do("click Settings", "click Back");
        Assert.Null(Play.Find<SettingsGuiController>("SettingsPanel"));
        Assert.NotNull(Play.Find<Button>("Level1"));

        // Buy leads to the purchase scene; Exit there returns to the menu, and Exit on the menu
        // ends the game.
        g.Do("click Buy");
        Assert.Equal("E-AppPurchase", EngineHost.LoadedSceneName);
        g.Do("click Exit");
        Assert.Equal("B-MainMenu", EngineHost.LoadedSceneName);
        g.Do("click Exit");
        Assert.True(g.Ended);
    }

    [Fact]
    public void DemoExpiry_ExpiredMenuGoesToDemoDone_WhoseButtonQuits() {
        // The static switch is set before the game starts and cleared in finally so later tests
        // get a menu that cannot expire.
        Screens.MenuDemoCanExpire = true;
        try {
            Game g = Play.Start();
            string look = g.Do("click Menu", "look");
            // Clicking Menu lands on the demo-done scene instead of the main menu.
            Assert.Equal("F-DemoDone", EngineHost.LoadedSceneName);
            Assert.Contains("The demo is over. Thank you for playing!", look);
            g.Do("click Quit");
            Assert.True(g.Ended);
        }
        finally {
            Screens.MenuDemoCanExpire = false;
        }
    }

    [Fact]
    public void Settings_SavedInPrefs_NoRestoreOffIPhone_LevelPutsJoystickOnSavedSide() {
        Game g = Play.Start();
        g.Do("click Menu", "click Settings");
        // While the platform is not iPhone, the settings panel has no Restore button.
        Assert.Null(Play.Find<Button>("Restore"));
        // Turning effects off stores 0 under SoundFxOn, and choosing the left joystick stores
        // "left" and clears the right toggle.
        g.Do("click SoundFx", "click LeftJoy");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundFxOn"));
        Assert.Equal("left", PlayerPrefs.GetString("JoyPosition"));
        Assert.False(Play.Find<Toggle>("RightJoy").isOn);

        g.Do("click Back", "click Level1");
        // Level 1 reads the saved side, so the joystick is anchored to the left edge (x anchor 0)
        // and sits at x -1700.
        RectTransform joystick = Play.Find<RectTransform>("JointSlider");
        Assert.Equal(0f, joystick.anchorMin.x);
        Assert.Equal(-1700f, joystick.position.x);
    }

    [Fact]
    public void MorePanel_OpensTheAddresses_AndTheCredits() {
        Game g = Play.Start();
        g.Do("click Menu", "click More");
        int mark = Play.Mark;
        // Each link button notes the address it opens and Credits loads the credits scene; the
        // notes come in the order of the clicks.
        g.Do("click Website", "click Twitter", "click Email", "click Support", "click Privacy", "click Credits");
        InOrder(Play.NotesSince(mark),
            "open url: http://www.soldetro.com", "open url: http://www.twitter.com/gallenex",
            "open url: http://www.soldetro.com/mailinglist", "open url: http://www.soldetro.com/support",
            "open url: http://www.soldetro.com/privacy", "scene: D-Credits");
    }

    [Fact]
    public void Credits_ScrollAfter3s_FadeThenReturn_ExitAtOnce() {
        Game g = Play.Start();
        // Exit on the credits returns to the menu at once, before any scroll.
        g.Do("click Menu", "click More", "click Credits", "click Exit");
        Assert.Equal("B-MainMenu", EngineHost.LoadedSceneName);

        // The scroll starts three seconds in: at 2.9 seconds the animator is still Idle, and after
        // 0.2 seconds more it is Scrolling.
        g.Do("click More", "click Credits", "wait 2.9");
        Animator credits = Play.Find<Animator>("CreditsText");
        Assert.True(credits.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        g.Do("wait 0.2");
        Assert.True(credits.GetCurrentAnimatorStateInfo(0).IsName("Scrolling"));
        // After the scroll the credits scene is still loaded but fading, with the scroll past its
        // midpoint; two more seconds finish the fade and return to the menu.
        g.Do("wait 31");
        Assert.Equal("D-Credits", EngineHost.LoadedSceneName);
        Assert.NotNull(Play.Find<FadeOutAnimator>("FadePanel"));
        Assert.True(Play.Find<ScrollRect>("CreditsScroll").horizontalNormalizedPosition > 0.5f);
        g.Do("wait 2");
        Assert.Equal("B-MainMenu", EngineHost.LoadedSceneName);
    }

    [Fact]
    public void PurchaseScreen_TracksEntry_UnpaidBuyChangesNothing_GivenPackReturnsToMenu() {
        Game g = Play.Start();
        g.Do("click Menu");
        int mark = Play.Mark;
        // The second Buy is the purchase screen's own button; an unpaid market request changes
        // nothing, so the scene stays and Buy stays enabled.
        g.Do("click Buy", "click Buy", "wait 2");
        List<string> notes = Play.NotesSince(mark);
        Assert.Contains("analytics: BuyLevelEnter {" + Version + "}", notes);
        Assert.Contains("store: purchase of level.pack.1.id asked of the market", notes);
        Assert.Equal("E-AppPurchase", EngineHost.LoadedSceneName);
        Assert.True(Play.Find<Button>("Buy").interactable);

        // Giving the pack item directly makes the screen disable Buy within 0.1 seconds and return
        // to the menu about a second later.
        StoreInventory.GiveItem("level.pack.1.id", 1);
        g.Do("wait 0.1");
        Assert.False(Play.Find<Button>("Buy").interactable);
        Assert.Equal("E-AppPurchase", EngineHost.LoadedSceneName);
        g.Do("wait 1");
        Assert.Equal("B-MainMenu", EngineHost.LoadedSceneName);
    }

    [Fact]
    public void Restore_LandingFreezesTimeMeanwhile_IPhoneSettingsOpenScreen_HidesButtonsShowsOutcome_RetryDone() {
        // The landing page as the engine starts it, frame by frame.
        EngineHost.Reset();
        // Loading the first scene without Play.Start lets the test step single frames: time is
        // frozen at scale 0 while the restore runs in the first frame and is set back to 1 once it
        // finishes in the next.
        Screens.Register(Levels.Register);
        EngineHost.LoadFirstScene();
        EngineHost.RunFrame();
        Assert.Contains("store: restoring transactions", EngineHost.Notes);
        Assert.Equal(0f, Time.timeScale);
        EngineHost.RunFrame();
        Assert.Contains("store: restore finished (nothing found)", EngineHost.Notes);
        Assert.Equal(1f, Time.timeScale);

        // On iPhone no restore runs by itself; the settings' Restore opens the restore screen.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Game g;
        try {
            g = Play.Start();
            g.Do("click Menu", "click Settings");
        }
        finally {
            // The platform is put back in finally so later tests do not run as iPhone, even if the
            // clicks fail.
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
        Assert.DoesNotContain("store: restoring transactions", EngineHost.Notes);
        // Across the landing page and the menu the store is initialised exactly once, and on
        // iPhone no restore starts by itself.
        Assert.Single(EngineHost.Notes, n => n.StartsWith("store: initialized"));
        Assert.DoesNotContain("store: already initialized", EngineHost.Notes);
        // The click runs inside a frame, and one more frame is needed before the restore scene is
        // loaded.
        EngineHost.RunFrame(Play.Find<Button>("Restore").onClick.Invoke);
        EngineHost.RunFrame();
        Assert.Equal("C-RestorePurchases", EngineHost.LoadedSceneName);
        // While the restore runs the screen shows only its working text, with no buttons and the
        // face animating; the next frame shows the outcome with Retry and Done.
        string look = g.Do("look");
        Assert.Contains("texts: \"Restoring purchases...\"", look);
        Assert.DoesNotContain("buttons:", look);
        Assert.True(Play.Find<Animator>("Face").GetBool("Working"));
        EngineHost.RunFrame();
        look = g.Do("look");
        Assert.Contains("texts: \"Purchases restored.\"", look);
        Assert.Contains("buttons: Retry, Done", look);
        Assert.False(Play.Find<Animator>("Face").GetBool("Working"));

        int mark = Play.Mark;
        // Retry reloads the restore scene and starts a new restore.
        g.Do("click Retry");
        Assert.Contains("scene: C-RestorePurchases", Play.NotesSince(mark));
        Assert.Contains("store: restoring transactions", Play.NotesSince(mark));
        g.Do("click Done");
        Assert.Equal("B-MainMenu", EngineHost.LoadedSceneName);
    }

    [Fact]
    public void UnlockItemScreen_AfterBeatingLevel2_ShowsItem_ThenNextLevel() {
        Game g = Level2();
        g.Do("click Mode", "wait 4");
        for (int cube = 1; cube <= 5; cube++) {
            // Putting cubes 1 to 5 into the bin, with a two-second wait after each, wins level 2.
            g.Do("enter Bin Cube" + cube, "wait 2");
        }
        int mark = Play.Mark;
        g.Do("click NextLevel");
        Assert.Equal("X-UnlockItem", EngineHost.LoadedSceneName);
        // The analytics of a won level: its score, then its finish.
        string level2 = "{levelId=lvl-2, " + Version + "}";
        // This checks the whole log because the win is scored before the mark taken for NextLevel.
        InOrder(EngineHost.Notes, "analytics: ScoreLevel-Success " + level2, "analytics: ExitLevel-Success " + level2);
        Assert.Contains("sound: PositiveSynth volume 0.2", Play.NotesSince(mark));
        Assert.Equal("You unlocked: Golden Wrench", Play.Find<Text>("ItemName").text);
        Assert.Equal("UnlockWrench", Play.Find<Image>("ItemImage").sprite.name);
        // The unlock screen holds for about four seconds: it is still shown at 3.9 seconds and
        // level 3 has loaded by 4.1.
        g.Do("wait 3.9");
        Assert.Equal("X-UnlockItem", EngineHost.LoadedSceneName);
        g.Do("wait 0.2");
        Assert.Equal("Level3", EngineHost.LoadedSceneName);
    }

    [Fact]
    public void Analytics_SdkStartsWithDevelopmentId_LevelEventsCarryIdAndVersion() {
        Game g = Play.Start();
        // The analytics start note is written during Play.Start itself.
        Assert.Contains("analytics: started YOUR_DEVELOPMENT_APP_ID", EngineHost.Notes);
        g.Do("click Menu", "click Level1", "click Exit");
        // Exiting a level logs its exit event before the menu scene loads.
        InOrder(EngineHost.Notes,
            "analytics: StartLevel {levelId=lvl-1, " + Version + "}",
            "analytics: ExitLevel-Exit {levelId=lvl-1, " + Version + "}", "scene: B-MainMenu");
    }

    [Fact]
    public void Sound_NamedClipPlaysOnlyWhileEffectsAreOn() {
        Game g = Level2();
        int mark = Play.Mark;
        g.Do("click Mode", "wait 4");
        // With effects on, the level timer's ding is noted at volume 0.5.
        Assert.Contains("sound: TimerDing volume 0.5", Play.NotesSince(mark));

        // Effects are turned off in settings and level 2 is reopened; the timer text shows the
        // timer still ran, yet no ding is noted.
        g.Do("click Exit", "click Settings", "click SoundFx", "click Back", "click Level2");
        mark = Play.Mark;
        g.Do("click Mode", "wait 4");
        Assert.NotEqual("", Play.Find<Text>("Timer").text);
        Assert.DoesNotContain(Play.NotesSince(mark), n => n.StartsWith("sound: TimerDing"));
    }

    [Fact]
    public void InspectorHelp_UnlockEditingClearsLocked() {
        Play.Start();
        // The component goes on a new object made after the reset so the context-menu call reaches
        // a live instance.
        CFX_InspectorHelp help = new GameObject("Help").AddComponent<CFX_InspectorHelp>();
        help.Locked = true;
        EngineHost.InvokeContextMenu(help, "Unlock editing");
        Assert.False(help.Locked);
    }

    // ---- the rules

    [Fact]
    public void LevelLocks_DefaultLocked_Unlock_BestStarsKept_MoreThan3Throws() {
        Play.Start();
        // Levels are locked by default, and only unlocking opens them.
        Assert.True(LevelLocks.IsLevelLocked(7));
        LevelLocks.UnlockLevel(7);
        Assert.False(LevelLocks.IsLevelLocked(7));
        // Star counts keep the best value: 2 then 1 leaves 2, and 3 then raises it to 3.
        LevelLocks.setStarCount(7, 2);
        LevelLocks.setStarCount(7, 1);
        Assert.Equal(2, LevelLocks.getStarCount(7));
        LevelLocks.setStarCount(7, 3);
        Assert.Equal(3, LevelLocks.getStarCount(7));
        // A count above 3 throws and leaves the stored 3 unchanged.
        Assert.Throws<SyraniaException>(() => LevelLocks.setStarCount(7, 4));
        Assert.Equal(3, LevelLocks.getStarCount(7));
    }

    /// <summary>
    /// Play goes to the highest unlocked level, but past level 5 only with the pack: highest 5
    /// unpaid loads Level5, 6 unpaid goes to the menu, 6 paid loads Level6, and 16 paid goes to the
    /// menu.
    /// </summary>
    [Theory]
    [InlineData(5, false, "Level5")]
    [InlineData(6, false, "B-MainMenu")]
    [InlineData(6, true, "Level6")]
    [InlineData(16, true, "B-MainMenu")]
    public void PurchaseGate_PlayGoesToHighestUnlockedLevel_PastLevel5OnlyWithPack(int highest, bool bought, string scene) {
        Game g = Play.Start();
        // Levels 2 through highest are unlocked; level 1 is open from the start.
        for (int level = 2; level <= highest; level++) {
            LevelLocks.UnlockLevel(level);
        }
        if (bought) {
            StoreInventory.GiveItem("level.pack.1.id", 1);
        }
        g.Do("click Play", "wait 1.2");
        Assert.Equal(scene, EngineHost.LoadedSceneName);
    }

    [Fact]
    public void PurchaseGate_Level6ButtonLeadsToPurchaseWhileUnpaid_KeepsItsNameOncePackGiven() {
        Game g = Play.Start();
        LevelLocks.UnlockLevel(6);
        // While unpaid, the level 6 button opens the purchase screen; once the pack is given the
        // screen returns to the menu, where level 6 shows its plain icon, Buy is gone and the
        // level opens.
        g.Do("click Menu", "click Level6");
        Assert.Equal("E-AppPurchase", EngineHost.LoadedSceneName);
        StoreInventory.GiveItem("level.pack.1.id", 1);
        g.Do("wait 1.2");
        Assert.Equal("B-MainMenu", EngineHost.LoadedSceneName);
        Assert.Equal("LevelIcon6", Play.Find<Button>("Level6").image.sprite.name);
        Assert.Null(Play.Find<Button>("Buy"));
        g.Do("click Level6");
        Assert.Equal("Level6", EngineHost.LoadedSceneName);
    }

    [Fact]
    public void PurchaseGate_PackCheckBeforeStoreInitialisedThrows() {
        // After a bare reset the store is not initialised, so asking whether the pack is bought
        // throws.
        EngineHost.Reset();
        Assert.Throws<SyraniaException>(() => PurchaseGameManager.isLevelPack1Bought());
    }

    [Fact]
    public void SettingsCascade_MasterOffMutesAll_AllOffTurnsMasterOff_OneOnTurnsMasterOn() {
        Game g = Play.Start();
        // Switching master Sound off turns every toggle off, mutes the listener and stores 0 in
        // all four prefs.
        g.Do("click Menu", "click Settings", "click Sound");
        Assert.Contains("toggles: Sound off, Music off, SoundFx off, RobotMotor off", g.Do("look"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn") + PlayerPrefs.GetInt("MusicOn")
            + PlayerPrefs.GetInt("SoundFxOn") + PlayerPrefs.GetInt("RobotMotorSoundOn"));

        // Turning Music on switches master Sound back on and unmutes while the other toggles stay
        // off; turning the only toggle that is on off again turns master off.
        g.Do("click Music");
        Assert.True(Play.Find<Toggle>("Sound").isOn);
        Assert.False(Play.Find<Toggle>("SoundFx").isOn);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));

        g.Do("click Music");
        Assert.False(Play.Find<Toggle>("Sound").isOn);
        Assert.Equal(0f, AudioListener.volume);

        // Turning master Sound back on restores all the toggles.
        g.Do("click Sound");
        Assert.Contains("toggles: Sound on, Music on, SoundFx on, RobotMotor on", g.Do("look"));
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void AnalyticsEventNames_FailRetrySkip() {
        Game g = Level2();
        // Each 34-second wait lets the level time run out, which scores a fail; Retry restarts the
        // level and Skip goes on to level 3, and each step's event is checked in order.
        g.Do("click Mode", "wait 34", "click Retry", "click Mode", "wait 34", "click Skip");
        string level2 = "{levelId=lvl-2, " + Version + "}";
        InOrder(EngineHost.Notes,
            "analytics: StartLevel " + level2, "analytics: ScoreLevel-Fail " + level2,
            "analytics: RetryLevel " + level2, "analytics: ScoreLevel-Fail " + level2,
            "analytics: ExitLevel-Skip " + level2, "scene: Level3",
            "analytics: StartLevel {levelId=lvl-3, " + Version + "}");
    }
}
