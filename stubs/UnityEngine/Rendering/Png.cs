// Stand-in for the engine's PNG codec behind Texture2D.EncodeToPNG/LoadImage: 8-bit PNGs, zlib data, CRC32 chunks.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine.Internal
{
    internal static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] s_crcTable;

        static uint Crc(byte[] type, byte[] data)
        {
            if (s_crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                s_crcTable = t;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in type) crc = s_crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            foreach (byte b in data) crc = s_crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        static void WriteUInt(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        static uint ReadUInt(byte[] b, int at) { return (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]); }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] t = Encoding.ASCII.GetBytes(type);
            WriteUInt(s, (uint)data.Length);
            s.Write(t, 0, 4);
            s.Write(data, 0, data.Length);
            WriteUInt(s, Crc(t, data));
        }

        // pixels run bottom row first (the texture's order); a PNG stores the top row first.
        public static byte[] Encode(int width, int height, bool alpha, Color32[] pixels)
        {
            int channels = alpha ? 4 : 3, stride = width * channels;
            var raw = new byte[(stride + 1) * height];
            for (int row = 0; row < height; row++)
            {
                int o = row * (stride + 1), src = (height - 1 - row) * width;
                raw[o++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color32 p = pixels[src + x];
                    raw[o++] = p.r; raw[o++] = p.g; raw[o++] = p.b;
                    if (alpha) raw[o++] = p.a;
                }
            }
            var ihdr = new MemoryStream();
            WriteUInt(ihdr, (uint)width); WriteUInt(ihdr, (uint)height);
            ihdr.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 }, 0, 5);
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        public static bool TryDecode(byte[] data, out int width, out int height, out bool alpha, out Color32[] pixels)
        {
            width = height = 0; alpha = false; pixels = null;
            // Only non-interlaced PNGs with 8-bit grey, grey-alpha, RGB or RGBA pixels decode.
            // Palette and 16-bit images, interlaced images and JPG data all give false here,
            // although Unity's LoadImage also reads JPG.
            if (data == null || data.Length < 8) return false;
            for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
            int colorType = -1, depth = 0, interlace = 0;
            var idat = new MemoryStream();
            int at = 8;
            try
            {
                while (at + 12 <= data.Length)
                {
                    int len = (int)ReadUInt(data, at);
                    string type = Encoding.ASCII.GetString(data, at + 4, 4);
                    var body = new byte[len];
                    Array.Copy(data, at + 8, body, 0, len);
                    if (Crc(Encoding.ASCII.GetBytes(type), body) != ReadUInt(data, at + 8 + len)) return false;
                    at += 12 + len;
                    if (type == "IHDR")
                    {
                        width = (int)ReadUInt(body, 0); height = (int)ReadUInt(body, 4);
                        depth = body[8]; colorType = body[9]; interlace = body[12];
                    }
                    else if (type == "IDAT") idat.Write(body, 0, body.Length);
                    else if (type == "IEND") break;
                }
                if (depth != 8 || interlace != 0) return false;
                int channels;
                switch (colorType) { case 0: channels = 1; break; case 2: channels = 3; break; case 4: channels = 2; break; case 6: channels = 4; break; default: return false; }
                int stride = width * channels;
                var raw = new MemoryStream();
                idat.Position = 0;
                using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
                byte[] scanlines = raw.ToArray();
                if (scanlines.Length < (stride + 1) * height) return false;
                var prev = new byte[stride];
                var line = new byte[stride];
                pixels = new Color32[width * height];
                for (int row = 0; row < height; row++)
                {
                    int rowStart = row * (stride + 1), filter = scanlines[rowStart];
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= channels ? line[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                        int pred;
                        switch (filter)
                        {
                            case 0: pred = 0; break;
                            case 1: pred = a; break;
                            case 2: pred = b; break;
                            case 3: pred = (a + b) / 2; break;
                            case 4:
                                int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                                pred = pa <= pb && pa <= pc ? a : pb <= pc ? b : c; break;
                            default: return false;
                        }
                        line[i] = (byte)(scanlines[rowStart + 1 + i] + pred);
                    }
                    int dst = (height - 1 - row) * width;
                    for (int x = 0; x < width; x++)
                    {
                        int s = x * channels;
                        byte r, g, bl, al = 255;
                        if (channels <= 2) { r = g = bl = line[s]; if (channels == 2) al = line[s + 1]; }
                        else { r = line[s]; g = line[s + 1]; bl = line[s + 2]; if (channels == 4) al = line[s + 3]; }
                        pixels[dst + x] = new Color32(r, g, bl, al);
                    }
                    var swap = prev; prev = line; line = swap;
                }
                alpha = colorType == 4 || colorType == 6;
                return true;
            }
            catch (Exception e) when (e is InvalidDataException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                return false;
            }
        }
    }
}
