// Stand-in for the Reporter log viewer: it keeps the latest log messages and draws them, one GUI label a
// line, when ReporterGUI forwards its OnGUI pass.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    static List<string> latest = new List<string>();

    static Reporter()
    {
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            latest.Add(condition);
            if (latest.Count > 5) latest.RemoveAt(0);
        };
    }

    public void OnGUIDraw()
    {
        for (int i = 0; i < latest.Count; i++) GUI.Label(new Rect(10, 10 + 20 * i, 460, 20), latest[i]);
    }
}
