/*
 * Ends the level the moment the bin score equals requiredCubeCount, forbids mode switching, and
 * makes retry reset the robots without restarting any countdown or timer.
 */
using UnityEngine;
using Syrania;

public class ManualGameManagerNoTimer : GameManager {

    public int requiredCubeCount = 3;

    public override void switchMode() {
        throw new SyraniaException("You don't need to switch mode with this game manager buddy.");
    }


    public override void CubeScoredBin() {
        base.CubeScoredBin();
        if (cubeScore == requiredCubeCount) {
            endLevel();
        }
    }

    public override void retryLevel() {
        retryNoTimer(true);
    }
    
}
