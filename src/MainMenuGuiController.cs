/*
 * Main menu. On start it checks that the array sizes agree, sets level locks and stars from
 * LevelLocks, and a frame later applies the purchase state of levels 6 to 15. The Settings and
 * More panels exclude each other and hide hideWhenPanelObjects while open. Until the level pack is
 * bought, the sixth level name is replaced by the purchase scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenuGuiController : MonoBehaviour
{
    public string purchaseLevel;
    public string restoreLevel;
    public GameObject settingsPanel;
    public GameObject morePanel;
    public GameObject[] hideWhenPanelObjects;

    /// <summary>
    /// Static, so the real sixth level name is kept once and can be put back after being
    /// overwritten.
    /// </summary>
    private static string level6Name = string.Empty;
    public string[] levelNames;

    public UnityEngine.UI.Button[] levelButtons;
    public StarPanelManager[] starManagers;
    // these are for the level select buttons
    public GameObject buyButton;
    public GameObject moreButtonRight;
    public GameObject moreButtonCentered;
    public Sprite[] buyLevelIcons;
    public Sprite[] normalLevelIcons;

    private bool cheatUnlock;
    public bool allowCheatLevelUnlock = true;
    
    private void Start()
    {
        // Needs one star manager fewer than level buttons, and ten icons of each kind for levels 6
        // to 15.
        if (levelNames.Length != levelButtons.Length
            || levelButtons.Length != starManagers.Length + 1
            || buyLevelIcons.Length != 10 || normalLevelIcons.Length != 10)
        {
            throw new SyraniaException("Level names has length: " + levelNames.Length + " and level buttons has length: " + levelButtons.Length
                + " and star managers has length: " + starManagers.Length + " and buy level icons has length: " + buyLevelIcons.Length + " and normal level icons has length: " + normalLevelIcons.Length);
        }
        settingsPanel.SetActive(false);
        GuiController.showAll(hideWhenPanelObjects);
        UpdateLevelLocks();
        UpdateStarCounts();
        StartCoroutine("UpdateIAPInFrames", 1);
    }

    public void UpdateBoughtUi()
    {
        StartCoroutine("UpdateIAPInFrames", 1);
    }

    // Non standard scene loading
    public void OnClickRestore()
    {
        Application.LoadLevel(restoreLevel);
    }

    public void OnClickCheatUnlock()
    {
        if (allowCheatLevelUnlock)
        {
            // The first allowed click unlocks every level; the next restores the real locks.
            if (cheatUnlock)
            {
                UpdateLevelLocks();
            }
            else
            {
                foreach (UnityEngine.UI.Button b in levelButtons)
                {
                    b.interactable = true;
                }
            }
            cheatUnlock = !cheatUnlock;
        }
    }

    public void OnClickLevel(int levelId)
    {
        // levelId is 1-based: level 1 loads levelNames[0].
        GameManager.LoadLevel(levelNames[levelId - 1]);
    }

    public void OnClickBuy()
    {
        Application.LoadLevel(purchaseLevel);
    }

    public void OnClickExitPanel()
    {
        GuiController.showAll(hideWhenPanelObjects);
        settingsPanel.SetActive(false);
        morePanel.SetActive(false);
    }

    public void OnClickSettings()
    {
        settingsPanel.SetActive(!settingsPanel.activeSelf);
        if (settingsPanel.activeSelf)
        {
            // Opening settings closes More; closing it brings the hidden objects back.
            morePanel.SetActive(false);
            GuiController.hideAll(hideWhenPanelObjects);
        }
        else 
        {
            GuiController.showAll(hideWhenPanelObjects);
        }
    }
    
    public void OnClickMore()
    {
        morePanel.SetActive(!morePanel.activeSelf);
        if (morePanel.activeSelf)
        {
            settingsPanel.SetActive(false);
            GuiController.hideAll(hideWhenPanelObjects);
        }
        else
        {
            GuiController.showAll(hideWhenPanelObjects);
        }
    }

    public void OnClickExit()
    {
        Application.Quit();
    }

    private void UpdateStarCounts()
    {
        for (int i = 0; i < starManagers.Length; ++i)
        {
            // Star manager i shows the stars of level i + 1.
            starManagers[i].showStars(LevelLocks.getStarCount(i + 1));
        }
    }

    private void UpdateLevelLocks()
    {
        for (int i = 0; i < levelButtons.Length; ++i)
        {
            if (LevelLocks.IsLevelLocked(i + 1))
            {
                levelButtons[i].interactable = false;
            }
            else
            {
                levelButtons[i].interactable = true;
            }
        }
    }

    private IEnumerator UpdateIAPInFrames(int frames)
    {
        // Waits the given number of frames before reading the purchase state.
        for (int i = 0; i < frames; i++)
        {
            yield return 0;
        }

        // Filled on the first run only, before any overwrite.
        if (level6Name == string.Empty)
        {
            level6Name = (string)levelNames[5].Clone();
        }

        if (PurchaseGameManager.isLevelPack1Bought())
        {
            buyButton.SetActive(false);
            moreButtonRight.SetActive(false);
            moreButtonCentered.SetActive(true);
            levelNames[5] = (string)level6Name.Clone();
            // Buttons 5 to 14 are levels 6 to 15 and take icons 0 to 9.
            for (int i = 5; i < 15; i++)
            {
                levelButtons[i].image.sprite = normalLevelIcons[i - 5];
            }
        }
        else
        {
            buyButton.SetActive(true);
            moreButtonRight.SetActive(true);
            moreButtonCentered.SetActive(false);
            levelNames[5] = "E-AppPurchase";
            for (int i = 5; i < 15; i++)
            {
                levelButtons[i].image.sprite = buyLevelIcons[i - 5];
            }
        }
    }
}
