// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a JSON file under persistentDataPath (written on each change).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads a JSON dictionary from persistentDataPath on first use; with no path set, values stay
    /// in memory only.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values;

        private static string FilePath
        {
            get { return Application.persistentDataPath == null ? null : Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    string f = FilePath;
                    values = f != null && File.Exists(f) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(f)) : null;
                    values = values ?? new Dictionary<string, object>();
                }
                return values;
            }
        }

        private static object Get(string key)
        {
            object v;
            return Values.TryGetValue(key, out v) ? v : null;
        }

        private static void Set(string key, object v)
        {
            Values[key] = v;
            // Each set writes the file at once, unlike Unity, which writes on Save or quit.
            Save();
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v = Get(key); return v is long || v is int ? System.Convert.ToInt32(v) : defaultValue; }
        public static string GetString(string key) { return Get(key) as string ?? ""; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void Save()
        {
            string f = FilePath;
            if (f != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(f));
                File.WriteAllText(f, JsonConvert.SerializeObject(Values, Formatting.Indented));
            }
        }
    }
}
