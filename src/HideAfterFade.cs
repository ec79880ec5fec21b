/*
 * Deactivates its object once the Animator's layer 0 reaches the FadeDone state, checking once per
 * frame from Start onward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HideAfterFade : MonoBehaviour {
    public Animator animator;

    void Start() {
        StartCoroutine("DeactivateAfterFade");
    }

    IEnumerator DeactivateAfterFade() {
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
        while(!state.IsName("FadeDone")) {
            yield return 0;
            state = animator.GetCurrentAnimatorStateInfo(0);
        }
        gameObject.SetActive(false);
    }
}
