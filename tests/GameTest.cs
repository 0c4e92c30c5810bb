using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the game as the start does, from empty PlayerPrefs in a file of its own, plays it
/// with the start's commands and reads what it prints. The engine is one world, so tests run one at a time.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Engine.prefsFile = Path.Combine(Path.GetTempPath(), "slings-test-prefs.txt");
        File.Delete(Engine.prefsFile);
        Console.SetOut(output);
        Launch();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(Engine.prefsFile);
    }

    /// <summary>Launches as the start does; platforms come in the same order each time.</summary>
    static void Launch()
    {
        Program.Start();
        UnityEngine.Random.numbers = new System.Random(7);
    }

    /// <summary>Quits, saving PlayerPrefs as the start does, and launches again.</summary>
    protected static void Relaunch()
    {
        PlayerPrefs.Save();
        Launch();
    }

    /// <summary>Runs the start's commands and returns what they printed.</summary>
    protected string Do(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (var command in commands) Program.Run(command);
        return output.ToString();
    }

    protected string[] Show() => Do("show").Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>Shoots weakly up and to the left, into the wall, and waits for the round to end.</summary>
    protected string Miss() => Do("touch 240 400", "drag 340 400", "release", "wait 3");

    /// <summary>Plays a round that ends at once, on the first platform.</summary>
    protected string PlayAndMiss()
    {
        Do("tap playButton", "wait 1");
        return Miss();
    }

    /// <summary>
    /// Lobs the ball onto the newest platform as a player aims it: drags away from the target, long enough for
    /// a rise 3 units above the pad's catching zone, and holds until the pad has stretched.
    /// </summary>
    protected void ShootAtNext()
    {
        var newest = GameHandler._instance.plats.Last().transform;
        Vector3 pad = (newest.FindChild("pad") ?? newest.GetChild(0).FindChild("pad")).position;
        Vector3 ball = GameObject.Find("kulka").transform.position, camera = Camera.main.transform.position;
        float g = 9.81f * 2.5f, vy = MathF.Sqrt(2 * g * (pad.y + 1.12f + 3 - ball.y));
        float vx = (pad.x - ball.x) / (vy / g + MathF.Sqrt(2 * 3 / g)), v = MathF.Sqrt(vx * vx + vy * vy);
        // The pad stretches to half the drag and shoots at 17 units a second per unit of stretch; 50 pixels a unit.
        float x = 240 + (ball.x - camera.x) * 50, y = 400 + (ball.y - camera.y) * 50, length = v / 8.5f * 50;
        string end = FormattableString.Invariant($"drag {x - vx / v * length} {y + 50 - vy / v * length}");
        Do(FormattableString.Invariant($"touch {x} {y}"), end, end, end, "release", "wait 3");
    }
}
