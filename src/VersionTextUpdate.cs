using UnityEngine;
using UnityEngine.UI;

//changes version text after the version is created / loaded.
public class VersionTextUpdate : MonoBehaviour
{

	// Use this for initialization.
	void Start () {
		Text text = GetComponent<Text>();
		// Every lowercase "x" in the label text becomes GameManager.version.
		text.text = text.text.Replace("x", GameManager.version);
	}

}
