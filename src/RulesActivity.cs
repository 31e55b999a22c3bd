using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Webkit;
using Android.Widget;
using Grantland.Widget;
using System.Drawing;

namespace RenteTo
{
    internal class RulesPageImageCell : CustomRelativeLayout
    {
        CustomImageView iv;
        CustomTextView tv;

        /// <summary>
        /// withSolution reserves a strip under the image for the "Tap to show solution" label;
        /// without it the image fills the whole cell height.
        /// </summary>
        public RulesPageImageCell(Android.Content.Context context, bool withSolution) : base(context)
        {
            this.SetMinimumHeight(SizeHelper.RulesImageCellSize);
            BorderColor = Android.Graphics.Color.DarkGray;
            BorderWidth = 2;

            float solutionHeight = withSolution ? SizeHelper.ValueOfHeight(22) : 0;
            // The image stays square, so it shrinks by the label height, e.g. a 300 cell with a 22
            // label gives a 278 image.
            float imageSize = SizeHelper.RulesImageCellSize - solutionHeight;

            iv = new CustomImageView(context);
            iv.Tag = "IV";
            // Centred horizontally on the screen width, one pixel below the top border.
            iv.FrameF = new System.Drawing.RectangleF((SizeHelper.ScreenWidth - imageSize) / 2f, 1f, imageSize, imageSize);
            this.SetBackgroundColor(AllColoursHelper.Gray);
            this.AddView(iv);

            if (withSolution)
            {
                tv = LabelHelper.CreateLabel(context, null, 0);
                tv.Text = "Tap to show solution";
                float left = 0f;
                float width = SizeHelper.ScreenWidth - left;
                // The label starts 3 above the image bottom, so it overlaps the image slightly.
                tv.FrameF = new System.Drawing.RectangleF(left, imageSize - 3f, width, solutionHeight);
                tv.TextAlignment = TextAlignment.ViewEnd;
                tv.Gravity = GravityFlags.End;
                tv.TextSize = FontHelpers.TinyFont10;
                tv.TextColor = Android.Graphics.Color.DarkGray;
                tv.SetBackgroundColor(Android.Graphics.Color.Transparent);
                this.AddView(tv);
            }

            // Raises the image above the label where the two overlap.
            iv.BringToFront();
        }

        public string ImageSource
        {
            set
            {
                iv.SetImageFile(Context, value);
            }
        }
    }

    internal class RulesPageSeparatorCell : RulesPageTextCell
    {
        public RulesPageSeparatorCell(Android.Content.Context context) : base(context)
        {
            this.SetMinimumHeight(SizeHelper.ValueOfHeight(15));
            this.SetBackgroundColor(AllColoursHelper.LightGray);
            textView.SetBackgroundColor(AllColoursHelper.LightGray);
            textView.LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            // The row height is fixed to the minimum height set above, so long text cannot make
            // the separator grow.
            this.LayoutParameters = new AbsListView.LayoutParams(LayoutParams.MatchParent, this.MinimumHeight);

        }
    }

    internal class RulesPageTextCellWithBullet : RulesPageTextCell
    {
        const float bulletSize = 30;

        CustomImageView iv;
        const string bulletImage = "Rules_arrow_right_circle.png";
        public RulesPageTextCellWithBullet(Android.Content.Context context) : base(context)
        {
            int size = (int)SizeHelper.ValueOf(bulletSize);

            iv = new CustomImageView(context);
            iv.SetImageDrawable(ImageHelper.LoadImage(context, bulletImage));
            LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(size, LayoutParams.MatchParent);
            layout.SetMargins(margin, margin, margin, margin);
            iv.LayoutParameters = layout;

            // Index 0 puts the bullet before the text view that the base constructor already
            // added.
            this.AddView(iv, 0);
        }
    }
}
