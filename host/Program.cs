// The start: reads commands (standard input, or the file named as the first argument) and drives
// the game on the engine stand-in's frame loop. Debug output goes to standard output.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Commands.Start();
        string line;
        while ((line = input.ReadLine()) != null)
            if (!Commands.Run(line, Console.Out)) return 0;
        FrameLoop.Quit();
        return 0;
    }
}
