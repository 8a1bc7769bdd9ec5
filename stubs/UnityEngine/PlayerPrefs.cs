// Stands in for UnityEngine.PlayerPrefs: "key\ttype\tvalue" lines in persistentDataPath/unity_prefs.txt, written on each Set.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FILE_NAME = "unity_prefs.txt";

        // the values of the file in loadedPath; read again when persistentDataPath changes
        static string loadedPath;
        static Dictionary<string, object> values;

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return load().TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return load().TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            load()[key] = value;
            // The whole file is rewritten on every Set; Unity keeps changes in memory and writes
            // them to disk on quit or on PlayerPrefs.Save.
            save();
        }

        public static void SetFloat(string key, float value)
        {
            load()[key] = value;
            save();
        }

        static Dictionary<string, object> load()
        {
            if (loadedPath == Application.persistentDataPath)
                return values;
            loadedPath = Application.persistentDataPath;
            values = new Dictionary<string, object>();
            string file = Path.Combine(loadedPath, FILE_NAME);
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split('\t');
                    if (parts[1] == "int")
                        values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                    else
                        values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                }
            }
            return values;
        }

        static void save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in values)
            {
                if (kv.Value is int)
                    lines.Add(kv.Key + "\tint\t" + ((int)kv.Value).ToString(CultureInfo.InvariantCulture));
                else
                    lines.Add(kv.Key + "\tfloat\t" + ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(Path.Combine(loadedPath, FILE_NAME), lines);
        }
    }
}
