/*
 * Builds each screen that is not a level by creating its objects, adding the game's components and
 * filling their fields, then hands these builders to EngineHost under their scene names. Every
 * builder starts with Base, so each screen gets its own camera, event system and canvas, then
 * links a manager object and a GUI controller to the buttons, labels, panels and animators they
 * drive. Builders name other screens only by string, such as B-MainMenu or F-DemoDone, so those
 * strings must match the names Register uses. MenuDemoCanExpire is read when the menu is built;
 * the host sets it from --demo before creating the game.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's screens (everything that is not a level) from the game's own components,
/// wired as the scenes wire them, and registers them by name in build order.
/// </summary>
public static class Screens {

    /// <summary>MainMenuGameManager.demoCanExpire in the menu scene: the demo build (the host's --demo).</summary>
    public static bool MenuDemoCanExpire = false;

    /// <summary>How long the credits animation scrolls before it reaches "CreditsDone".</summary>
    public const float CreditsScrollSeconds = 30f;

    /// <summary>
    /// Registers the screens in build order; registerLevels registers the levels between the
    /// loading screen and the unlock-item screen.
    /// </summary>
    public static void Register(System.Action registerLevels) {
        EngineHost.RegisterScene("A-LandingPage", LandingPage);
        EngineHost.RegisterScene("B-MainMenu", MainMenu);
        EngineHost.RegisterScene("Y-LoadingScreen", LoadingScreen);
        // A null callback registers no levels, and the screens after it still register, so the
        // unlock-item screen then follows the loading screen directly.
        if(registerLevels != null) {
            registerLevels();
        }
        EngineHost.RegisterScene("X-UnlockItem", UnlockItem);
        EngineHost.RegisterScene("E-AppPurchase", AppPurchase);
        EngineHost.RegisterScene("D-Credits", Credits);
        EngineHost.RegisterScene("C-RestorePurchases", RestorePurchases);
        EngineHost.RegisterScene("F-DemoDone", DemoDone);
    }

    /// <summary>The level scene names as the scenes list them (a fresh array for each scene).</summary>
    static string[] LevelNames() {
        // Fifteen names built from the loop index: i = 0 gives Level1 and i = 14 gives Level15,
        // matching the fifteen level buttons of the main menu.
        string[] names = new string[15];
        for(int i = 0; i < names.Length; i++) {
            names[i] = "Level" + (i + 1);
        }
        return names;
    }

    /// <summary>Main Camera, EventSystem and Canvas; returns the canvas.</summary>
    static GameObject Base() {
        Kit.MainCamera(0, 1, -10);
        Kit.EventSystem();
        return Kit.Canvas();
    }

    static void LandingPage() {
        GameObject canvas = Base();
        GameObject fadePanel = Kit.FadePanel(canvas);

        // The landing manager gets the main menu's scene name, the level names and the fade panel
        // made above; the purchase and analytics starters sit on the same object.
        GameObject managerObject = Kit.Obj("GameManager");
        LandingPageGameManager gm = managerObject.AddComponent<LandingPageGameManager>();
        gm.mainMenuName = "B-MainMenu";
        gm.levelNames = LevelNames();
        gm.fadePanel = fadePanel;
        managerObject.AddComponent<InitializeIAP>();
        managerObject.AddComponent<StartAnalyticSDK>();

        GameObject gui = Kit.UI("LandingPageGui", canvas);
        LandingPageGuiController controller = gui.AddComponent<LandingPageGuiController>();
        // The controller holds the manager, and its three buttons call the controller's handlers
        // directly.
        controller.gm = gm;
        Kit.Label("Title", gui, "Robot Arm");
        Kit.Button("Play", gui, controller.OnClickPlay);
        Kit.Button("Menu", gui, controller.OnClickMenu);
        Kit.Button("Quit", gui, controller.OnClickQuit);

        // The intro panel covers the page until its fade-in animation is done.
        GameObject intro = Kit.UI("IntroPanel", canvas);
        intro.AddComponent<Image>().sprite = Kit.Sprite("IntroPanel");
        HideAfterFade hide = intro.AddComponent<HideAfterFade>();
        // As at the credits' Scrolling-to-CreditsDone transition, whose last argument is
        // CreditsScrollSeconds, this transition has no trigger and its last argument is a time:
        // the intro reaches FadeDone one second after FadeIn.
        hide.animator = Kit.Animator(intro, "FadeIn", "FadeDone");
        hide.animator.AddTransition("FadeIn", "FadeDone", null, true, 1f);
    }

    static void MainMenu() {
        GameObject canvas = Base();

        GameObject managerObject = Kit.Obj("MainMenuManager");
        MainMenuGameManager gm = managerObject.AddComponent<MainMenuGameManager>();
        gm.demoDoneLevelName = "F-DemoDone";
        // The bool is copied once when the menu is built, so changing MenuDemoCanExpire afterwards
        // does not reach a menu that already exists.
        gm.demoCanExpire = MenuDemoCanExpire;
        managerObject.AddComponent<InitializeIAP>();

        GameObject gui = Kit.UI("MainMenuGui", canvas);
        MainMenuGuiController menu = gui.AddComponent<MainMenuGuiController>();
        menu.purchaseLevel = "E-AppPurchase";
        menu.restoreLevel = "C-RestorePurchases";
        menu.levelNames = LevelNames();
        // A shipped menu: the cheat-unlock button does nothing.
        menu.allowCheatLevelUnlock = false;

        // Level select: 15 buttons, star panels under the first 14 (starManagers[i] shows level i + 1).
        GameObject levelSelect = Kit.UI("LevelSelect", gui);
        // The sizes 15 and 14 must agree with the loop bounds below and with LevelNames; the loop
        // makes star panels only while i < 14, so Level15 has none.
        menu.levelButtons = new Button[15];
        menu.starManagers = new StarPanelManager[14];
        // One four-sprite array is shared by every star panel.
        Sprite[] stars = { Kit.Sprite("Stars0"), Kit.Sprite("Stars1"), Kit.Sprite("Stars2"), Kit.Sprite("Stars3") };
        for(int i = 0; i < 15; i++) {
            // levelId is declared inside the loop so that each delegate captures its own copy; a
            // delegate using i + 1 would read i after the loop has ended at 15, so every button
            // would pass 16.
            int levelId = i + 1;
            Button button = Kit.Button("Level" + levelId, levelSelect, delegate { menu.OnClickLevel(levelId); }, levelId.ToString());
            menu.levelButtons[i] = button;
            if(i < 14) {
                GameObject starObject = Kit.UI("Stars" + levelId, button.gameObject);
                starObject.AddComponent<Image>();
                StarPanelManager starManager = starObject.AddComponent<StarPanelManager>();
                starManager.stars = stars;
                starManager.parentButton = button;
                menu.starManagers[i] = starManager;
            }
        }
        // Ten icons for levels 6 to 15: i = 0 loads BuyLevelIcon6 and LevelIcon6, i = 9 loads
        // BuyLevelIcon15 and LevelIcon15, the same range as the purchase screen's level pack.
        menu.buyLevelIcons = new Sprite[10];
        menu.normalLevelIcons = new Sprite[10];
        for(int i = 0; i < 10; i++) {
            menu.buyLevelIcons[i] = Kit.Sprite("BuyLevelIcon" + (i + 6));
            menu.normalLevelIcons[i] = Kit.Sprite("LevelIcon" + (i + 6));
        }
        menu.hideWhenPanelObjects = new GameObject[] { levelSelect };

        menu.buyButton = Kit.Button("Buy", gui, menu.OnClickBuy, "Buy all levels").gameObject;
        // Two More buttons call the same handler; the menu keeps them apart as moreButtonRight and
        // moreButtonCentered.
        menu.moreButtonRight = Kit.Button("More", gui, menu.OnClickMore).gameObject;
        menu.moreButtonCentered = Kit.Button("More", gui, menu.OnClickMore).gameObject;
        Kit.Button("Settings", gui, menu.OnClickSettings);
        Kit.Button("CheatUnlock", gui, menu.OnClickCheatUnlock);
        Kit.Button("Exit", gui, menu.OnClickExit);
        Kit.Label("VersionText", gui, "Version x").gameObject.AddComponent<VersionTextUpdate>();
        Kit.Label("CubeScoreText", gui, "Cubes: x").gameObject.AddComponent<CubeScoreUpdater>();

        // Settings panel: four sound toggles, the joystick side in a toggle group, restore, back.
        GameObject settingsPanel = Kit.UI("SettingsPanel", gui);
        SettingsGuiController settings = settingsPanel.AddComponent<SettingsGuiController>();
        settings.soundToggle = Kit.Toggle("Sound", settingsPanel, settings.OnSoundToggle, null, true);
        settings.musicToggle = Kit.Toggle("Music", settingsPanel, settings.OnMusicToggle, null, true);
        settings.soundfxToggle = Kit.Toggle("SoundFx", settingsPanel, settings.OnSoundFxToggle, null, true);
        settings.robotmotorToggle = Kit.Toggle("RobotMotor", settingsPanel, settings.OnRobotMotorToggle, null, true);
        // The three side toggles share one ToggleGroup, which keeps at most one of them on;
        // RightJoy alone gets the final true that each sound toggle also passes.
        ToggleGroup joySide = Kit.UI("JoystickSide", settingsPanel).AddComponent<ToggleGroup>();
        settings.rightJoyToggle = Kit.Toggle("RightJoy", joySide.gameObject, settings.OnRightJoyToggle, joySide, true);
        settings.leftJoyToggle = Kit.Toggle("LeftJoy", joySide.gameObject, settings.OnLeftJoyToggle, joySide);
        settings.hideJoyToggle = Kit.Toggle("HideJoy", joySide.gameObject, settings.OnHideJoyToggle, joySide);
        // Restore sits on the settings panel but calls the menu's handler, and the settings
        // controller also keeps a reference to it.
        settings.restorePurchaseButton = Kit.Button("Restore", settingsPanel, menu.OnClickRestore, "Restore purchases").gameObject;
        // The Back buttons of both panels call the same OnClickExitPanel on the menu.
        Kit.Button("Back", settingsPanel, menu.OnClickExitPanel);
        menu.settingsPanel = settingsPanel;

        // More panel: the addresses, the credits, back. The scene keeps it closed.
        GameObject morePanel = Kit.UI("MorePanel", gui);
        MoreGuiController more = morePanel.AddComponent<MoreGuiController>();
        Kit.Button("Website", morePanel, more.OnClickWebsite);
        Kit.Button("Twitter", morePanel, more.OnClickTwitter);
        Kit.Button("Email", morePanel, more.OnClickEmail);
        Kit.Button("Support", morePanel, more.OnClickSupport);
        Kit.Button("Privacy", morePanel, more.OnClickPrivacy);
        Kit.Button("Credits", morePanel, more.OnClickCredits);
        Kit.Button("Back", morePanel, menu.OnClickExitPanel);
        // Deactivated only after its buttons are built and wired; the settings panel stays active
        // here.
        morePanel.SetActive(false);
        menu.morePanel = morePanel;
    }

    static void LoadingScreen() {
        GameObject canvas = Base();
        Kit.Obj("LevelLoader").AddComponent<LoadLevelAsync>();
        Kit.Label("LoadingText", canvas, "Loading...");
        RandomTextOnStart tip = Kit.Label("TipText", canvas, "").gameObject.AddComponent<RandomTextOnStart>();
        // RandomTextOnStart gets these three choices for the tip label, which starts empty.
        tip.stringOptions = new string[] {
            "Tip: tap a joint sphere to move that joint.",
            "Tip: drag to turn the camera, pinch to zoom.",
            "Tip: double tap an object to look at it."
        };
    }

    static void UnlockItem() {
        GameObject canvas = Base();
        GameObject gui = Kit.UI("UnlockItemGui", canvas);
        // The controller reaches the four-second MoveToLevel through moveToLevelScript; both
        // components sit on the same GUI object.
        MoveToLevel move = gui.AddComponent<MoveToLevel>();
        move.howManySeconds = 4f;
        UnlockItemGuiController controller = gui.AddComponent<UnlockItemGuiController>();
        controller.moveToLevelScript = move;
        Kit.Label("Title", gui, "New item unlocked!");
        controller.itemImage = Kit.UI("ItemImage", gui).AddComponent<Image>();
        controller.itemNameText = Kit.Label("ItemName", gui, "You unlocked: x");
    }

    static void AppPurchase() {
        GameObject canvas = Base();
        GameObject managerObject = Kit.Obj("PurchaseManager");
        PurchaseGameManager gm = managerObject.AddComponent<PurchaseGameManager>();
        managerObject.AddComponent<InitializeIAP>();

        GameObject gui = Kit.UI("PurchaseGui", canvas);
        PurchaseGuiController controller = gui.AddComponent<PurchaseGuiController>();
        controller.gameManager = gm;
        controller.mainMenuName = "B-MainMenu";
        // Controller and manager point at each other, so each can call the other.
        gm.guiController = controller;
        Kit.Label("Title", gui, "Level pack 1: levels 6 to 15");
        // The level-pack button is the buy button: it turns locked once the pack is owned.
        controller.levelPackButton = Kit.Button("Buy", gui, controller.OnClickBuyLevels, "Buy level pack 1");
        Kit.Button("Exit", gui, controller.OnClickExit);
    }

    static void Credits() {
        GameObject canvas = Base();
        GameObject fadePanel = Kit.FadePanel(canvas);

        GameObject gui = Kit.UI("CreditsGui", canvas);
        CreditsGuiController creditsGui = gui.AddComponent<CreditsGuiController>();
        creditsGui.mainMenuName = "B-MainMenu";
        Kit.Button("Exit", gui, creditsGui.OnClickExit);

        GameObject scroll = Kit.UI("CreditsScroll", gui);
        ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
        // The scroll controller drives the same ScrollRect component that was just added.
        scroll.AddComponent<ScrollGuiController>().scrollRect = scrollRect;

        GameObject creditsText = Kit.UI("CreditsText", scroll);
        Kit.Label("Credits", creditsText, "Credits: Soldetro");
        CreditsAnimator creditsAnimator = creditsText.AddComponent<CreditsAnimator>();
        Animator animator = Kit.Animator(creditsText, "Idle", "Scrolling", "CreditsDone");
        // Idle waits for the StartScroll trigger; once it fires, Scrolling moves on to CreditsDone
        // after CreditsScrollSeconds, 30 seconds.
        animator.AddTransition("Idle", "Scrolling", "StartScroll", true);
        animator.AddTransition("Scrolling", "CreditsDone", null, true, CreditsScrollSeconds);
        creditsAnimator.animator = animator;

        GameObject managerObject = Kit.Obj("GameManager");
        CreditsGameManager gm = managerObject.AddComponent<CreditsGameManager>();
        gm.fadePanel = fadePanel;
        gm.creditsGui = creditsGui;
        // The manager gets the same animator that the CreditsAnimator uses, plus the fade panel
        // and the credits controller.
        gm.creditScrollAnimator = animator;
    }

    static void RestorePurchases() {
        GameObject canvas = Base();
        GameObject gui = Kit.UI("RestoreGui", canvas);
        RestoreGuiController controller = gui.AddComponent<RestoreGuiController>();
        controller.messageText = Kit.Label("Message", gui, "");
        controller.secondaryMessageText = Kit.Label("SecondaryMessage", gui, "");
        GameObject retry = Kit.Button("Retry", gui, controller.OnClickRetry).gameObject;
        GameObject done = Kit.Button("Done", gui, controller.OnClickDone).gameObject;
        // Retry and Done form the controller's buttons array; the restore manager hides the
        // controller's buttons when it starts and shows them when the restore ends.
        controller.buttons = new GameObject[] { retry, done };

        // The face works while the buttons are hidden.
        GameObject face = Kit.UI("Face", gui);
        face.AddComponent<Image>().sprite = Kit.Sprite("Face");
        Kit.BoolAnimation(face, "Working", "Idle", "Working");
        // The controller receives the face object itself, not an Animator component.
        controller.faceAnimator = face;

        GameObject managerObject = Kit.Obj("RestoreManager");
        // guiController is set in the same statement that adds the component, before Unity runs
        // its Start, which uses it straight away.
        managerObject.AddComponent<RestoreGameManager>().guiController = controller;
    }

    static void DemoDone() {
        GameObject canvas = Base();
        // The main menu names this screen through its demoDoneLevelName.
        GameObject gui = Kit.UI("DemoDoneGui", canvas);
        DemoDoneGuiController controller = gui.AddComponent<DemoDoneGuiController>();
        Kit.Label("Message", gui, "The demo is over. Thank you for playing!");
        Kit.Button("Quit", gui, controller.OnClickQuit);
    }
}
