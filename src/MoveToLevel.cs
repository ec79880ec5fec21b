/*
 * Loads levelName through GameManager after howManySeconds.
 */
using UnityEngine;

public class MoveToLevel : MonoBehaviour {
    public float howManySeconds;
    public string levelName;
	// Use this for initialization
	void Start () {
        // Invoke uses scaled time, so a timeScale left at 0 would keep goToLevel from ever
        // running.
        Time.timeScale = 1;
        Invoke("goToLevel", howManySeconds);
	
	}
    void goToLevel()
    {
        GameManager.LoadLevel(levelName);
    }
}
