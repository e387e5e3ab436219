// Stand-in for the Java cloud config: values from cube.json ({"section":{"key":value}}), else the default.
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Android
{
    public static class Cube
    {
        public static string getStringValue(string section, string key, string def) => Get(section, key, def);

        public static int getIntValue(string section, string key, int def) => Get(section, key, def);

        public static bool getBooleanValue(string section, string key, bool def) => Get(section, key, def);

        public static double getDoubleValue(string section, string key, double def) => Get(section, key, def);

        public static long getLongValue(string section, string key, long def) => Get(section, key, def);

        private static T Get<T>(string section, string key, T def)
        {
            // Reads the local cube.json on every call instead of fetching remote config, so edits
            // to the file apply at once.
            var file = Path.Combine(Application.persistentDataPath, "cube.json");
            var value = File.Exists(file) ? JObject.Parse(File.ReadAllText(file))[section]?[key] : null;
            return value == null ? def : value.ToObject<T>();
        }
    }
}
