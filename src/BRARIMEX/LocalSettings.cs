/*
 * Keeps strings and booleans in PlayerPrefs, calling PlayerPrefs.Save after each write or delete
 * so the change is flushed at once.
 */
using UnityEngine;

namespace BRARIMEX
{
    /// <summary>
    /// Settings kept on the device between starts (the last login, the language, seen splashes).
    /// </summary>
    public static class LocalSettings
    {
        public static string Load(string key)
        {
            // A missing key gives null.
            return PlayerPrefs.GetString(key, null);
        }

        public static void Save(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public static void Remove(string key)
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.Save();
        }

        public static bool LoadBool(string key)
        {
            // Booleans are stored as 1 or 0; a missing key or any other number reads as false.
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        public static void SaveBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
