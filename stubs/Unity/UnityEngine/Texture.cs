// Stand-in for Unity's UnityEngine.Texture, Texture2D, RenderTexture and TextureFormat: textures keep a real
// RGBA pixel buffer (row 0 = bottom); nothing is uploaded anywhere, cameras render blank pixels.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only four of Unity's formats exist here, and their numbers match Unity's.
    /// </summary>
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB32 = 5,
        RGB24 = 3,
        RGBA32 = 4,
    }

    public class Texture : Object
    {
        // RGBA bytes, width*height*4, first row = bottom row.
        internal byte[] Pixels = new byte[0];
        int _width;
        int _height;

        public int width => _width;
        public int height => _height;

        internal void Resize(int newWidth, int newHeight)
        {
            if (newWidth < 0 || newHeight < 0)
            {
                throw new ArgumentException("Texture has out of range width / height");
            }
            _width = newWidth;
            _height = newHeight;
            Pixels = new byte[newWidth * newHeight * 4];
        }
    }

    public class Texture2D : Texture
    {
        bool _hasAlpha = true;

        // Blank placeholder (missing art): a small clear texture.
        public Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// mipChain is ignored and only one level of pixels is kept, whereas Unity builds a mip
        /// chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            _hasAlpha = textureFormat != TextureFormat.RGB24;
            Resize(width, height);
            if (!_hasAlpha)
            {
                Fill(new Color32(0, 0, 0, 255));
            }
        }

        public TextureFormat format { get; private set; }

        internal void Fill(Color32 c)
        {
            for (int i = 0; i < Pixels.Length; i += 4)
            {
                Pixels[i] = c.r;
                Pixels[i + 1] = c.g;
                Pixels[i + 2] = c.b;
                Pixels[i + 3] = _hasAlpha ? c.a : (byte)255;
            }
        }

        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0)
            {
                return Color.clear;
            }
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            int i = (y * width + x) * 4;
            return new Color32(Pixels[i], Pixels[i + 1], Pixels[i + 2], Pixels[i + 3]);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
            {
                return;
            }
            Color32 c = color;
            int i = (y * width + x) * 4;
            Pixels[i] = c.r;
            Pixels[i + 1] = c.g;
            Pixels[i + 2] = c.b;
            Pixels[i + 3] = _hasAlpha ? c.a : (byte)255;
        }

        public Color[] GetPixels() => GetPixels(0, 0, width, height);

        // Block read; pixels outside the texture read as clear.
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (blockWidth < 0 || blockHeight < 0)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
            var result = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                for (int col = 0; col < blockWidth; col++)
                {
                    int px = x + col, py = y + row;
                    bool inside = px >= 0 && py >= 0 && px < width && py < height;
                    result[row * blockWidth + col] = inside ? GetPixel(px, py) : Color.clear;
                }
            }
            return result;
        }

        public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            for (int row = 0; row < blockHeight; row++)
            {
                for (int col = 0; col < blockWidth; col++)
                {
                    SetPixel(x + col, y + row, colors[row * blockWidth + col]);
                }
            }
        }

        // Copies a block of the active RenderTexture (blank when none is active) into this texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Byte for byte (a full-screen capture is a million pixels): outside the source reads clear.
            var rt = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int row = 0; row < h; row++)
            {
                int dy = destY + row, py = sy + row;
                if (dy < 0 || dy >= height)
                {
                    continue;
                }
                for (int col = 0; col < w; col++)
                {
                    int dx = destX + col, px = sx + col;
                    if (dx < 0 || dx >= width)
                    {
                        continue;
                    }
                    int d = (dy * width + dx) * 4;
                    // When RenderTexture.active is null, Unity reads the screen. Here that case
                    // writes zero bytes, as a source pixel outside the render texture does, with
                    // alpha 255 on a texture without alpha.
                    bool inside = rt != null && px >= 0 && py >= 0 && px < rt.width && py < rt.height;
                    int i = inside ? (py * rt.width + px) * 4 : 0;
                    Pixels[d] = inside ? rt.Pixels[i] : (byte)0;
                    Pixels[d + 1] = inside ? rt.Pixels[i + 1] : (byte)0;
                    Pixels[d + 2] = inside ? rt.Pixels[i + 2] : (byte)0;
                    Pixels[d + 3] = !_hasAlpha ? (byte)255 : inside ? rt.Pixels[i + 3] : (byte)0;
                }
            }
        }

        // Nothing to upload: the pixel buffer is the texture.
        public void Apply()
        {
        }

        public byte[] EncodeToPNG() => UnityStandIn.Png.Encode(Pixels, width, height, _hasAlpha);

        // Replaces size and pixels with the decoded PNG; false (texture unchanged) if the data is not a readable PNG.
        public bool LoadImage(byte[] data)
        {
            if (!UnityStandIn.Png.TryDecode(data, out var rgba, out var w, out var h))
            {
                return false;
            }
            Resize(w, h);
            Pixels = rgba;
            _hasAlpha = true;
            format = TextureFormat.RGBA32;
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture() : this(256, 256, 24) { }

        public RenderTexture(int width, int height, int depth)
        {
            Resize(width, height);
            this.depth = depth;
        }

        public int depth { get; set; }

        public static RenderTexture active { get; set; }

        // What a camera that draws nothing leaves behind: every pixel cleared to the colour.
        internal void Clear(Color color)
        {
            Color32 c = color;
            for (int i = 0; i < Pixels.Length; i += 4)
            {
                Pixels[i] = c.r;
                Pixels[i + 1] = c.g;
                Pixels[i + 2] = c.b;
                Pixels[i + 3] = c.a;
            }
        }
    }
}
