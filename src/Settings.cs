/*
 * Reads and writes player settings in PlayerPrefs: four sound flags stored as 1 or 0, and the
 * joystick position stored as one of three strings. Every sound getter treats a missing key as on,
 * and any stored value other than 1 as off.
 */
using UnityEngine;

//methods to change and grab simple bool values for player settings.
public static class Settings
{
	public enum JoyPosition {leftJoy, rightJoy, hideJoy};

	public static string soundString = "SoundOn";
	public static string musicString = "MusicOn";
	public static string soundFxString = "SoundFxOn";
	public static string robotSoundString = "RobotMotorSoundOn";
	
	// joy string is a little different
	public static string joyString = "JoyPosition"; //saved as strings.
	private static string joyLeftString = "left";
	private static string joyRightString = "right";
	private static string joyHideString = "hide";

	public static void setJoyPosition(JoyPosition joyPos) {
		switch(joyPos){
		case JoyPosition.leftJoy:
			PlayerPrefs.SetString(joyString, joyLeftString);
			break;
		case JoyPosition.rightJoy:
			PlayerPrefs.SetString(joyString, joyRightString);
			break;
		case JoyPosition.hideJoy:
			PlayerPrefs.SetString(joyString, joyHideString);
			break;
		default:
			// The three named members never reach this branch; only a value cast from some other
			// integer does.
			throw new SyraniaException("Joyposition passed into settings is unknown:" + joyPos);
		}
	}

	public static void setSoundOn(bool b) {
		setBoolKey(soundString, b);
	}

	public static void setMusicOn(bool b) {
		setBoolKey(musicString, b);
	}
	
	public static void setSoundFxOn(bool b) {
		setBoolKey(soundFxString, b);
	}
	
	public static void setRobotSoundOn(bool b) {
		setBoolKey(robotSoundString, b);
	}
	
	static void setBoolKey(string key, bool boolToSet) {
		// Writes 1 for true and 0 for false, the encoding the is...On getters compare against 1.
		if(boolToSet) { PlayerPrefs.SetInt(key, 1); }
		else { PlayerPrefs.SetInt(key, 0); }
	}

	public static JoyPosition getJoyPosition() {
		// A missing key reads as the right-hand string, so a fresh install reports rightJoy.
		string joyPos = PlayerPrefs.GetString(joyString, joyRightString);
		
		// A stored string that matches none of the three falls back to leftJoy.
		JoyPosition ret = JoyPosition.leftJoy; // just until the enigma is resolved.
		if(joyPos == joyLeftString) {
			ret = JoyPosition.leftJoy;
		}
		else if(joyPos == joyRightString) {
			ret = JoyPosition.rightJoy;
		}
		else if (joyPos == joyHideString){
			ret = JoyPosition.hideJoy;
		}

		return ret;
	}

	public static bool isSoundOn() {
		//1 is the int to show true, 0 is anything else
		int sound = PlayerPrefs.GetInt(soundString, 1);
		if(sound == 1) { return true; }
		
		return false;
	}

	public static bool isMusicOn() {
		int sound = PlayerPrefs.GetInt(musicString, 1);
		if(sound == 1) { return true; }
		
		return false;
	}
	
	public static bool isSoundFxOn() {
		int sound = PlayerPrefs.GetInt(soundFxString, 1);
		if(sound == 1) { return true; }
		
		return false;
	}
	
	public static bool isRobotMotorSoundOn() {
		int sound = PlayerPrefs.GetInt(robotSoundString, 1);
		if(sound == 1) { return true; }
		
		return false;
	}
	
}
