using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Flash effect that shows every child Image, fires the focus trigger, and hides the images again
/// once the Animator reaches the DoNothing state.
/// </summary>
public class FlashAnimator : AnimationManager {
    private Image[] animatedImages = null;

    protected override void FocusAnimation() {
        setAllImages(true);
        animator.SetTrigger(focusTriggerName);
        StartCoroutine("HideOnceDone", "DoNothing");
    }

    IEnumerator HideOnceDone(string doneStateString) {
        // Without this first wait, the check could still see DoNothing before the trigger moves
        // the Animator out of it, and the images would be hidden at once.
        yield return 0;
        while(!isState(doneStateString)) {
            yield return 0;
        }
        setAllImages(false);
    }

    void setAllImages(bool enabledIn) {
        // The Image list is collected on first use and then reused, so children added later are
        // not affected.
        if(animatedImages == null) {
            animatedImages = GetComponentsInChildren<Image>();
        }
        foreach(Image image in animatedImages) {
            image.enabled = enabledIn;
        }
    }
}
