// The start program: reads one command a line and prints the screen after each.
using System;

public static class Program
{
    public static void Main()
    {
        Game game = new Game();
        Console.Write(game.Print());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(game.Run(line));
        }
    }
}
