// Stand-in for UnityEngine.Resources and the asset types. A file under the Resources folder shipped
// with the game code loads as a TextAsset; art (Sprite, Texture2D, AudioClip, Font, Material, Shader,
// RuntimeAnimatorController, ...) is a blank placeholder named, as in Unity, after the path's last
// part; the sprites of a sprite sheet (LoadAll<Sprite>) are those its text file beside the code
// lists, one name a line (src/Resources/Sprites/Core.txt), else one named after the sheet; a prefab
// is a placeholder GameObject named after the path's last part, carrying the project's
// MonoBehaviour of that name (or of that name and "Component", the project's naming) when there is
// one, with its empty serialized object fields filled by blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>Holds its pixels (white at first); nothing is uploaded or drawn.</summary>
    public class Texture2D : Texture
    {
        private Color[] m_Pixels;
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
        }
        public static Texture2D whiteTexture { get; } = new Texture2D(4, 4) { name = "whiteTexture" };
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }
        /// <summary>Uploads the pixels set to the GPU in Unity; here they are already in place.</summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>The folder whose files load as TextAssets: Resources beside the game code's assembly.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>What an untyped Load of a path with no file returns, by the path's first folder.</summary>
        private static readonly Dictionary<string, Type> s_FolderTypes = new Dictionary<string, Type>
        {
            { "Audio", typeof(AudioClip) }, { "Textures", typeof(Texture2D) }, { "Sprites", typeof(Sprite) },
            { "Fonts", typeof(Font) }, { "Animations", typeof(RuntimeAnimatorController) }, { "Materials", typeof(Material) },
        };
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            // A path naming a folder, with no asset name, loads nothing.
            if (string.IsNullOrEmpty(path) || path.EndsWith("/")) return null;
            Type type = systemTypeInstance;
            string file = FindFile(path);
            if (type == null || type == typeof(Object))
                type = file != null ? typeof(TextAsset) : s_FolderTypes.TryGetValue(path.Split('/')[0], out Type t) ? t : typeof(GameObject);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = (GameObject)Load(path, typeof(GameObject));
                return prefab.GetComponent(type) ?? prefab.AddComponent(type);
            }
            string key = path + "|" + type.FullName;
            if (!s_Cache.TryGetValue(key, out Object asset) || asset == null)
                s_Cache[key] = asset = Create(path, type, file);
            return asset;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, null); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest { asset = Load(path, type), isDone = true };
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string sheet = typeof(T) == typeof(Sprite) ? FindFile(path) : null;
            if (sheet != null)
                return File.ReadAllLines(sheet).Select(l => l.Trim()).Where(l => l.Length > 0)
                    .Select(name => Load<T>(path + "/" + name)).ToArray();
            T one = Load<T>(path);
            return one == null ? new T[0] : new[] { one };
        }

        public static T GetBuiltinResource<T>(string path) where T : Object { return (T)Blank(typeof(T), path); }

        private static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        private static Object Create(string path, Type type, string file)
        {
            if (type == typeof(TextAsset))
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            if (type == typeof(GameObject)) return Prefab(path);
            return Blank(type, path);
        }

        /// <summary>A blank asset of an art type, named after the path's last part.</summary>
        internal static Object Blank(Type type, string path)
        {
            Object o = type == typeof(Texture2D) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(type, true);
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            return o;
        }

        private static GameObject Prefab(string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            GameObject go = new GameObject(name, true);
            bool ui = path.StartsWith("Prefabs/UI/", StringComparison.Ordinal);
            if (ui) go.ReplaceTransform(typeof(RectTransform));
            Type script = ProjectScript(name) ?? ProjectScript(name + "Component");
            if (script != null)
            {
                Component c = go.AddComponent(script);
                FillFields(c, go, ui, 0);
            }
            return go;
        }

        private static Type ProjectScript(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a == typeof(Object).Assembly || a.IsDynamic) continue;
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                Type found = types.FirstOrDefault(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Fills a script's empty object fields; a project script added for one gets its
        /// fields of engine types filled in turn (a page's LoadingBar gets its Images).</summary>
        private static void FillFields(Component c, GameObject go, bool ui, int depth)
        {
            foreach (FieldInfo f in Object.SerializedFields(c.GetType()))
            {
                if (!typeof(Object).IsAssignableFrom(f.FieldType) || f.GetValue(c) as Object != null) continue;
                bool project = f.FieldType.Assembly != typeof(Object).Assembly;
                if (depth > 0 && project) continue;
                if (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    GameObject child = new GameObject(f.Name, true);
                    if (ui) child.ReplaceTransform(typeof(RectTransform));
                    child.transform.m_Parent = go.transform;
                    go.transform.m_Children.Add(child.transform);
                    if (f.FieldType == typeof(GameObject)) f.SetValue(c, child);
                    else if (!f.FieldType.IsAbstract && !f.FieldType.IsInterface)
                    {
                        Component added = typeof(Transform).IsAssignableFrom(f.FieldType) ? child.ReplaceTransform(f.FieldType) : child.AddComponent(f.FieldType);
                        f.SetValue(c, added);
                        if (project) FillFields(added, child, ui, depth + 1);
                    }
                }
                else if (!f.FieldType.IsAbstract)
                {
                    f.SetValue(c, Blank(f.FieldType, f.Name));
                }
            }
        }
    }
}
