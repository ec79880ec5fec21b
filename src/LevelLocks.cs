/*
 * Stores each level's lock state and best star count in PlayerPrefs, keyed by level id. Locks use
 * "lvl-" plus the id, and stars use "lvl-star-" plus the id, so level 4's stars live under
 * "lvl-star-4".
 */
using UnityEngine;

public class LevelLocks : MonoBehaviour {

	public static int LevelCount = 15; // 0 through 15 or 16 levels
	public static string levelKeyPrefix = "lvl-";
	public static string starCountKeyPrefix = "star-";

	public static void LockLevel(int levelId) {
		string key = levelKeyPrefix + levelId;
		PlayerPrefs.SetInt(key, 0);
	}

	public static void UnlockLevel(int levelId) {
		string key = levelKeyPrefix + levelId;
		PlayerPrefs.SetInt(key, 1);
	}

	//defaults to locked.
	public static bool IsLevelLocked(int levelId) {
		string key = levelKeyPrefix + levelId;
		// A level that was never written reads as 0, which means locked.
		int lockValue = PlayerPrefs.GetInt(key, 0);

		return lockValue == 0;
	}

	//star count should be locked from 0 - 3
	public static void setStarCount(int levelId, int starCount) {
		if(starCount > 3){
			throw new SyraniaException("You can't get a star count of:" + starCount + " on level" + levelId);
		}

		string key = levelKeyPrefix + starCountKeyPrefix + levelId;
		int curCount = PlayerPrefs.GetInt(key, 0);
		// Keeps the best result: storing 1 after 3 leaves 3. A missing key counts as 0, so a
		// negative count stores 0.
		PlayerPrefs.SetInt(key, Mathf.Max(curCount, starCount));
	}

	public static int getStarCount(int levelId) {
		string key = levelKeyPrefix + starCountKeyPrefix + levelId;

		return PlayerPrefs.GetInt(key, 0);
	}
}
