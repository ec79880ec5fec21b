using System;

/// <summary>
/// The host example: reads typed commands, one a line, and plays them through Game until the game
/// quits or the input ends.
/// </summary>
public static class Program {
    public static void Main(string[] args) {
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
    }
}
