/*
 * Base for ScriptableObject commands. Execute runs the action, and both Init overloads do nothing
 * unless a subclass overrides them.
 */
using UnityEngine;

public abstract class Command : ScriptableObject {
    public abstract void Execute();
    virtual public void Init(Syrania.RobotInterface[] robots){ }
    virtual public void Init(Syrania.RobotInterface[] robots, RailController[] sliders){ }
}
