/*
 * Turns a trigger volume into a magnet. OnTriggerEnter and OnTriggerExit keep a list of objects on
 * the "MagnetGrippable" layer that are inside the volume. Setting On to true joins each listed
 * object that has a rigidbody to this object with a FixedJoint and sends it "GripStart". Setting
 * On to false destroys those joints and sends "GripEnd".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagneticGrip : MonoBehaviour
{
    /// <summary>
    /// Created in Start, so trigger callbacks that arrive before Start have no list to use.
    /// </summary>
    private List<GameObject> potentialGrippedObjects;
    private List<FixedJoint> gripJoints = new List<FixedJoint>();
    private bool on;

    public bool On
    {
        get
        {
            return on;
        }
        set
        {
            on = value;
            if (!on)
            {
                // The joints are released as soon as On becomes false, in the same assignment.
                releaseAll();
            }
            else
            {
                gripAll();
            }


        }
    }

	// Use this for initialization
	void Start () {
        this.potentialGrippedObjects = new List<GameObject>();
	}

	void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == LayerMask.NameToLayer("MagnetGrippable"))
        {
            potentialGrippedObjects.Add(other.gameObject);
        }
	}

	void OnTriggerExit(Collider other) {
        if (other.gameObject.layer == LayerMask.NameToLayer("MagnetGrippable"))
        {
            potentialGrippedObjects.Remove(other.gameObject);
        }
	}

    private void releaseAll()
    {
        foreach (FixedJoint joint in gripJoints)
        {
            // GripEnd is sent before Destroy. Destroy is deferred to the end of the frame, so
            // connectedBody can still be read here.
            joint.connectedBody.gameObject.SendMessage("GripEnd");
            Destroy(joint);
        }
        // The list is replaced after the loop, because changing a list during foreach throws.
        gripJoints = new List<FixedJoint>();
    }

    private void gripAll()
    {
        gripJoints=new List<FixedJoint>();
        foreach (GameObject obj in potentialGrippedObjects) {
            // Unity's object check is false for objects destroyed while still listed.
            if (obj)
            {
                //Some objects are hidden originally, and thus will appear as gameobjects but not have their colliders/rigidbodies querable,
                //at times
                if (obj.rigidbody)
                {
                    FixedJoint newJoint = this.gameObject.AddComponent<FixedJoint>();
                    newJoint.connectedBody = obj.rigidbody;
                    gripJoints.Add(newJoint);
                    obj.SendMessage("GripStart");
                }

            }
        }     
    }

    //moving after/in the same frame as physics engine updates -> tearing
    IEnumerator GripInFrame(GameObject obj)
    {
        // Waits one frame before adding the joint, then checks obj again because it may have been
        // destroyed during that wait.
        yield return 0;
        if (obj)
        {
            FixedJoint fj = gameObject.AddComponent<FixedJoint>();
            fj.connectedBody = obj.rigidbody;
            gripJoints.Add(fj);
        }


    }
}
