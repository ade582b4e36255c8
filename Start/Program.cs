// The host's part: what the engine does at launch. It builds the first scene's root object with
// the game's start class (by its name, as the scene names it) and steps the engine stand-in's
// frames; the UI manager's log shows each screen, modal and overlay as it opens.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Launcher
{
    public const string StartClass = "GameStart";
    public const float FrameTime = 1.0f / 30.0f;

    public static int Main(string[] args)
    {
        string data = "gamedata";
        float seconds = 10.0f;
        for (int i = 0; i < args.Length; i += 2)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                data = args[i + 1];
            }
            else if (args[i] == "--seconds" && i + 1 < args.Length)
            {
                seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
            }
            else
            {
                Console.Error.WriteLine("usage: Start [--data FOLDER] [--seconds N]");
                return 1;
            }
        }
        return Run(data, seconds) ? 0 : 1;
    }

    /// <summary>
    /// Launches the game on the data folder and runs its frames for the given seconds; false when
    /// the start class is not in the build.
    /// </summary>
    public static bool Run(string data, float seconds)
    {
        EngineHost.Reset();
        EngineHost.DataPath = data;
        // The engine loads the game's scripts before the first scene.
        Assembly.Load("Game");
        GameObject root = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>(StartClass));
        root.name = StartClass;
        if (root.GetComponent(StartClass) == null)
        {
            Console.Error.WriteLine("Start: the start class " + StartClass + " is not in the build yet");
            return false;
        }
        for (float t = 0.0f; t < seconds; t += FrameTime)
        {
            EngineHost.Step(FrameTime);
        }
        return true;
    }
}
