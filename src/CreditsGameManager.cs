/*
 * Drives the credits in timed steps: the scroll starts 3 seconds in, the end of the scroll starts
 * the fade, and exit runs 1 second after the fade ends.
 */
using UnityEngine;

public class CreditsGameManager : GameManager {

	public GameObject fadePanel;
	public CreditsGuiController creditsGui;
	public Animator creditScrollAnimator;

	public override void Start () {
		Invoke ("StartScroll", 3.0f);
	}

	private void StartScroll()
	{
		creditScrollAnimator.SendMessage ("StartScroll");
	}

	private void ScrollEnded()
	{
		fadePanel.SetActive (true);
		fadePanel.SendMessage ("StartFade");
	}

	private void FadeEnded()
	{
		Invoke ("ExitCredits", 1.0f);
	}

	private void ExitCredits()
	{
		creditsGui.OnClickExit ();
	}

}
