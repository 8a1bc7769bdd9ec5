// Stands in for the third-party PreviewLabs PlayerPrefs: ints kept in memory, Flush writes them as
// "key\tvalue" lines to persistentDataPath/playerprefs1.txt.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PreviewLabs
{
    /// <summary>
    /// Only ints here; the PreviewLabs class also keeps strings, floats and booleans.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FILE_NAME = "playerprefs1.txt";

        // the values of the file in loadedPath; read again when persistentDataPath changes
        static string loadedPath;
        static Dictionary<string, int> values;

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return load().TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            load()[key] = value;
        }

        public static void Flush()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> kv in load())
                lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(Path.Combine(loadedPath, FILE_NAME), lines);
        }

        static Dictionary<string, int> load()
        {
            if (loadedPath == Application.persistentDataPath)
                return values;
            loadedPath = Application.persistentDataPath;
            values = new Dictionary<string, int>();
            string file = Path.Combine(loadedPath, FILE_NAME);
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split('\t');
                    values[parts[0]] = int.Parse(parts[1]);
                }
            }
            return values;
        }
    }
}
