using Android.Content;
using Android.Graphics;
using Android.Views;

namespace RenteTo
{
    public static class LabelHelper
    {
        /// <summary>A transparent label in the foreground colour; a size of 0 keeps the default size.</summary>
        public static CustomTextView CreateLabel(Context context, string text, float fontSize) =>
            CreateLabel(context, text, fontSize, GravityFlags.Center, AppDelegate.ForegroundBrush);

        public static CustomTextView CreateLabel(Context context, string text, float fontSize, GravityFlags gravity, Color textColour)
        {
            var label = new CustomTextView(context);
            label.Text = text;
            if (fontSize > 0)
                label.TextSize = fontSize;
            label.Gravity = gravity;
            label.TextColor = textColour;
            label.BackgroundColor = Color.Transparent;
            return label;
        }

        /// <summary>A label with a shadow shadowOffset pixels down and right, in shadowColour or the background colour.</summary>
        public static CustomTextView CreateLabelWithShadow(Context context, string text, float fontSize, GravityFlags gravity, Color textColour, Color? shadowColour, int shadowOffset)
        {
            var label = CreateLabel(context, text, fontSize, gravity, textColour);
            label.SetShadowLayer(1f, shadowOffset, shadowOffset, shadowColour ?? AppDelegate.BackgroundBrush);
            return label;
        }
    }
}
