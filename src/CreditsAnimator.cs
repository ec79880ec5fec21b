/*
 * Starts the credits scroll animation and, once layer 0 reaches the CreditsDone state, sends
 * ScrollEnded to the current GameManager.
 */
using UnityEngine;
using System.Collections;

public class CreditsAnimator : MonoBehaviour {
    public Animator animator;

    private void StartScroll() {
        animator.SetBool("StartScroll", true);
        StartCoroutine("SignalAfterScroll");
    }

    /// <summary>
    /// Re-reads the state every frame. If CreditsDone is never reached, the coroutine keeps running
    /// and the message is never sent.
    /// </summary>
    private IEnumerator SignalAfterScroll() {
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
        while(!state.IsName("CreditsDone")) {
            yield return 0;
            state = animator.GetCurrentAnimatorStateInfo(0);
        }
        GameManager.Current.SendMessage("ScrollEnded");
    }

}
