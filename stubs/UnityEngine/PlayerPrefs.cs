// Stand-in for the Unity engine: PlayerPrefs, kept in a file in Application.persistentDataPath,
// read when a run starts and written when it quits.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public class Store
        {
            public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store = new Store();

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        /// <summary>
        /// In this stub, prefs live in a JSON file under Application.persistentDataPath, read only
        /// by Engine.Open and written by Engine.Quit. Unity keeps them in platform storage, such as
        /// the registry on Windows.
        /// </summary>
        internal static void Load()
        {
            s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        }

        internal static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Store));
        }

        public static int GetInt(string key)
        {
            return s_Store.Int.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            s_Store.Int[key] = value;
        }

        public static float GetFloat(string key)
        {
            return s_Store.Float.TryGetValue(key, out float value) ? value : 0f;
        }

        public static void SetFloat(string key, float value)
        {
            s_Store.Float[key] = value;
        }

        public static string GetString(string key)
        {
            return s_Store.String.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            s_Store.String[key] = value;
        }
    }
}
