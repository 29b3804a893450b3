// Part of the Xam.Plugin.Media stand-in: encodes the generated picture as a PNG file.
using System;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Plugin.Media
{
    internal static class PngWriter
    {
        private static readonly uint[] CrcTable = BuildCrcTable();

        /// <summary>An 8-bit RGB picture with a colour gradient.</summary>
        public static byte[] Gradient(int width, int height)
        {
            var raw = new byte[height * (1 + width * 3)];
            var i = 0;
            for (var y = 0; y < height; y++)
            {
                raw[i++] = 0; // filter type: none
                for (var x = 0; x < width; x++)
                {
                    raw[i++] = (byte)(255 * x / Math.Max(1, width - 1));
                    raw[i++] = (byte)(255 * y / Math.Max(1, height - 1));
                    raw[i++] = 128;
                }
            }

            var header = new byte[13];
            WriteUInt32(header, 0, (uint)width);
            WriteUInt32(header, 4, (uint)height);
            header[8] = 8;  // bit depth
            header[9] = 2;  // colour type: RGB

            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                WriteChunk(png, "IHDR", header);
                WriteChunk(png, "IDAT", Zlib(raw));
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static byte[] Zlib(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                output.WriteByte(0x78);
                output.WriteByte(0x9C);
                using (var deflate = new DeflateStream(output, CompressionLevel.Optimal, true))
                {
                    deflate.Write(data, 0, data.Length);
                }

                uint a = 1, b = 0;
                foreach (var d in data)
                {
                    a = (a + d) % 65521;
                    b = (b + a) % 65521;
                }
                var adler = new byte[4];
                WriteUInt32(adler, 0, (b << 16) | a);
                output.Write(adler, 0, 4);
                return output.ToArray();
            }
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var typeBytes = Encoding.ASCII.GetBytes(type);
            var buffer = new byte[4];
            WriteUInt32(buffer, 0, (uint)data.Length);
            stream.Write(buffer, 0, 4);
            stream.Write(typeBytes, 0, 4);
            stream.Write(data, 0, data.Length);

            var crc = 0xFFFFFFFFu;
            foreach (var d in typeBytes.Concat(data))
            {
                crc = CrcTable[(crc ^ d) & 0xFF] ^ (crc >> 8);
            }
            WriteUInt32(buffer, 0, crc ^ 0xFFFFFFFFu);
            stream.Write(buffer, 0, 4);
        }

        private static void WriteUInt32(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint[] BuildCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                var c = n;
                for (var k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }
    }
}
