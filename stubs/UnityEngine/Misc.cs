// Stand-in for the Unity engine (not Unity): clock, input, random numbers, logging, screen, and the
// animator, audio and sprite components. No sound device: a sound played is a line in the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { Alpha1 = 49, Alpha2 = 50, Alpha3 = 51 }

    /// <summary>Answers what the host set for the frame; a press counts as down only in its first frame.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static HashSet<int> buttons = new HashSet<int>(), lastButtons = new HashSet<int>();
        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// An axis never set reads 0 here, whereas Unity throws an ArgumentException for an axis
        /// that is not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button) && !lastButtons.Contains(button);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }
        public static void SetMouseButton(int button, bool held) { if (held) buttons.Add(button); else buttons.Remove(button); }

        internal static void EndFrame()
        {
            lastKeys = new HashSet<KeyCode>(keys);
            lastButtons = new HashSet<int>(buttons);
        }

        internal static void Clear()
        {
            axes.Clear();
            keys.Clear();
            buttons.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
        /// <summary>
        /// NextDouble stays below 1, so the maximum never comes back here, though Unity's float
        /// Range can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        public static float value => Range(0f, 1f);
        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.magnitude > 1 || v.magnitude < 1e-3f);
                return v.normalized;
            }
        }
    }

    /// <summary>
    /// As numbers these values differ from Unity's, where Log is 3 and Exception is 4.
    /// </summary>
    public enum LogType { Error, Log, Exception }

    public static class Application
    {
        /// <summary>Raised for every line logged, so that the host can read the game's log.</summary>
        public static event Action<string, LogType> logMessageReceived;
        /// <summary>
        /// Handlers get the message and the type only, whereas Unity's logMessageReceived handlers
        /// also get the stack trace between them.
        /// </summary>
        internal static void Write(string message, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            logMessageReceived?.Invoke(message, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Write(message?.ToString(), LogType.Log);
        public static void LogError(object message) => Application.Write(message?.ToString(), LogType.Error);
        public static void LogException(Exception exception) => Application.Write(exception.ToString(), LogType.Exception);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "Desktop";
    }

    public class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// A trigger stays true until it is set again, whereas in Unity a trigger is reset when a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => bools[name] = true;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("[sound] " + gameObject.name + " plays " + (clip ? clip.name : "null"));
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }
}
