/*
 * Forwards play, menu and quit clicks to the assigned LandingPageGameManager, which does the
 * loading.
 */
using UnityEngine;

public class LandingPageGuiController : MonoBehaviour
{
    public LandingPageGameManager gm;

    public void OnClickPlay()
    {
        gm.loadNextLevelSmart();
    }

    public void OnClickMenu()
    {
        gm.loadMainMenu();
    }

    public void OnClickQuit()
    {
        gm.quit();
    }
}
