/*
 * Trims and drives the cubes held as children of this object. Start keeps at most as many children
 * as the stored cube score allows, and a score of 0 falls back to 25. The release methods send
 * "StartBouncing" to children, first as a batch of up to 7 and then one child at a time.
 */
using UnityEngine;

public class BouncingCubeCoordinator : MonoBehaviour {
    private int overrideCubeCount=25;
    // Use this for initialization
	void Start () {
        //This component will destroy the cubes beyond the current cube score
        int highestCubeScore = CubeScoreInterface.getCubeScore();
        if (highestCubeScore == 0)
        {
            highestCubeScore = overrideCubeCount;
        }

        int howMany = this.transform.childCount;
        // For example, 30 children with a score of 0 gives 30 - 25 = 5, so children 0 to 4 are
        // removed.
        int toDestroy = howMany - highestCubeScore;
        if (toDestroy > 0)
        {
            for (int i = 0; i < toDestroy; i++)
            {
                // Destroy only takes effect after the current frame, so the child indices stay
                // stable while this loop runs.
                Destroy(this.transform.GetChild(i).gameObject);
            }
        }
	}

    public int getCubeCount()
    {
        return this.transform.childCount;
    }

    private void StartReleasingCubes()
    {
        // Mathf.Min keeps a group of fewer than 7 children from indexing past the end.
        int releaseCount = Mathf.Min(7, this.transform.childCount);
        for (int i = 0; i < releaseCount; i++)
        {
            GameObject gameObj = this.transform.GetChild(i).gameObject;
            gameObj.SendMessage("StartBouncing");
        }
    }

    private void ReleasedCubeDestroyed()
    {
        if (this.transform.childCount > 0)
        {
            this.transform.GetChild(0).SendMessage("StartBouncing");
        }
    }
}
