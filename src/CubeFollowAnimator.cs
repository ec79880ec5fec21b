/*
 * Makes a cube hop toward a target. StartBouncing starts the coroutine at most once, because the
 * flag is set before its first yield. After one frame the coroutine saves the parent, unparents
 * the cube, and then every 1 to 3.5 seconds applies a random impulse toward the target's centre of
 * mass. SelfDestruct reports to the saved parent.
 */
using UnityEngine;
using System.Collections;

public class CubeFollowAnimator : MonoBehaviour {
    public GameObject target;
    bool bouncing;
    Transform oldParent;

    IEnumerator BounceTowardsTarget() {
        bouncing = true;
        yield return 0;
        oldParent = transform.parent;
        transform.parent = null;
        while(true) {
            yield return new WaitForSeconds(Random.Range(1.0f,3.5f));
            Vector3 targetPos = target.rigidbody.worldCenterOfMass;
            Vector3 forceVector = targetPos - rigidbody.worldCenterOfMass;
            // The horizontal push is 12 to 15 percent of the gap, so a 10-unit gap gives 1.2 to
            // 1.5. The vertical part is replaced by a separate 1 to 3 upward kick.
            forceVector = forceVector*0.15f*Random.Range(0.8f, 1.0f);
            forceVector.y = Random.Range(1.0f, 3.0f);
            rigidbody.AddForce(forceVector, ForceMode.Impulse);
        }
    }

    void StartBouncing() {
        if(!bouncing) {
            StartCoroutine("BounceTowardsTarget");
        }
    }

    void SelfDestruct() {
        oldParent.SendMessage("ReleasedCubeDestroyed");
    }

}
