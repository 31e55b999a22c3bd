/*
 * Builds Paint objects for stroking and for filling, scaling the colour's own alpha by an opacity;
 * each caller owns the paint and disposes it.
 */
using Android.Graphics;

namespace RenteTo
{
    public static class DrawHelpers
    {
        /// <summary>A paint for lines and outlines.</summary>
        public static Paint CreateDrawPaint(Color colour, float strokeWidth, float opacity)
        {
            var paint = new Paint { Color = colour, StrokeWidth = strokeWidth, AntiAlias = true };
            paint.SetStyle(Paint.Style.Stroke);
            // This is set after Color, which also sets alpha, so the scaling survives: alpha 255
            // at opacity 0.5 gives 127.
            paint.Alpha = (int)(colour.A * opacity);
            return paint;
        }

        /// <summary>A paint that fills shapes.</summary>
        public static Paint CreateFillPaint(Color colour, float opacity, bool antiAlias)
        {
            var paint = new Paint { Color = colour, AntiAlias = antiAlias };
            paint.SetStyle(Paint.Style.Fill);
            paint.Alpha = (int)(colour.A * opacity);
            return paint;
        }
    }
}
