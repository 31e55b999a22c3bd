/*
 * Builds the app's title strip: a square logo at the left and a title label filling the rest of a
 * horizontal bar. The small form halves the height, shrinks the padding and font, and drops the
 * border.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Grantland.Widget;

namespace RenteTo
{
    public class TitleBar : CustomLinearLayout
    {
        CustomTextView titleTextView;
        CustomImageView logoImageView;

        public TitleBar(Android.Content.Context context, string title, bool small = false) : base(context)
        {
            int pad = SizeHelper.ValueOf(small ? 4 : 10);
            int height = small ? SizeHelper.TitleHeight / 2 : SizeHelper.TitleHeight;

            this.Orientation = Orientation.Horizontal;
            if (!small)
            {
                BorderColor = AppDelegate.SubtleBrush;
                BorderWidth = 2;
            }

            LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(LayoutParams.MatchParent, height);
            this.LayoutParameters = layout;
            this.SetBackgroundColor(AppDelegate.BackgroundBrush);

            logoImageView = new CustomImageView(context);
            logoImageView.SetImageDrawable(ImageHelper.Images[ImageType.Logo_thin_border_300]);
            // The logo is the bar height less padding on both sides: a 120-pixel bar with 10-pixel
            // padding gives a 100-pixel logo.
            layout = new LinearLayout.LayoutParams(height - pad * 2, height - pad * 2);
            layout.SetMargins(pad, pad, pad * 2, pad);
            logoImageView.LayoutParameters = layout;

            this.AddView(logoImageView);

            titleTextView = LabelHelper.CreateLabelWithShadow(context, title, small ? FontHelpers.BigFont23 : FontHelpers.HugeFont30, GravityFlags.CenterVertical, AppDelegate.ForegroundBrush, null, 1);
            layout = new LinearLayout.LayoutParams(0, LayoutParams.MatchParent);
            titleTextView.LayoutParameters = layout;
            // The view keeps this same params object, so setting Weight after assigning it still
            // gives the title the width left beside the logo.
            layout.Weight = 1;

            this.AddView(titleTextView);

            // Autofit shrinks the text size so that long titles fit that width.
            AutofitHelper.Create(titleTextView);
        }

        public Drawable Icon
        {
            set
            {
                logoImageView.SetImageDrawable(value);
            }
        }
    }
}
