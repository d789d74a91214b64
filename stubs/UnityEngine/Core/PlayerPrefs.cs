// Stand-in for UnityEngine.PlayerPrefs: key/value pairs kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    string path = FilePath;
                    s_Values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))
                        : new Dictionary<string, object>();
                }
                return s_Values;
            }
        }

        // The folder changed: read the prefs kept there next time.
        internal static void Reload()
        {
            s_Values = null;
        }

        public static void SetInt(string key, int value)
        {
            // Every change is written to the file at once here; Unity keeps changes in memory
            // until Save is called or the application quits.
            Values[key] = (long)value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is long l ? (int)l : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = (double)value;
            Save();
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is double d ? (float)d : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }
    }
}
