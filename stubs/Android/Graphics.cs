// Stands in for Mono.Android's Android.Graphics, Android.Graphics.Drawables and
// Android.Graphics.Drawables.Shapes: colours, paints, rectangles, canvases, drawables and bitmaps, with
// only the members the Android head calls. Bitmaps hand decoding, scaling and encoding on to
// SixLabors.ImageSharp; a canvas fills shapes into its bitmap and records text without rasterising it;
// text is measured in a monospaced face whose advance is 0.6 of the text size.
using System;
using System.Collections.Generic;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;

namespace Android.Graphics
{
    /// <summary>
    /// A colour packed as ARGB.
    /// </summary>
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            _argb = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public static Color Transparent => new Color(0);

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public byte A => (byte)(_argb >> 24);

        public byte R => (byte)(_argb >> 16);

        public byte G => (byte)(_argb >> 8);

        public byte B => (byte)_argb;

        public int ToArgb() => _argb;

        public override string ToString() => $"#{_argb:X8}";
    }

    public class Rect : Java.Lang.Object
    {
        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    /// <summary>
    /// Pixel formats, as a drawable gives its opacity.
    /// </summary>
    public enum Format
    {
        Translucent = -3
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        UnderlineText = 8
    }

    /// <summary>
    /// How shapes and text are drawn.
    /// </summary>
    public class Paint : Java.Lang.Object
    {
        private const double _advanceOfTextSize = 0.6;
        private Style _style = Style.Fill;

        public Color Color { get; set; } = new Color(unchecked((int)0xFF000000));

        public float StrokeWidth { get; set; }

        public PaintFlags Flags { get; set; }

        public float TextSize { get; set; } = 12f;

        public void SetStyle(Style style) => _style = style;

        public Style GetStyle() => _style;

        /// <summary>
        /// The box of the characters from <paramref name="start"/> to <paramref name="end"/>, from the
        /// baseline: ascent 0.8 and descent 0.2 of the text size.
        /// </summary>
        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            if ((start | end | (end - start) | (text.Length - end)) < 0)
            {
                throw new IndexOutOfRangeException();
            }

            if (end == start)
            {
                bounds.Set(0, 0, 0, 0);
                return;
            }

            // Rounded to a thousandth first, so float error does not push an exact width up a pixel.
            static int Outward(double pixels) => (int)Math.Ceiling(Math.Round(pixels, 3));
            bounds.Set(0, -Outward(TextSize * 0.8), Outward((end - start) * TextSize * _advanceOfTextSize), Outward(TextSize * 0.2));
        }

        public sealed class Style : Java.Lang.Object
        {
            private Style()
            {
            }

            public static Style Fill { get; } = new Style();

            public static Style Stroke { get; } = new Style();
        }
    }

    /// <summary>
    /// Draws into a bitmap: shapes are filled into its pixels whatever the paint's style; text is
    /// recorded, not rasterised.
    /// </summary>
    public class Canvas : Java.Lang.Object
    {
        private readonly Bitmap _bitmap;
        private readonly List<string> _texts = new List<string>();

        public Canvas(Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        /// <summary>
        /// Stand-in state: the texts drawn, oldest first.
        /// </summary>
        public IReadOnlyList<string> Texts => _texts;

        /// <summary>
        /// Paints the pixels whose centres lie in the circle in the paint's colour.
        /// </summary>
        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
            for (var y = Math.Max(0, (int)(cy - radius)); y < Math.Min(_bitmap.Height, cy + radius); y++)
            {
                for (var x = Math.Max(0, (int)(cx - radius)); x < Math.Min(_bitmap.Width, cx + radius); x++)
                {
                    if ((x + 0.5f - cx) * (x + 0.5f - cx) + (y + 0.5f - cy) * (y + 0.5f - cy) <= radius * radius)
                    {
                        _bitmap.SetPixel(x, y, paint.Color);
                    }
                }
            }
        }

        public void DrawText(string text, float x, float y, Paint paint) => _texts.Add(text);
    }

    /// <summary>
    /// A decoded image, held as an ImageSharp image.
    /// </summary>
    public sealed class Bitmap : Java.Lang.Object
    {
        private readonly Image<Rgba32> _image;

        internal Bitmap(Image<Rgba32> image)
        {
            _image = image;
        }

        public int Width => _image.Width;

        public int Height => _image.Height;

        /// <summary>
        /// A transparent bitmap of that size.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new Image<Rgba32>(width, height));

        public int GetPixel(int x, int y)
        {
            var pixel = _image[x, y];
            return new Color(pixel.R, pixel.G, pixel.B, pixel.A).ToArgb();
        }

        public void SetPixel(int x, int y, Color color) => _image[x, y] = new Rgba32(color.R, color.G, color.B, color.A);

        /// <summary>
        /// A copy stretched to the size; without filtering the nearest pixel is taken, with it pixels
        /// are blended bilinearly.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (dstWidth <= 0 || dstHeight <= 0)
            {
                throw new ArgumentException("width and height must be > 0");
            }

            var sampler = filter ? KnownResamplers.Triangle : KnownResamplers.NearestNeighbor;
            return new Bitmap(src._image.Clone(c => c.Resize(dstWidth, dstHeight, sampler)));
        }

        /// <summary>
        /// Frees the pixels; the bitmap can't be drawn or read after this.
        /// </summary>
        public void Recycle() => _image.Dispose();

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (format == CompressFormat.Jpeg)
            {
                _image.Save(stream, new JpegEncoder { Quality = quality });
            }
            else
            {
                _image.Save(stream, new PngEncoder());
            }

            return true;
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            private CompressFormat()
            {
            }

            public static CompressFormat Jpeg { get; } = new CompressFormat();

            public static CompressFormat Png { get; } = new CompressFormat();
        }

        public sealed class Config : Java.Lang.Object
        {
            private Config()
            {
            }

            public static Config Argb8888 { get; } = new Config();
        }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Decodes a JPEG, PNG or other image ImageSharp reads; null when the bytes are no image.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            try
            {
                return new Bitmap(Image.Load<Rgba32>(new ReadOnlySpan<byte>(data, offset, length)));
            }
            catch (UnknownImageFormatException)
            {
                return null;
            }
            catch (InvalidImageContentException)
            {
                return null;
            }
        }
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>
    /// Something that can be drawn within its bounds. The stand-in's own drawables are never drawn,
    /// faded or tinted.
    /// </summary>
    public abstract class Drawable : Java.Lang.Object
    {
        private protected const string NotUsed = "The app does not draw, fade or tint this drawable.";

        public Rect Bounds { get; } = new Rect();

        public abstract int Opacity { get; }

        public void SetBounds(int left, int top, int right, int bottom) => Bounds.Set(left, top, right, bottom);

        public abstract void Draw(Canvas canvas);

        public abstract void SetAlpha(int alpha);

        public abstract void SetColorFilter(ColorFilter colorFilter);
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }

        public override int Opacity => throw new NotSupportedException(NotUsed);

        public override void Draw(Canvas canvas) => throw new NotSupportedException(NotUsed);

        public override void SetAlpha(int alpha) => throw new NotSupportedException(NotUsed);

        public override void SetColorFilter(ColorFilter colorFilter) => throw new NotSupportedException(NotUsed);
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shapes.Shape shape)
        {
        }

        public Paint Paint { get; } = new Paint();

        public override int Opacity => throw new NotSupportedException(NotUsed);

        public override void Draw(Canvas canvas) => throw new NotSupportedException(NotUsed);

        public override void SetAlpha(int alpha) => throw new NotSupportedException(NotUsed);

        public override void SetColorFilter(ColorFilter colorFilter) => throw new NotSupportedException(NotUsed);
    }

    /// <summary>
    /// Drawables stacked in order, the first at the bottom.
    /// </summary>
    public class LayerDrawable : Drawable
    {
        private readonly Drawable[] _layers;

        public LayerDrawable(Drawable[] layers)
        {
            _layers = layers;
        }

        public int NumberOfLayers => _layers.Length;

        public Drawable GetDrawable(int index) => _layers[index];

        public override int Opacity => throw new NotSupportedException(NotUsed);

        public override void Draw(Canvas canvas) => throw new NotSupportedException(NotUsed);

        public override void SetAlpha(int alpha) => throw new NotSupportedException(NotUsed);

        public override void SetColorFilter(ColorFilter colorFilter) => throw new NotSupportedException(NotUsed);
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
    }

    public class RectShape : Shape
    {
    }
}
