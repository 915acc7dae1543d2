// Stand-in for UnityEngine.PlayerPrefs: kept in a JSON file (setting PLAYERPREFS_FILE, default PlayerPrefs.json
// in the working folder), written at every change as well as on Save, so that it survives a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        // The file, read again by Load at each engine start; the Facebook stand-in keeps its login beside it.
        internal static string path;

        internal static void Load()
        {
            path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            if (string.IsNullOrEmpty(path))
            {
                path = "PlayerPrefs.json";
            }
            store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
        }

        static Store Data
        {
            get
            {
                if (store == null)
                {
                    Load();
                }
                return store;
            }
        }

        public static void Save()
        {
            Store data = Data;
            File.WriteAllText(path, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }

        static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.strings[key] = value;
            Save();
        }

        public static int GetInt(string key)
        {
            int v;
            return Data.ints.TryGetValue(key, out v) ? v : 0;
        }

        public static string GetString(string key)
        {
            string v;
            return Data.strings.TryGetValue(key, out v) ? v : "";
        }
    }
}
