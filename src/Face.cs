/// <summary>
/// The face a cube shows.
/// </summary>
public enum Face
{
    Frown,
    Smile
}
