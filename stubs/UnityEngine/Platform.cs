// Stand-in for Unity's Application, Time, Screen, Input, SystemInfo, PlayerPrefs, JsonUtility, GUIUtility and physics queries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string s && s != "" ? s : "PlayerData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string streamingAssetsPath => RepoFolder("StreamingAssets");

        /// <summary>
        /// Settable and fixed at local-network reach by default; in Unity this read-only value
        /// reports the device's live connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit() => Engine.QuitRequested = true;

        internal static string RepoFolder(string name)
        {
            var beside = Path.Combine(AppContext.BaseDirectory, name);
            if (Directory.Exists(beside)) return beside;
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    var p = Path.Combine(d.FullName, "002_UnityPackages", name);
                    if (Directory.Exists(p)) return p;
                }
            return Path.GetFullPath(Path.Combine("002_UnityPackages", name));
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/30 second; Unity gives the measured time since the last frame.
        /// </summary>
        public static float deltaTime => 1f / 30;

    }

    public static class Screen
    {
        /// <summary>
        /// Settable here; Unity's Screen.width and height are read-only and report the real
        /// display.
        /// </summary>
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;
    }

    public enum KeyCode { None = 0, Escape = 27, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static Vector3 acceleration { get; set; }

        public static bool GetMouseButton(int button) => held[button];

        public static bool GetMouseButtonDown(int button) => down[button];

        public static bool GetMouseButtonUp(int button) => up[button];

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static void SetMouseButton(int button, bool pressed)
        {
            if (held[button] != pressed) (pressed ? down : up)[button] = true;
            held[button] = pressed;
        }

        public static void PressKey(KeyCode key) => keys.Add(key);

        internal static void EndFrame()
        {
            Array.Clear(down);
            Array.Clear(up);
            keys.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            Array.Clear(held);
            mousePosition = acceleration = Vector3.zero;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                var id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(id))).ToLowerInvariant();
            }
        }

        public static string deviceModel => RuntimeInformation.OSDescription + " " + RuntimeInformation.OSArchitecture;
    }

    public static class PlayerPrefs
    {
        static JObject prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        static JObject Prefs => prefs ?? Load();

        internal static JObject Load() => prefs = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();

        /// <summary>
        /// Each set writes the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        static void Set(string key, JToken value)
        {
            Prefs[key] = value;
            Save();
        }

        static void Save() => File.WriteAllText(FilePath, Prefs.ToString());

        public static void SetString(string key, string value) => Set(key, value);

        public static void SetInt(string key, int value) => Set(key, value);

        public static string GetString(string key, string defaultValue = "") => Prefs[key]?.Type == JTokenType.String ? (string)Prefs[key] : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Prefs[key]?.Type == JTokenType.Integer ? (int)Prefs[key] : defaultValue;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings Fields = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        class FieldResolver : DefaultContractResolver
        {
            /// <summary>
            /// Public fields marked NonSerialized are still included here; Unity's JsonUtility
            /// skips them.
            /// </summary>
            protected override List<Newtonsoft.Json.Serialization.JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization) =>
                type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                    .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    .Select(f =>
                    {
                        var p = CreateProperty(f, memberSerialization);
                        p.Readable = p.Writable = true;
                        return p;
                    }).ToList();
        }

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, Fields);
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // Always reports no hit; Unity casts the ray against scene colliders.
            hitInfo = default;
            return false;
        }
    }

    public static class Physics2D
    {
        // A hit on the first active collider whose unit box (scaled by its transform) holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
        {
            collider = Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.gameObject.activeInHierarchy &&
                Math.Abs(origin.x - c.transform.position.x) <= c.transform.localScale.x / 2 &&
                Math.Abs(origin.y - c.transform.position.y) <= c.transform.localScale.y / 2)
        };
    }
}
