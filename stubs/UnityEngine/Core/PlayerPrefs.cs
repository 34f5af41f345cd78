// Stand-in for UnityEngine.PlayerPrefs: kept in <EngineLoop.DataFolder>/playerprefs.json, written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // file: { "ints": {k: n}, "floats": {k: x}, "strings": {k: s} }; a key lives in one of them
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static readonly object gate = new object();
        static Store store;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(EngineLoop.DataFolder, "playerprefs.json"); } }
        internal static void Unload() { lock (gate) { store = null; loadedFrom = null; } }

        static Store S()
        {
            string file = FilePath;
            if (store != null && loadedFrom == file) return store;
            loadedFrom = file;
            store = null;
            try { if (File.Exists(file)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file)); }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + file + ": " + e.Message); }
            return store = store ?? new Store();
        }
        static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
        }
        static void Remove(Store s, string key) { s.ints.Remove(key); s.floats.Remove(key); s.strings.Remove(key); }

        /// <summary>
        /// Each SetInt, SetFloat, SetString, DeleteKey and DeleteAll call rewrites the JSON file at
        /// once. Unity keeps changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { lock (gate) { Store s = S(); Remove(s, key); s.ints[key] = value; Write(); } }
        public static void SetFloat(string key, float value) { lock (gate) { Store s = S(); Remove(s, key); s.floats[key] = value; Write(); } }
        public static void SetString(string key, string value) { lock (gate) { Store s = S(); Remove(s, key); s.strings[key] = value ?? ""; Write(); } }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { lock (gate) return S().ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { lock (gate) return S().floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { lock (gate) return S().strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static bool HasKey(string key) { lock (gate) { Store s = S(); return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key); } }
        public static void DeleteKey(string key) { lock (gate) { Remove(S(), key); Write(); } }
        public static void DeleteAll() { lock (gate) { S(); store = new Store(); Write(); } }
        public static void Save() { lock (gate) { S(); Write(); } }
    }
}
