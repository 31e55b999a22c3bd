/*
 * Draws a filled, outlined circle centred in the view, with optional centred text, in colours
 * fixed at construction.
 */
using System;
using System.Drawing;
using Android.Content;
using Android.Graphics;
using Color = Android.Graphics.Color;

namespace RenteTo
{
    /// <summary>A circle placed by a frame over the board, with a text in its middle.</summary>
    public class Ellipse : CustomView
    {
        readonly string text;
        readonly Color outlineColour;
        readonly Color fillColour;
        readonly Color textColour;

        public Ellipse(Context context, string text, Color outlineColour, Color fillColour, Color textColour) : base(context)
        {
            this.text = text;
            this.outlineColour = outlineColour;
            this.fillColour = fillColour;
            this.textColour = textColour;
        }

        public Rectangle Frame
        {
            set => FrameF = value;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // The circle fits the shorter side: an 80 by 60 view gives a radius of 30.
            float radius = Math.Min(Width, Height) / 2f;
            using (var fill = DrawHelpers.CreateFillPaint(fillColour, 1f, true))
                canvas.DrawCircle(Width / 2f, Height / 2f, radius, fill);
            // The outline is radius/8 wide and drawn at radius minus radius/16, half its width
            // inward, so its outer edge meets the fill's: at radius 30, a 3.75 stroke at 28.125
            // reaches 30.
            using (var outline = DrawHelpers.CreateDrawPaint(outlineColour, Math.Max(1f, radius / 8), 1f))
                canvas.DrawCircle(Width / 2f, Height / 2f, radius - radius / 16, outline);
            if (string.IsNullOrEmpty(text))
                return;
            using (var paint = DrawHelpers.CreateFillPaint(textColour, 1f, true))
            {
                paint.TextSize = radius;
                paint.TextAlign = Paint.Align.Center;
                // The text is as tall as the radius, and its baseline sits a third of the radius
                // below the centre, so the glyphs look vertically centred.
                canvas.DrawText(text, Width / 2f, Height / 2f + radius / 3, paint);
            }
        }
    }
}
