// Stand-in for the Unity engine (UnityEngine): materials, sprites, textures, renderers and render settings. Plain, for running the game without Unity (nothing is drawn).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    // A material keeps its colour and the shader values set on it.
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        /// <summary>
        /// This colour is kept apart from the values set with SetColor and read with GetColor. In
        /// Unity, color reads and writes the shader's main colour property.
        /// </summary>
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float value) ? value : 0f;
        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color value) ? value : new Color(0f, 0f, 0f, 0f);
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    // Blank: every pixel is transparent black.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // A real PNG: 8-bit RGBA.
        public byte[] EncodeToPNG()
        {
            int channels = 4;
            var raw = new MemoryStream();
            using (var zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * channels];
                for (int y = height - 1; y >= 0; y--)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            PutInt(header, 0, width);
            PutInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PutInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var bytes = new byte[12 + data.Length];
            PutInt(bytes, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, bytes, 4);
            Array.Copy(data, 0, bytes, 8, data.Length);
            PutInt(bytes, 8 + data.Length, (int)Crc32(bytes, 4, 4 + data.Length));
            stream.Write(bytes, 0, bytes.Length);
        }

        static uint[] crcTable;

        // The CRC-32 of PNG chunks (polynomial 0xEDB88320).
        static uint Crc32(byte[] data, int offset, int count)
        {
            if (crcTable == null)
            {
                crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    crcTable[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++)
                crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
}
