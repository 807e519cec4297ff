// Stand-in for the Unity engine: PlayerPrefs. Values persist to the file playerprefs.txt under
// Application.persistentDataPath (loaded on first use, written on every change).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;
        private static string s_file;

        private static Dictionary<string, object> Values()
        {
            if (s_values != null)
            {
                return s_values;
            }
            s_values = new Dictionary<string, object>();
            s_file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
            if (!File.Exists(s_file))
            {
                return s_values;
            }
            foreach (string line in File.ReadAllLines(s_file, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string raw = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i":
                        s_values[key] = int.Parse(raw, CultureInfo.InvariantCulture);
                        break;
                    case "f":
                        s_values[key] = float.Parse(raw, CultureInfo.InvariantCulture);
                        break;
                    default:
                        s_values[key] = raw;
                        break;
                }
            }
            return s_values;
        }

        // Forgets the values held in memory; the next use reads the file again.
        internal static void Reset()
        {
            s_values = null;
            s_file = null;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public static void Save()
        {
            Dictionary<string, object> values = Values();
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string raw = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(raw)).Append('\n');
            }
            File.WriteAllText(s_file, sb.ToString(), new UTF8Encoding(false));
        }

        private static void Set(string key, object value)
        {
            Values()[key] = value;
            // Every change rewrites the whole file at once. Unity instead keeps changes in memory
            // until Save is called or the application quits.
            Save();
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object v;
            if (Values().TryGetValue(key, out v) && v is T)
            {
                return (T)v;
            }
            return defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static bool HasKey(string key)
        {
            return Values().ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values().Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values().Clear();
            // Clearing is written to the file at once here, as DeleteKey's removal is. In Unity
            // the cleared state stays in memory until Save or quit.
            Save();
        }
    }
}
