// Stand-in for UnityEngine.PlayerPrefs: kept in Application.persistentDataPath/PlayerPrefs.json, read on first use,
// written by Save and at the end of any frame after a change (so a second run sees the values).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> sValues;
        static bool sDirty;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (sValues != null) return sValues;
                sValues = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return sValues;
                foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(FilePath)))
                {
                    if (p.Value.Type == JTokenType.Integer) sValues[p.Key] = (int)p.Value;
                    else if (p.Value.Type == JTokenType.Float) sValues[p.Key] = (float)p.Value;
                    else if (p.Value.Type == JTokenType.String) sValues[p.Key] = (string)p.Value;
                }
                return sValues;
            }
        }

        /// <summary>
        /// Unlike Unity, there is no SetFloat, GetFloat, DeleteKey or DeleteAll; floats read from
        /// the file show only through HasKey.
        /// </summary>
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            if (sValues == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(sValues, Formatting.Indented));
            sDirty = false;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            sDirty = true;
        }

        internal static void Flush()
        {
            if (sDirty) Save();
        }

        // Writes what is pending, then forgets the values: the next use reads the file again.
        internal static void DropCache()
        {
            Flush();
            sValues = null;
        }
    }
}
