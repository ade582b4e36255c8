// Stand-in for the Unity engine's Material, Shader, Sprite, Font and RenderTexture: blank placeholder assets that keep what the code sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [System.NonSerialized] Dictionary<string, object> m_properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            m_properties = new Dictionary<string, object>(source.m_properties);
            name = source.name;
        }

        internal Material()
        {
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        T Get<T>(string name, T fallback)
        {
            object v;
            return m_properties.TryGetValue(name, out v) && v is T ? (T)v : fallback;
        }

        public bool HasProperty(string propertyName) { return m_properties.ContainsKey(propertyName); }
        public void SetColor(string propertyName, Color color) { m_properties[propertyName] = color; }
        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
        public void SetFloat(string propertyName, float value) { m_properties[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        /// <summary>
        /// Stored as an int, so GetFloat on the same name falls back to 0, whereas Unity stores it
        /// as a float that GetFloat reads back.
        /// </summary>
        public void SetInt(string propertyName, int value) { m_properties[propertyName] = value; }
        public void SetTexture(string propertyName, Texture texture) { m_properties[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { m_properties[propertyName + "_ST.offset"] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_ST.offset", Vector2.zero); }
        public void SetTextureScale(string propertyName, Vector2 scale) { m_properties[propertyName + "_ST.scale"] = scale; }
        public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST.scale", Vector2.one); }
    }

    public class Shader : Object
    {
        public bool isSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Every name gives a new shader here, even one that does not exist, where Unity returns
        /// null.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Vector2 pivot { get; internal set; }
    }

    public class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }

        public Material material { get; set; }
        public bool dynamic { get { return true; } }
    }

    public class RenderTexture : Texture
    {
        static RenderTexture s_active;

        internal RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            m_width = width;
            m_height = height;
            this.depth = depth;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
        {
            this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        public static RenderTexture active
        {
            get { return s_active; }
            set { s_active = value; }
        }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }

        /// <summary>
        /// True even before Create is called, while Unity reports false until the texture is
        /// created.
        /// </summary>
        public bool IsCreated()
        {
            return true;
        }

        /// <summary>
        /// Each call makes a new texture and ReleaseTemporary does nothing, so nothing is pooled as
        /// in Unity.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height)
        {
            return new RenderTexture(width, height, 0);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7
    }
}
