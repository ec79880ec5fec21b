using UnityEngine;
using UnityEngine.UI;

public class UnlockItemGuiController : MonoBehaviour
{
	public MoveToLevel moveToLevelScript;

	public Image itemImage;
	public Text itemNameText;

	// Use this for initialization
	void Start () {
		//in case the game has been paused during game loss.
		Time.timeScale = 1;

		moveToLevelScript.levelName = GameManager.UnlockItemNextLevel;
		// With no next level set, the screen goes back to the main menu.
		if(moveToLevelScript.levelName == string.Empty) {
			moveToLevelScript.levelName = "B-MainMenu";
		}

		itemImage.sprite = GameManager.UnlockItemSprite;
		// Replaces every lowercase "x" in the label with the unlocked item's name.
		itemNameText.text = itemNameText.text.Replace ("x", GameManager.UnlockItemName);

		SoundManager.playClip("PositiveSynth", 0.2f);
	}

}
