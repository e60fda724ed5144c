using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts each test on a fresh engine stand-in, with its PlayerPrefs and data in its own temporary
// folder, and keeps what the game logs.
public static class GameRun
{
    public static readonly List<string> Log = new List<string>();

    public static string Fresh()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        EngineHost.PersistentDataPath = folder;
        EngineHost.DataPath = folder;
        EngineHost.Reset();
        Log.Clear();
        EngineHost.Log = (type, message) => Log.Add(type + ": " + message);
        return folder;
    }

    // Runs frames until the condition holds, giving downloads a little real time each frame.
    public static bool RunUntil(Func<bool> pCondition, float pSeconds)
    {
        return EngineHost.RunUntil(() => { System.Threading.Thread.Sleep(1); return pCondition(); }, pSeconds);
    }

    // The engine started again on the same data, as a second launch of the game.
    public static void Relaunch()
    {
        EngineHost.Reset();
    }
}
