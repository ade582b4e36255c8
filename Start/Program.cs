// The host's part: what the engine does at launch. It builds the first scene's root object with
// the game's start class (by its name, as the scene names it) and steps the engine stand-in's
// frames in real time; the UI manager's log shows each screen, modal and overlay as it opens. The
// player's touches are given as the handlers of the buttons tapped (--tap), as the scenes' buttons
// are not written.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Launcher
{
    public const string StartClass = "GameStart";
    public const float FrameTime = 1.0f / 30.0f;

    public static int Main(string[] args)
    {
        string data = "gamedata";
        float seconds = 10.0f;
        List<string> taps = new List<string>();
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
            else if (args[i] == "--tap" && i + 1 < args.Length)
            {
                taps.Add(args[i + 1]);
            }
            else
            {
                Console.Error.WriteLine("usage: Start [--data FOLDER] [--seconds N] [--tap HANDLER]...");
                return 1;
            }
        }
        return Run(data, seconds, taps.ToArray()) ? 0 : 1;
    }

    /// <summary>
    /// Launches the game on the data folder and runs its frames for the given seconds; false when
    /// the start class is not in the build. Once a second the player taps each of the taps, a
    /// button handler, on the window on top (the top modal, else the screen).
    /// </summary>
    public static bool Run(string data, float seconds, params string[] taps)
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
        // The engine runs its frames in real time, as the network answers in real time: each frame
        // waits for its moment on the clock.
        Stopwatch clock = Stopwatch.StartNew();
        for (float t = 0.0f; t < seconds; t += FrameTime)
        {
            EngineHost.Step(FrameTime);
            if ((int)(t + FrameTime) > (int)t)
            {
                Tap(taps);
            }
            int wait = (int)((t + FrameTime) * 1000.0f - clock.ElapsedMilliseconds);
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
        }
        return true;
    }

    static void Tap(string[] taps)
    {
        UIBase top = UIManager.GetTopModal() ?? UIManager.CurrentScreen();
        if (top == null)
        {
            return;
        }
        foreach (string handler in taps)
        {
            top.SendMessage(handler, SendMessageOptions.DontRequireReceiver);
        }
    }
}
