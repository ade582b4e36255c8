// Stand-in for the Unity engine's Texture and Texture2D: blank images that keep their size, settings and any bytes loaded into them.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_width = 2;
        internal int m_height = 2;

        public virtual int width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public virtual int height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        public FilterMode filterMode { get; set; }

        public TextureWrapMode wrapMode { get; set; }

        public int anisoLevel { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] m_data;

        internal Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            m_width = width;
            m_height = height;
            format = TextureFormat.RGBA32;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_width = width;
            m_height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        /// <summary>
        /// Unity decodes the image and takes on its size, but here the bytes are only stored, the
        /// size stays unchanged and any non-empty array counts as success.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            m_data = data;
            return data != null && data.Length > 0;
        }

        /// <summary>
        /// Returns those stored bytes as they are, not a PNG encoding of pixels.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            return m_data ?? new byte[0];
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        RGBA4444 = 13,
        BGRA32 = 14,
        PVRTC_RGB2 = 30,
        PVRTC_RGBA2 = 31,
        PVRTC_RGB4 = 32,
        PVRTC_RGBA4 = 33,
        ETC_RGB4 = 34,
        ETC2_RGBA8 = 47
    }
}
