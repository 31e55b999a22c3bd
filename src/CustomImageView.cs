using System.Drawing;
using Android.Content;
using Android.Widget;

namespace RenteTo
{
    /// <summary>An image view placed by a frame, or by its centre, inside a RelativeLayout.</summary>
    public class CustomImageView : ImageView
    {
        RectangleF frame;

        public CustomImageView(Context context) : base(context)
        {
        }

        public void SetImageFile(Context context, string name) => SetImageDrawable(ImageHelper.LoadImage(context, name));

        public RectangleF FrameF
        {
            get => frame;
            set
            {
                frame = value;
                LayoutParameters = SizeHelper.FrameLayoutParams(value);
            }
        }

        /// <summary>Keeps the frame's size and moves its centre there.</summary>
        public PointF CenterF
        {
            set => FrameF = new RectangleF(value.X - frame.Width / 2, value.Y - frame.Height / 2, frame.Width, frame.Height);
        }

        public Android.Graphics.Point Center
        {
            set => CenterF = new PointF(value.X, value.Y);
        }
    }
}
