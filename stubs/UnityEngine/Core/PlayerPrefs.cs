// Stand-in for UnityEngine.PlayerPrefs (engine not available here): kept in a file under
// Application.persistentDataPath, written on each change, so they last between runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        private static Dictionary<string, object> _values;
        private static string _loadedFrom;

        internal static void Forget()
        {
            _values = null;
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null || _loadedFrom != FilePath)
                {
                    _loadedFrom = FilePath;
                    _values = new Dictionary<string, object>();
                    if (File.Exists(_loadedFrom))
                    {
                        foreach (string line in File.ReadAllLines(_loadedFrom, Encoding.UTF8))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 3)
                            {
                                _values[Unescape(parts[1])] = Parse(parts[0], Unescape(parts[2]));
                            }
                        }
                    }
                }
                return _values;
            }
        }

        private static object Parse(string pKind, string pText)
        {
            if (pKind == "i")
            {
                return int.Parse(pText, CultureInfo.InvariantCulture);
            }
            if (pKind == "f")
            {
                return float.Parse(pText, CultureInfo.InvariantCulture);
            }
            return pText;
        }

        private static string Escape(string pText)
        {
            return pText.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string pText)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < pText.Length; i++)
            {
                if (pText[i] == '\\' && i + 1 < pText.Length)
                {
                    char next = pText[++i];
                    builder.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                {
                    builder.Append(pText[i]);
                }
            }
            return builder.ToString();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                builder.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, builder.ToString(), Encoding.UTF8);
        }

        private static void Set(string pKey, object pValue)
        {
            Values[pKey] = pValue;
            Save();
        }

        public static void SetInt(string pKey, int pValue)
        {
            Set(pKey, pValue);
        }

        public static void SetFloat(string pKey, float pValue)
        {
            Set(pKey, pValue);
        }

        public static void SetString(string pKey, string pValue)
        {
            Set(pKey, pValue ?? "");
        }

        public static int GetInt(string pKey)
        {
            return GetInt(pKey, 0);
        }

        public static int GetInt(string pKey, int pDefaultValue)
        {
            object value;
            return Values.TryGetValue(pKey, out value) && value is int ? (int)value : pDefaultValue;
        }

        public static float GetFloat(string pKey)
        {
            return GetFloat(pKey, 0f);
        }

        public static float GetFloat(string pKey, float pDefaultValue)
        {
            object value;
            return Values.TryGetValue(pKey, out value) && value is float ? (float)value : pDefaultValue;
        }

        public static string GetString(string pKey)
        {
            return GetString(pKey, "");
        }

        public static string GetString(string pKey, string pDefaultValue)
        {
            object value;
            return Values.TryGetValue(pKey, out value) && value is string ? (string)value : pDefaultValue;
        }

        public static bool HasKey(string pKey)
        {
            return Values.ContainsKey(pKey);
        }

        public static void DeleteKey(string pKey)
        {
            if (Values.Remove(pKey))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
