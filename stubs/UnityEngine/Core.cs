// Stand-in for Unity's static services (not Unity): time, keys, the application, the log, random
// numbers, maths, resources and the Inspector attributes, with the fields a host sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public enum SystemLanguage { Chinese, Danish, English, French, German, Hindi, Italian, Japanese, Korean, Polish, Portuguese, Russian, Spanish, Turkish, Unknown }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    /// <summary>
    /// Has no members here, unlike Unity's AsyncOperation, which reports progress and isDone. The
    /// level still loads at the end of the frame that asked for it.
    /// </summary>
    public class AsyncOperation { }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>Set by the host: the device's language.</summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-stand-in");

        /// <summary>Where saved data lives, made when first asked for; the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(dataPath).FullName; }
            set { dataPath = value; }
        }

        public static event LogCallback logMessageReceived;

        public static void LoadLevel(string name) { Engine.RequestLoad(name); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.RequestLoad(name);
            return new AsyncOperation();
        }

        /// <summary>There is no browser: the address is printed.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        internal static void Log(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            // The stack trace passed on is always empty, where Unity fills it in for errors and
            // exceptions.
            if (logMessageReceived != null) logMessageReceived(text, "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(LogType.Log, message); }
        public static void LogWarning(object message) { Application.Log(LogType.Warning, message); }
        public static void LogError(object message) { Application.Log(LogType.Error, message); }
        public static void LogException(Exception exception) { Application.Log(LogType.Exception, exception); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 until the host sets them, where Unity reports the size of the real
        /// screen or window.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        static int lastSeed;

        public static int seed
        {
            get { return lastSeed; }
            set { lastSeed = value; generator = new System.Random(value); }
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * (float)generator.NextDouble(); }

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Exp(float power) { return (float)Math.Exp(power); }
        public static float Log(float f, float p) { return (float)Math.Log(f, p); }
        public static float Log10(float f) { return (float)Math.Log10(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>The Resources folder beside the program; the host may point it elsewhere.</summary>
        public static string path = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Text files load as TextAsset; there is no art, so anything else is missing (null).</summary>
        public static Object Load(string name, Type systemTypeInstance)
        {
            string folder = Path.Combine(path, Path.GetDirectoryName(name) ?? "");
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(folder)) return null;
            foreach (string file in Directory.GetFiles(folder))
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(name))
                    return new TextAsset { name = Path.GetFileName(name), text = File.ReadAllText(file) };
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped, unlike Unity's RangeAttribute, which keeps them in its min and
        /// max fields for the Inspector slider.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
