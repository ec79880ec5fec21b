/*
 * Quits the application when quit is clicked.
 */
using UnityEngine;

public class DemoDoneGuiController : MonoBehaviour
{

    public void OnClickQuit()
    {
        Application.Quit();
    }
}
