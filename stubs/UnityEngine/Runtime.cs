// Stand-in for the Unity engine (not Unity's code): time, input, logging, the application and its
// player settings, the screen, PlayerPrefs in memory, resources and WWW for local files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => World.FrameTime;
        public static float time => (float)World.time;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => World.keysDown.Contains(key);
        public static Vector3 mousePosition => World.mousePosition;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public enum RuntimePlatform { Android = 11 }

    public static class Application
    {
        public static string productName => Settings.Value("productName");
        public static string companyName => Settings.Value("companyName");
        public static string identifier => Settings.Value("Android");
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static void OpenURL(string url) => Console.WriteLine("device: open " + url);
        public static void Quit() => Console.WriteLine("device: quit");
    }

    /// <summary>Reads ProjectSettings/*.asset, looking upward from the running program's folder.</summary>
    internal static class Settings
    {
        static Dictionary<string, string> values;
        internal static List<string> scenes;

        static string Read(string file)
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "ProjectSettings", file);
                if (File.Exists(path)) return File.ReadAllText(path);
            }
            return "";
        }

        internal static string Value(string key)
        {
            if (values == null)
            {
                values = new Dictionary<string, string>();
                foreach (string line in Read("ProjectSettings.asset").Split('\n'))
                {
                    string[] kv = line.Trim().Split(':', 2);
                    if (kv.Length == 2 && kv[1].Trim() != "" && !values.ContainsKey(kv[0])) values[kv[0]] = kv[1].Trim();
                }
            }
            return values.TryGetValue(key, out string v) ? v : "";
        }

        internal static List<string> Scenes => scenes ??= Read("EditorBuildSettings.asset").Split('\n')
            .Select(l => l.Trim()).Where(l => l.StartsWith("path:"))
            .Select(l => Path.GetFileNameWithoutExtension(l.Substring(5).Trim())).ToList();
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteKey(string key) => ints.Remove(key);
        public static void DeleteAll() => ints.Clear();
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    /// <summary>Reads file:// URLs at once.</summary>
    public class WWW : YieldInstruction
    {
        readonly byte[] bytes;

        public WWW(string url) { bytes = File.ReadAllBytes(new Uri(url).LocalPath); }

        public void LoadImageIntoTexture(Texture2D texture) => texture.LoadImage(bytes);
    }
}
