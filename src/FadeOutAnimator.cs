/*
 * Activates its object, starts the fade animation, and sends FadeEnded to the current GameManager
 * once layer 0 reaches FadedOutAnimation.
 */
using UnityEngine;
using System.Collections;

public class FadeOutAnimator : MonoBehaviour {
    public Animator animator;

    private void StartFade() { 
        gameObject.SetActive(true);
        animator.SetBool("StartFade", true);
        StartCoroutine("SignalWhenDoneFading");
    }

    private IEnumerator SignalWhenDoneFading() {
        // The state is checked before the first wait, so if the Animator is already in that state,
        // FadeEnded is sent right away.
        bool done = animator.GetCurrentAnimatorStateInfo(0).IsName("FadedOutAnimation");
        while(!done) {
            yield return 0;
            done = animator.GetCurrentAnimatorStateInfo(0).IsName("FadedOutAnimation");
        }
        GameManager.Current.SendMessage("FadeEnded");
    }

}
