/*
 * Shared text sizes and two typefaces, each typeface created once from the system's sans-serif
 * families and reused by every caller.
 */
using Android.Graphics;

namespace RenteTo
{
    /// <summary>Text sizes in scaled pixels, and the typefaces, which are the system's.</summary>
    public static class FontHelpers
    {
        /// <summary>
        /// Sizes are in scaled pixels, the unit that TextView.TextSize takes, so they follow the
        /// user's font-size setting.
        /// </summary>
        public const float TinyFont10 = 10f;
        public const float TinyishFont11 = 11f;
        public const float SmallerFont12 = 12f;
        public const float SmallishFont13 = 13f;
        public const float TableFont14 = 14f;
        public const float SmallFont15 = 15f;
        public const float MidFont18 = 18f;
        public const float BigFont23 = 23f;
        public const float HugeFont30 = 30f;

        public static Typeface SegoeUITypeFace { get; } = Typeface.Create("sans-serif", TypefaceStyle.Normal);

        public static Typeface SegoeUISemiLightTypeFace { get; } = Typeface.Create("sans-serif-light", TypefaceStyle.Normal);
    }
}
