/*
 * Command that keeps the robot interfaces given to Init and passes that array to GameManager on
 * Execute. Calling Execute before Init throws a SyraniaException.
 */
using UnityEngine;

public class RobotPosCommand : Command {
    private Syrania.RobotInterface[] robotInterfaces;

    override public void Init(Syrania.RobotInterface[] robotsIn) {
        robotInterfaces = robotsIn;
    }

    public override void Execute() {
        if(robotInterfaces == null) {
            throw new SyraniaException("You haven't called init on this RobotPosCommand yet.");
        }
        GameManager.Current.setRobotInterfaces(robotInterfaces);
    }

}
