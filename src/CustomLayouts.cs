/*
 * Gives a LinearLayout and a RelativeLayout a rectangular border, and gives a plain view and a
 * view group a frame that sets their layout parameters. Both bordered layouts keep a colour and a
 * width, redraw whenever either is set, and paint the border in OnDraw through the one shared
 * DrawBorder. With the starting values, a transparent colour and a width of 0, nothing is drawn
 * until BorderWidth is set above 0.
 */
using System.Drawing;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Color = Android.Graphics.Color;

namespace RenteTo
{
    /// <summary>A linear layout with a rectangular border.</summary>
    public class CustomLinearLayout : LinearLayout
    {
        Color borderColor = Color.Transparent;
        int borderWidth;

        public CustomLinearLayout(Context context) : base(context)
        {
            // ViewGroups skip OnDraw by default, so without this the border would never be
            // painted.
            SetWillNotDraw(false);
        }

        public Color BorderColor
        {
            set
            {
                borderColor = value;
                // Invalidate schedules a redraw, so the new value shows without waiting for some
                // other change.
                Invalidate();
            }
        }

        public int BorderWidth
        {
            set
            {
                borderWidth = value;
                Invalidate();
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            // The border is painted after the base drawing, over any background; children are
            // drawn after OnDraw and can cover it.
            base.OnDraw(canvas);
            CustomRelativeLayout.DrawBorder(canvas, Width, Height, borderColor, borderWidth);
        }
    }

    /// <summary>A relative layout with a rectangular border.</summary>
    public class CustomRelativeLayout : RelativeLayout
    {
        Color borderColor = Color.Transparent;
        int borderWidth;

        public CustomRelativeLayout(Context context) : base(context)
        {
            SetWillNotDraw(false);
        }

        public Color BorderColor
        {
            set
            {
                borderColor = value;
                Invalidate();
            }
        }

        public int BorderWidth
        {
            set
            {
                borderWidth = value;
                Invalidate();
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            DrawBorder(canvas, Width, Height, borderColor, borderWidth);
        }

        internal static void DrawBorder(Canvas canvas, int width, int height, Color colour, int borderWidth)
        {
            // A width of 0 or less draws nothing.
            if (borderWidth <= 0)
                return;
            // The stroke is centred on the rectangle's edge, so the rectangle is inset by half the
            // width to keep the whole stroke inside the view: with a width of 4 it runs from 2 to
            // width minus 2, and the stroke covers 0 to 4 at each edge.
            float half = borderWidth / 2f;
            using (Paint paint = DrawHelpers.CreateDrawPaint(colour, borderWidth, 1f))
                canvas.DrawRect(half, half, width - half, height - half, paint);
        }
    }

    /// <summary>A view placed by a frame inside a RelativeLayout, to be drawn by its subclass.</summary>
    public class CustomView : View
    {
        RectangleF frame;

        public CustomView(Context context) : base(context)
        {
            SetWillNotDraw(false);
        }

        public RectangleF FrameF
        {
            get => frame;
            set
            {
                frame = value;
                // Setting layout parameters makes the parent lay the view out again, so the new
                // frame takes effect on the next layout pass.
                LayoutParameters = SizeHelper.FrameLayoutParams(value);
            }
        }
    }

    /// <summary>A container placed by a frame, whose children are placed by their own frames.</summary>
    public class CustomViewGroup : RelativeLayout
    {
        /// <summary>
        /// An integer frame, unlike the float frames of the other views.
        /// </summary>
        Rectangle frame;

        public CustomViewGroup(Context context) : base(context)
        {
        }

        public Rectangle Frame
        {
            get => frame;
            set
            {
                frame = value;
                LayoutParameters = SizeHelper.FrameLayoutParams(value);
            }
        }
    }
}
