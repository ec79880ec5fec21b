using System.Collections.Generic;
using UnityEngine;

// The engine's state is static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host as a player does, for the tests.</summary>
public static class Play {

    /// <summary>A new game (the engine reset), on the landing page.</summary>
    public static Game Start() {
        return new Game();
    }

    /// <summary>
    /// Runs the commands in turn; returns their joined output. Fails on a refused command
    /// ("error: ...") or an exception from the game ("exception: ..."); use Game.Run to expect those.
    /// </summary>
    public static string Do(this Game game, params string[] commands) {
        string all = "";
        foreach (string command in commands) {
            string output = game.Run(command);
            foreach (string line in output.Split('\n')) {
                if (line.StartsWith("error: ") || line.StartsWith("exception: ")) {
                    throw new Xunit.Sdk.XunitException("'" + command + "' gave: " + line.Trim());
                }
            }
            all += output;
        }
        return all;
    }

    /// <summary>The number of notes so far: pass it to NotesSince later.</summary>
    public static int Mark { get { return EngineHost.Notes.Count; } }

    /// <summary>The engine notes written since mark.</summary>
    public static List<string> NotesSince(int mark) {
        return EngineHost.Notes.GetRange(mark, EngineHost.Notes.Count - mark);
    }

    /// <summary>The component T on the first active object of that name, or null.</summary>
    public static T Find<T>(string name) where T : Component {
        foreach (T component in (T[])Object.FindObjectsOfType(typeof(T))) {
            if (component.gameObject.name == name) {
                return component;
            }
        }
        return null;
    }
}
