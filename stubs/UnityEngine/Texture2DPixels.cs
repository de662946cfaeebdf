// Engine stand-in: UnityEngine.Texture2D's pixels. A texture holds its pixels (blank at first); ReadPixels copies
// from the screen, where nothing draws, so it copies blank pixels; EncodeToPNG writes a real PNG of the pixels.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public partial class Texture2D
    {
        private Color[] pixels;

        private Color[] Pixels
        {
            get { return pixels != null && pixels.Length == width * height ? pixels : pixels = new Color[width * height]; }
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                Pixels[y * width + x] = color;
            }
        }

        /// <summary>The colour at normalised coordinates (0..1 over the texture), blended from the four nearest pixels.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            if (width == 0 || height == 0)
            {
                return Color.clear;
            }
            // Coordinates are clamped to the edge pixels whatever the wrap mode, where Unity
            // repeats them on a texture set to repeat.
            float x = Mathf.Clamp(u * width - 0.5f, 0f, width - 1), y = Mathf.Clamp(v * height - 0.5f, 0f, height - 1);
            int x0 = (int)x, y0 = (int)y, x1 = Math.Min(x0 + 1, width - 1), y1 = Math.Min(y0 + 1, height - 1);
            Color bottom = Color.Lerp(Pixels[y0 * width + x0], Pixels[y0 * width + x1], x - x0);
            Color top = Color.Lerp(Pixels[y1 * width + x0], Pixels[y1 * width + x1], x - x0);
            return Color.Lerp(bottom, top, y - y0);
        }

        /// <summary>Copies a screen rectangle to (destX, destY); the screen is blank here.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, Color.clear);
                }
            }
        }

        /// <summary>
        /// Empty here, because the pixels are read straight from the array. Unity uploads the set
        /// pixels to the GPU in this call.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>A PNG (8-bit RGB for RGB24, else RGBA), rows from the top as PNG stores them.</summary>
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = Pixels[y * width + x];
                    foreach (float part in alpha ? new[] { c.r, c.g, c.b, c.a } : new[] { c.r, c.g, c.b })
                    {
                        raw.WriteByte((byte)Mathf.Round(Mathf.Clamp01(part) * 255f));
                    }
                }
            }
            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                raw.WriteTo(zlib);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void BigEndian(byte[] buffer, int at, int value)
        {
            buffer[at] = (byte)(value >> 24);
            buffer[at + 1] = (byte)(value >> 16);
            buffer[at + 2] = (byte)(value >> 8);
            buffer[at + 3] = (byte)value;
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            BigEndian(chunk, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            Array.Copy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
                }
            }
            BigEndian(chunk, data.Length + 8, (int)~crc);
            png.Write(chunk, 0, chunk.Length);
        }
    }
}
