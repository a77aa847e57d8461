// The start: plays Unity's part for the game's scripts. Builds the boot scene, then runs typed commands until the input ends or the game quits.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "save");
        string line;
        while (!UnityEngine.Engine.QuitRequested && (line = Console.ReadLine()) != null)
            if (!Host.Command(line)) Console.WriteLine("unknown command: " + line);
        return 0;
    }
}
