// Stand-in for UnityEngine.Texture/Texture2D/RenderTexture: a real pixel array (bottom row first); nothing is drawn.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        Color[] mPixels;

        public Texture() : this(100, 100) { }
        protected Texture(int width, int height) { this.width = width; this.height = height; }

        public int width { get; set; }
        public int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

        // Allocated on first use, so blank placeholders cost nothing.
        internal Color[] pixels
        {
            get
            {
                // Setting width or height throws in Unity, but here it is allowed and silently
                // discards the pixels: the next read gives a fresh zeroed array of the new size.
                if (mPixels == null || mPixels.Length != width * height) mPixels = new Color[width * height];
                return mPixels;
            }
            set { mPixels = value; }
        }
    }

    public class Texture2D : Texture
    {
        public int anisoLevel = 1;

        public Texture2D() { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The format and mipChain arguments are ignored. Pixels stay as float Colors with no
        /// mipmaps and are not rounded to 8 bits per channel as Unity's RGBA32 would round them.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height) { }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
                throw new ArgumentException("Texture rectangle is out of bounds");
            Color[] src = pixels, result = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(src, (y + row) * width + x, result, row * blockWidth, blockWidth);
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != width * height)
                throw new ArgumentException("SetPixels called with invalid number of pixels in the array");
            pixels = (Color[])colors.Clone();
        }

        // Unity uploads the pixels to the GPU here; the stand-in reads and writes the same array, so the
        // pixels are current already.
        public void Apply() { }

        // Copies from RenderTexture.active (the screen when none: black, nothing is drawn here).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            Color[] dst = pixels;
            int sx = (int)source.x, sy = (int)source.y;
            for (int row = 0; row < (int)source.height; row++)
                for (int col = 0; col < (int)source.width; col++)
                {
                    int dx = destX + col, dy = destY + row, px = sx + col, py = sy + row;
                    // Source pixels outside the render texture come out opaque black, and target
                    // pixels outside this texture are skipped, all without error; Unity reports a
                    // read out of bounds.
                    if (dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
                    Color c = new Color(0f, 0f, 0f, 1f);
                    if (rt != null && px >= 0 && py >= 0 && px < rt.width && py < rt.height) c = rt.pixels[py * rt.width + px];
                    dst[dy * width + dx] = c;
                }
        }

        // A real PNG (8-bit RGBA, top row first as PNG wants).
        public byte[] EncodeToPNG()
        {
            byte[] raw = new byte[height * (width * 4 + 1)];
            Color[] src = pixels;
            int i = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                raw[i++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color c = src[y * width + x];
                    raw[i++] = ToByte(c.r); raw[i++] = ToByte(c.g); raw[i++] = ToByte(c.b); raw[i++] = ToByte(c.a);
                }
            }
            using MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] ihdr = new byte[13];
            WriteBE(ihdr, 0, width); WriteBE(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 6;
            WriteChunk(png, "IHDR", ihdr);
            using (MemoryStream z = new MemoryStream())
            {
                using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
                WriteChunk(png, "IDAT", z.ToArray());
            }
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);

        static void WriteBE(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteBE(head, 0, data.Length);
            for (int k = 0; k < 4; k++) head[4 + k] = (byte)type[k];
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            for (int k = 4; k < 8 + data.Length; k++)
            {
                crc ^= k < 8 ? head[k] : data[k - 8];
                for (int bit = 0; bit < 8; bit++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            byte[] tail = new byte[4];
            WriteBE(tail, 0, (int)~crc);
            s.Write(tail);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height) { }
    }
}
