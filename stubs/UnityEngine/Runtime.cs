// Stand-in for Unity's runtime services: Time, Input (fed by the host), Debug (a log the host
// reads), PlayerPrefs (one file, named by PLAYERPREFS_FILE), Application, QualitySettings,
// WaitForSeconds and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time, unscaledDeltaTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position, rawPosition, deltaPosition;
        public float radius, deltaTime;
    }

    public static class Input
    {
        internal static readonly List<string> nextKeys = new List<string>();
        internal static readonly List<Touch> nextTouches = new List<Touch>();
        private static string[] keys = new string[0];
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static Vector3 acceleration;
        public static bool multiTouchEnabled = true;
        public static bool stylusTouchSupported => false;
        public static bool touchPressureSupported => false;
        public static int touchCount => touches.Length;

        public static bool GetKeyDown(string name) => keys.Contains(name);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key.ToString().ToLowerInvariant());

        internal static void NextFrame()
        {
            keys = nextKeys.ToArray();
            touches = nextTouches.ToArray();
            nextKeys.Clear();
            nextTouches.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.log.Add(message?.ToString());
        public static void LogError(object message) => Engine.log.Add("Error: " + message);
        /// <summary>
        /// Draws nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        private static string loadedPath;
        private static Dictionary<string, string> values;

        private static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner", "playerprefs.txt");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (loadedPath != FilePath)
                {
                    loadedPath = FilePath;
                    values = File.Exists(loadedPath)
                        ? File.ReadAllLines(loadedPath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out string v) ? int.Parse(v) : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        /// <summary>
        /// Each set rewrites the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedPath)));
            File.WriteAllLines(loadedPath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, whatever machine runs it; Unity reports the platform it runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    public static class QualitySettings
    {
        public static int qualityLevel { get; private set; }
        public static void SetQualityLevel(int index) => qualityLevel = index;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
}
