using System;
using System.IO;
using System.Reflection;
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
        // A start is a new process: the one-open-dialog counter of the resume gold starts over.
        typeof(GoldWhenResumeDialog).GetField("countNum", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        Commands.Start();
        FrameLoop.Run(1);
        return dataDirectory;
    }

    // The save's tutorial section with every step done.
    public const string TutorialDone = "\"tutorial_inventory\":{\"story\":true,\"first_dialog\":true,\"tap_damage\":true,"
        + "\"megu\":true,\"mana\":true,\"boss_failed_dialog\":true,\"boss_failed_add_diamond\":true}";

    // A save whose tutorial is over, so that the game comes straight to the battle, with more of the save's sections.
    public static string StartWith(string sections)
    {
        var dir = NewDataDirectory();
        File.WriteAllText(Path.Combine(dir, "data.json"), "{" + TutorialDone + "," + sections + "}");
        return Start(dir);
    }

    public static string StartPastTheTutorial(string money = "\"gold\":\"0\",\"diamond\":\"10\",\"kakera\":\"0\"")
    {
        return StartWith("\"money_inventory\":{" + money + "}");
    }

    // What the screen shows under the object of that name (the whole scene when null).
    public static string Show(string name = null) { return Run("show" + (name == null ? "" : " " + name)); }

    public static string Run(string command)
    {
        var output = new StringWriter();
        Commands.Run(command, output);
        return output.ToString();
    }

    public static string SaveText(string dataDirectory) { return File.ReadAllText(Path.Combine(dataDirectory, "data.json")); }
}
