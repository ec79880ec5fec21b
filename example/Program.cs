using System;
using UnityEngine;

/// <summary>
/// The host example: reads typed commands, one a line, and plays them through Game until the game
/// quits or the input ends. Options: --iphone (the iPhone player), --demo (the demo build, whose
/// menu can expire), --prefs FILE (the player's prefs, read at the start and written at the end).
/// </summary>
public static class Program {
    public static void Main(string[] args) {
        for(int i = 0; i < args.Length; i++) {
            if(args[i] == "--iphone") {
                Application.platform = RuntimePlatform.IPhonePlayer;
            }
            else if(args[i] == "--demo") {
                Screens.MenuDemoCanExpire = true;
            }
            else if(args[i] == "--prefs" && i + 1 < args.Length) {
                PlayerPrefs.file = args[++i];
            }
            else {
                Console.WriteLine("options: --iphone, --demo, --prefs FILE");
                return;
            }
        }
        Game game = new Game();
        Console.WriteLine("ready (type help for the commands)");
        string line;
        while(!game.Ended && (line = Console.ReadLine()) != null) {
            line = line.Trim();
            if(line.Length == 0 || line.StartsWith("#")) {
                continue;
            }
            Console.WriteLine("> " + line);
            game.Run(line);
        }
        // The engine writes the prefs when the player ends.
        PlayerPrefs.Save();
    }
}
