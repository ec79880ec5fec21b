using UnityEngine;

public class JoySphereControl : MonoBehaviour {
    private bool active=false;


    /// <summary>
    /// The sphere does nothing in FixedUpdate until Activate is sent to it.
    /// </summary>
    void Activate()
    {
        active = true;
    }

	void FixedUpdate () {
        //turn it on
        if (!active)
        {
            return;
        }
        Vector3 newPosition= new Vector3(this.rigidbody.position.x, this.rigidbody.position.y, this.rigidbody.position.z);
        //set the sphere's position on the line between the camera and the center of the toybox/camera's look point

        //get the normalized line direction from the camera to the camera's lookpoint
        Vector3 inDepthPlaneDirection= -(Camera.main.gameObject.transform.position - newPosition).normalized;
        
        //don't allow the camera/global area user to move the sphere off the y plane
        inDepthPlaneDirection.y = 0;

        //get the direction 90 deg from that vector on the horizontal plane(x-z)
        Vector3 horizontalDirectionUnadjusted = Vector3.Cross(inDepthPlaneDirection, this.transform.up);

        //to make the thing roll smoothly over the stroke paths, don't move it on the y axis
        //so leave the inDepthPlaneDirection untouched, and normalize this horizontal direction vector
        Vector3 horizontalDirection = horizontalDirectionUnadjusted.normalized;
        horizontalDirection.y = 0;

        //get the x and y values from the joystick, the x vals goes in the horizontal direction,
        //and the y goes in the depth direction (using the line between the camera and the focus)
        float x = JoystickInterface.getValueX("JointSlider");
        float z = JoystickInterface.getValueY("JointSlider");

        //offset the sphere's original position with the offsets from the joystick
        newPosition -= horizontalDirection * x;
        newPosition += inDepthPlaneDirection * z;        
        // Movement needs a non-zero joystick value; otherwise every position axis is frozen so the
        // sphere does not roll away.
        if (x != 0 || z != 0)
        {
            //keep the y constraint frozen so it only moves on the horizontal plane
            this.rigidbody.constraints=RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
            // MovePosition is used inside FixedUpdate so the move goes through the physics step.
            this.rigidbody.MovePosition(newPosition);
        }
        else
        {
            //freeze it so it doesnt go rolling around
            this.rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
        }
        
	}
}
