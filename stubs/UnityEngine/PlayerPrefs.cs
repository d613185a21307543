// Stand-in for Unity's PlayerPrefs (not the real engine): key/value store kept as a JSON file (env PLAYERPREFS_PATH).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static Dictionary<string, object> values;
        static string path;
        static bool dirty;

        internal static string FilePath => path ??= Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string p && p != ""
            ? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "sword-standin", "playerprefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    var s = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) ?? new Store();
                    foreach (var kv in s.ints) values[kv.Key] = kv.Value;
                    foreach (var kv in s.floats) values[kv.Key] = kv.Value;
                    foreach (var kv in s.strings) values[kv.Key] = kv.Value;
                }
                return values;
            }
        }

        static void Set(string key, object value) { Values[key] = value; dirty = true; }
        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static int GetInt(string key) => Get(key, 0);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key) => Get(key, 0f);
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() { Values.Clear(); dirty = true; }

        public static void Save()
        {
            var s = new Store();
            foreach (var kv in Values)
            {
                if (kv.Value is int i) s.ints[kv.Key] = i;
                else if (kv.Value is float f) s.floats[kv.Key] = f;
                else s.strings[kv.Key] = (string)kv.Value;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            var tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(s, options));
            File.Move(tmp, FilePath, true);
            dirty = false;
        }

        /// <summary>
        /// Engine.Step calls this at the end of every frame, so changes reach disk without an
        /// explicit Save, whereas Unity writes them only on PlayerPrefs.Save or when the
        /// application quits.
        /// </summary>
        internal static void FlushIfDirty() { if (dirty) Save(); }
    }
}
