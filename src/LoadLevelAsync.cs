/*
 * Acts as a loading step between scenes. It loads the level named in GameManager.PostLoadLevel in
 * the background, or the main menu when no name is set.
 */
using UnityEngine;
using System.Collections;

public class LoadLevelAsync : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Time.timeScale is global and survives scene loads, so it is reset here.
        Time.timeScale = 1;
        if (GameManager.PostLoadLevel != string.Empty)
        {
            StartCoroutine("AsyncLoad");
        }
        else
        {
            Application.LoadLevel("B-MainMenu");
        }
		
	}

    IEnumerator AsyncLoad()
    {
        AsyncOperation async = Application.LoadLevelAsync(GameManager.PostLoadLevel);
        // The coroutine yields once per frame until the load reports that it is done.
        while (!async.isDone)
        {
            yield return null;
        }
        Debug.Log("done loading");
    }
}
