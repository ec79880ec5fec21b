/*
 * Ends the level once the base score reaches requiredCubeCount, throws on any mode switch, and
 * retries with retryNoTimer(false).
 */
using UnityEngine;

public class AutomaticGameManagerNoTimer : AutomaticGameManager
{
    public int requiredCubeCount = 5;

    public override void switchMode()
    {
        throw new SyraniaException("You don't need to switch mode with this game manager buddy.");
    }

    public override void CubeScoredBin()
    {
        base.CubeScoredBin();
        if(cubeScore == requiredCubeCount) {
            endLevel();
        }
    }

    public override void retryLevel()
    {
        retryNoTimer(false);
    }
}
