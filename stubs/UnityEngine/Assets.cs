// Stand-in for Unity's assets (Texture, Sprite, Material, Shader, Font, AudioClip, TextAsset, AssetBundle) and Resources: blank art, text read from files, a bundle read from its one file.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;

        public virtual int height { get; set; } = 1;
    }

    public enum TextureFormat { ARGB32 = 5, RGBA32 = 4, RGB24 = 3 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        /// <summary>
        /// ReadPixels and Apply do nothing in this stub, so the texture keeps no pixels. Unity
        /// copies from the active render target and uploads the result.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        internal static Texture2D FromBytes(byte[] b) => b.Length > 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G'
            ? new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23])
            : new Texture2D(1, 1);
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
            return id;
        }

        /// <summary>
        /// Always gives a new shader with that name. Unity returns null when no shader of that name
        /// exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        Dictionary<int, object> props = new Dictionary<int, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            props = new Dictionary<int, object>(source.props);
        }

        public Shader shader { get; set; }

        public Color color { get; set; } = Color.white;

        public void SetFloat(int id, float value) => props[id] = value;

        public float GetFloat(int id) => props.TryGetValue(id, out var v) && v is float f ? f : 0;

        public void SetVector(int id, Vector4 value) => props[id] = value;

        public void SetTextureScale(int id, Vector2 value) => props[-id] = value;

        public void SetTextureOffset(int id, Vector2 value) => props[id] = value;

        public Vector2 GetTextureOffset(int id) => props.TryGetValue(id, out var v) && v is Vector2 o ? o : Vector2.zero;
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public struct CharacterInfo
    {
        public int advance;
    }

    public class Font : Object
    {
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            // Always succeeds, with an estimated advance of 0.55 × size below U+2E80 and the full
            // size above it. Unity returns false for a character that is not in the font texture.
            info = new CharacterInfo { advance = (int)Math.Round(ch < 0x2E80 ? size * 0.55 : size) };
            return true;
        }
    }

    public enum AudioType { UNKNOWN = 0, WAV = 20, MPEG = 13, OGGVORBIS = 14 }

    public class AudioClip : Object
    {
        public float length { get; internal set; }

        internal static AudioClip FromBytes(string name, byte[] bytes)
        {
            int rate = bytes.Length > 44 ? BitConverter.ToInt32(bytes, 28) : 0;
            return new AudioClip { name = name, length = rate > 0 ? (bytes.Length - 44f) / rate : 0 };
        }
    }

    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];

        public string text => System.Text.Encoding.UTF8.GetString(data);

        internal static TextAsset FromFile(string path) => new TextAsset { name = Path.GetFileNameWithoutExtension(path), data = File.ReadAllBytes(path) };
    }

    public class AssetBundle : Object
    {
        internal byte[] data;

        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle { data = File.ReadAllBytes(path), name = Path.GetFileName(path) } : null;

        public T LoadAsset<T>(string name) where T : Object
        {
            using var zip = new ZipArchive(new MemoryStream(data));
            var entry = zip.GetEntry(name) ?? zip.Entries.FirstOrDefault(e => e.FullName.StartsWith(name + "."));
            // A missing entry gives a blank object for art and audio types. Unity's LoadAsset
            // returns null instead.
            if (entry == null) return Resources.Blank(typeof(T), name) as T;
            var bytes = new MemoryStream();
            using (var s = entry.Open()) s.CopyTo(bytes);
            if (typeof(T) == typeof(AudioClip)) return AudioClip.FromBytes(Path.GetFileNameWithoutExtension(entry.Name), bytes.ToArray()) as T;
            return new TextAsset { name = Path.GetFileNameWithoutExtension(entry.Name), data = bytes.ToArray() } as T;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (type.IsAssignableFrom(typeof(GameObject)) && Engine.Prefabs.TryGetValue(path, out var scripts))
            {
                if (!templates.TryGetValue(path, out var t) || !t)
                {
                    templates[path] = t = new GameObject(path.Split('/').Last(), true);
                    foreach (var e in Engine.Prefabs.Where(e => e.Key.StartsWith(path + ":")))
                    {
                        var child = t.transform.Find(e.Key.Substring(path.Length + 1)).gameObject;
                        foreach (var s in e.Value) child.AddComponent(s);
                    }
                    foreach (var s in scripts) t.AddComponent(s);
                    GameObject At(string p) => p.Length == 0 ? t : t.transform.Find(p).gameObject;
                    foreach (var k in Engine.Prefabs.Keys.Where(k => k == path || k.StartsWith(path + ":")))
                        Engine.Link(k, At(k.Substring(path.Length).TrimStart(':')), At);
                }
                return t;
            }
            var file = type.IsAssignableFrom(typeof(TextAsset)) ? FindFile(Application.RepoFolder("Resources"), path) : null;
            if (file != null) return TextAsset.FromFile(file);
            // An unknown path still gives a blank object of an art, audio or font type. Unity's
            // Resources.Load returns null when nothing is found.
            return Blank(type == typeof(Object) ? typeof(Texture2D) : type, path.Split('/').Last());
        }

        public static Object GetBuiltinResource(Type type, string path) => Blank(type, Path.GetFileNameWithoutExtension(path));

        internal static string FindFile(string folder, string path)
        {
            var full = Path.Combine(folder, path);
            if (File.Exists(full)) return full;
            var dir = Path.GetDirectoryName(full);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
        }

        internal static Object Blank(Type type, string name)
        {
            Object o;
            if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(1, 1);
            else if (type == typeof(Material)) o = new Material(new Shader());
            else if (type == typeof(AudioClip)) o = new AudioClip { length = 10 };
            else if (type == typeof(Font)) o = new Font();
            else return null;
            o.name = name;
            return o;
        }
    }
}
