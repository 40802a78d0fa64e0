// Stand-in for UnityEngine.PlayerPrefs: key/value preferences kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static string s_file;
        static bool s_dirty;

        // Unity writes the preferences when the player quits; so does the stand-in when the process ends.
        static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (s, e) => SaveIfLoaded(); }

        static Dictionary<string, object> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                // A change of Application.persistentDataPath loads the other file and drops
                // unsaved changes to the previous one; Unity keeps a single store for each player.
                if (s_values == null || file != s_file) Load(file);
                return s_values;
            }
        }

        static void Load(string file)
        {
            s_file = file; s_dirty = false;
            s_values = new Dictionary<string, object>();
            if (!File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
            {
                // Each line holds a type letter, the escaped key and the escaped value, separated
                // by tabs; a line without exactly three fields is skipped.
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                var key = Unescape(parts[1]);
                var text = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": s_values[key] = int.Parse(text, CultureInfo.InvariantCulture); break;
                    case "f": s_values[key] = float.Parse(text, CultureInfo.InvariantCulture); break;
                    default: s_values[key] = text; break;
                }
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        static void Set(string key, object value) { Values[key] = value; s_dirty = true; }
        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) s_dirty = true; }
        public static void DeleteAll() { Values.Clear(); s_dirty = true; }

        public static void Save()
        {
            var values = Values;
            if (!s_dirty && File.Exists(s_file)) return;
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(s_file, sb.ToString(), new UTF8Encoding(false));
            s_dirty = false;
        }

        internal static void SaveIfLoaded() { if (s_values != null && s_dirty) Save(); }
        internal static void Forget() { s_values = null; s_file = null; s_dirty = false; }
    }
}
