using System;
using System.IO;
using UnityEngine;

// Starts the game as the host does, on a save folder of its own.
static class Game
{
    public static string NewDataDirectory()
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Start(string dataDirectory = null)
    {
        dataDirectory = dataDirectory ?? NewDataDirectory();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDirectory);
        Environment.SetEnvironmentVariable("GAME_SEED", "1");
        Commands.Start();
        FrameLoop.Run(1);
        return dataDirectory;
    }

    public static string SaveText(string dataDirectory) { return File.ReadAllText(Path.Combine(dataDirectory, "data.json")); }
}
