using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Counts the cubes stacked on its platform (the cubes inside its trigger) and gives the count to
/// the game manager as the score when it changes.
/// </summary>
public class StackScoreNotifier : MonoBehaviour
{
    private List<GameObject> stackedCubes = new List<GameObject>();
    private int stackCount = 0;

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "RobotCube" && !stackedCubes.Contains(other.gameObject)) {
            stackedCubes.Add(other.gameObject);
            updateCount();
        }
    }

    void OnTriggerExit(Collider other) {
        if (stackedCubes.Remove(other.gameObject)) {
            updateCount();
        }
    }

    private void updateCount() {
        // Destroyed cubes leave no exit behind them
        stackedCubes.RemoveAll(cube => cube == null);
        if (stackedCubes.Count != stackCount) {
            stackCount = stackedCubes.Count;
            GameManager.Current.setCubeScore(stackCount);
        }
    }

    /// <summary>
    /// Sets the count back to the score that the game shows (0 after a mode switch, unchanged after
    /// a refused one); the cubes still in the trigger stay counted at the next contact (the ones
    /// destroyed by a mode switch drop out then).
    /// </summary>
    public void reset() {
        stackCount = GameManager.Current.getScore();
    }
}
