/*
 * Shows restore status messages and toggles the button set, setting the face animator's bool to
 * true while the buttons are hidden and to false while they show. Retry reloads the current scene;
 * done returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestoreGuiController : MonoBehaviour
{
    public GameObject[] buttons;
    public Text messageText;
    public Text secondaryMessageText;
    public GameObject faceAnimator;

    public void showMessage(string message, string secondaryMessage = "")
    {
        messageText.text = message;
        // An omitted or empty secondary message clears the second line.
        if (secondaryMessage != string.Empty)
        {
            secondaryMessageText.text = secondaryMessage;
        }
        else
        {
            secondaryMessageText.text = string.Empty;
        }
    }

    public void hideButtons()
    {
        GuiController.hideAll(buttons);
        faceAnimator.SendMessage("SetAnimBool", true);
    }

    public void showButtons()
    {
        GuiController.showAll(buttons);
        faceAnimator.SendMessage("SetAnimBool", false);
    }

    public void OnClickRetry()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void OnClickDone()
    {
        Application.LoadLevel("B-MainMenu");
    }
}
