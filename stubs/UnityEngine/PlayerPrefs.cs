// Stand-in for UnityEngine.PlayerPrefs: kept in PlayerPrefs.json in Application.persistentDataPath
// (a flat JSON object: whole numbers are ints, other numbers floats), written on each change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values != null && loadedFrom == path) return values;
                values = new Dictionary<string, object>();
                loadedFrom = path;
                if (File.Exists(path))
                {
                    foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
                    {
                        if (p.Value.Type == JTokenType.Integer) values[p.Name] = p.Value.Value<int>();
                        else if (p.Value.Type == JTokenType.Float) values[p.Name] = p.Value.Value<float>();
                        else values[p.Name] = p.Value.Value<string>() ?? "";
                    }
                }
                return values;
            }
        }

        static void Write()
        {
            var o = new JObject();
            foreach (var kv in values)
            {
                if (kv.Value is float f) o[kv.Key] = new JValue((double)(decimal)f);
                else o[kv.Key] = JToken.FromObject(kv.Value);
            }
            File.WriteAllText(FilePath, o.ToString(Formatting.Indented));
        }

        internal static void Reload() { values = null; }

        public static void SetInt(string key, int value) { Values[key] = value; Write(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Write(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Write(); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) ? (v is float f ? f : v is int i ? i : defaultValue) : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
    }
}
