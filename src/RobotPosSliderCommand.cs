/*
 * Command that records robot interfaces and each rail's target value at Init, then on Execute
 * applies both through GameManager, robots first. Only the robot array is checked before use.
 */
using UnityEngine;

public class RobotPosSliderCommand : Command {
    private Syrania.RobotInterface[] robotInterfaces;
    private float[] sliderTargets;

    override public void Init(Syrania.RobotInterface[] robotsIn, RailController[] sliders) {
        robotInterfaces = robotsIn;
        // The robot array is kept by reference, while rail targets are copied into a new array, so
        // later rail changes do not alter what Execute applies. A null sliders array throws here.
        sliderTargets = new float[sliders.Length];
        for(int i=0;i<sliders.Length;++i) {
            sliderTargets[i] = sliders[i].getTargetValue();
        }
    }

    public override void Execute() {
        if(robotInterfaces == null) {
            throw new SyraniaException("You haven't called init on this RobotPosCommand yet.");
        }
        GameManager.Current.setRobotInterfaces(robotInterfaces);
        GameManager.Current.setRailTargets(sliderTargets);
    }

}
