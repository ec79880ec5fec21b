/*
 * Counts how many grips are currently held on the door's handles. When enough are held at once, it
 * weakens the door's joints so a small force can pull the door free.
 */
using UnityEngine;

public class DoorHandleCoordinator : MonoBehaviour {
    private int magnetGripCount=0;
    public int requiredGripCount = 2;
    private bool doorOpened = false;

	void HandleGripStart () {
        magnetGripCount += 1;
        // Equality means the release runs each time the count rises to the required value, not on
        // every further grip.
        if (magnetGripCount == requiredGripCount)
        {
            ReleaseDoor();
        }
	}

    void HandleGripEnd()
    {
        magnetGripCount -= 1;
    }


    void ReleaseDoor()
    {
        FixedJoint[] fixedJoints = this.GetComponents<FixedJoint>();
        foreach(FixedJoint joint in fixedJoints)
        {
            // A break force of 3 replaces the joints' previous strength, so the next small pull
            // breaks them and triggers OnJointBreak.
            joint.breakForce = 3;
        }
    }

    // A weakened joint broke, so the door is open. Each door tells the game manager once.
    void OnJointBreak(float breakForce)
    {
        if (!doorOpened)
        {
            doorOpened = true;
            GameManager.Current.SendMessage("DoorOpened");
        }
    }
}
