/*
 * Shared in-level GUI. On start it sets up the mode button, the mode-specific panels, timer,
 * countdown, score panel and joystick layout, then it routes button clicks to GameManager.Current.
 * AutomaticGuiController extends it and calls base.Start first. The starting message comes either
 * from the tutorial or from a notification that stays down until the joystick is used.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GuiController : MonoBehaviour
{
    public TutorialGuiController tutorialGui;

    /// <summary>
    /// Takes effect only when tutorialGui is also assigned.
    /// </summary>
    public bool useTutorial = false;

    public Button modeButton;
    public Sprite manualModeSprite;
    public String manualModeString = "Start";

    public Sprite automaticModeSprite;
    public String automaticModeString = "Reset";

    public GameObject countdownPanel;
    public NotificationPanelAnimator notificationPanel;

    public String startInfoText = "Goal: DEFAULT START PANEL TEXT";

    public Text timerText;
    public ScorePanelGuiController scorePanelGui;

    public GameObject[] automatedSpecificGui;
    public GameObject[] manualSpecificGui;

    public Text[] binScoreTexts;

    public RectTransform joystickRect;
    public RectTransform[] guiMoveRight;
    public RectTransform[] guiMoveLeft;

    public virtual void Start()
    {
        // The countdown, timer and mode button are optional here, but scorePanelGui and
        // notificationPanel must be assigned.
        if (countdownPanel)
        {
            countdownPanel.SetActive(false);
        }
        if (timerText)
        {
            timerText.gameObject.SetActive(false);
        }
        scorePanelGui.gameObject.SetActive(false);
        showAll(manualSpecificGui);
        hideAll(automatedSpecificGui);
        if (modeButton)
        {
            modeButton.image.sprite = manualModeSprite;
            modeButton.GetComponentInChildren<Text>().text = manualModeString;
        }
        showStartingGui();
        // Left joystick: the joystick anchors to the left edge, guiMoveRight items anchor right
        // and guiMoveLeft items anchor left, each with x negated, so an offset of 120 becomes
        // -120. hideJoy deactivates the joystick. Other values leave the layout unchanged.
        switch (Settings.getJoyPosition())
        {
            case Settings.JoyPosition.leftJoy:
                joystickRect.anchorMin = new Vector2(0f, joystickRect.anchorMin.y);
                joystickRect.anchorMax = new Vector2(0f, joystickRect.anchorMax.y);
                joystickRect.position = new Vector2(-joystickRect.position.x, joystickRect.position.y);

                foreach (RectTransform item in guiMoveRight)
                {
                    item.anchorMin = new Vector2(1f, item.anchorMin.y);
                    item.anchorMax = new Vector2(1f, item.anchorMax.y);
                    float newRectX = -item.anchoredPosition.x;
                    item.anchoredPosition = new Vector2(newRectX, item.anchoredPosition.y);
                }

                foreach (RectTransform item in guiMoveLeft)
                {
                    item.anchorMin = new Vector2(0f, item.anchorMin.y);
                    item.anchorMax = new Vector2(0f, item.anchorMax.y);
                    float newRectX = -item.anchoredPosition.x;
                    item.anchoredPosition = new Vector2(newRectX, item.anchoredPosition.y);
                }
                break;
            case Settings.JoyPosition.hideJoy:
                joystickRect.gameObject.SetActive(false);
                break;
        }
    }

    protected void showStartingGui()
    {
        notificationPanel.gameObject.SetActive(true);
        if (useTutorial && tutorialGui != null)
        {
            tutorialGui.startTutorial(notificationPanel);
        }
        else
        {
            // Started by name with the delay as its single argument.
            StartCoroutine("ShowStartUntilMovement", 3f);
        }
    }

    private IEnumerator ShowStartUntilMovement(float secondDelay)
    {
        yield return 0; // Let Start() finish
        notificationPanel.SendMessage("SetText", startInfoText);
        notificationPanel.SendMessage("SlideDown");
        // The message stays down until the joystick is first used, then lifts after secondDelay
        // seconds.
        while (!JoystickInterface.JoyInUse)
        {
            yield return 0;
        }
        yield return new WaitForSeconds(secondDelay);
        notificationPanel.SendMessage("SlideUp");
    }

    public void OnClickExit()
    {
        GameManager.Current.exitLevel();
    }

    public void OnClickNotificatonPanel()
    {
        // Clicks while the panel is sliding are ignored.
        if (notificationPanel.IsMoving())
            return;
        if (notificationPanel.IsDown())
        {
            notificationPanel.SlideUp();
        }
        else
        {
            notificationPanel.SlideDown();
        }
    }

    public void OnClickNextLevel()
    {
        GameManager.Current.loadNextLevel();
    }

    public void OnClickRetry()
    {
        GameManager.Current.retryLevel();
        Analytics.TrackRetryLevel(GameManager.Current.levelId);
    }

    public void OnClickNewCube()
    {
        GameManager.Current.spawnNewCube();
    }

    public void OnClickGrip()
    {
        GameManager.Current.toggleRobotGrip();
        GameManager.Current.robotResumeClipping();
        GameManager.Current.HandleEvent(GameEvent.RobotArmGrip);

    }

    public virtual void OnClickMode()
    {
        // The mode is switched first, so inManualMode reports the new mode.
        GameManager.Current.switchMode();
        GameManager.Current.HandleEvent(GameEvent.ModeSwitchClick);
        if (GameManager.Current.inManualMode())
        {
            modeButton.image.sprite = manualModeSprite;
            modeButton.GetComponentInChildren<Text>().text = manualModeString;
            hideAll(automatedSpecificGui);
            showAll(manualSpecificGui);
        }
        else
        {
            modeButton.image.sprite = automaticModeSprite;
            modeButton.GetComponentInChildren<Text>().text = automaticModeString;
            hideAll(manualSpecificGui);
            showAll(automatedSpecificGui);
            notificationPanel.SlideUp();
        }
    }

    public void cancelTutorial()
    {
        if (tutorialGui)
        {
            tutorialGui.SendMessage("CancelTutorial");
        }
    }

    public void showScore(int cubeScore, int starCount, bool redirectToBuy = false)
    {
        scorePanelGui.gameObject.SetActive(true);
        scorePanelGui.setCubeScore(cubeScore);
        scorePanelGui.updateStars(starCount, redirectToBuy);
    }

    public void hideScore()
    {
        scorePanelGui.gameObject.SetActive(false);
    }

    public void setTimerText(float timeLeft)
    {
        timerText.gameObject.SetActive(true);
        // Rounded to one decimal: 4.96 shows "5.0" and turns red, because the raw value is
        // compared with 5.
        timerText.text = Math.Round(timeLeft, 1).ToString("N1");
        if (timeLeft <= 5)
        {
            timerText.color = Color.red;
        }
        else
        {
            timerText.color = new Color(1f, 0.93f, 0f); // Yellow
        }
    }

    public void hideTimer()
    {
        timerText.gameObject.SetActive(false);
    }

    public void showCountdownNumber(int number)
    {
        countdownPanel.SetActive(true);
        Text countdownText = countdownPanel.GetComponentInChildren<Text>();
        countdownText.text = number.ToString();
    }

    public void hideCountdown()
    {
        countdownPanel.SetActive(false);
    }

    /// <summary>
    /// Null entries are skipped; other controllers call this and showAll statically.
    /// </summary>
    public static void hideAll(GameObject[] guiObjects)
    {
        foreach (GameObject go in guiObjects)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }
    }

    public static void showAll(GameObject[] guiObjects)
    {
        foreach (GameObject go in guiObjects)
        {
            if (go != null)
            {
                go.SetActive(true);
            }
        }
    }
    
    public virtual void setBinScoreDisplay(int score) {
        // Every bin text shows the same score.
        foreach(Text t in binScoreTexts) {
            t.text = score.ToString();
        }
    }
    

}
