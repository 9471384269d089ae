// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture. A Texture2D keeps its pixels in the
// byte layout of its format, bottom row first as in the engine; PNG and JPEG are encoded and decoded
// for real by System.Drawing (libgdiplus under Mono). A RenderTexture draws nothing: its pixels are blank.
// Also UnityEngine.Sprite, a rectangle of a texture.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5, BGRA32 = 14 }
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        /// <summary>
        /// A new texture starts with Point filtering here, while Unity's textures start bilinear.
        /// The value is only stored: GetPixelBilinear blends whatever it is set to.
        /// </summary>
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
        public float mipMapBias { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] data;
        bool mipChain;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height, textureFormat);
            this.mipChain = mipChain;
        }

        public TextureFormat format { get; private set; }
        public int mipmapCount { get { return mipChain ? (int)Math.Log(Math.Max(Math.Max(width, height), 1), 2) + 1 : 1; } }

        void Resize(int w, int h, TextureFormat f)
        {
            width = w;
            height = h;
            format = f;
            data = new byte[w * h * Channels(f).Length];
        }

        // For each byte of a pixel, the colour component it holds (0 r, 1 g, 2 b, 3 a).
        static readonly int[] rgb = { 0, 1, 2 }, argb = { 3, 0, 1, 2 }, bgra = { 2, 1, 0, 3 }, rgba = { 0, 1, 2, 3 };

        static int[] Channels(TextureFormat f)
        {
            switch (f)
            {
                case TextureFormat.RGB24: return rgb;
                case TextureFormat.ARGB32: return argb;
                case TextureFormat.BGRA32: return bgra;
                default: return rgba;
            }
        }

        public Color GetPixel(int x, int y)
        {
            x = Wrap(x, width);
            y = Wrap(y, height);
            int[] ch = Channels(format);
            float[] c = { 0f, 0f, 0f, 1f };
            for (int i = 0; i < ch.Length; i++)
                c[ch[i]] = data[(y * width + x) * ch.Length + i] / 255f;
            return new Color(c[0], c[1], c[2], c[3]);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
                return;
            int[] ch = Channels(format);
            float[] c = { color.r, color.g, color.b, color.a };
            for (int i = 0; i < ch.Length; i++)
                data[(y * width + x) * ch.Length + i] = (byte)Math.Round(Math.Min(Math.Max(c[ch[i]], 0f), 1f) * 255f);
        }

        int Wrap(int i, int n) { return wrapMode == TextureWrapMode.Repeat ? ((i % n) + n) % n : Math.Min(Math.Max(i, 0), n - 1); }

        public Color[] GetPixels() { return GetPixels(0, 0, width, height); }
        /// <summary>
        /// The mip level is ignored: any level gives the full-size pixels, whereas Unity returns
        /// the smaller pixels of that level.
        /// </summary>
        public Color[] GetPixels(int miplevel) { return GetPixels(); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var colors = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    colors[j * blockWidth + i] = GetPixel(x + i, y + j);
            return colors;
        }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
        /// <summary>
        /// The mip level is ignored and the full-size pixels are written, whereas Unity writes the
        /// given level.
        /// </summary>
        public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            Color c00 = GetPixel(x0, y0), c10 = GetPixel(x0 + 1, y0), c01 = GetPixel(x0, y0 + 1), c11 = GetPixel(x0 + 1, y0 + 1);
            Func<float, float, float, float, float> mix = (a, b, c, d) => (a * (1 - fx) + b * fx) * (1 - fy) + (c * (1 - fx) + d * fx) * fy;
            return new Color(mix(c00.r, c10.r, c01.r, c11.r), mix(c00.g, c10.g, c01.g, c11.g), mix(c00.b, c10.b, c01.b, c11.b), mix(c00.a, c10.a, c01.a, c11.a));
        }

        // The pixels are kept as they are set; there is no GPU copy to update.
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        /// <summary>
        /// makeNoLongerReadable is ignored, so the pixels stay readable; Unity then refuses reads
        /// such as GetPixels.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        /// <summary>
        /// Always 0 here, unlike Unity, which gives the texture's handle in the graphics API.
        /// </summary>
        public int GetNativeTextureID() { return 0; }

        public byte[] GetRawTextureData() { return (byte[])data.Clone(); }

        public void LoadRawTextureData(byte[] bytes)
        {
            Array.Copy(bytes, data, data.Length);
        }

        // Reads the active render target, which holds blank pixels since nothing is drawn.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var blank = new Color[(int)source.width * (int)source.height];
            SetPixels(destX, destY, (int)source.width, (int)source.height, blank);
        }

        public byte[] EncodeToPNG() { return Encode(ImageFormat.Png, null); }
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }

        public byte[] EncodeToJPG(int quality)
        {
            var parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Min(Math.Max(quality, 1), 100));
            return Encode(ImageFormat.Jpeg, parameters);
        }

        byte[] Encode(ImageFormat imageFormat, EncoderParameters parameters)
        {
            using (var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            using (var stream = new MemoryStream())
            {
                BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                var row = new byte[width * 4];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Color c = GetPixel(x, y);
                        float a = imageFormat.Equals(ImageFormat.Png) ? c.a : 1f;
                        row[x * 4] = (byte)Math.Round(c.b * 255f);
                        row[x * 4 + 1] = (byte)Math.Round(c.g * 255f);
                        row[x * 4 + 2] = (byte)Math.Round(c.r * 255f);
                        row[x * 4 + 3] = (byte)Math.Round(a * 255f);
                    }
                    Marshal.Copy(row, 0, bits.Scan0 + (height - 1 - y) * bits.Stride, row.Length);
                }
                bitmap.UnlockBits(bits);
                if (parameters == null)
                    bitmap.Save(stream, imageFormat);
                else
                    bitmap.Save(stream, ImageCodecInfo.GetImageEncoders().First(e => e.FormatID == imageFormat.Guid), parameters);
                return stream.ToArray();
            }
        }

        // As in the engine, the texture takes the image's size; JPEG loads as RGB24, other images as ARGB32.
        public bool LoadImage(byte[] bytes)
        {
            Bitmap bitmap;
            try
            {
                // libgdiplus reports data it can't decode only when the image is first read.
                bitmap = new Bitmap(new MemoryStream(bytes));
                Resize(bitmap.Width, bitmap.Height, bitmap.RawFormat.Equals(ImageFormat.Jpeg) ? TextureFormat.RGB24 : TextureFormat.ARGB32);
            }
            catch (ArgumentException)
            {
                return false;
            }
            using (bitmap)
            {
                BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                var row = new byte[width * 4];
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(bits.Scan0 + (height - 1 - y) * bits.Stride, row, 0, row.Length);
                    for (int x = 0; x < width; x++)
                        SetPixel(x, y, new Color(row[x * 4 + 2] / 255f, row[x * 4 + 1] / 255f, row[x * 4] / 255f, row[x * 4 + 3] / 255f));
                }
                bitmap.UnlockBits(bits);
            }
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        // The render target that ReadPixels reads; its content is blank.
        public static RenderTexture active { get; set; }

        public int depth { get; private set; }
        public RenderTextureFormat format { get; set; }
        public Rendering.TextureDimension dimension { get; set; } = Rendering.TextureDimension.Tex2D;
        public bool isPowerOfTwo { get; set; }
        public bool useMipMap { get; set; }
        public int antiAliasing { get; set; } = 1;

        public void Release() { }
        /// <summary>
        /// Leaves equirect unchanged, whereas Unity draws this cubemap into it.
        /// </summary>
        public void ConvertToEquirect(RenderTexture equirect, Camera.MonoOrStereoscopicEye eye) { }
    }

    public class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }
        Rect rect;
        Vector2 pivot;
        float pixelsPerUnit;

        // The sprite's extent in its own space: its rectangle in units, around the pivot.
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                return new Bounds(new Vector3(size.x * (0.5f - pivot.x), size.y * (0.5f - pivot.y), 0f), size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = "" };
        }
    }
}
