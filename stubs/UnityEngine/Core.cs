// Stand-in for Unity's static services: UnityEngine.Application, PlayerPrefs, Resources (+ TextAsset), JsonUtility,
// Debug, Time, Screen and Input. State is reset by each new ConsolePlayer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Application
    {
        static string _path;

        internal static void Reset()
        {
            string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
            // Unity picks a per-platform folder; here it is UNITY_PERSISTENT_DATA_PATH or a
            // persistent folder under the working directory.
            if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
            _path = Path.GetFullPath(p);
            Directory.CreateDirectory(_path);
        }

        public static string persistentDataPath
        {
            get { if (_path == null) Reset(); return _path; }
        }

        /// <summary>
        /// Only prints the URL; Unity opens it in a browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("url: " + url); }

        public static void Quit() { if (ConsolePlayer.Current != null) ConsolePlayer.Current.Quitted = true; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        internal static void Reload()
        {
            ints.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                int eq = line.LastIndexOf('=');
                if (eq <= 0) continue;
                if (int.TryParse(line.Substring(eq + 1).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v))
                    ints[line.Substring(0, eq)] = v;
            }
        }

        public static int GetInt(string key)
        {
            return ints.TryGetValue(key, out int v) ? v : 0;
        }
        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        /// <summary>
        /// Saves to disk at once, unlike Unity, which writes on Save or at quit.
        /// </summary>
        public static void SetInt(string key, int value) { ints[key] = value; Save(); }
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, int> kv in ints)
                sb.Append(kv.Key).Append('=').Append(kv.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }
    }

    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string ext in new[] { ".xml", ".txt", ".json" })
            {
                if (File.Exists(basePath + ext))
                    return new TextAsset(File.ReadAllText(basePath + ext, Encoding.UTF8)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions Make(bool pretty)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(OnlyFields);
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = pretty,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                TypeInfoResolver = resolver,
            };
        }
        static readonly JsonSerializerOptions compact = Make(false);

        // Unity serializes public fields, not properties.
        static void OnlyFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
                if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i);
        }

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), compact);
        }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, compact); }
    }

    public static class Debug
    {
        static string Str(object message) { return message == null ? "Null" : message.ToString(); }
        public static void Log(object message) { Engine.Print("log: " + Str(message)); }
        public static void LogError(object message) { Engine.Print("error: " + Str(message)); }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed, unlike Unity, where it is the last frame's measured length.
        /// </summary>
        public static float deltaTime { get { return Engine.DeltaTime; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, unlike Unity, which reports the real window width.
        /// </summary>
        public static int width { get { return 1920; } }
    }

    public static class Input
    {
        internal static int downFrame = -10;
        internal static Vector3 _mousePosition;
        internal static void Reset() { downFrame = -10; _mousePosition = Vector3.zero; }

        public static Vector3 mousePosition { get { return _mousePosition; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.frame == downFrame; }
        /// <summary>
        /// True only on the press frame, unlike Unity, where it stays true while held.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && Engine.frame == downFrame; }
    }
}
