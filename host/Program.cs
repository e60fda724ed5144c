using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

// The start of the game: does the engine's part. Loads the first scene (or the one named as the
// first argument), runs frames in real time and reads input lines from standard input:
//   tap X Y | tap NAME        a tap at a screen point, or on the centre of an object's sprite
//   drag X1 Y1 X2 Y2          a finger drawn from one point to another
//   key NAME                  a key pressed and released (Unity's key names: space, escape, a …)
//   hold NAME | release NAME  a key pressed and held down, or let go (left ctrl, left shift …)
//   press X Y | press NAME    a finger put down and held until the line lift
//   type TEXT                 text typed into the text field last tapped (it replaces its text)
//   wait N                    N seconds of frames
//   send OBJECT METHOD [TEXT] what the phone's platform sends the game (UnitySendMessage)
//   screen                    prints the screen shown and the visible objects
//   quit                      (or the end of the input) ends the game
public static class Program
{
    private static readonly Stopwatch _clock = Stopwatch.StartNew();
    private static double _nextFrame;

    public static int Main(string[] pArguments)
    {
        SceneTable.Register();
        GameServer server = SceneTable.StartServer();
        EngineHost.LoadFirstScene(pArguments.Length > 0 ? pArguments[0] : SceneTable.FIRST_SCENE);
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() => {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();
        while (!EngineHost.QuitRequested)
        {
            string command;
            if (lines.TryTake(out command))
            {
                if (!Execute(command.Trim()))
                {
                    break;
                }
            }
            else if (lines.IsCompleted)
            {
                break;
            }
            else
            {
                Frame();
            }
        }
        EngineHost.SendApplicationQuit();
        server.Stop();
        return 0;
    }

    // One frame, no sooner than real time allows, so that downloads and timers keep their pace.
    private static void Frame()
    {
        double wait = _nextFrame - _clock.Elapsed.TotalSeconds;
        if (wait > 0)
        {
            Thread.Sleep(TimeSpan.FromSeconds(wait));
        }
        _nextFrame = Math.Max(_nextFrame, _clock.Elapsed.TotalSeconds - EngineHost.FrameTime) + EngineHost.FrameTime;
        EngineHost.Step();
    }

    private static void Frames(float pSeconds)
    {
        for (float passed = 0f; passed < pSeconds && !EngineHost.QuitRequested; passed += EngineHost.FrameTime)
        {
            Frame();
        }
    }

    private static Vector2 _pressed;

    private static float Number(string pText)
    {
        return float.Parse(pText, CultureInfo.InvariantCulture);
    }

    // The point a line names after its command: X Y, or the centre of the named object's sprite.
    private static Vector2 Point(string[] pWords, string pCommand)
    {
        return pWords.Length == 3 ? new Vector2(Number(pWords[1]), Number(pWords[2])) : ScreenView.CenterOf(pCommand.Substring(pWords[0].Length).Trim());
    }

    private static bool Execute(string pCommand)
    {
        string[] words = pCommand.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        try
        {
            switch (words[0])
            {
                case "tap":
                    Vector2 point = Point(words, pCommand);
                    Console.WriteLine("> tap " + point.x + " " + point.y);
                    EngineHost.Tap(point.x, point.y);
                    Frames(0.2f);
                    break;
                case "press":
                    _pressed = Point(words, pCommand);
                    EngineHost.BeginTouch(0, _pressed.x, _pressed.y);
                    Frames(0.1f);
                    break;
                case "lift":
                    EngineHost.EndTouch(0, _pressed.x, _pressed.y);
                    Frames(0.1f);
                    break;
                case "drag":
                    Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
                    break;
                case "key":
                    EngineHost.PressKey(words[1]);
                    EngineHost.ReleaseKey(words[1]);
                    Frames(0.1f);
                    break;
                case "hold":
                    EngineHost.PressKey(pCommand.Substring(4).Trim());
                    Frames(0.1f);
                    break;
                case "release":
                    EngineHost.ReleaseKey(pCommand.Substring(7).Trim());
                    Frames(0.1f);
                    break;
                case "type":
                    EngineHost.Type(pCommand.Substring(4).Trim());
                    Frames(0.1f);
                    break;
                case "wait":
                    Frames(Number(words[1]));
                    break;
                case "send":
                    EngineHost.SendNativeMessage(words[1], words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : "");
                    Frames(0.1f);
                    break;
                case "screen":
                    ScreenView.Print();
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("? unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception exception)
        {
            Console.WriteLine("? " + exception.Message);
        }
        return true;
    }

    private static void Drag(float pFromX, float pFromY, float pToX, float pToY)
    {
        const int STEPS = 8;
        EngineHost.BeginTouch(0, pFromX, pFromY);
        Frame();
        for (int i = 1; i <= STEPS; i++)
        {
            EngineHost.MoveTouch(0, pFromX + (pToX - pFromX) * i / STEPS, pFromY + (pToY - pFromY) * i / STEPS);
            Frame();
        }
        EngineHost.EndTouch(0, pToX, pToY);
        Frames(0.2f);
    }
}
