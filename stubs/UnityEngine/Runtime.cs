// Stand-in for the Unity engine's run-time services (UnityEngine): time, screen, the finger, the camera,
// levels, logging, PlayerPrefs, GUI labels, coroutine waits and the signed-in user. Device output (log
// messages, one-shot sounds, opened URLs) is printed on standard output, a line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public static class Screen
    {
        public static int width = 480, height = 800;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>The host's one finger; a touch that begins is also the Fire1 press.</summary>
    public static class Input
    {
        internal static Touch? finger;
        public static Vector3 mousePosition => finger?.position ?? Vector2.zero;
        public static int touchCount => finger.HasValue ? 1 : 0;
        public static Touch GetTouch(int index) => finger.Value;
        public static bool GetButtonDown(string buttonName) => finger?.phase == TouchPhase.Began;
    }

    /// <summary>An orthographic camera over the portrait Screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 8;
        public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
        }
    }

    public enum LogType { Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static int loadedLevel, targetFrameRate;

        /// <summary>The level loads at the end of this frame.</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;

        public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);

        internal static void Log(string message, LogType type)
        {
            Console.WriteLine((type == LogType.Exception ? "exception: " : "log: ") + message);
            logMessageReceived?.Invoke(message, "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message + "", LogType.Log);
    }

    /// <summary>Ints and strings, kept in Engine.prefsFile by Save and read back at launch.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);

        public static void Save() =>
            File.WriteAllLines(Engine.prefsFile, prefs.Select(p => $"{(p.Value is int ? "i" : "s")}\t{p.Key}\t{p.Value}"));

        internal static void Load()
        {
            if (!File.Exists(Engine.prefsFile)) return;
            foreach (var f in File.ReadAllLines(Engine.prefsFile).Select(l => l.Split('\t', 3)))
                prefs[f[1]] = f[0] == "i" ? int.Parse(f[2]) : f[2];
        }
    }

    public static class GUI
    {
        internal static List<string> labels = new List<string>();
        public static void Label(Rect position, string text) => labels.Add(text);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public static class Social
    {
        public static SocialPlatforms.LocalUser localUser = new SocialPlatforms.LocalUser();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public struct LocalUser
    {
        public bool authenticated;
    }
}
