// Stand-in for Unity's art asset types: blank placeholders with no content. A material holds its
// shader, colour and the properties set on it; a shader is known by name and always supported.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Font : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Shader : Object
    {
        public bool isSupported { get { return true; } }
        /// <summary>No shader files exist: any name gives a shader of that name.</summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        /// <summary>Nothing is compiled or drawn, so there is nothing to warm up.</summary>
        public static void WarmupAllShaders() { }
    }

    public class Material : Object
    {
        [NonSerialized] private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
            foreach (var p in source.m_Properties) m_Properties[p.Key] = p.Value;
        }
        private Material() { }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public void SetTexture(string name, Texture value) { m_Properties[name] = value; }
        public void SetInt(string name, int value) { m_Properties[name] = value; }
    }

    /// <summary>A downloaded bundle. No bundle format exists here: it holds a blank placeholder
    /// prefab (carrying a SkeletonAnimation in a Spine model's bundle), texture and audio clip, each
    /// named after the bundle's file (what an icon, a Spine model or a sound bundle gives).</summary>
    public class AssetBundle : Object
    {
        [NonSerialized] private Object[] m_Assets;
        internal AssetBundle(string url)
        {
            string file = url.Substring(url.LastIndexOfAny(new[] { '/', '\\' }) + 1);
            int dot = file.IndexOf('.');
            name = dot < 0 ? file : file.Substring(0, dot);
            var model = new GameObject(name, true);
            if (name.EndsWith("spine", StringComparison.Ordinal)) model.AddComponent<SkeletonAnimation>();
            m_Assets = new Object[] { model, new Texture2D(2, 2) { name = name }, new AudioClip { name = name } };
        }
        public Object[] LoadAllAssets() { return (Object[])m_Assets.Clone(); }
        /// <summary>With true, the objects loaded from the bundle are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in m_Assets) o.m_Destroyed = true;
            m_Assets = new Object[0];
        }
    }
}
