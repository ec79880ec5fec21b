/*
 * Drives the row of command slots used in automatic mode. It records arm positions and cube spawns
 * into successive slots, and it loads, steps through and deletes them, keeping the highlighted
 * slot in step with the game manager's command list. curButtonIndex is the next free slot and
 * curPreviewIndex is the highlighted one, and both index positionButtons and the manager's
 * commands alike. Saving an arm position launches one flash panel per robot arm point, and a
 * coroutine turns each panel into a flying button. While any of those buttons is still moving,
 * animatedButtonCount is nonzero, and save, overwrite and trash clicks are ignored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class AutomaticGuiController : GuiController
{
	public GameObject canvas;
    public bool debugMode;
    public Button[] positionButtons;
    public GameObject trashPanel;

    /// <summary>
    /// Highlighted slot index, set to 0 in Start and afterwards changed only by updateCurPreview.
    /// </summary>
    private int curPreviewIndex;
    /// <summary>
    /// Next free slot and so the count of recorded commands. It rises as soon as a save starts,
    /// before the flying button lands, and ClearCommand lowers it.
    /// </summary>
    private int curButtonIndex;

    public GameObject flashPanelPrefab;
    /// <summary>
    /// Panels made by the latest save animation; the list is replaced on each save.
    /// </summary>
    private List<GameObject> flashPanels;
    public GameObject animatedButton;
    public GameObject animatedButtonPrefab;
    /// <summary>
    /// Buttons still flying; each MoveButtonToSlot coroutine lowers it once, when its button lands.
    /// </summary>
    private int animatedButtonCount;

    public Sprite armPositionSprite;
    public Sprite armPositionHighlightedSprite;
    public Sprite cubeSpawnSprite;
    public Sprite cubeSpawnHighlightedSprite;

    private enum CommandType
    {
        ArmPosition,
        CubeSpawn
    };

    public GameObject AnimatedButton
    {
        get
        {
            // Copies the first slot's size onto the shared animated button on every read, so
            // positionButtons needs at least one entry.
            animatedButton.GetComponent<RectTransform>().sizeDelta = positionButtons[0].GetComponent<RectTransform>().sizeDelta;
            return animatedButton;
        }
    }

    public override void Start()
    {
        // Base setup runs first; then every slot is hidden, so the row starts empty.
        base.Start();
        curButtonIndex = 0;
        curPreviewIndex = 0;
        animatedButton.SetActive(false);
        foreach (Button b in positionButtons)
        {
            hideButton(b);
        }
    }

    /// <summary>
    /// Counts interactable slots rather than reading curButtonIndex, so a slot whose button is
    /// still flying is not counted yet.
    /// </summary>
    public int getSavedPositionCount()
    {
        int retVal = 0;
        for (int i = 0; i < positionButtons.Length; i++)
        {
            if (positionButtons[i].interactable)
            {
                retVal++;
            }
        }
        return retVal;
    }

    private void setTrashCanState(bool b)
    {
        trashPanel.SendMessage("SetAnimBool", b);
    }

    public void OnClickTrash()
    {
		// With no visible slot, or during an animation, the click does nothing; otherwise the
		// highlighted command is the one deleted.
		if (getSavedPositionCount() == 0 || isAnimatingButton())
			return;
		ClearCommand (curPreviewIndex);
        // Opens the trash lid for half a second, then closes it.
        StartCoroutine("OpenAndCloseTrash");
    }

    private IEnumerator OpenAndCloseTrash()
    {
        setTrashCanState(true);
        yield return new WaitForSeconds(0.5f);
        setTrashCanState(false);
    }

    public void OnClickOverwritePosition(int index)
    {
        if (isAnimatingButton())
        {
            if (debugMode)
            {
                Debug.Log("Early exit overwrite position call, because we're currently animating a button");
            }
            return;
        }
        // Only filled slots can be overwritten; the slot flashes once the flying button reaches
        // it.
        if (positionButtons[index].interactable)
        {
            saveButtonAnimation(index, true);
            ((AutomaticGameManager)GameManager.Current).saveRobotPosition(index);
            GameManager.Current.SendMessage("HandleEvent", GameEvent.OverwritePositionClick);
            SoundManager.playClip("SciFiSweepUp", 0.25f);
        }
    }

    public void OnClickNewPosition()
    {
        // With eight slots, a ninth save finds curButtonIndex at 8 and returns without recording.
        if (curButtonIndex >= positionButtons.Length)
        {
            if (debugMode)
            {
                Debug.Log("trying to save more positions than we have room for");
            }
            return;
        }
        if (isAnimatingButton())
        {
            if (debugMode)
            {
                Debug.Log("Early exit new position call, because we're currently animating a button");
            }
            return;
        }
        GameManager.Current.SendMessage("HandleEvent", GameEvent.NewPositionClick);
        SoundManager.playClip("SciFiSweepUp", 0.25f);
        // The slot is taken before the increment, so the animation and the saved command both
        // target it even though curButtonIndex moves on at once.
        saveButtonAnimation(curButtonIndex, false);
        ((AutomaticGameManager)GameManager.Current).saveRobotPosition(curButtonIndex);
        curButtonIndex++;
    }

    public void OnClickNewCubeSpawn()
    {
        if (curButtonIndex >= positionButtons.Length)
        {
            if (debugMode)
            {
                Debug.Log("trying to save more positions than we have room for");
            }
            return;
        }
        if (isAnimatingButton())
        {
            if (debugMode)
            {
                Debug.Log("Early exit new cube call, because we're currently animating a button");
            }
            return;
        }
        ((AutomaticGameManager)GameManager.Current).saveCubeSpawn(curButtonIndex);
        // Cube spawns skip the flight. showButton must come before setButtonStyle, which rejects
        // hidden slots, and updateCurPreview sets curPreviewIndex to this slot so the highlighted
        // cube sprite is chosen.
        showButton(positionButtons[curButtonIndex]);
        updateCurPreview(curButtonIndex);
        setButtonStyle(curButtonIndex, CommandType.CubeSpawn);
        curButtonIndex++;
    }

    public void OnClickLoadPosition(int index)
    {
        loadPosition(index);
        SoundManager.playClip("MechanicalClick", 0.5f);
		GameManager.Current.SendMessage ("HandleEvent", GameEvent.LoadPositionClick);
		GameManager.Current.robotResumeClipping ();
    }

    public void loadPosition(int index)
    {
        ((AutomaticGameManager)GameManager.Current).runCommand(index);
        // ClearCommand also uses this to run a remaining command after a deletion.
        updateCurPreview(index);
    }

    public void OnClickNextPosition()
    {
        SoundManager.playClip("MechanicalClick", 0.5f);
        // The manager picks the next index; the highlight simply follows it.
        int newIndex = ((AutomaticGameManager)GameManager.Current).nextCommand();
        updateCurPreview(newIndex);
    }

    private void showButton(Button button)
    {
        button.interactable = true;
        Text t = button.GetComponentInChildren<Text>();
        // Only the label alpha changes, so a hidden slot keeps its place but shows no text and
        // takes no clicks.
        t.color = new Color(t.color.r, t.color.g, t.color.b, 1f);
    }

    private void hideButton(Button button)
    {
        button.interactable = false;
        Text t = button.GetComponentInChildren<Text>();
        t.color = new Color(t.color.r, t.color.g, t.color.b, 0f);
    }

    private void saveButtonAnimation(int index, bool overwrite)
    {
        Vector3[] robotArmPositions = GameManager.Current.getRobotArmPositions();
        flashPanels = new List<GameObject>();
        for (int i = 0; i < robotArmPositions.Length; i++)
        {
            GameObject flashPanel = Instantiate(flashPanelPrefab) as GameObject;
            flashPanel.transform.SetParent(canvas.transform, false);
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(robotArmPositions[i]);
            // Each arm point is projected to screen space, truncated to whole pixels and clamped
            // to the screen; a point projected to x = -40 is drawn at x = 0.
            screenPosition.x = Mathf.Clamp((int)screenPosition.x, 0, Screen.width);
            screenPosition.y = Mathf.Clamp((int)screenPosition.y, 0, Screen.height);
            flashPanel.transform.position = screenPosition;
            flashPanel.SendMessage("FocusAnimation");
            flashPanels.Add(flashPanel);
        }
        // Set before any coroutine starts, so isAnimatingButton is true from this frame on.
        animatedButtonCount = flashPanels.Count;

        for (int i = 0; i < flashPanels.Count; i++)
        {
            StartCoroutine(MoveButtonToSlot(flashPanels[i], index, overwrite));
        }
    }

    private IEnumerator MoveButtonToSlot(GameObject flashPanel, int index, bool overwrite)
    {
        // Ensure that whatever Instantiated this object has a chance to init before we advance
        yield return 0;

        // Waits while the panel's animator reports the CameraFlash state.
        while (flashPanel.GetComponent<FlashAnimator>().isState("CameraFlash"))
        {
            yield return 0;
        }

        GameObject animButton = Instantiate(animatedButtonPrefab) as GameObject;
        animButton.transform.SetParent(canvas.transform, false);
        animButton.transform.position = flashPanel.transform.position;

        Destroy(flashPanel);

        animButton.GetComponent<RectTransform>().sizeDelta = positionButtons[0].GetComponent<RectTransform>().sizeDelta;
        animButton.SetActive(true);

        Vector3 targetPosition = positionButtons[index].transform.position;
        // Moves at 1400 units per second and stops within 0.1 units (squared distance 0.01); at 60
        // frames per second each step covers about 23 units.
        while ((animButton.transform.position - targetPosition).sqrMagnitude > 0.01f)
        {
            animButton.transform.position = Vector3.MoveTowards(animButton.transform.position, targetPosition, Time.deltaTime * 1400f);
            yield return 0;
        }

        // Runs once per flying button. The count drops only afterwards, so clicks stay blocked
        // until the last button lands.
        activateArmButton(index);
		if(overwrite) {
        	positionButtons[index].SendMessage("FocusAnimation");
        }

        Destroy(animButton);
        animatedButtonCount--;
    }

    private bool isAnimatingButton()
    {
        return animatedButtonCount != 0;
    }

    private void activateArmButton(int index)
    {
        showButton(positionButtons[index]);
        setButtonStyle(index, CommandType.ArmPosition);
        updateCurPreview(index);
    }

    private void setButtonStyle(int index, CommandType commandType)
    {
        if (!positionButtons[index].interactable)
        {
            // Callers must show the slot before styling it.
            throw new SyraniaException("Can't set the style of a button that isn't active");
        }
        Image icon = positionButtons[index].GetComponent<Image>();
        switch (commandType)
        {
            case CommandType.ArmPosition:
                // The highlighted sprite is used only for the slot that is the current preview.
                if (curPreviewIndex != index)
                {
                    icon.sprite = armPositionSprite;
                }
                else
                {
                    icon.sprite = armPositionHighlightedSprite;
                }
                break;
            case CommandType.CubeSpawn:
                if (curPreviewIndex != index)
                {
                    icon.sprite = cubeSpawnSprite;
                }
                else
                {
                    icon.sprite = cubeSpawnHighlightedSprite;
                }
                break;
        }
    }

    public void setCommandButtonVisible(Button b, bool visible)
    {
        if (visible)
        {
            showButton(b);
        }
        else
        {
            hideButton(b);
        }
    }

    public void ClearCommand(int index)
    {
        // Only filled slots, 0 to curButtonIndex - 1, can be cleared.
        if (index >= curButtonIndex || index < 0)
            throw new SyraniaException("You can't clear command " + index + " if the next command will be given index " + curButtonIndex);

        ((AutomaticGameManager)GameManager.Current).clearCommand(index);
        SoundManager.playClip("SmallWhip", 1f);
		GameManager.Current.SendMessage ("HandleEvent", GameEvent.DeletePositionClick);
		
        curButtonIndex--;

        // The last filled slot is hidden, and syncCommandTypes then restyles every remaining slot
        // from the manager's list.
        hideButton(positionButtons[curButtonIndex]);
        if (index < curPreviewIndex)
        {
            // A deletion before the highlight moves it down one place: clearing 1 while 3 is
            // highlighted moves the highlight to 2.
            updateCurPreview(curPreviewIndex - 1);
        }
        else if (index == curPreviewIndex)
        {
            // We just delted our current command, so see if we have any other commands before or after us
            if (curButtonIndex != 0 && curButtonIndex > index)
            {
                // With three commands and 2 highlighted, clearing 2 leaves curButtonIndex at 2,
                // which is not greater than 2, so command 1 is loaded; clearing 0 instead reloads
                // slot 0.
                loadPosition(curPreviewIndex);
            }
            else if (curButtonIndex != 0)
            {
                loadPosition(curPreviewIndex - 1);
            }
        }
        syncCommandTypes();
    }

    private void syncCommandTypes()
    {
        // Stops at the first hidden slot, so only the leading run of filled slots is restyled.
        for (int i = 0; i < positionButtons.Length && positionButtons[i].interactable; i++)
        {
            Command command = ((AutomaticGameManager)GameManager.Current).getCommand(i);
            // Both position command types get the arm icon; any other command gets the cube icon.
            if (command is RobotPosCommand || command is RobotPosSliderCommand)
            {
                setButtonStyle(i, CommandType.ArmPosition);
            }
            else
            {
                setButtonStyle(i, CommandType.CubeSpawn);
            }
        }
    }

    private void updateCurPreview(int newIndex)
    {
        // Gives the old slot its plain sprite and the new slot its highlighted sprite, setting the
        // pressed sprite too so pressing doesn't change the icon. Any command that isn't a cube
        // spawn counts as an arm position. The old slot is written first, so when both indexes
        // match, the highlighted sprite wins.
        Button oldButton = positionButtons[curPreviewIndex].GetComponent<Button>();
        Button newButton = positionButtons[newIndex].GetComponent<Button>();
        Command oldCommand = ((AutomaticGameManager)GameManager.Current).getCommand(curPreviewIndex);
        Command newCommand = ((AutomaticGameManager)GameManager.Current).getCommand(newIndex);
        Sprite oldSprite = null;
        if (oldCommand is CubeSpawnCommand)
        {
            oldSprite = cubeSpawnSprite;
        }
        else
        {
            oldSprite = armPositionSprite;
        }
        Sprite newSprite = null;
        if (newCommand is CubeSpawnCommand)
        {
            newSprite = cubeSpawnHighlightedSprite;
        }
        else
        {
            newSprite = armPositionHighlightedSprite;
        }
        oldButton.image.sprite = oldSprite;
        SpriteState oldState = oldButton.spriteState;
        oldState.pressedSprite = oldSprite;
        oldButton.spriteState = oldState;
        newButton.image.sprite = newSprite;
        SpriteState newState = newButton.spriteState;
        newState.pressedSprite = newSprite;
        newButton.spriteState = newState;
        curPreviewIndex = newIndex;
    }
}
