/*
 * Fires the focus trigger, then disables the Animator once the joystick is first used.
 */
using UnityEngine;

public class JoystickAnimator : AnimationManager {
    protected override void FocusAnimation() {
        animator.SetTrigger(focusTriggerName);
        StartCoroutine("DisableAnimationOnceJoy");
    }

}
