using System;

/// <summary>
/// The start: shows the main menu, then reads one command a line from standard input and prints
/// the screen after each.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        GameHost host = new GameHost();
        Console.WriteLine(host.Screen());
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine();
            Console.WriteLine("> " + line);
            Console.WriteLine(host.Execute(line));
        }
        return 0;
    }
}
