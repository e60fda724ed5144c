using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
        Relaunch();
        Log.Clear();
        EngineHost.Log = (type, message) => Log.Add(type + ": " + message);
        return folder;
    }

    // Starts the game as the start command does: the host's scene table, the server stand-in and
    // the scene named.
    public static GameServer Start(string pScene)
    {
        SceneTable.Register();
        GameServer server = SceneTable.StartServer();
        EngineHost.LoadFirstScene(pScene);
        return server;
    }

    // A first launch to the main menu, with the in-game message's gift taken and its result closed.
    public static GameServer BootToMainMenu()
    {
        Fresh();
        GameServer server = Start(SceneTable.FIRST_SCENE);
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(MainMenuArcade)).Length > 0, 60f));
        Assert.True(RunUntil(() => GUI.Drawn.Count > 0, 10f));
        EngineHost.Tap(640, 360);
        EngineHost.Run(0.5f);
        Tap("closeButton", 0.5f);
        return server;
    }

    // A tap on the centre of a named object, then the seconds of frames that follow it.
    public static void Tap(string pName, float pSeconds)
    {
        Vector2 point = ScreenView.CenterOf(pName);
        EngineHost.Tap(point.x, point.y);
        EngineHost.Run(pSeconds);
    }

    // Runs frames until the condition holds, giving downloads a little real time each frame.
    public static bool RunUntil(Func<bool> pCondition, float pSeconds)
    {
        return EngineHost.RunUntil(() => { System.Threading.Thread.Sleep(1); return pCondition(); }, pSeconds);
    }

    private static readonly object EmptyCollection = new object();
    private static List<KeyValuePair<FieldInfo, object>> _firstStatics;

    // The engine started again on the same data, as a second launch of the game: the game's and the
    // plug-ins' static fields go back to the values they had before the first test ran (collections
    // that started empty are emptied), as in a new process.
    public static void Relaunch()
    {
        EngineHost.Reset();
        if (_firstStatics == null)
        {
            _firstStatics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Assembly assembly in new Assembly[] { typeof(GameController).Assembly, typeof(iTween).Assembly })
            {
                foreach (Type type in assembly.GetTypes())
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsLiteral && !type.IsGenericTypeDefinition)
                        {
                            object value = field.GetValue(null);
                            bool emptyCollection = value is System.Collections.ICollection && ((System.Collections.ICollection)value).Count == 0;
                            _firstStatics.Add(new KeyValuePair<FieldInfo, object>(field, emptyCollection ? EmptyCollection : value));
                        }
                    }
                }
            }
            return;
        }
        foreach (KeyValuePair<FieldInfo, object> first in _firstStatics)
        {
            if (first.Value == EmptyCollection)
            {
                object collection = first.Key.GetValue(null);
                MethodInfo clear = collection == null ? null : collection.GetType().GetMethod("Clear", Type.EmptyTypes);
                if (clear != null)
                {
                    clear.Invoke(collection, null);
                }
            }
            else if (!first.Key.IsInitOnly)
            {
                first.Key.SetValue(null, first.Value);
            }
        }
    }
}
