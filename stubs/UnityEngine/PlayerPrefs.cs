// A stand-in of the Unity engine's PlayerPrefs: ints and strings kept in a plain text file,
// one key a line as "type key = value", that a person can read and edit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        /// <summary>Stand-in only: the file PlayerPrefs is kept in; its keys are loaded now (none if it is missing).</summary>
        public static void Load(string file)
        {
            path = file;
            values.Clear();
            if (file == null || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                int space = line.IndexOf(' ');
                int equals = line.IndexOf(" = ", StringComparison.Ordinal);
                if (space < 0 || equals < space) continue;
                string type = line.Substring(0, space);
                string key = line.Substring(space + 1, equals - space - 1);
                string text = line.Substring(equals + 3);
                if (type == "int") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                else if (type == "string") values[key] = text.Replace("\\n", "\n").Replace("\\\\", "\\");
            }
        }

        public static void Save()
        {
            // Nothing is written until Load has set a file; Unity's Save writes to its own
            // platform store without any such call.
            if (path == null) return;
            var text = new StringBuilder("# PlayerPrefs: one key a line, as: type key = value\n");
            foreach (var pair in values)
            {
                if (pair.Value is int i) text.Append("int ").Append(pair.Key).Append(" = ").Append(i.ToString(CultureInfo.InvariantCulture));
                else text.Append("string ").Append(pair.Key).Append(" = ").Append(((string)pair.Value).Replace("\\", "\\\\").Replace("\n", "\\n"));
                text.Append('\n');
            }
            File.WriteAllText(path, text.ToString());
        }

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) { values[key] = value; }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) { values[key] = value ?? ""; }
    }
}
