// Stand-in for the PreviewLabs PlayerPrefs replacement: int and float values kept in memory, read
// from and flushed to one file (a "key<TAB>int|float<TAB>value" line each) under
// Application.persistentDataPath. The cache reloads when that path changes.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace PreviewLabs
{
    /// <summary>
    /// Keeps int and float values in memory, loaded from the file on first use and again whenever
    /// Application.persistentDataPath changes; setters change only memory until Flush rewrites the
    /// whole file, and a getter gives the default when the key holds the other type.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values = new Dictionary<string, object>();
        private static string loadedPath;

        private static string filePath()
        {
            return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        }

        private static Dictionary<string, object> cache()
        {
            string path = filePath();
            if (path != loadedPath)
            {
                loadedPath = path;
                values.Clear();
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] f = line.Split('\t');
                        if (f.Length != 3) continue;
                        if (f[1] == "int") values[f[0]] = int.Parse(f[2], CultureInfo.InvariantCulture);
                        else values[f[0]] = float.Parse(f[2], CultureInfo.InvariantCulture);
                    }
                }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return cache().TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            cache()[key] = value;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return cache().TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            cache()[key] = value;
        }

        /// Empties the values and removes the file.
        public static void DeleteAll()
        {
            cache().Clear();
            if (File.Exists(loadedPath)) File.Delete(loadedPath);
        }

        public static void Flush()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in cache())
            {
                string type = kv.Value is int ? "int" : "float";
                lines.Add(kv.Key + "\t" + type + "\t" + ((System.IFormattable)kv.Value).ToString(null, CultureInfo.InvariantCulture));
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(loadedPath, lines);
        }
    }
}
