/*
 * Keeps a running cube total in PlayerPrefs; adding reads the stored total (0 when the key is
 * absent) and writes back the sum.
 */
using UnityEngine;

public class CubeScoreInterface : MonoBehaviour
{
	public static string cubeScoreKey = "CubeScore";
	private static int defaultStartingCubeCount = 0;

	public static void addToCubeScore(int score) {
		int totalscore = getCubeScore() + score;
		PlayerPrefs.SetInt(cubeScoreKey, totalscore);
	}

	public static int getCubeScore() {
		return PlayerPrefs.GetInt(cubeScoreKey, defaultStartingCubeCount);
	}
}
