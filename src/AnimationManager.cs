/*
 * Base class that drives a linked Animator through configured parameter names. Subclasses override
 * the focus trigger, the focus bool and the state check, and can start the coroutine that turns
 * the Animator off.
 */
using UnityEngine;
using System.Collections;

public class AnimationManager : MonoBehaviour {
    public string focusTriggerName;
    public string focusBoolName;
    public Animator animator;

    virtual protected void FocusAnimation() {
        animator.SetTrigger(focusTriggerName);
    }
    virtual protected void SetAnimBool(bool b) {
        animator.SetBool(focusBoolName, b);
    }
    virtual public bool isState(string stateName) {
        return animator.GetCurrentAnimatorStateInfo(0).IsName(stateName);
    }

    /// <summary>
    /// Checks once per frame until JoystickInterface.JoyInUse is true, then disables the Animator.
    /// If the joystick is never used, it keeps waiting.
    /// </summary>
    protected IEnumerator DisableAnimationOnceJoy() {
        while(!JoystickInterface.JoyInUse) {
            yield return 0;
        }
        animator.enabled = false;
    }
}
