/*
 * Focus panel that does not animate. It moves to the robot joint's screen position, and each
 * enable turns it off again one frame later. It replaces the base bool and state hooks with
 * no-ops.
 */
using UnityEngine;
using System.Collections;

public class JointFocusPanelAnimator : AnimationManager {
    protected override void FocusAnimation() {
        Vector3 jointPos = Camera.main.WorldToScreenPoint(GameManager.Current.getRobotJointPosition());
        // The casts drop the fraction before clamping to the screen, so x -40.7 becomes 0 and a
        // point past the right edge becomes Screen.width. z keeps the depth from
        // WorldToScreenPoint.
        jointPos.x = Mathf.Clamp((int)jointPos.x, 0, Screen.width);
        jointPos.y = Mathf.Clamp((int)jointPos.y, 0, Screen.height);
        GetComponent<RectTransform>().position = jointPos;
    }
    protected override void SetAnimBool(bool b) {
        //Never will have bool
    }
    public override bool isState(string stateName) {
        //Will never have state name
        return false;
    }
    void OnEnable() {
        StartCoroutine("deactivateInFrames", 1);
    }

    IEnumerator deactivateInFrames(int frames) {
        for(int i=0;i<frames;++i) {
            yield return 0;
        }
        gameObject.SetActive(false);
    }
}
