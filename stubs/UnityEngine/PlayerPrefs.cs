// Stand-in for the Unity engine (PlayerPrefs): kept in PlayerPrefs.json in StandInSettings.DataFolder,
// loaded on first use and written on every change, so values survive across runs.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value is kept as text with its type in front: "i:5", "f:0.5", "s:abc".
        static Dictionary<string, string> prefs;
        static string FilePath => Path.Combine(StandInSettings.DataFolder, "PlayerPrefs.json");

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        static string Get(string key, char type) => Prefs.TryGetValue(key, out var v) && v[0] == type ? v.Substring(2) : null;
        static void Set(string key, char type, string value) { Prefs[key] = type + ":" + value; Save(); }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString());
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value);
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteAll() { Prefs.Clear(); Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(StandInSettings.DataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }
    }
}
