// Stand-in for the Unity engine's PlayerPrefs: a key-value store in memory, saved to Host.playerPrefsFile.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Int, float and string values by key. In memory; when Host.playerPrefsFile is set, the first access
    /// loads that file and Save writes it (one "key TAB type TAB value" line per key, escaped).
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static bool fileLoaded;

        /// <summary>The int under the key, or defaultValue.</summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            object v = Get(key);
            return v is int ? (int)v : defaultValue;
        }

        /// <summary>Stores an int.</summary>
        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        /// <summary>The float under the key, or defaultValue.</summary>
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v = Get(key);
            return v is float ? (float)v : defaultValue;
        }

        /// <summary>Stores a float.</summary>
        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        /// <summary>The string under the key, or defaultValue.</summary>
        public static string GetString(string key, string defaultValue = "")
        {
            object v = Get(key);
            return v is string ? (string)v : defaultValue;
        }

        /// <summary>Stores a string.</summary>
        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        /// <summary>True when the key has a value.</summary>
        public static bool HasKey(string key)
        {
            return Get(key) != null;
        }

        /// <summary>Removes the key.</summary>
        public static void DeleteKey(string key)
        {
            Load();
            values.Remove(key);
        }

        /// <summary>Removes every key.</summary>
        public static void DeleteAll()
        {
            Load();
            values.Clear();
        }

        /// <summary>Writes the values to Host.playerPrefsFile (nothing when it is not set).</summary>
        public static void Save()
        {
            Load();
            string file = Host.playerPrefsFile;
            if (string.IsNullOrEmpty(file))
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(file, sb.ToString());
        }

        private static object Get(string key)
        {
            Load();
            object v;
            return key != null && values.TryGetValue(key, out v) ? v : null;
        }

        private static void Set(string key, object value)
        {
            Load();
            values[key] = value;
        }

        /// <summary>On the first access after Host.playerPrefsFile is set, replaces the values with the file's.</summary>
        private static void Load()
        {
            if (fileLoaded)
            {
                return;
            }
            fileLoaded = true;
            string file = Host.playerPrefsFile;
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return;
            }
            values.Clear();
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[0]);
                string text = Unescape(parts[2]);
                if (parts[1] == "int")
                {
                    values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                }
                else if (parts[1] == "float")
                {
                    values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                }
                else
                {
                    values[key] = text;
                }
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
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

        internal static void Reset()
        {
            values.Clear();
            fileLoaded = false;
        }
    }
}
