// Stand-in for the Unity engine's PlayerPrefs: strings and ints by key, kept in a file (one
// "key<TAB>value" a line) that Save writes. The file lies beside the running program unless
// filePath names another.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string _filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, string> _values;

        public static string filePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                // Dropping the cache makes the next read load the new file, so values set but not
                // saved are lost; Unity's PlayerPrefs has no such setting.
                _values = null;
            }
        }

        private static Dictionary<string, string> values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, string>();
                    if (File.Exists(_filePath))
                    {
                        foreach (var line in File.ReadAllLines(_filePath))
                        {
                            var tab = line.IndexOf('\t');
                            if (tab > 0)
                                _values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return _values;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value.ToString();
        }

        /// <summary>
        /// Only this call writes the file; Unity's PlayerPrefs also saves when the application
        /// quits, but nothing here does.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(_filePath, values.Select(pair => pair.Key + "\t" + pair.Value));
        }
    }
}
