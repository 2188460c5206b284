// The example host: it does Unity's part for the game's scripts. It builds the game's prefabs and
// scenes, loads the scene named on the command line (default "menu") and runs the commands read
// from standard input, one a line.
using System;

static class Program
{
    static void Main(string[] args)
    {
        Game.Boot();
        Commands.Load(args.Length > 0 ? args[0] : "menu");
        string line;
        while ((line = Console.ReadLine()) != null)
            Commands.Run(line);
    }
}
