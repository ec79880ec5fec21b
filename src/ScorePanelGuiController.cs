/*
 * Fills the end-of-level panel: the score text, a row of stars, the result text and which buttons
 * show. updateStars first resets the buttons, then branches on zero versus nonzero stars.
 * redirectToBuy then replaces the next and skip buttons with the buy button, and last the star
 * requirement text is filled from the current GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePanelGuiController : MonoBehaviour
{
	public Text scoreText;
	public Text goalAchievedText;
	public Text totalCubeText;
	public string defaultScoreText;
	public string defaultTotalCubeText;
	public string successText = "Success!";
	public string failureText = "Failure!";

	public Image[] stars;
	public GameObject nextLevelButton;
	public GameObject retryButton;
	public GameObject skipLevelButton;
	public GameObject buyButton;

	public GameObject starReqPanel;
	
	public bool showStarReqPanel = true; //defaults to true;

	public void setCubeScore(int score) {
		// Every "x" in the template is replaced, so a score of 12 on "x cubes" gives "12 cubes".
		scoreText.text = defaultScoreText.Replace("x", score.ToString());
	}
	
	public void updateStars(int count, bool redirectToBuy) {
		if(count > stars.Length){
			throw new SyraniaException("You can't show " + count + " stars, if you only have " + stars.Length + " stars to work with");
		}
		
		for(int i = 0; i < stars.Length; i++){
			// Stars fill from the left: a count of 2 with three images shows the first two and
			// hides the third.
			if(i+1 <= count){
				stars[i].gameObject.SetActive(true);
			}
			else{
				stars[i].gameObject.SetActive(false);
			}
		}
		
		//reload options
		nextLevelButton.SetActive(true);
		retryButton.SetActive(true);
		buyButton.SetActive(false); //only show when redirectToBuy

		if(count == 0){
			nextLevelButton.SetActive(false);
			skipLevelButton.SetActive(true);
			goalAchievedText.text = failureText;
			totalCubeText.gameObject.SetActive(false);
			
		}
		else{
			nextLevelButton.SetActive(true);
			skipLevelButton.SetActive(false);
			goalAchievedText.text = successText;

			// The total shown is the stored value from CubeScoreInterface, not this level's score.
			if(GameManager.Current.addToCubeScore){
				totalCubeText.gameObject.SetActive(true);
				int totalScore = CubeScoreInterface.getCubeScore();
				totalCubeText.text = defaultTotalCubeText.Replace("x", totalScore.ToString());
				totalCubeText.gameObject.BroadcastMessage("FocusAnimation", SendMessageOptions.DontRequireReceiver);
			}
			else{
				totalCubeText.gameObject.SetActive(false);
			}
		}

		//return to buy screen.
		if(redirectToBuy){
			nextLevelButton.SetActive(false);
			skipLevelButton.SetActive(false);
			buyButton.SetActive(true);
		}

		//show star requirements
		if(showStarReqPanel){
			Text starText = starReqPanel.GetComponentInChildren<Text>();
		
			// Returns early, leaving the placeholders in place, when the panel has no Text or
			// fewer than three requirements exist.
			if(starText == null || GameManager.Current.starRequirements.Length < 3){
				return;
			}

			// "#", "@" and "!" take requirements 0, 1 and 2. The Text is overwritten, so a second
			// call finds no placeholders left to replace.
			string starTextString = starText.text.Replace("#", GameManager.Current.starRequirements[0].ToString());
			starTextString = starTextString.Replace("@", GameManager.Current.starRequirements[1].ToString());
			starTextString = starTextString.Replace("!", GameManager.Current.starRequirements[2].ToString());
			starText.text = starTextString;
		}
		else { starReqPanel.SetActive(false); }
	}
	
	
}
