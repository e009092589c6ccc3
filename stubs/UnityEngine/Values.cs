// Stand-in for the Unity engine's values and services: vectors, maths, time, screen, device,
// application, input, logging and PlayerPrefs. The host sets what a device would report.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3();

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    /// <summary>
    /// Kept as Euler angles: the 2D game turns about z only.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static readonly Quaternion identity = new Quaternion();

        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
        public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static readonly Color white = new Color(1, 1, 1, 1);

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }
    }

    public static class Random
    {
        static System.Random source = new System.Random();

        /// <summary>
        /// 0 to 1, both included.
        /// </summary>
        public static float value
        {
            get { return source.Next(0, 1000001) / 1000000f; }
        }

        public static int Range(int min, int max) { return source.Next(min, max); }
        public static float Range(float min, float max) { return min + value * (max - min); }
    }

    /// <summary>
    /// Game time, advanced by Engine.Frame; real time follows it, as nothing here slows the game.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get { return time; } }
    }

    public static class Screen
    {
        public static Resolution currentResolution = new Resolution { width = 1920, height = 1080 };
        public static int width = 1920, height = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The size changes at once and fullscreen is ignored; Unity applies the change at the
            // end of the frame.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        public static int processorCount = Environment.ProcessorCount;
        public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool quitRequested;

        /// <summary>
        /// Only sets a flag for the host to read; Unity closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }

        /// <summary>
        /// Clears the scene at the end of the frame and builds the named one.
        /// </summary>
        public static void LoadLevel(string name) { Engine.levelToLoad = name; }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public static class Shader
    {
        static Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
                ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Kept in a file and read back on the next run; written by Save and, as Unity does on quit,
    /// when the process ends.
    /// </summary>
    public static class PlayerPrefs
    {
        public class Store
        {
            /// <summary>
            /// Ints and strings live in separate maps, so one key can hold both; in Unity a key
            /// holds one value, and a later Set of another type replaces it.
            /// </summary>
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static string file;
        static Store store;

        static PlayerPrefs()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Save();
        }

        /// <summary>
        /// The host's part: points PlayerPrefs at a file, read if it exists.
        /// </summary>
        public static void Load(string path)
        {
            file = path;
            store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
        }

        static Store Data
        {
            get
            {
                if (store == null)
                    Load(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "kitchen-playerprefs.json"));
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Data.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static string GetString(string key) { return Data.Strings.TryGetValue(key, out string v) ? v : string.Empty; }
        public static void SetInt(string key, int value) { Data.Ints[key] = value; }
        public static void SetString(string key, string value) { Data.Strings[key] = value; }
        public static void Save()
        {
            string json = JsonSerializer.Serialize(Data);
            File.WriteAllText(file, json);
        }
    }
}
