// Stand-in for the Unity player's start: boots the game and reads the player's typed commands, one a line,
// from standard input or from a script file (--script FILE).
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = Console.In;
        for (int i = 0; i < args.Length; i++)
            if (args[i] == "--script" && i + 1 < args.Length) input = new StreamReader(args[++i]);
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Player.Boot();
        Console.WriteLine(Player.Help);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            bool go = Player.Execute(line, out string output);
            if (output.Length > 0) Console.WriteLine(output);
            if (!go) break;
        }
        return 0;
    }
}
