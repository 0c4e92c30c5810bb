// The start: does the engine host's part. It builds the scenes (Scenes.cs), loads scene 0, then reads one
// command a line from standard input until its end, and saves PlayerPrefs as quitting does.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    static Vector2 finger;
    static bool down;

    public static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
        PlayerPrefs.Save();
    }

    public static void Start()
    {
        Engine.build = Scenes.Build;
        Engine.Launch();
    }

    /// <summary>tap NAME, touch X Y, drag X Y, release, wait S or show; X and Y are screen pixels.</summary>
    public static void Run(string command)
    {
        var word = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
        switch (word.Length == 0 ? "" : word[0])
        {
            case "tap":
                Engine.Tap(word[1]);
                break;
            case "touch":
                (finger, down) = (new Vector2(Number(1), Number(2)), true);
                Engine.Frame(new Touch { phase = TouchPhase.Began, position = finger });
                break;
            case "drag":
                var from = finger;
                for (int i = 1; i <= 50; i++)
                {
                    finger = Vector2.Lerp(from, new Vector2(Number(1), Number(2)), i / 50f);
                    Engine.Frame(new Touch { phase = TouchPhase.Moved, position = finger });
                }
                break;
            case "release":
                down = false;
                Engine.Frame(new Touch { phase = TouchPhase.Ended, position = finger });
                break;
            case "wait":
                for (int i = 0; i < Math.Round(Number(1) / Time.deltaTime); i++)
                    Engine.Frame(down ? new Touch { phase = TouchPhase.Stationary, position = finger } : null);
                break;
            case "show":
                Engine.Show().ForEach(Console.WriteLine);
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }
}
