/*
 * Slides a notification panel up or down by toggling one Animator bool, sets its text, and reports
 * from base-layer state names whether it is sliding or resting down.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationPanelAnimator : MonoBehaviour {

	public Animator animator;
	public Text text;

	public void SlideUp() {
		animator.SetBool ("ShowStartPanel", false);
	}

	public void SlideDown() {
		animator.SetBool ("ShowStartPanel", true);
	}

	public void SetText(string textIn) {
		text.text = textIn;
	}

	/// <summary>
	/// True only while layer 0 is in either slide state.
	/// </summary>
	public bool IsMoving() {
		return animator.GetCurrentAnimatorStateInfo(0).IsName("StartPanelSlideDown")
			|| animator.GetCurrentAnimatorStateInfo(0).IsName("StartPanelSlideUp");
	}

	public bool IsDown() {
		return animator.GetCurrentAnimatorStateInfo(0).IsName("StartPanelStayDown");
	}

}
