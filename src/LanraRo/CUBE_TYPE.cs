namespace LanraRo
{
    /// <summary>
    /// The kind of a cube. The goal spawner only tracks RELEASE cubes.
    /// </summary>
    public enum CUBE_TYPE
    {
        NORMAL,
        RELEASE
    }
}
