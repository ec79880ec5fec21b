using UnityEngine;

public class LandingPageGameManager : GameManager {

    public string mainMenuName;
    
    
    public string[] levelNames;
    private string levelToLoad = string.Empty;

    public GameObject fadePanel;

    /// <summary>
    /// This override doesn't call base.Start, so none of the level setup in GameManager runs on the
    /// landing page.
    /// </summary>
    public override void Start() {
        // To make it easier to test levels, I am unlocking the first level here.
        LevelLocks.UnlockLevel(1);
        // -1 keeps the screen from sleeping.
        Screen.sleepTimeout = -1;
    }

    // Only load the next level that we can load
    public void loadNextLevelSmart() {
        int nextLevel = 1;

        // The scan runs through LevelCount + 1 and keeps the highest unlocked level. That level
        // can be one past the last real level, which is why 16 is treated as everything completed.
        for (int i = 1; i < LevelLocks.LevelCount + 2; i++) {
            if (!LevelLocks.IsLevelLocked(i)) {
                nextLevel = i;
            }
        }
        
        if (nextLevel == 16) {
            // Last level completed
            loadMainMenu();
        }
        else if (nextLevel > 5 ) {
            if (PurchaseGameManager.isLevelPack1Bought()) {
                loadLevel(levelNames[nextLevel - 1]);
            }
            else {
                loadMainMenu();
            }
        }else {
            loadLevel(levelNames[nextLevel - 1]);
        }
    }

    /// <summary>
    /// Loads the level - Starts the fade panel; the level is loaded when the fade has ended.
    /// </summary>
    /// <param name="levelName">Level name.</param>
    private void loadLevel(string levelName) {
        levelToLoad = levelName;
        fadePanel.SetActive(true);
        fadePanel.SendMessage("StartFade");
    }

    void FadeEnded() {
        // An empty levelToLoad means no level was chosen, so the current scene is reloaded.
        if (levelToLoad != string.Empty) {
            GameManager.LoadLevel(levelToLoad);
        }
        else {
            Application.LoadLevel(Application.loadedLevel);
        }
    }

    public void loadMainMenu() {
        Application.LoadLevel(mainMenuName);
    }

    public void quit() {
        Application.Quit();
    }
}
