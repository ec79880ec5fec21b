/*
 * Caches the axis values of every ETCJoystick in the scene under each joystick's name, in static
 * state that all callers share. Start must run before any getter, because it builds the joystick
 * array and a name-keyed dictionary of zero vectors. updateValues refreshes every entry, raises a
 * JoystickUse event and sets JoyInUse, and resetValues zeroes a single entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class JoystickInterface : MonoBehaviour
{
	private static ETCJoystick[] joysticks;
	private static Dictionary<string, Vector2> joyValues;
	public static bool JoyInUse;

	// Use this for initialization
	void Start () {
		joysticks = FindObjectsOfType(typeof(ETCJoystick)) as ETCJoystick[];

		joyValues = new Dictionary<string, Vector2>();

		foreach(ETCJoystick joy in joysticks) {
			// Add throws when two joysticks share a name, so names must be unique.
			joyValues.Add(joy.name, new Vector2(0,0));
		}
		
		JoyInUse = false;
	}

	public void updateValues() {
		foreach(ETCJoystick joy in joysticks) {
			joyValues[joy.name] = new Vector2(joy.axisX.axisValue, joy.axisY.axisValue);
		}

		GameManager.Current.HandleEvent(GameEvent.JoystickUse);
		// JoyInUse is one flag for all joysticks.
		JoyInUse = true;
	}

	public void resetValues(string joystickName) {
		try {
			// Read first: the indexer's set would add an unknown name instead of throwing.
			Vector2 oldValue = joyValues[joystickName];
			joyValues[joystickName] = new Vector2(0, 0);
			// Resetting any single name clears the shared flag, even if another joystick was just
			// updated.
			JoyInUse = false;
		}
		catch(System.Collections.Generic.KeyNotFoundException) {
			throw new SyraniaException("joystick name not found in dictionary:" + joystickName);
		}
	}

	public static Vector2 getValue(string joystickName) {
		Vector2 ret = new Vector2();
		try {
			ret = joyValues[joystickName];
		}
		catch(System.Collections.Generic.KeyNotFoundException) {
			// An unknown name comes out as a SyraniaException that carries the name.
			throw new SyraniaException("joystick name not found in dictionary:" + joystickName);
		}

		return ret;
	}

	public static float getValueX(string joystickName) {
		Vector2 ret = new Vector2();
		try {
			ret = joyValues[joystickName];
		}
		catch(System.Collections.Generic.KeyNotFoundException) {
			throw new SyraniaException("joystick name not found in dictionary:" + joystickName);
		}

		return ret.x;
	}

	public static float getValueY(string joystickName) {
		Vector2 ret = new Vector2();
		try {
			ret = joyValues[joystickName];
		}
		catch(System.Collections.Generic.KeyNotFoundException) {
			throw new SyraniaException("joystick name not found in dictionary:" + joystickName);
		}
		
		return ret.y;
	}


}
