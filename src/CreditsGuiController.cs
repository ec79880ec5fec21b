/*
 * Loads the main menu scene named by mainMenuName when exit is clicked.
 */
using UnityEngine;

public class CreditsGuiController : MonoBehaviour
{
    public string mainMenuName = "B-MainMenu";

    public void OnClickExit()
    {
        Application.LoadLevel(mainMenuName);
    }

}
