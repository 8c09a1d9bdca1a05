// Stand-in of PreviewLabs.PlayerPrefs: values kept in memory, written by Flush to a file in
// Application.persistentDataPath and read back from it on first use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PreviewLabs
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerPrefs.txt"); } }

        // One line a key: name, type and value, separated by tabs.
        static Dictionary<string, object> Values
        {
            get
            {
                if (loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, object>();
                if (File.Exists(loadedFrom))
                    foreach (var f in File.ReadAllLines(loadedFrom).Select(l => l.Split('\t')))
                        values[f[0]] = Convert.ChangeType(f[2], Type.GetType("System." + f[1]), CultureInfo.InvariantCulture);
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        /// <summary>
        /// A key that was never set throws KeyNotFoundException here, unlike PreviewLabs'
        /// PlayerPrefs, which returns the default value.
        /// </summary>
        public static int GetInt(string key) { return (int)Values[key]; }
        public static float GetFloat(string key) { return (float)Values[key]; }
        public static bool GetBool(string key) { return (bool)Values[key]; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetBool(string key, bool value) { Values[key] = value; }

        public static void Flush()
        {
            Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value.GetType().Name + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }
}
