/*
 * A button and an image button that paint their own rounded background and border through one
 * shared routine, DrawRounded. RoundedButton calls it after the base drawing, and
 * RoundedImageButton calls it before, so the image lands on top. The colour, width and roundness
 * setters only store values, which are read at the next OnDraw. Frame, FrameF and Center all end
 * in the same Frame setter, which turns a rectangle into RelativeLayout parameters.
 */
using System.Drawing;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Color = Android.Graphics.Color;

namespace RenteTo
{
    /// <summary>How round a button's corners are.</summary>
    public enum Roundness
    {
        /// <summary>
        /// Square gives radius 0, SemiRound a quarter of the height and Round half of it, as worked
        /// out in DrawRounded.
        /// </summary>
        Square,
        SemiRound,
        Round,
    }

    /// <summary>A button that draws its own background and border, with rounded corners.</summary>
    public class RoundedButton : Button
    {
        Color backgroundColour = Color.Transparent;
        Color borderColour = Color.Transparent;
        int borderWidth;
        Roundness roundness = Roundness.Square;

        /// <summary>
        /// SetWillNotDraw(false) clears the view's no-drawing flag, so OnDraw runs and the custom
        /// background and border are painted.
        /// </summary>
        public RoundedButton(Context context, string text) : base(context)
        {
            Text = text;
            SetWillNotDraw(false);
        }

        public RoundedButton(Context context, string text, Color background, Color foreground, Color border) : this(context, text)
        {
            BackgroundColor = background;
            TextColor = foreground;
            BorderColor = border;
        }

        public Color TextColor
        {
            set => SetTextColor(value);
        }

        public Color BackgroundColor
        {
            set => backgroundColour = value;
        }

        public Color BorderColor
        {
            set => borderColour = value;
        }

        public int BorderWidth
        {
            set => borderWidth = value;
        }

        /// <summary>
        /// Like the colour setters, this only stores the value, so it shows at the next redraw.
        /// </summary>
        public void SetRoundBorder(Roundness value) => roundness = value;

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            RoundedImageButton.DrawRounded(canvas, Width, Height, roundness, backgroundColour, borderColour, borderWidth);
        }
    }

    /// <summary>An image button placed by a frame or its centre, with its own rounded background and border.</summary>
    public class RoundedImageButton : ImageButton
    {
        Rectangle frame;
        Color backgroundColour = Color.Transparent;
        Roundness roundness = Roundness.Square;

        public RoundedImageButton(Context context) : base(context)
        {
            SetWillNotDraw(false);
        }

        /// <summary>Shows the image of that name, if any, with a border of that width.</summary>
        public RoundedImageButton(Context context, string imageName, int borderWidth) : this(context)
        {
            if (!string.IsNullOrEmpty(imageName))
                SetImage(imageName);
            BorderWidth = borderWidth;
        }

        public int BorderWidth { get; set; }

        public Color BorderColor { get; set; } = Color.Transparent;

        /// <summary>
        /// Only the layout parameters change here, so the new position and size take effect at the
        /// parent's next layout pass.
        /// </summary>
        public Rectangle Frame
        {
            get => frame;
            set
            {
                frame = value;
                LayoutParameters = SizeHelper.FrameLayoutParams(value);
            }
        }

        public RectangleF FrameF
        {
            set => Frame = Rectangle.Round(value);
        }

        /// <summary>Keeps the frame's size and moves its centre there.</summary>
        public System.Drawing.Point Center
        {
            // Uses integer halves of the current frame. For example, a 100 by 40 frame centred on
            // (200, 300) gets Left 150 and Top 280, and its size stays the same.
            set => Frame = new Rectangle(value.X - frame.Width / 2, value.Y - frame.Height / 2, frame.Width, frame.Height);
        }

        public void SetImage(Drawable image) => SetImageDrawable(image);

        public void SetImage(string imageName) => SetImageDrawable(ImageHelper.LoadImage(Context, imageName));

        public void SetColours(Color background, Color foreground, Color border, int borderWidth)
        {
            backgroundColour = background;
            BorderColor = border;
            BorderWidth = borderWidth;
        }

        public void SetRoundBorder(Roundness value) => roundness = value;

        protected override void OnDraw(Canvas canvas)
        {
            DrawRounded(canvas, Width, Height, roundness, backgroundColour, BorderColor, BorderWidth);
            base.OnDraw(canvas);
        }

        internal static void DrawRounded(Canvas canvas, int width, int height, Roundness roundness, Color background, Color border, int borderWidth)
        {
            // A height of 44 gives radius 22 for Round, which makes semicircular ends, or 11 for
            // SemiRound.
            float radius = roundness == Roundness.Round ? height / 2f : roundness == Roundness.SemiRound ? height / 4f : 0f;
            // The rectangle is inset by half the border width because a stroke is centred on its
            // path. A 2 pixel border is inset by 1, so the whole stroke stays inside the view.
            float half = borderWidth / 2f;
            var rect = new RectF(half, half, width - half, height - half);
            // A fully transparent background is skipped, and so is a border width of 0, so a view
            // with neither draws nothing here.
            if (background.A > 0)
                using (Paint fill = DrawHelpers.CreateFillPaint(background, 1f, true))
                    canvas.DrawRoundRect(rect, radius, radius, fill);
            if (borderWidth > 0)
                using (Paint stroke = DrawHelpers.CreateDrawPaint(border, borderWidth, 1f))
                    canvas.DrawRoundRect(rect, radius, radius, stroke);
        }
    }
}
