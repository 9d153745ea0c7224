// Stand-in helper for Unity's image codec behind Texture2D.EncodeToPNG / LoadImage: 8-bit PNG write and read
// (grey, grey+alpha, RGB, RGBA; not interlaced) with zlib from System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityStandIn
{
    public static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] _crcTable;

        // pixels: width*height RGBA bytes, first row = bottom of the image (Unity's order).
        public static byte[] Encode(byte[] rgba, int width, int height, bool withAlpha)
        {
            int channels = withAlpha ? 4 : 3;
            var raw = new byte[(width * channels + 1) * height];
            int o = 0;
            for (int row = height - 1; row >= 0; row--)
            {
                raw[o++] = 0;
                for (int x = 0; x < width; x++)
                {
                    int i = (row * width + x) * 4;
                    for (int c = 0; c < channels; c++)
                    {
                        raw[o++] = rgba[i + c];
                    }
                }
            }
            byte[] compressed;
            using (var ms = new MemoryStream())
            {
                using (var z = new ZLibStream(ms, CompressionLevel.Optimal, true))
                {
                    z.Write(raw, 0, raw.Length);
                }
                compressed = ms.ToArray();
            }
            using (var png = new MemoryStream())
            {
                png.Write(Signature, 0, Signature.Length);
                var header = new byte[13];
                WriteBigEndian(header, 0, (uint)width);
                WriteBigEndian(header, 4, (uint)height);
                header[8] = 8;
                header[9] = (byte)(withAlpha ? 6 : 2);
                WriteChunk(png, "IHDR", header);
                WriteChunk(png, "IDAT", compressed);
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        // Returns false when the bytes are not a PNG this reader understands.
        public static bool TryDecode(byte[] data, out byte[] rgba, out int width, out int height)
        {
            rgba = null;
            width = height = 0;
            // Any data that does not open with the PNG signature, a JPG included, gives false
            // here, whereas Unity's Texture2D.LoadImage also decodes JPG.
            if (data == null || data.Length < 8)
            {
                return false;
            }
            for (int i = 0; i < 8; i++)
            {
                if (data[i] != Signature[i])
                {
                    return false;
                }
            }
            int colorType = -1;
            var idat = new MemoryStream();
            int pos = 8;
            try
            {
                while (pos + 8 <= data.Length)
                {
                    int length = (int)ReadBigEndian(data, pos);
                    string type = Encoding.ASCII.GetString(data, pos + 4, 4);
                    int body = pos + 8;
                    if (length < 0 || body + length + 4 > data.Length)
                    {
                        return false;
                    }
                    if (type == "IHDR")
                    {
                        width = (int)ReadBigEndian(data, body);
                        height = (int)ReadBigEndian(data, body + 4);
                        int bitDepth = data[body + 8];
                        colorType = data[body + 9];
                        int interlace = data[body + 12];
                        // A palette image (colour type 3) or one with 16 bits per channel is
                        // refused here, and the call gives false, whereas Unity's
                        // Texture2D.LoadImage decodes both kinds.
                        if (bitDepth != 8 || interlace != 0 || (colorType != 0 && colorType != 2 && colorType != 4 && colorType != 6))
                        {
                            return false;
                        }
                    }
                    else if (type == "IDAT")
                    {
                        idat.Write(data, body, length);
                    }
                    else if (type == "IEND")
                    {
                        break;
                    }
                    pos = body + length + 4;
                }
                if (colorType < 0 || width <= 0 || height <= 0)
                {
                    return false;
                }
                int channels = colorType == 0 ? 1 : colorType == 4 ? 2 : colorType == 2 ? 3 : 4;
                int stride = width * channels;
                var raw = new byte[(stride + 1) * height];
                idat.Position = 0;
                using (var z = new ZLibStream(idat, CompressionMode.Decompress))
                {
                    int read = 0;
                    while (read < raw.Length)
                    {
                        int n = z.Read(raw, read, raw.Length - read);
                        if (n == 0)
                        {
                            return false;
                        }
                        read += n;
                    }
                }
                var lines = new byte[stride * height];
                for (int y = 0; y < height; y++)
                {
                    Unfilter(raw[y * (stride + 1)], raw, y * (stride + 1) + 1, lines, y * stride, y > 0 ? (y - 1) * stride : -1, stride, channels);
                }
                rgba = new byte[width * height * 4];
                for (int y = 0; y < height; y++)
                {
                    int dstRow = height - 1 - y;
                    for (int x = 0; x < width; x++)
                    {
                        int s = y * stride + x * channels;
                        int d = (dstRow * width + x) * 4;
                        switch (channels)
                        {
                            case 1: rgba[d] = rgba[d + 1] = rgba[d + 2] = lines[s]; rgba[d + 3] = 255; break;
                            case 2: rgba[d] = rgba[d + 1] = rgba[d + 2] = lines[s]; rgba[d + 3] = lines[s + 1]; break;
                            case 3: rgba[d] = lines[s]; rgba[d + 1] = lines[s + 1]; rgba[d + 2] = lines[s + 2]; rgba[d + 3] = 255; break;
                            default: Buffer.BlockCopy(lines, s, rgba, d, 4); break;
                        }
                    }
                }
                return true;
            }
            catch (InvalidDataException)
            {
                return false;
            }
        }

        static void Unfilter(byte filter, byte[] src, int srcOffset, byte[] dst, int dstOffset, int prevOffset, int stride, int bpp)
        {
            for (int i = 0; i < stride; i++)
            {
                int a = i >= bpp ? dst[dstOffset + i - bpp] : 0;
                int b = prevOffset >= 0 ? dst[prevOffset + i] : 0;
                int c = i >= bpp && prevOffset >= 0 ? dst[prevOffset + i - bpp] : 0;
                int predictor;
                switch (filter)
                {
                    case 0: predictor = 0; break;
                    case 1: predictor = a; break;
                    case 2: predictor = b; break;
                    case 3: predictor = (a + b) / 2; break;
                    case 4:
                        int p = a + b - c;
                        int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                        predictor = pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
                        break;
                    default: throw new InvalidDataException("unknown PNG filter");
                }
                dst[dstOffset + i] = (byte)(src[srcOffset + i] + predictor);
            }
        }

        static void WriteChunk(Stream s, string type, byte[] body)
        {
            var head = new byte[8];
            WriteBigEndian(head, 0, (uint)body.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            uint crc = Crc(0xFFFFFFFFu, head, 4, 4);
            crc = Crc(crc, body, 0, body.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            WriteBigEndian(tail, 0, crc);
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte[] bytes, int offset, int count)
        {
            if (_crcTable == null)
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
                _crcTable = table;
            }
            for (int i = offset; i < offset + count; i++)
            {
                crc = _crcTable[(crc ^ bytes[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }

        static void WriteBigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static uint ReadBigEndian(byte[] b, int at) =>
            (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]);
    }
}
