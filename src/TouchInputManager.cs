using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Contains logic for how input from the touch screen is handled and what it will affect in the game
/// </summary>
public class TouchInputManager : MonoBehaviour {
    
    private bool longTapRegistered = false;
    private bool pinching;
    private GameManager gameManager;
    private GuiController guiController;


	/// <summary>
	/// Handlers are added here and removed in OnDisable so a disabled or destroyed manager never
	/// receives EasyTouch events.
	/// </summary>
	private void OnEnable()
	{
		EasyTouch.On_DoubleTap += HandleOn_DoubleTap;
		EasyTouch.On_Drag += HandleOn_Drag;
		EasyTouch.On_Pinch += HandleOn_Pinch;
		EasyTouch.On_PinchEnd += HandleOn_PinchEnd;
		EasyTouch.On_DragEnd += HandleOn_DragEnd;
		EasyTouch.On_LongTap += HandleOn_LongTap;
		EasyTouch.On_LongTapEnd += HandleOn_LongTapEnd;
		EasyTouch.On_SimpleTap += HandleOn_SimpleTap;
	}

	private void OnDisable()
	{
		EasyTouch.On_DoubleTap -= HandleOn_DoubleTap;
		EasyTouch.On_Pinch -= HandleOn_Pinch;
		EasyTouch.On_PinchEnd -= HandleOn_PinchEnd;
		EasyTouch.On_Drag -= HandleOn_Drag;
		EasyTouch.On_DragEnd -= HandleOn_DragEnd;
		EasyTouch.On_LongTap -= HandleOn_LongTap;
		EasyTouch.On_LongTapEnd -= HandleOn_LongTapEnd;
		EasyTouch.On_SimpleTap -= HandleOn_SimpleTap;
	}
    void Start()
    {
        gameManager = GameManager.Current;
        guiController = gameManager.guiController;
    }

    //Called when the user taps once on the screen
	void HandleOn_SimpleTap(Gesture gesture)
	{
        //dont do any of this if anything in the GUI is selected. in the text input case, this stops the cubes from bouncing
        // A tap on empty space picks nothing, so there is nothing to act on either.
        if (EventSystem.current.currentSelectedGameObject != null || gesture.pickedObject == null)
        {
            return;
        }
        //change focus between joint focus spheres
        if (gesture.pickedObject.tag == "JointFocusSphere" && !JoystickInterface.JoyInUse)
        {
            // Joint focus spheres must be named with their integer joint index, e.g. a sphere
            // named "2" focuses joint 2.
            string number = gesture.pickedObject.name;
            int num = -1;
            bool goodNum = int.TryParse(number, out num);
            if (goodNum)
            {
                gameManager.setJointFocus(num, gesture.pickedObject.transform.root, false);
            }
            else
            {
                // A sphere whose name is not an integer is treated as a scene setup error rather
                // than ignored.
                throw new SyraniaException("Tried to parse the name:"+number+" to get the joint focus index");
            }
            
        }
        //bounce a cube
        else if (gesture.pickedObject.tag == "CubeSpawner")
        {
            gesture.pickedObject.SendMessage("SpawnTap",SendMessageOptions.DontRequireReceiver);
        }
        //move the slider to a point on the rail clicked on
        else if (gesture.pickedObject.tag == "SliderRail")
        {
            // The rail tap only moves the slider in manual mode and when the tap did not land on a
            // UI element.
            if (!EventSystem.current.IsPointerOverGameObject()&&GameManager.Current.inManualMode())
            {
                Ray camRay = Camera.main.ScreenPointToRay(new Vector3(gesture.position.x, gesture.position.y, 0));
                RaycastHit hit = new RaycastHit();
                // The hit point is passed on even if the ray hits nothing, in which case it stays
                // at the default zero vector.
                Physics.Raycast(camRay, out hit);
                Vector3 pointLocation = hit.point;
                gesture.pickedObject.SendMessage("SetTargetFromWorldPoint", pointLocation);
            }

        }
    }

    private void HandleOn_DoubleTap(Gesture gesture)
    {
        if (!EventSystem.current.IsPointerOverGameObject()&&EventSystem.current.currentSelectedGameObject==null&&gesture.pickedObject!=null)
        {
            GameManager.Current.FocusCamera(gesture.pickedObject);
        }
    }

    //When the user presses and holds there's a chance they want to overwwrite the button user position
    void HandleOn_LongTap(Gesture gesture)
    {
        // A long tap can fire repeatedly while held; this flag lets it act once per hold until
        // LongTapEnd clears it.
        if (!this.longTapRegistered)
        {
            if (gesture.IsOverUIElement())
            {
                GameObject obj = EventSystem.current.currentSelectedGameObject;
                if (obj != null && obj.name.Contains("RobotButton"))
                {
                    // The cast assumes the GUI controller is an AutomaticGuiController whenever a
                    // RobotButton is selected.
                    AutomaticGuiController AGC = (AutomaticGuiController)this.guiController;
                    int buttonIndex = getButtonIndex(obj);
                    AGC.OnClickOverwritePosition(buttonIndex);
                }
                this.longTapRegistered = true;
            }
        }
    }

    //Need this to clean up so that the next longtap works
    void HandleOn_LongTapEnd(Gesture gesture)
    {
        longTapRegistered = false;
    }


    //when the user pinches 
    void HandleOn_Pinch(Gesture gesture)
    {
		// Pinch distance is scaled down by 5 and negated, so spreading fingers zooms in. Zoom is
		// reset to 0 on PinchEnd.
		Camera.main.SendMessage ("SetZoom", -gesture.deltaPinch/5f);
        pinching = true;
        gameManager.HandleEvent(GameEvent.CameraPinch);
    }

    void HandleOn_PinchEnd(Gesture gesture)
    {
		Camera.main.SendMessage("SetZoom",(object)0f);
        pinching = false;
    }

    //this is the most complicated part, where the user drags a finger across the screen to make the
    //camera rotate horizontally, or moves the camera up/down
    void HandleOn_Drag (Gesture gesture)
    {
        // While pinching or using the joystick, rotate and height are forced to zero so two-finger
        // gestures do not also spin the camera.
        if (JoystickInterface.JoyInUse || pinching)
        {                
            Camera.main.SendMessage("SetRotate", (object)0f);
			Camera.main.SendMessage ("SetHeight", (object)0f);
        }
        else if (!gesture.IsOverUIElement())
        {
            // Horizontal drag is scaled by 10 and vertical by 100, e.g. a 50 pixel upward drag
            // lowers height by 0.5.
            Camera.main.SendMessage("SetRotate", gesture.deltaPosition.x / 10.0f);
            Camera.main.SendMessage("SetHeight", -gesture.deltaPosition.y / 100.0f);
            gameManager.HandleEvent(GameEvent.CameraDrag);
        }
        //when they're over the UI, but not pinching, the camera is held still, so that quick swipes on buttons
        //dont drag the camera up and down 100 units
        else
        {
            Camera.main.SendMessage("SetRotate", (object)0f);
			Camera.main.SendMessage("SetHeight", (object)0f);
        }

    }


    void HandleOn_DragEnd(Gesture gesture)
    {
    //stop the camera from moving
        Camera.main.SendMessage("SetRotate", (object)0f);
		Camera.main.SendMessage("SetHeight", (object)0f);
    }

    /// <summary>
    /// Returns the button's position in positionButtons, or -1 if it is not one of them.
    /// </summary>
    private int getButtonIndex(GameObject buttonObj)
    {
        Button[] positionButtons=((AutomaticGuiController)this.guiController).positionButtons;
        Button buttonItem = buttonObj.GetComponent<Button>();
        if (!buttonItem)
        {
            throw new SyraniaException("No button on button object you're trying to find the index of?"+buttonObj.name);
        }

        int i=System.Array.IndexOf(positionButtons, buttonItem);
        return i;


    }
       
    
}
