// Stand-in for Unity's Resources and assets: text assets from files, prefabs the start program registers, blank art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The folder that holds what the code loads (a setting of the start program).</summary>
        public static string RootPath { get; set; } = "Resources";
        static readonly Dictionary<string, Func<GameObject>> s_builders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Func<string, GameObject>> s_folderBuilders = new Dictionary<string, Func<string, GameObject>>();
        static readonly Dictionary<string, Type> s_folders = new Dictionary<string, Type>();
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        /// <summary>A prefab under a path, built once on first load.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) { s_builders[path] = build; s_loaded.Remove(path); }
        /// <summary>Every prefab in a folder, built from its name on first load.</summary>
        public static void RegisterPrefabs(string folder, Func<string, GameObject> build) => s_folderBuilders[folder] = build;
        static Func<GameObject> Builder(string path)
        {
            if (s_builders.TryGetValue(path, out Func<GameObject> b)) return b;
            int slash = path.LastIndexOf('/');
            return slash > 0 && s_folderBuilders.TryGetValue(path.Substring(0, slash), out Func<string, GameObject> f)
                ? () => f(path.Substring(slash + 1)) : null;
        }
        /// <summary>The kind of asset an untyped load of a path in this folder answers (default: a prefab).</summary>
        public static void RegisterFolder(string folder, Type type) => s_folders[folder] = type;
        internal static void Clear() => s_loaded.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, null);
        public static Object Load(string path, Type type)
        {
            if (type == null)
            {
                if (Builder(path) != null) type = typeof(GameObject);
                else if (TextFile(path) != null) type = typeof(TextAsset);
                else
                {
                    int slash = path.LastIndexOf('/');
                    if (!s_folders.TryGetValue(slash < 0 ? "" : path.Substring(0, slash), out type)) type = typeof(GameObject);
                }
            }
            string key = type.Name + ":" + path;
            if (s_loaded.TryGetValue(key, out Object cached) && cached) return cached;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object asset;
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = TextFile(path);
                if (file == null) return type == typeof(Object) ? Load(path, typeof(GameObject)) : null;
                asset = new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            else if (type == typeof(GameObject))
            {
                Func<GameObject> build = Builder(path);
                asset = build != null
                    ? Engine.BuildAsset(build)
                    : Engine.BuildAsset(() => { GameObject g = new GameObject(name); g.m_placeholder = true; return g; });
                asset.name = name;
            }
            else if (typeof(Component).IsAssignableFrom(type))
                return ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
            else
            {
                // Any other asset type comes back as a new blank object, where Unity would load
                // real content or return null.
                asset = (Object)Activator.CreateInstance(type, true);   // blank art
                asset.name = name;
            }
            s_loaded[key] = asset;
            return asset;
        }

        static string TextFile(string path)
        {
            foreach (string ext in new[] { ".txt", ".bytes", ".json", ".csv" })
            {
                string f = Path.Combine(RootPath, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text); }
        public TextAsset(byte[] bytes) { m_bytes = bytes; }
        public byte[] bytes => m_bytes;
        public string text => Encoding.UTF8.GetString(m_bytes);
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    // Blank pixels: the stand-in keeps sizes and bytes, it draws nothing.
    public class Texture2D : Texture
    {
        Color32[] m_pixels;
        public Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) { Resize(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public Color GetPixel(int x, int y) => m_pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        /// <summary>
        /// No filtering is done: the nearest pixel is returned, unlike Unity, which blends the four
        /// surrounding pixels.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * width), (int)(v * height));
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_pixels[y * width + x] = c; }
        public bool Resize(int w, int h) { width = w; height = h; m_pixels = new Color32[Math.Max(0, w * h)]; return true; }
        /// <summary>
        /// Both bodies are empty: nothing is copied from the active render target, and there is
        /// nothing to upload.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public Color32[] GetPixels32() => (Color32[])m_pixels.Clone();
        // A plain uncompressed image: width, height, then RGBA bytes.
        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[8 + m_pixels.Length * 4];
            BitConverter.GetBytes(width).CopyTo(data, 0);
            BitConverter.GetBytes(height).CopyTo(data, 4);
            for (int i = 0; i < m_pixels.Length; i++)
            {
                data[8 + i * 4] = m_pixels[i].r; data[9 + i * 4] = m_pixels[i].g;
                data[10 + i * 4] = m_pixels[i].b; data[11 + i * 4] = m_pixels[i].a;
            }
            return data;
        }
        public byte[] EncodeToJPG() => EncodeToPNG();
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 8) return false;
            Resize(BitConverter.ToInt32(data, 0), BitConverter.ToInt32(data, 4));
            for (int i = 0; i < m_pixels.Length && 11 + i * 4 < data.Length; i++)
                m_pixels[i] = new Color32(data[8 + i * 4], data[9 + i * 4], data[10 + i * 4], data[11 + i * 4]);
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
    }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

    public class Shader : Object
    {
        /// <summary>
        /// A new shader is returned for any name, where Unity returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Values set with SetFloat are not copied, while Unity's copy constructor copies every
        /// property.
        /// </summary>
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }
        public void SetFloat(string name, float value) => m_props[name] = value;
        public float GetFloat(string name) => m_props.TryGetValue(name, out object v) ? (float)v : 0;
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
    }
}
