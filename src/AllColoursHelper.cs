/*
 * Holds fixed named colours built once from RGB components, and passes the theme-dependent brushes
 * through from AppDelegate, so each read follows the current LightTheme setting. DividerColors
 * turns colours into packed ARGB ints for a three-stop gradient, and ColourWithOpacity rebuilds a
 * colour with a new alpha.
 */
using Android.Graphics;

namespace RenteTo
{
    /// <summary>The named colours the pages use, with their usual values, and the theme's brushes.</summary>
    public static class AllColoursHelper
    {
        /// <summary>
        /// Color.Rgb sets alpha to 255, so every named colour here is fully opaque; Transparent is
        /// the one entry with zero alpha.
        /// </summary>
        public static readonly Color Blue = Color.Rgb(0x00, 0x00, 0xFF);
        public static readonly Color Brown = Color.Rgb(0xA5, 0x2A, 0x2A);
        public static readonly Color DarkBlue = Color.Rgb(0x00, 0x00, 0x8B);
        public static readonly Color DarkCyan = Color.Rgb(0x00, 0x8B, 0x8B);
        public static readonly Color DarkGoldenrod = Color.Rgb(0xB8, 0x86, 0x0B);
        public static readonly Color DarkGreen = Color.Rgb(0x00, 0x64, 0x00);
        public static readonly Color DarkKhaki = Color.Rgb(0xBD, 0xB7, 0x6B);
        public static readonly Color DarkMagenta = Color.Rgb(0x8B, 0x00, 0x8B);
        public static readonly Color DarkOrange = Color.Rgb(0xFF, 0x8C, 0x00);
        public static readonly Color DarkOrchid = Color.Rgb(0x99, 0x32, 0xCC);
        public static readonly Color DarkSalmon = Color.Rgb(0xE9, 0x96, 0x7A);
        public static readonly Color DarkSlateBlue = Color.Rgb(0x48, 0x3D, 0x8B);
        public static readonly Color DarkSlateGray = Color.Rgb(0x2F, 0x4F, 0x4F);
        public static readonly Color DarkTurquoise = Color.Rgb(0x00, 0xCE, 0xD1);
        public static readonly Color ForestGreen = Color.Rgb(0x22, 0x8B, 0x22);
        public static readonly Color Gray = Color.Rgb(0x80, 0x80, 0x80);
        public static readonly Color LightBlue = Color.Rgb(0xAD, 0xD8, 0xE6);
        public static readonly Color LightCoral = Color.Rgb(0xF0, 0x80, 0x80);
        public static readonly Color LightGray = Color.Rgb(0xD3, 0xD3, 0xD3);
        public static readonly Color LightGreen = Color.Rgb(0x90, 0xEE, 0x90);
        public static readonly Color LightSalmon = Color.Rgb(0xFF, 0xA0, 0x7A);
        public static readonly Color LightSteelBlue = Color.Rgb(0xB0, 0xC4, 0xDE);
        public static readonly Color LimeGreen = Color.Rgb(0x32, 0xCD, 0x32);
        public static readonly Color Magenta = Color.Rgb(0xFF, 0x00, 0xFF);
        public static readonly Color Olive = Color.Rgb(0x80, 0x80, 0x00);
        public static readonly Color Orange = Color.Rgb(0xFF, 0xA5, 0x00);
        public static readonly Color Orchid = Color.Rgb(0xDA, 0x70, 0xD6);
        public static readonly Color PaleGoldenrod = Color.Rgb(0xEE, 0xE8, 0xAA);
        public static readonly Color PaleGreen = Color.Rgb(0x98, 0xFB, 0x98);
        public static readonly Color SaddleBrown = Color.Rgb(0x8B, 0x45, 0x13);
        public static readonly Color SandyBrown = Color.Rgb(0xF4, 0xA4, 0x60);
        public static readonly Color SlateGray = Color.Rgb(0x70, 0x80, 0x90);
        public static readonly Color SteelBlue = Color.Rgb(0x46, 0x82, 0xB4);
        /// <summary>
        /// Used as both ends of DividerColors, which gives the divider its fade.
        /// </summary>
        public static readonly Color Transparent = Color.Transparent;
        public static readonly Color Turquoise = Color.Rgb(0x40, 0xE0, 0xD0);

        /// <summary>
        /// Each of these three brushes is read from AppDelegate on every access rather than stored
        /// in a field. A theme switch therefore changes what pages get the next time they ask, with
        /// nothing here to refresh.
        /// </summary>
        public static Color BackgroundBrush => AppDelegate.BackgroundBrush;

        public static Color ForegroundBrush => AppDelegate.ForegroundBrush;

        public static Color SubtleBrush => AppDelegate.SubtleBrush;

        /// <summary>A list divider that fades out at both ends.</summary>
        public static int[] DividerColors => new[] { Transparent.ToArgb(), SubtleBrush.ToArgb(), Transparent.ToArgb() };

        /// <summary>
        /// The opacity is expected from 0 to 1 and is scaled to an alpha byte, with the fraction
        /// dropped. For example, 0.5 gives (int)127.5 = 127 and 1 gives 255. The red, green and
        /// blue parts of the colour are kept as they are.
        /// </summary>
        public static Color ColourWithOpacity(Color colour, float opacity) =>
            Color.Argb((int)(opacity * 255), colour.R, colour.G, colour.B);
    }
}
