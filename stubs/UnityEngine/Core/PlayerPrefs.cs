// Stand-in for UnityEngine.PlayerPrefs: typed preferences kept in memory and written by Save (and when the
// frame loop ends) to "PlayerPrefs.txt" under Application.persistentDataPath, one "type key value" line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (string[] p in File.ReadAllLines(FilePath).Select(l => l.Split(' ')).Where(p => p.Length == 3))
                        {
                            string value = Uri.UnescapeDataString(p[2]);
                            prefs[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                        }
                }
                return prefs;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Prefs.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }

        /// <summary>
        /// Unity keeps preferences in a platform store, such as the registry on Windows or a plist
        /// on macOS, rather than in a text file under persistentDataPath.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(FilePath, Prefs.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + " " + Uri.EscapeDataString(p.Key) + " "
                + Uri.EscapeDataString(p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }
}
