// Stand-in for the phone Unity runs on: Time, Screen, Application, Input (touches), Debug (printed),
// PlayerPrefs (kept in a file) and Resources (registered prefabs and the files under Assets/Resources).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_unscaledTime;
        internal static int s_frameCount;
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)s_time; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 here, whereas Unity reports the device's actual
        /// resolution.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, whereas Unity reports the platform the player actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// This prints the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[Application] open " + url); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        internal static Touch[] s_touches = new Touch[0];
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        // The phone simulates the mouse with the first finger, as Unity does by default.
        public static Vector3 mousePosition { get { return s_touches.Length > 0 ? s_touches[0].position : new Vector2(0, 0); } }
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_touches.Length > 0 && s_touches[0].phase == TouchPhase.Began;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
        static string s_path;

        public static int GetInt(string key) { return s_values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { s_values[key] = value; }
        public static string GetString(string key) { return s_values.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetString(string key, string value) { s_values[key] = value; }

        // One line a key: its kind (i or s), the key and the value, tab-separated.
        public static void Save()
        {
            if (s_path == null) return;
            var lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in s_values)
                lines.Add((kv.Value is int ? "i\t" : "s\t") + kv.Key + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
            File.WriteAllLines(s_path, lines);
        }

        internal static void Load(string path)
        {
            s_values.Clear();
            s_path = path;
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                if (parts[0] == "i") s_values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else s_values[parts[1]] = parts[2];
            }
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> s_loaded = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // A registered prefab; else the file at Assets/Resources/<path>.*: a TextAsset of its bytes,
        // or, for a placeholder, a blank object of the asked type; null when nothing is there.
        public static Object Load(string path, Type type)
        {
            if (s_prefabs.TryGetValue(path, out GameObject prefab) && type.IsAssignableFrom(typeof(GameObject))) return prefab;
            if (s_loaded.TryGetValue((path, type), out Object loaded)) return loaded;
            string dir = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", Path.GetDirectoryName(path) ?? "");
            string file = null;
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir))
                    if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) { file = f; break; }
            if (file == null) return null;
            Object asset;
            // A file loaded as Object comes back as a TextAsset of its raw bytes here, whereas
            // Unity returns the asset as its imported type.
            if (type == typeof(Object) || type == typeof(TextAsset)) asset = new TextAsset(File.ReadAllBytes(file));
            else if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
                asset = (Object)Activator.CreateInstance(type);
            else return null;
            asset.name = Path.GetFileName(path);
            s_loaded[(path, type)] = asset;
            return asset;
        }

        internal static void Clear() { s_prefabs.Clear(); s_loaded.Clear(); }
    }
}
