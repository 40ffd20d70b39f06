// Stand-in for the Unity engine's platform services: Time, Input (one finger), Application,
// SystemInfo, PlayerPrefs (a file in the data folder), Debug (the console) and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double _time, _unscaled;
        internal static int _frame;
        private static float _delta = 1 / 30f;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get { return _delta; } }
        public static float unscaledDeltaTime { get { return 1 / 30f; } }

        /// <summary>
        /// Each frame moves time a fixed 1/30 second, times timeScale for game time, unlike Unity,
        /// which measures real frame time; deltaTime is 1/30 at scale 1 and 0 when timeScale is 0.
        /// </summary>
        internal static void Advance()
        {
            _frame++;
            _delta = timeScale / 30f;
            _time += timeScale / 30.0;
            _unscaled += 1 / 30.0;
        }

        internal static void Reset()
        {
            _time = _unscaled = 0;
            _frame = 0;
            _delta = 1 / 30f;
            timeScale = 1;
        }
    }

    public static class Input
    {
        private static bool _finger, _down;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) { return button == 0 && _down; }

        internal static void Set(bool down, Vector3 position)
        {
            _finger = down;
            mousePosition = position;
        }

        internal static void Advance()
        {
            _down = _finger;
        }

        internal static void Reset()
        {
            _finger = _down = false;
            mousePosition = Vector3.zero;
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string persistentDataPath { get { return dataPath; } }

        public static string dataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.DataPath);
                return EngineHost.DataPath;
            }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, int> _values;

        private static string FilePath { get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, int> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, int>();
                if (!File.Exists(FilePath)) return _values;
                foreach (var p in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 2))
                {
                    _values[Uri.UnescapeDataString(p[0])] = int.Parse(p[1], CultureInfo.InvariantCulture);
                }
                return _values;
            }
        }

        internal static void Unload() { _values = null; }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Every SetInt rewrites the whole file at once, whereas Unity writes preferences on
            // Save or on quit.
            Save();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        private static void Save()
        {
            Directory.CreateDirectory(EngineHost.DataPath);
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + kv.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        private static readonly string[] _extensions = { ".xml", ".txt", ".json" };

        internal static void Reset() { _cache.Clear(); }

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (EngineHost.Prefabs.TryGetValue(path, out var prefab))
            {
                return type == null || type.IsAssignableFrom(typeof(GameObject)) ? prefab : prefab.GetComponent(type);
            }
            string key = path + "|" + type;
            if (_cache.TryGetValue(key, out var asset)) return asset;
            string file = type == null || type == typeof(TextAsset)
                ? _extensions.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists)
                : null;
            // A path that matches no prefab or file gives a new empty asset, a GameObject or an
            // instance of the asked type, instead of null as in Unity; it is cached, so later
            // loads return the same one.
            if (file != null) asset = new TextAsset(File.ReadAllText(file));
            else if (type == null || type == typeof(GameObject)) asset = new GameObject(null, true);
            else asset = (Object)Activator.CreateInstance(type, true);
            asset.name = path;
            return _cache[key] = asset;
        }
    }
}
