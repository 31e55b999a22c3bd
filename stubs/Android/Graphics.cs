// Stand-in for Android.Graphics and Android.Graphics.Drawables. There is no renderer: a Canvas
// records each draw call as a line of text, and a Bitmap knows its size (read from the PNG or
// JPEG header of the asset it was decoded from), not its pixels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255);
        }

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        public static Color Argb(int alpha, int red, int green, int blue) => new Color(red, green, blue, alpha);
        public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue);

        public int ToArgb() => argb;

        public static Color Transparent => new Color(0);
        public static Color Black => Rgb(0, 0, 0);
        public static Color White => Rgb(255, 255, 255);
        public static Color Red => Rgb(255, 0, 0);
        public static Color Yellow => Rgb(255, 255, 0);
        public static Color DarkGray => Rgb(169, 169, 169);
        public static Color LightGray => Rgb(211, 211, 211);
        public static Color DarkBlue => Rgb(0, 0, 139);

        public bool Equals(Color other) => argb == other.argb;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => argb;
        public static bool operator ==(Color a, Color b) => a.argb == b.argb;
        public static bool operator !=(Color a, Color b) => a.argb != b.argb;

        public override string ToString() => "#" + ((uint)argb).ToString("X8");
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
    }

    public class Typeface : Java.Lang.Object
    {
        readonly string name;

        Typeface(string name, TypefaceStyle style)
        {
            this.name = name;
            Style = style;
        }

        public TypefaceStyle Style { get; }

        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName ?? "sans-serif", style);
        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.name ?? "sans-serif", style);

        public override string ToString() => Style == TypefaceStyle.Normal ? name : name + " " + Style.ToString().ToLowerInvariant();
    }

    public class Paint : Java.Lang.Object
    {
        public enum Style
        {
            Fill,
            Stroke,
        }

        public enum Align
        {
            Center,
        }

        Style style = Style.Fill;

        public Paint()
        {
        }

        public Color Color { get; set; } = Color.Black;

        public int Alpha
        {
            get => Color.A;
            set => Color = new Color(Color.R, Color.G, Color.B, value);
        }

        public float StrokeWidth { get; set; }
        public float TextSize { get; set; } = 12f;
        public Align TextAlign { get; set; }
        public bool AntiAlias { get; set; }

        public void SetStyle(Style value) => style = value;
        public override string ToString()
        {
            var s = style == Style.Fill ? "fill " + Color : style.ToString().ToLowerInvariant() + " " + Color + " w" + Canvas.F(StrokeWidth);
            return s;
        }
    }

    public class Path : Java.Lang.Object
    {
        readonly List<string> steps = new List<string>();

        public void MoveTo(float x, float y) => steps.Add("M" + Canvas.F(x) + "," + Canvas.F(y));
        public void LineTo(float x, float y) => steps.Add("L" + Canvas.F(x) + "," + Canvas.F(y));
        public void Close() => steps.Add("Z");

        public override string ToString() => string.Join(" ", steps);
    }

    public class Matrix : Java.Lang.Object
    {
        internal float Degrees { get; private set; }

        public bool PostRotate(float degrees)
        {
            // Only the rotation angle is kept, unlike Android's Matrix, which composes a full 3x3
            // transform that CreateBitmap then applies.
            Degrees = (Degrees + degrees) % 360f;
            return true;
        }
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(string name, int width, int height)
        {
            Name = name;
            Width = width;
            Height = height;
        }

        internal string Name { get; }
        public int Width { get; }
        public int Height { get; }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            // x, y and filter are ignored and the angle is rounded to quarter turns, so a 200x100
            // region rotated by 90 gives a 100x200 bitmap; Android copies that region's pixels and
            // sizes a result rotated by any other angle by its bounding box.
            int turns = (int)Math.Round((m?.Degrees ?? 0f) / 90f) & 3;
            var name = turns == 0 ? source.Name : source.Name + " rotated " + turns * 90;
            return turns % 2 == 0 ? new Bitmap(name, width, height) : new Bitmap(name, height, width);
        }

        public override string ToString() => $"{Name} {Width}x{Height}";
    }

    public static class BitmapFactory
    {
        /// <summary>Reads the size from a PNG or JPEG header; the pixels are not kept.</summary>
        public static Bitmap DecodeStream(Stream stream)
        {
            var name = stream is FileStream fs ? fs.Name.Substring(fs.Name.LastIndexOf("/Images/") + 1) : "bitmap";
            var data = new MemoryStream();
            stream.CopyTo(data);
            var b = data.ToArray();
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                return new Bitmap(name, b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
            for (int i = 2; i + 8 < b.Length; i++)
                if (b[i] == 0xFF && b[i + 1] >= 0xC0 && b[i + 1] <= 0xC3)
                    return new Bitmap(name, b[i + 7] << 8 | b[i + 8], b[i + 5] << 8 | b[i + 6]);
            // Any other format gives null here, whereas Android also decodes formats such as GIF,
            // WebP and BMP.
            return null;
        }
    }

    public class Rect : Java.Lang.Object
    {
    }

    public class RectF : Java.Lang.Object
    {
        public float Left, Top, Right, Bottom;

        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Width() => Right - Left;

        public override string ToString() => $"{Canvas.F(Left)},{Canvas.F(Top)},{Canvas.F(Right)},{Canvas.F(Bottom)}";
    }

    public class Point : Java.Lang.Object
    {
        public int X;
        public int Y;

        public Point()
        {
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public class PointF : Java.Lang.Object
    {
        public float X;
        public float Y;

        public PointF()
        {
        }

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>Records each draw call as a line of text, in the coordinates of the view drawn.</summary>
    public class Canvas : Java.Lang.Object
    {
        internal readonly List<string> Calls = new List<string>();

        internal static string F(float v) => Math.Round(v, 1).ToString(CultureInfo.InvariantCulture);

        public void DrawColor(Color color) => Calls.Add($"color {color}");
        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) =>
            Calls.Add($"line {F(startX)},{F(startY)}-{F(stopX)},{F(stopY)} {paint}");
        public void DrawRect(RectF rect, Paint paint) => Calls.Add($"rect {rect} {paint}");
        public void DrawRect(float left, float top, float right, float bottom, Paint paint) => DrawRect(new RectF(left, top, right, bottom), paint);
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) => Calls.Add($"roundrect {rect} r{F(rx)} {paint}");
        public void DrawCircle(float cx, float cy, float radius, Paint paint) => Calls.Add($"circle {F(cx)},{F(cy)} r{F(radius)} {paint}");
        public void DrawPath(Path path, Paint paint) => Calls.Add($"path {path} {paint}");
        public void DrawText(string text, float x, float y, Paint paint) => Calls.Add($"text \"{text}\" {F(x)},{F(y)} size {F(paint.TextSize)} {paint}");
        public void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint) =>
            Calls.Add($"bitmap {bitmap} at {dst}" + (paint == null ? "" : " alpha " + paint.Alpha));
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Resources res, Bitmap bitmap)
        {
            // The resources are ignored, unlike Android, which takes the drawable's target density
            // from them.
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public override string ToString() => Bitmap?.ToString() ?? "empty";
    }

    public class GradientDrawable : Drawable
    {
        public enum Orientation
        {
            RightLeft,
        }

        readonly int[] colors;

        public GradientDrawable(Orientation orientation, int[] colors)
        {
            // The orientation is ignored and only the colours are kept, unlike Android, which
            // draws the gradient along it.
            this.colors = colors;
        }

        public override string ToString() => "gradient " + string.Join(",", colors.Select(c => new Color(c).ToString()));
    }
}
