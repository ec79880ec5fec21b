using System;

/// <summary>
/// Thrown by the game's scripts when a scene is set up wrong or a call breaks a rule of the game.
/// </summary>
public class SyraniaException : Exception
{
    public SyraniaException(string message) : base(message) { }
}
