// Stand-in for the Unity engine: Texture, Texture2D (its pixels and PNG encoding), RenderTexture and Sprite.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width
        {
            get { return m_Width; }
        }

        public virtual int height
        {
            get { return m_Height; }
        }
    }

    public class Texture2D : Texture
    {
        TextureFormat m_Format;
        // Null while every pixel has the one fill colour (a new texture, a full ReadPixels).
        Color32[] m_Pixels;
        Color32 m_Fill;
        Sprite m_Sprite;
        static Texture2D s_White;

        /// <summary>A new texture's content is undefined in Unity; here it starts transparent black.</summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Format = textureFormat;
            m_Fill = Stored(new Color(0f, 0f, 0f, 0f));
        }

        /// <summary>Unity's small all-white texture, "UnityWhite", the same one each time.</summary>
        public static Texture2D whiteTexture
        {
            get
            {
                if (s_White == null)
                {
                    s_White = new Texture2D(4, 4, TextureFormat.RGBA32, false);
                    s_White.name = "UnityWhite";
                    s_White.m_Fill = new Color32(255, 255, 255, 255);
                }
                return s_White;
            }
        }

        bool HasAlpha
        {
            get { return m_Format != TextureFormat.RGB24; }
        }

        // What the format keeps of a colour: 8 bits a channel, alpha 1 without an alpha channel.
        Color32 Stored(Color c)
        {
            Color32 s = c;
            if (!HasAlpha)
            {
                s.a = 255;
            }
            return s;
        }

        void Unpack()
        {
            if (m_Pixels == null)
            {
                m_Pixels = new Color32[m_Width * m_Height];
                Array.Fill(m_Pixels, m_Fill);
            }
        }

        /// <summary>
        /// Copies the source rect of RenderTexture.active (the screen when none is active) to
        /// (destX, destY) here. The stand-in's render targets hold one colour: the clear colour
        /// of the last camera that rendered into them.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.s_Active;
            bool screen = IsNull(rt);
            int srcW = screen ? Screen.width : rt.width;
            int srcH = screen ? Screen.height : rt.height;
            Color32 color = Stored(screen ? Camera.s_ScreenColor : rt.m_FillColor);

            int x0 = (int)source.x, y0 = (int)source.y;
            int x1 = Math.Min(x0 + (int)source.width, srcW), y1 = Math.Min(y0 + (int)source.height, srcH);
            if (x0 < 0 || y0 < 0 || x1 <= x0 || y1 <= y0)
            {
                Debug.LogError("Trying to read pixel out of bounds");
                return;
            }
            int dx0 = Math.Max(0, destX), dy0 = Math.Max(0, destY);
            int dx1 = Math.Min(m_Width, destX + (x1 - x0)), dy1 = Math.Min(m_Height, destY + (y1 - y0));
            if (dx0 == 0 && dy0 == 0 && dx1 == m_Width && dy1 == m_Height)
            {
                m_Pixels = null;
                m_Fill = color;
                return;
            }
            Unpack();
            for (int y = dy0; y < dy1; y++)
            {
                for (int x = dx0; x < dx1; x++)
                {
                    m_Pixels[y * m_Width + x] = color;
                }
            }
        }

        /// <summary>Uploads the pixels to the GPU in Unity; here they are already where they are read.</summary>
        public void Apply()
        {
        }

        /// <summary>A PNG file of the pixels: 8-bit RGB, or RGBA when the format has alpha.</summary>
        public byte[] EncodeToPNG()
        {
            int channels = HasAlpha ? 4 : 3;
            int stride = 1 + m_Width * channels;
            byte[] raw = new byte[stride * m_Height];
            for (int row = 0; row < m_Height; row++)
            {
                // PNG rows run top to bottom; texture row 0 is the bottom.
                int y = m_Height - 1 - row;
                int o = row * stride;
                raw[o++] = 0;
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = m_Pixels == null ? m_Fill : m_Pixels[y * m_Width + x];
                    raw[o++] = c.r;
                    raw[o++] = c.g;
                    raw[o++] = c.b;
                    if (HasAlpha)
                    {
                        raw[o++] = c.a;
                    }
                }
            }

            byte[] header = new byte[13];
            WriteBigEndian(header, 0, m_Width);
            WriteBigEndian(header, 4, m_Height);
            header[8] = 8;
            header[9] = (byte)(HasAlpha ? 6 : 2);

            MemoryStream png = new MemoryStream();
            png.Write(Png.Signature, 0, Png.Signature.Length);
            Png.WriteChunk(png, "IHDR", header);
            MemoryStream idat = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Optimal, true))
            {
                z.Write(raw, 0, raw.Length);
            }
            Png.WriteChunk(png, "IDAT", idat.ToArray());
            Png.WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBigEndian(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static int ReadBigEndian(byte[] buffer, int offset)
        {
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }

        /// <summary>
        /// A texture of a PNG file's size, for Resources; the pixels are not decoded (the
        /// placeholder art is blank) and read as white.
        /// </summary>
        internal static Texture2D FromPng(byte[] data, string name)
        {
            bool isPng = data.Length >= 33;
            for (int i = 0; isPng && i < Png.Signature.Length; i++)
            {
                isPng = data[i] == Png.Signature[i];
            }
            if (!isPng || data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
            {
                Debug.LogError("Texture '" + name + "' is not a PNG file.");
                return null;
            }
            int colorType = data[25];
            bool alpha = colorType == 4 || colorType == 6;
            Texture2D tex = new Texture2D(ReadBigEndian(data, 16), ReadBigEndian(data, 20), alpha ? TextureFormat.RGBA32 : TextureFormat.RGB24, false);
            tex.name = name;
            tex.m_Fill = new Color32(255, 255, 255, 255);
            return tex;
        }

        /// <summary>The texture as a sprite covering all of it, one per texture, named like it.</summary>
        internal Sprite AsSprite()
        {
            if (m_Sprite == null)
            {
                m_Sprite = new Sprite(this);
            }
            return m_Sprite;
        }
    }

    /// <summary>The PNG container: signature, chunks and their CRC-32.</summary>
    internal static class Png
    {
        internal static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] s_CrcTable;

        internal static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] head = new byte[8];
            head[0] = (byte)(data.Length >> 24);
            head[1] = (byte)(data.Length >> 16);
            head[2] = (byte)(data.Length >> 8);
            head[3] = (byte)data.Length;
            for (int i = 0; i < 4; i++)
            {
                head[4 + i] = (byte)type[i];
            }
            stream.Write(head, 0, 8);
            stream.Write(data, 0, data.Length);
            // The CRC covers the chunk type and its data.
            uint crc = Update(0xFFFFFFFFu, head, 4, 4);
            crc = Update(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
            stream.WriteByte((byte)(crc >> 24));
            stream.WriteByte((byte)(crc >> 16));
            stream.WriteByte((byte)(crc >> 8));
            stream.WriteByte((byte)crc);
        }

        static uint Update(uint crc, byte[] data, int offset, int count)
        {
            if (s_CrcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                s_CrcTable = table;
            }
            for (int i = offset; i < offset + count; i++)
            {
                crc = s_CrcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }
    }

    public class RenderTexture : Texture
    {
        static int s_LastNativeId;
        internal static RenderTexture s_Active;

        int m_AntiAliasing = 1;
        bool m_Created;
        int m_NativeId;
        /// <summary>The one colour it holds: the clear colour of the last camera that rendered into it.</summary>
        internal Color m_FillColor = new Color(0f, 0f, 0f, 0f);
        /// <summary>How many camera renders drew into it.</summary>
        internal int m_RenderCount;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
        }

        public int antiAliasing
        {
            get { return m_AntiAliasing; }
            set { m_AntiAliasing = value; }
        }

        /// <summary>The texture the next ReadPixels reads; null is the screen.</summary>
        public static RenderTexture active
        {
            get { return s_Active; }
            set { s_Active = value; }
        }

        /// <summary>Allocates the texture: it gets a native id that no other texture has had.</summary>
        public bool Create()
        {
            if (!m_Created)
            {
                m_Created = true;
                m_NativeId = ++s_LastNativeId;
            }
            return true;
        }

        public bool IsCreated()
        {
            return m_Created;
        }

        /// <summary>Frees the texture; the object stays and can be created again (with a new id).</summary>
        public void Release()
        {
            m_Created = false;
            m_NativeId = 0;
        }

        /// <summary>The native texture's id while created; zero before Create and after Release.</summary>
        public IntPtr GetNativeTexturePtr()
        {
            return new IntPtr(m_NativeId);
        }

        internal override void OnObjectDestroyed()
        {
            Release();
            if (ReferenceEquals(s_Active, this))
            {
                s_Active = null;
            }
        }
    }

    public sealed class Sprite : Object
    {
        readonly Texture2D m_Texture;

        internal Sprite(Texture2D texture)
        {
            m_Texture = texture;
            name = texture.name;
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }
    }
}
