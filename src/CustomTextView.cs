using System.Drawing;
using Android.Content;
using Android.Widget;
using Color = Android.Graphics.Color;

namespace RenteTo
{
    /// <summary>
    /// A text view placed by a frame inside a RelativeLayout, as on iOS: the frame's size becomes
    /// the view's size and its top left corner the view's margins.
    /// </summary>
    public class CustomTextView : TextView
    {
        RectangleF frame;

        public CustomTextView(Context context) : base(context)
        {
        }

        public Color TextColor
        {
            set => SetTextColor(value);
        }

        public Color BackgroundColor
        {
            set => SetBackgroundColor(value);
        }

        public Rectangle Frame
        {
            get => Rectangle.Round(frame);
            set => FrameF = value;
        }

        public RectangleF FrameF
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
