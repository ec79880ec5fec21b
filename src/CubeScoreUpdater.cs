/*
 * On start, replaces every "x" in the attached Text with the cube score, so "x cubes" becomes "12
 * cubes"; without a Text component it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CubeScoreUpdater : MonoBehaviour {

    private void Start()
    {
        Text text = GetComponent<Text>();
        if (text)
        {
            text.text = text.text.Replace("x", CubeScoreInterface.getCubeScore().ToString());
        }
    }
}
