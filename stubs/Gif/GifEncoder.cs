// Stand-in for the GIF encoder (gif.encoder.unity): writes a real looping GIF89a, frames quantized to a 3-3-2 colour palette and LZW-compressed.
using System;
using System.IO;
using UnityEngine;

namespace gif.encoder.unity
{
    public class GifEncoder
    {
        readonly Stream m_out;
        bool m_headerWritten;
        int m_width, m_height;

        public GifEncoder(Stream output) { m_out = output; }

        /// <summary>Adds a frame (rows bottom-up, as Unity stores them) shown for delaySeconds.</summary>
        public void AddFrame(Color32[] pixels, int width, int height, float delaySeconds)
        {
            if (!m_headerWritten) WriteHeader(width, height);
            if (width != m_width || height != m_height) throw new ArgumentException("every frame of a GIF has the size of the first");
            int delay = Mathf.Max(1, Mathf.RoundToInt(delaySeconds * 100f));
            m_out.Write(new byte[] { 0x21, 0xF9, 4, 0, (byte)delay, (byte)(delay >> 8), 0, 0 }, 0, 8);
            m_out.WriteByte(0x2C);
            WriteShort(0); WriteShort(0); WriteShort(width); WriteShort(height);
            m_out.WriteByte(0);
            var indices = new byte[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[(height - 1 - y) * width + x];
                    indices[y * width + x] = (byte)((c.r & 0xE0) | ((c.g & 0xE0) >> 3) | (c.b >> 6));
                }
            WriteLzw(indices);
        }

        /// <summary>Ends the GIF.</summary>
        public void Finish()
        {
            if (!m_headerWritten) WriteHeader(1, 1);
            m_out.WriteByte(0x3B);
            m_out.Flush();
        }

        void WriteHeader(int width, int height)
        {
            m_headerWritten = true; m_width = width; m_height = height;
            var sig = System.Text.Encoding.ASCII.GetBytes("GIF89a");
            m_out.Write(sig, 0, sig.Length);
            WriteShort(width); WriteShort(height);
            m_out.WriteByte(0xF7); m_out.WriteByte(0); m_out.WriteByte(0);
            for (int i = 0; i < 256; i++)
            {
                m_out.WriteByte((byte)((i & 0xE0) * 255 / 0xE0));
                m_out.WriteByte((byte)(((i << 3) & 0xE0) * 255 / 0xE0));
                m_out.WriteByte((byte)((i & 3) * 85));
            }
            // Loop forever (the NETSCAPE2.0 application extension).
            var loop = new byte[] { 0x21, 0xFF, 11, (byte)'N', (byte)'E', (byte)'T', (byte)'S', (byte)'C', (byte)'A', (byte)'P', (byte)'E', (byte)'2', (byte)'.', (byte)'0', 3, 1, 0, 0, 0 };
            m_out.Write(loop, 0, loop.Length);
        }

        void WriteShort(int v) { m_out.WriteByte((byte)v); m_out.WriteByte((byte)(v >> 8)); }

        // Variable-width LZW with 8-bit roots, packed into sub-blocks of at most 255 bytes.
        void WriteLzw(byte[] indices)
        {
            const int clear = 256, end = 257;
            m_out.WriteByte(8);
            var block = new byte[255];
            int blockLen = 0, bitBuf = 0, bitCount = 0, codeSize = 9, next = 258;
            var table = new System.Collections.Generic.Dictionary<int, int>();
            Action<int> emit = code =>
            {
                bitBuf |= code << bitCount;
                bitCount += codeSize;
                while (bitCount >= 8)
                {
                    block[blockLen++] = (byte)bitBuf;
                    bitBuf >>= 8; bitCount -= 8;
                    if (blockLen == 255) { m_out.WriteByte(255); m_out.Write(block, 0, 255); blockLen = 0; }
                }
            };
            emit(clear);
            int prefix = indices.Length > 0 ? indices[0] : -1;
            for (int i = 1; i < indices.Length; i++)
            {
                int key = (prefix << 8) | indices[i], code;
                if (table.TryGetValue(key, out code)) { prefix = code; continue; }
                emit(prefix);
                if (next < 4096)
                {
                    table[key] = next++;
                    if (next > (1 << codeSize) && codeSize < 12) codeSize++;
                }
                else { emit(clear); table.Clear(); next = 258; codeSize = 9; }
                prefix = indices[i];
            }
            if (prefix >= 0) { emit(prefix); if (next >= (1 << codeSize) && codeSize < 12) codeSize++; }
            emit(end);
            if (bitCount > 0) { block[blockLen++] = (byte)bitBuf; if (blockLen == 255) { m_out.WriteByte(255); m_out.Write(block, 0, 255); blockLen = 0; } }
            if (blockLen > 0) { m_out.WriteByte((byte)blockLen); m_out.Write(block, 0, blockLen); }
            m_out.WriteByte(0);
        }
    }
}
