// Stand-in for the comic server's artwork: each comic page is a placeholder picture, a real PNG made on the fly
// (a coloured page with a frame and a few panel borders), so the game's texture loading has real pixels to read.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Telrinia.Server
{
    public static class PlaceholderPng
    {
        public const int PageWidth = 360;
        public const int PageHeight = 540;

        private static readonly byte[][] PageColours =
        {
            new byte[] { 250, 226, 200 },
            new byte[] { 206, 232, 250 },
            new byte[] { 214, 244, 206 },
        };

        private static readonly uint[] CrcTable = MakeCrcTable();

        /// <summary>An RGB PNG of the given comic page (1-based).</summary>
        public static byte[] ComicPage(int page)
        {
            var background = PageColours[(page - 1) % PageColours.Length];
            int panels = page + 1;
            var pixels = new byte[PageWidth * PageHeight * 3];
            for (int y = 0; y < PageHeight; y++)
            {
                for (int x = 0; x < PageWidth; x++)
                {
                    bool frame = x < 8 || x >= PageWidth - 8 || y < 8 || y >= PageHeight - 8;
                    bool panelBorder = (y * panels / PageHeight) != ((y + 4) * panels / PageHeight);
                    int i = (y * PageWidth + x) * 3;
                    if (frame || panelBorder)
                    {
                        pixels[i] = pixels[i + 1] = pixels[i + 2] = 40;
                    }
                    else
                    {
                        pixels[i] = background[0];
                        pixels[i + 1] = background[1];
                        pixels[i + 2] = background[2];
                    }
                }
            }
            return Encode(PageWidth, PageHeight, pixels);
        }

        /// <summary>Encodes 8-bit RGB rows (top row first) as a PNG, every row with filter 0.</summary>
        public static byte[] Encode(int width, int height, byte[] rgb)
        {
            if (rgb.Length != width * height * 3) throw new ArgumentException("expected width * height * 3 bytes", nameof(rgb));
            var raw = new byte[height * (width * 3 + 1)];
            for (int y = 0; y < height; y++)
            {
                Buffer.BlockCopy(rgb, y * width * 3, raw, y * (width * 3 + 1) + 1, width * 3);
            }
            byte[] compressed;
            using (var buffer = new MemoryStream())
            {
                using (var zlib = new ZLibStream(buffer, CompressionLevel.Optimal, true))
                {
                    zlib.Write(raw, 0, raw.Length);
                }
                compressed = buffer.ToArray();
            }

            var header = new byte[13];
            WriteBigEndian(header, 0, (uint) width);
            WriteBigEndian(header, 4, (uint) height);
            header[8] = 8; // bit depth
            header[9] = 2; // colour type: RGB

            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                WriteChunk(png, "IHDR", header);
                WriteChunk(png, "IDAT", compressed);
                WriteChunk(png, "IEND", Array.Empty<byte>());
                return png.ToArray();
            }
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var typeBytes = Encoding.ASCII.GetBytes(type);
            var word = new byte[4];
            WriteBigEndian(word, 0, (uint) data.Length);
            stream.Write(word, 0, 4);
            stream.Write(typeBytes, 0, 4);
            stream.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFFu;
            crc = Crc(crc, typeBytes);
            crc = Crc(crc, data);
            WriteBigEndian(word, 0, crc ^ 0xFFFFFFFFu);
            stream.Write(word, 0, 4);
        }

        private static uint Crc(uint crc, byte[] bytes)
        {
            foreach (var b in bytes)
            {
                crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }

        private static uint[] MakeCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte) (value >> 24);
            buffer[offset + 1] = (byte) (value >> 16);
            buffer[offset + 2] = (byte) (value >> 8);
            buffer[offset + 3] = (byte) value;
        }
    }
}
