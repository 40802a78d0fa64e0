// Stand-in for UnityEngine.Texture/Texture2D/RenderTexture/Sprite: textures keep their pixels; EncodeToPNG/LoadImage write and read real PNGs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, BGRA32 = 14 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

    public class Texture : Object
    {
        internal int m_width, m_height;
        public virtual int width { get { return m_width; } set { m_width = value; } }
        public virtual int height { get { return m_height; } set { m_height = value; } }
    }

    public class Texture2D : Texture
    {
        Color[] m_pixels;
        TextureFormat m_format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { Init(width, height, textureFormat); }

        void Init(int w, int h, TextureFormat format)
        {
            m_width = Math.Max(w, 0); m_height = Math.Max(h, 0); m_format = format;
            m_pixels = new Color[m_width * m_height];
        }

        public override int width { get { return m_width; } set { throw new NotSupportedException("Texture2D width is read-only; use Resize"); } }
        public override int height { get { return m_height; } set { throw new NotSupportedException("Texture2D height is read-only; use Resize"); } }
        public TextureFormat format { get { return m_format; } }
        public bool isReadable { get { return true; } }

        // What a pixel of this format can hold: 8 bits a channel, no colour in Alpha8, no alpha in RGB24/RGB565.
        Color Store(Color c)
        {
            Color32 q = c;
            switch (m_format)
            {
                case TextureFormat.Alpha8: return new Color(1f, 1f, 1f, q.a / 255f);
                // RGB565 stores 8 bits a channel here, as does ARGB4444 through the default case.
                // In Unity these formats hold 5/6/5 and 4 bits a channel.
                case TextureFormat.RGB24: case TextureFormat.RGB565: return new Color(q.r / 255f, q.g / 255f, q.b / 255f, 1f);
                default: return q;
            }
        }

        static int Wrap(int v, int size) { return size == 0 ? 0 : ((v % size) + size) % size; }

        /// <summary>
        /// Coordinates always repeat here. In Unity, GetPixel clamps or repeats according to the
        /// texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return m_pixels.Length == 0 ? Color.clear : m_pixels[Wrap(y, m_height) * m_width + Wrap(x, m_width)]; }
        public void SetPixel(int x, int y, Color color)
        {
            // A coordinate outside the texture is dropped here. In Unity, SetPixel clamps or
            // repeats it according to the wrap mode.
            if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
            m_pixels[y * m_width + x] = Store(color);
        }

        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * m_width - 0.5f, y = v * m_height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(bottom, top, fy);
        }

        public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
        /// <summary>
        /// No mip levels are kept, so any miplevel returns the full-size pixels. In Unity, each
        /// level returns that mip's smaller array.
        /// </summary>
        public Color[] GetPixels(int miplevel) { return GetPixels(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }
        public void SetPixels(Color[] colors) { SetPixels(0, 0, m_width, m_height, colors); }
        public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public Color32[] GetPixels32()
        {
            var result = new Color32[m_pixels.Length];
            for (int i = 0; i < result.Length; i++) result[i] = m_pixels[i];
            return result;
        }
        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < m_pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = Store(colors[i]);
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        // As in Unity, the contents after a resize are undefined: here, cleared.
        public bool Resize(int width, int height) { Init(width, height, m_format); return true; }
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { Init(width, height, format); return true; }

        // Copies from the active render texture (the screen, with nothing drawn, reads black).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var rt = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                    SetPixel(destX + i, destY + j, rt == null ? Color.black : rt.Read(sx + i, sy + j));
        }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }

        public byte[] EncodeToPNG()
        {
            bool alpha = m_format != TextureFormat.RGB24 && m_format != TextureFormat.RGB565;
            return Internal.Png.Encode(m_width, m_height, alpha, GetPixels32());
        }

        // Reads a PNG (the forms EncodeToPNG writes, and other 8-bit ones); the texture takes its size.
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        /// <summary>
        /// The markNonReadable argument is ignored, so isReadable stays true. In Unity, passing
        /// true makes the texture unreadable after loading.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            int w, h; bool alpha; Color32[] pixels;
            if (!Internal.Png.TryDecode(data, out w, out h, out alpha, out pixels)) return false;
            Init(w, h, alpha ? TextureFormat.RGBA32 : TextureFormat.RGB24);
            SetPixels32(pixels);
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_pool = new List<RenderTexture>();
        Color[] m_pixels;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_width = width; m_height = height; this.depth = depth; this.format = format;
            m_pixels = new Color[Math.Max(width, 0) * Math.Max(height, 0)];
        }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; private set; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            var rt = s_pool.Find(t => t.m_width == width && t.m_height == height && t.depth == depthBuffer && t.format == format);
            if (rt == null) return new RenderTexture(width, height, depthBuffer, format);
            s_pool.Remove(rt);
            return rt;
        }
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !s_pool.Contains(temp)) s_pool.Add(temp); }

        internal Color Read(int x, int y)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height) return Color.black;
            return m_pixels[y * m_width + x];
        }
        internal void Write(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_width && y < m_height) m_pixels[y * m_width + x] = c; }
        internal void Fill(Color c) { for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = c; }
    }

    public sealed class Sprite : Object { }
}
