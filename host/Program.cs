using System;

/// <summary>
/// The start: shows the main menu, then reads one command a line from standard input and prints
/// the screen after each.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The setting GAME_SEED makes a game repeat: the same commands give the same game.
        int seed;
        if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed))
        {
            UnityEngine.Random.InitState(seed);
        }
        GameHost host = new GameHost();
        Console.WriteLine(host.Screen());
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine();
            Console.WriteLine("> " + line);
            if (line.Trim().Length > 0 && !line.Trim().StartsWith("#"))
            {
                Console.WriteLine(host.Execute(line));
            }
        }
        return 0;
    }
}
