/*
 * On start, sets the attached Text to a random entry of stringOptions, and throws if there is no
 * Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomTextOnStart : MonoBehaviour {
    public string[] stringOptions;

	// Use this for initialization
	void Start () {
        Text text = GetComponent<Text>();
        if (text == null)
        {
            throw new SyraniaException("no text object for a randomTextOnStart? C'MON!");
        }
        // The int overload of Random.Range excludes its upper bound, so indexes 0 to Length - 1
        // can be picked; stringOptions must not be empty.
        string s = stringOptions[Random.Range(0, stringOptions.Length)];
        text.text = s;
	}
}
