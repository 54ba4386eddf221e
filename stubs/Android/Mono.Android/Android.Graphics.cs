// Stand-in for Mono.Android's Android.Graphics namespace: the Color value type, bitmaps that keep
// their size and encoded bytes (so images can be shown and uploaded), BitmapFactory reading the
// size from PNG/JPEG/GIF/BMP headers, and Canvas/Paint/Matrix/Rect/Typeface as plain values whose
// drawing does nothing.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace Android.Graphics
{
    /// <summary>
    /// An ARGB colour.
    /// </summary>
    public partial struct Color : IEquatable<Color>
    {
        private readonly int argb;

        /// <summary>
        /// A colour from its packed ARGB value.
        /// </summary>
        public Color(int argb)
        {
            this.argb = argb;
        }

        /// <summary>
        /// An opaque colour from red, green and blue.
        /// </summary>
        public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255)
        {
        }

        /// <summary>
        /// A colour from red, green, blue and alpha.
        /// </summary>
        public Color(byte r, byte g, byte b, byte a)
        {
            argb = (a << 24) | (r << 16) | (g << 8) | b;
        }

        /// <summary>
        /// An opaque colour from red, green and blue (0–255).
        /// </summary>
        public Color(int r, int g, int b) : this((byte)r, (byte)g, (byte)b, (byte)255)
        {
        }

        /// <summary>
        /// A colour from red, green, blue and alpha (0–255).
        /// </summary>
        public Color(int r, int g, int b, int a) : this((byte)r, (byte)g, (byte)b, (byte)a)
        {
        }

        /// <summary>The alpha component.</summary>
        public byte A => (byte)(argb >> 24);

        /// <summary>The red component.</summary>
        public byte R => (byte)(argb >> 16);

        /// <summary>The green component.</summary>
        public byte G => (byte)(argb >> 8);

        /// <summary>The blue component.</summary>
        public byte B => (byte)argb;

        /// <summary>
        /// The packed ARGB value.
        /// </summary>
        public int ToArgb()
        {
            return argb;
        }

        /// <summary>
        /// The packed ARGB value.
        /// </summary>
        public static implicit operator int(Color c)
        {
            return c.argb;
        }

        /// <summary>
        /// A colour from alpha, red, green and blue.
        /// </summary>
        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color(red, green, blue, alpha);
        }

        /// <summary>
        /// An opaque colour from red, green and blue.
        /// </summary>
        public static Color Rgb(int red, int green, int blue)
        {
            return new Color(red, green, blue);
        }

        /// <summary>
        /// Parses "#RRGGBB", "#AARRGGBB", "#RGB", "#ARGB" or a colour name (red, blue, white…).
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            string s = colorString?.Trim() ?? throw new ArgumentException("Unknown color");
            if (s.StartsWith("#"))
            {
                string hex = s.Substring(1);
                if (hex.Length == 3 || hex.Length == 4)
                {
                    hex = string.Concat(System.Linq.Enumerable.Select(hex, ch => new string(ch, 2)));
                }
                if (hex.Length == 6)
                {
                    hex = "FF" + hex;
                }
                if (hex.Length == 8 && uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
                {
                    return new Color(unchecked((int)v));
                }
                throw new ArgumentException("Unknown color");
            }
            switch (s.ToLowerInvariant())
            {
                case "black": return Black;
                case "darkgray": case "darkgrey": return DarkGray;
                case "gray": case "grey": return Gray;
                case "lightgray": case "lightgrey": return LightGray;
                case "white": return White;
                case "red": return Red;
                case "green": return Green;
                case "blue": return Blue;
                case "yellow": return Yellow;
                case "cyan": return Cyan;
                case "magenta": return Magenta;
                case "transparent": return Transparent;
            }
            throw new ArgumentException("Unknown color");
        }

        /// <summary>The red component of a packed colour.</summary>
        public static int GetRedComponent(int color) => (color >> 16) & 0xFF;

        /// <summary>The green component of a packed colour.</summary>
        public static int GetGreenComponent(int color) => (color >> 8) & 0xFF;

        /// <summary>The blue component of a packed colour.</summary>
        public static int GetBlueComponent(int color) => color & 0xFF;

        /// <summary>The alpha component of a packed colour.</summary>
        public static int GetAlphaComponent(int color) => (color >> 24) & 0xFF;

        /// <summary>Black.</summary>
        public static Color Black => new Color(unchecked((int)0xFF000000));

        /// <summary>Dark grey.</summary>
        public static Color DarkGray => new Color(unchecked((int)0xFF444444));

        /// <summary>Grey.</summary>
        public static Color Gray => new Color(unchecked((int)0xFF888888));

        /// <summary>Light grey.</summary>
        public static Color LightGray => new Color(unchecked((int)0xFFCCCCCC));

        /// <summary>White.</summary>
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        /// <summary>Red.</summary>
        public static Color Red => new Color(unchecked((int)0xFFFF0000));

        /// <summary>Dark red.</summary>
        public static Color DarkRed => new Color(unchecked((int)0xFF8B0000));

        /// <summary>Green.</summary>
        public static Color Green => new Color(unchecked((int)0xFF00FF00));

        /// <summary>Blue.</summary>
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));

        /// <summary>Yellow.</summary>
        public static Color Yellow => new Color(unchecked((int)0xFFFFFF00));

        /// <summary>Cyan.</summary>
        public static Color Cyan => new Color(unchecked((int)0xFF00FFFF));

        /// <summary>Magenta.</summary>
        public static Color Magenta => new Color(unchecked((int)0xFFFF00FF));

        /// <summary>Fully transparent.</summary>
        public static Color Transparent => new Color(0);

        /// <inheritdoc/>
        public bool Equals(Color other)
        {
            return argb == other.argb;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return obj is Color c && Equals(c);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return argb;
        }

        /// <summary>
        /// Whether two colours are the same.
        /// </summary>
        public static bool operator ==(Color a, Color b)
        {
            return a.argb == b.argb;
        }

        /// <summary>
        /// Whether two colours differ.
        /// </summary>
        public static bool operator !=(Color a, Color b)
        {
            return a.argb != b.argb;
        }

        /// <summary>
        /// "#AARRGGBB".
        /// </summary>
        public override string ToString()
        {
            return "#" + argb.ToString("X8", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A bitmap image: its size and, when it came from encoded data, those bytes.
    /// </summary>
    public sealed partial class Bitmap : Java.Lang.Object
    {
        /// <summary>
        /// Creates a bitmap of the size holding the encoded image bytes (or none).
        /// </summary>
        public Bitmap(int width, int height, byte[] encoded)
        {
            Width = width;
            Height = height;
            Encoded = encoded;
        }

        /// <summary>
        /// The width in pixels.
        /// </summary>
        public int Width { get; }

        /// <summary>
        /// The height in pixels.
        /// </summary>
        public int Height { get; }

        /// <summary>
        /// The encoded image the bitmap was decoded from, or null.
        /// </summary>
        public byte[] Encoded { get; }

        /// <summary>
        /// The size of the pixels in bytes (4 per pixel).
        /// </summary>
        public int ByteCount => Width * Height * 4;

        /// <summary>
        /// Whether Recycle was called.
        /// </summary>
        public bool IsRecycled { get; private set; }

        /// <summary>
        /// Creates an empty bitmap of the size.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height, null);
        }

        /// <summary>
        /// Creates a bitmap from part of another, transformed by the matrix (the source image is kept).
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            return new Bitmap(width, height, source.Encoded);
        }

        /// <summary>
        /// Creates a copy of the bitmap at another size (the source image is kept).
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            return new Bitmap(dstWidth, dstHeight, src.Encoded);
        }

        /// <summary>
        /// Writes the image to the stream: the bytes it was decoded from, or else a blank PNG of its size.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            byte[] bytes = Encoded ?? BlankPng(Math.Max(1, Width), Math.Max(1, Height));
            stream.Write(bytes, 0, bytes.Length);
            return true;
        }

        /// <summary>
        /// Frees the pixels.
        /// </summary>
        public void Recycle()
        {
            IsRecycled = true;
        }

        private static byte[] BlankPng(int width, int height)
        {
            using var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            WriteBigEndian(ihdr, 0, width);
            WriteBigEndian(ihdr, 4, height);
            ihdr[8] = 8;
            ihdr[9] = 6;
            WriteChunk(png, "IHDR", ihdr);
            using (var raw = new MemoryStream())
            {
                using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                {
                    var row = new byte[1 + width * 4];
                    for (int y = 0; y < height; y++)
                    {
                        z.Write(row, 0, row.Length);
                    }
                }
                WriteChunk(png, "IDAT", raw.ToArray());
            }
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4];
            WriteBigEndian(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte[] part in new[] { typeBytes, data })
            {
                foreach (byte b in part)
                {
                    crc ^= b;
                    for (int k = 0; k < 8; k++)
                    {
                        crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                    }
                }
            }
            var crcBytes = new byte[4];
            WriteBigEndian(crcBytes, 0, unchecked((int)(crc ^ 0xFFFFFFFF)));
            s.Write(crcBytes, 0, 4);
        }

        private static void WriteBigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        /// <summary>
        /// Image file formats.
        /// </summary>
        public sealed partial class CompressFormat : Java.Lang.Object
        {
            private CompressFormat()
            {
            }

            /// <summary>JPEG.</summary>
            public static CompressFormat Jpeg { get; } = new CompressFormat();

            /// <summary>PNG.</summary>
            public static CompressFormat Png { get; } = new CompressFormat();
        }

        /// <summary>
        /// Pixel formats.
        /// </summary>
        public sealed partial class Config : Java.Lang.Object
        {
            private Config()
            {
            }

            /// <summary>32-bit ARGB.</summary>
            public static Config Argb8888 { get; } = new Config();
        }
    }

    /// <summary>
    /// Decodes images into bitmaps; the size is read from the PNG, JPEG, GIF or BMP header
    /// (1×1 when it can't be), and the bytes are kept.
    /// </summary>
    public partial class BitmapFactory : Java.Lang.Object
    {
        /// <summary>
        /// Decodes the file; null if it doesn't exist.
        /// </summary>
        public static Bitmap DecodeFile(string pathName)
        {
            return DecodeFile(pathName, null);
        }

        /// <summary>
        /// Decodes the file with options (only the bounds when InJustDecodeBounds).
        /// </summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (pathName == null || !File.Exists(pathName))
            {
                return null;
            }
            return Decode(File.ReadAllBytes(pathName), opts);
        }

        /// <summary>
        /// Decodes the bytes.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            return DecodeByteArray(data, offset, length, null);
        }

        /// <summary>
        /// Decodes the bytes with options.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            return Decode(bytes, opts);
        }

        /// <summary>
        /// Decodes the stream's bytes.
        /// </summary>
        public static Bitmap DecodeStream(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            return Decode(copy.ToArray(), null);
        }

        /// <summary>
        /// Decodes a drawable resource (drawables are ids only: a 1×1 bitmap).
        /// </summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            return new Bitmap(1, 1, null);
        }

        private static Bitmap Decode(byte[] bytes, Options opts)
        {
            if (bytes.Length == 0)
            {
                return null;
            }
            (int w, int h) = ReadSize(bytes);
            int sample = opts != null && opts.InSampleSize > 1 ? opts.InSampleSize : 1;
            if (opts != null)
            {
                opts.OutWidth = w / sample;
                opts.OutHeight = h / sample;
                if (opts.InJustDecodeBounds)
                {
                    return null;
                }
            }
            return new Bitmap(Math.Max(1, w / sample), Math.Max(1, h / sample), bytes);
        }

        private static (int, int) ReadSize(byte[] b)
        {
            int Be16(int at) => (b[at] << 8) | b[at + 1];
            int Be32(int at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                return (Be32(16), Be32(20));
            }
            if (b.Length >= 10 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F')
            {
                return (b[6] | (b[7] << 8), b[8] | (b[9] << 8));
            }
            if (b.Length >= 26 && b[0] == 'B' && b[1] == 'M')
            {
                return (BitConverter.ToInt32(b, 18), Math.Abs(BitConverter.ToInt32(b, 22)));
            }
            if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length && b[i] == 0xFF)
                {
                    byte marker = b[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        return (Be16(i + 7), Be16(i + 5));
                    }
                    i += 2 + Be16(i + 2);
                }
            }
            return (1, 1);
        }

        /// <summary>
        /// Decoding options.
        /// </summary>
        public partial class Options : Java.Lang.Object
        {
            /// <summary>Only read the size into OutWidth/OutHeight.</summary>
            public bool InJustDecodeBounds { get; set; }

            /// <summary>Shrink by this factor.</summary>
            public int InSampleSize { get; set; }

            /// <summary>Let the pixels be purged under memory pressure.</summary>
            public bool InPurgeable { get; set; }

            /// <summary>The decoded width.</summary>
            public int OutWidth { get; set; }

            /// <summary>The decoded height.</summary>
            public int OutHeight { get; set; }
        }
    }

    /// <summary>
    /// Draws onto a bitmap (drawing does nothing here).
    /// </summary>
    public partial class Canvas : Java.Lang.Object
    {
        /// <summary>
        /// Creates a canvas drawing onto the bitmap.
        /// </summary>
        public Canvas(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        /// <summary>
        /// The bitmap drawn onto.
        /// </summary>
        public Bitmap Bitmap { get; }

        /// <summary>Fills with a colour.</summary>
        public void DrawARGB(int a, int r, int g, int b)
        {
        }

        /// <summary>Draws a circle.</summary>
        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
        }

        /// <summary>Draws a bitmap.</summary>
        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
        }

        /// <summary>Draws a rectangle.</summary>
        public void DrawRect(Rect r, Paint paint)
        {
        }

        /// <summary>Limits drawing to the rectangle.</summary>
        public bool ClipRect(Rect rect)
        {
            return true;
        }
    }

    /// <summary>
    /// Flags of a paint (underline…).
    /// </summary>
    [Flags]
    public enum PaintFlags
    {
        /// <summary>No flags.</summary>
        None = 0,
        /// <summary>Smooth edges.</summary>
        AntiAlias = 1,
        /// <summary>Underlined text.</summary>
        UnderlineText = 8,
        /// <summary>Struck-through text.</summary>
        StrikeThruText = 16,
    }

    /// <summary>
    /// How to draw: colour, style, anti-aliasing.
    /// </summary>
    public partial class Paint : Java.Lang.Object
    {
        /// <summary>
        /// Creates a default paint.
        /// </summary>
        public Paint()
        {
        }

        /// <summary>Whether edges are smoothed.</summary>
        public bool AntiAlias { get; set; }

        /// <summary>The colour.</summary>
        public Color Color { get; set; }

        /// <summary>Sets fill or stroke.</summary>
        public void SetStyle(Style style)
        {
        }

        /// <summary>Sets how pixels are combined.</summary>
        public Xfermode SetXfermode(Xfermode xfermode)
        {
            return xfermode;
        }

        /// <summary>
        /// Fill or stroke.
        /// </summary>
        public sealed partial class Style : Java.Lang.Object
        {
            private Style()
            {
            }

            /// <summary>Filled shapes.</summary>
            public static Style Fill { get; } = new Style();

            /// <summary>Outlined shapes.</summary>
            public static Style Stroke { get; } = new Style();
        }
    }

    /// <summary>
    /// How pixels are combined when drawing.
    /// </summary>
    public partial class Xfermode : Java.Lang.Object
    {
    }

    /// <summary>
    /// A Porter-Duff pixel combination.
    /// </summary>
    public partial class PorterDuffXfermode : Xfermode
    {
        /// <summary>
        /// Creates the mode.
        /// </summary>
        public PorterDuffXfermode(PorterDuff.Mode mode)
        {
        }
    }

    /// <summary>
    /// Porter-Duff modes.
    /// </summary>
    public partial class PorterDuff : Java.Lang.Object
    {
        /// <summary>
        /// A Porter-Duff mode.
        /// </summary>
        public sealed partial class Mode : Java.Lang.Object
        {
            private Mode()
            {
            }

            /// <summary>Source inside the destination.</summary>
            public static Mode SrcIn { get; } = new Mode();

            /// <summary>Source over the destination.</summary>
            public static Mode SrcOver { get; } = new Mode();

            /// <summary>Source with destination multiplied.</summary>
            public static Mode SrcAtop { get; } = new Mode();
        }
    }

    /// <summary>
    /// An integer rectangle.
    /// </summary>
    public partial class Rect : Java.Lang.Object
    {
        /// <summary>Creates an empty rectangle.</summary>
        public Rect()
        {
        }

        /// <summary>Creates the rectangle.</summary>
        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>The left edge.</summary>
        public int Left { get; set; }

        /// <summary>The top edge.</summary>
        public int Top { get; set; }

        /// <summary>The right edge.</summary>
        public int Right { get; set; }

        /// <summary>The bottom edge.</summary>
        public int Bottom { get; set; }

        /// <summary>The width.</summary>
        public int Width() => Right - Left;

        /// <summary>The height.</summary>
        public int Height() => Bottom - Top;
    }

    /// <summary>
    /// An integer point.
    /// </summary>
    public partial class Point : Java.Lang.Object
    {
        /// <summary>Creates the origin.</summary>
        public Point()
        {
        }

        /// <summary>Creates the point.</summary>
        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>The x coordinate.</summary>
        public int X { get; set; }

        /// <summary>The y coordinate.</summary>
        public int Y { get; set; }
    }

    /// <summary>
    /// A 3×3 transformation (kept, never applied).
    /// </summary>
    public partial class Matrix : Java.Lang.Object
    {
        /// <summary>Creates the identity.</summary>
        public Matrix()
        {
        }

        /// <summary>The rotation last added, in degrees.</summary>
        public float Degrees { get; private set; }

        /// <summary>Adds a rotation.</summary>
        public bool PostRotate(float degrees)
        {
            Degrees += degrees;
            return true;
        }

        /// <summary>Adds a rotation before the others.</summary>
        public bool PreRotate(float degrees)
        {
            Degrees += degrees;
            return true;
        }

        /// <summary>Sets a rotation.</summary>
        public void SetRotate(float degrees)
        {
            Degrees = degrees;
        }

        /// <summary>Adds a scaling.</summary>
        public bool PostScale(float sx, float sy)
        {
            return true;
        }
    }

    /// <summary>
    /// Typeface styles.
    /// </summary>
    public enum TypefaceStyle
    {
        /// <summary>Regular.</summary>
        Normal = 0,
        /// <summary>Bold.</summary>
        Bold = 1,
        /// <summary>Italic.</summary>
        Italic = 2,
        /// <summary>Bold italic.</summary>
        BoldItalic = 3,
    }

    /// <summary>
    /// A font face: its source (asset path or family) and style.
    /// </summary>
    public partial class Typeface : Java.Lang.Object
    {
        private Typeface(string source, TypefaceStyle style)
        {
            Source = source;
            Style = style;
        }

        /// <summary>The font's source (asset path or family name).</summary>
        public string Source { get; }

        /// <summary>The style.</summary>
        public TypefaceStyle Style { get; }

        /// <summary>Whether the face is bold.</summary>
        public bool IsBold => (Style & TypefaceStyle.Bold) != 0;

        /// <summary>The default face.</summary>
        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);

        /// <summary>The default bold face.</summary>
        public static Typeface DefaultBold { get; } = new Typeface("sans-serif", TypefaceStyle.Bold);

        /// <summary>
        /// A face from a font file in the app's assets.
        /// </summary>
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
        {
            return new Typeface(path, TypefaceStyle.Normal);
        }

        /// <summary>
        /// The face in another style.
        /// </summary>
        public static Typeface Create(Typeface family, TypefaceStyle style)
        {
            return new Typeface((family ?? Default).Source, style);
        }

        /// <summary>
        /// The named family in the style.
        /// </summary>
        public static Typeface Create(string familyName, TypefaceStyle style)
        {
            return new Typeface(familyName, style);
        }
    }

    /// <summary>
    /// Pixel formats of surfaces.
    /// </summary>
    public enum Format
    {
        /// <summary>Unknown.</summary>
        Unknown = 0,
        /// <summary>Opaque.</summary>
        Opaque = -1,
        /// <summary>Translucent.</summary>
        Translucent = -3,
    }

    /// <summary>
    /// Decodes images from sources (content URIs, files).
    /// </summary>
    public sealed partial class ImageDecoder : Java.Lang.Object
    {
        private ImageDecoder()
        {
        }

        /// <summary>
        /// A source of an encoded image.
        /// </summary>
        public sealed partial class Source : Java.Lang.Object
        {
            internal Source(Func<Stream> open)
            {
                Open = open;
            }

            internal Func<Stream> Open { get; }
        }

        /// <summary>
        /// A source reading the content URI through the resolver.
        /// </summary>
        public static Source CreateSource(Android.Content.ContentResolver cr, Android.Net.Uri uri)
        {
            return new Source(() => cr.OpenInputStream(uri));
        }

        /// <summary>
        /// Decodes the source into a bitmap.
        /// </summary>
        public static Bitmap DecodeBitmap(Source src)
        {
            using Stream s = src.Open();
            return BitmapFactory.DecodeStream(s);
        }
    }
}

namespace Android.Graphics.Fonts
{
    /// <summary>
    /// A font (the namespace is named by a using only).
    /// </summary>
    public partial class Font : Java.Lang.Object
    {
    }
}

namespace Android.Graphics.Pdf
{
    /// <summary>
    /// A PDF document (the namespace is named by a using only).
    /// </summary>
    public partial class PdfDocument : Java.Lang.Object
    {
    }
}
