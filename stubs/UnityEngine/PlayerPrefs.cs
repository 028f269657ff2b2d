// Stand-in for Unity's PlayerPrefs: the keys are kept in PlayerPrefs.json in the working directory.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.json";

        static Dictionary<string, string> load()
        {
            if (!File.Exists(file)) return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
        }

        static string get(string key)
        {
            string value;
            return load().TryGetValue(key, out value) ? value : null;
        }

        static void set(string key, string value)
        {
            var keys = load();
            keys[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(keys));
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string value = get(key);
            // Every type shares one string per key. GetFloat on a key saved by SetString parses
            // that text and throws if it is not a number, whereas Unity returns the default for a
            // key of another type.
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value = get(key);
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue) { return get(key) ?? defaultValue; }
        public static void SetFloat(string key, float value) { set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetInt(string key, int value) { set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { set(key, value); }
    }
}
