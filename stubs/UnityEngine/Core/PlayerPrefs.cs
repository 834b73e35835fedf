// Stand-in for UnityEngine.PlayerPrefs: typed key/value preferences kept in a JSON file under
// Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_Store;
        private static string s_Path;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Data
        {
            get
            {
                var path = FilePath;
                if (s_Store != null && s_Path == path) return s_Store;
                s_Path = path;
                s_Store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                return s_Store;
            }
        }

        /// <summary>
        /// Every Set and DeleteKey here writes the whole file at once through Save, while Unity
        /// keeps changes in memory and writes them on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.Ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Data.Floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.Strings[key] = value;
            Save();
        }

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) => Data.Ints.TryGetValue(key, out var v) ? v : defaultValue;

        public static float GetFloat(string key) => GetFloat(key, 0f);

        public static float GetFloat(string key, float defaultValue) => Data.Floats.TryGetValue(key, out var v) ? v : defaultValue;

        public static string GetString(string key) => GetString(key, string.Empty);

        /// <summary>The engine keeps no null strings: a null default reads back as an empty string.</summary>
        public static string GetString(string key, string defaultValue) => Data.Strings.TryGetValue(key, out var v) ? v : defaultValue ?? string.Empty;

        public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            s_Store = new Store();
            s_Path = FilePath;
            Save();
        }

        public static void Save()
        {
            var data = Data;
            File.WriteAllText(s_Path, JsonSerializer.Serialize(data));
        }

        private static void Remove(string key)
        {
            var data = Data;
            data.Ints.Remove(key);
            data.Floats.Remove(key);
            data.Strings.Remove(key);
        }
    }
}
