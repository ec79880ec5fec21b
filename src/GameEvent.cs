/// <summary>
/// Events that the game manager hands on to the tutorial. Timer marks a tutorial section that moves
/// on by itself.
/// </summary>
public enum GameEvent
{
    JointFocusSwitch,
    OverwritePositionClick,
    NewPositionClick,
    LoadPositionClick,
    DeletePositionClick,
    RobotArmGrip,
    ModeSwitchClick,
    CubeSpawnerEmpty,
    CubeScore,
    Timer,
    JoystickUse,
    CameraReset,
    CameraSwitch,
    CameraPinch,
    CameraDrag
}
