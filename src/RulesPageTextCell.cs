/*
 * Defines the base text row of the rules list and its section-heading variant. RulesPageTextCell
 * builds a white row holding one label tagged "TV", which the adapter looks up to set text. The
 * other rules cells derive from it and add or restyle views around that label.
 */
using Android.Graphics;
using Android.Widget;

namespace RenteTo
{
    internal class RulesPageSectionCell : RulesPageTextCell
    {
        public RulesPageSectionCell(Android.Content.Context context) : base(context)
        {
            this.SetBackgroundColor(AllColoursHelper.LightGray);
            textView.SetTextColor(Android.Graphics.Color.DarkBlue);
            textView.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            textView.BackgroundColor = AllColoursHelper.LightGray;
            textView.TextSize = FontHelpers.TableFont14;
            textView.LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            this.LayoutParameters = new AbsListView.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
        }
    }

    internal class RulesPageTextCell : LinearLayout
    {
        protected CustomTextView textView;

        public const float lineSpacing = 1.1f;

        /// <summary>
        /// Image name taken from a "text::image" line; the adapter sets it on each bind, and sets
        /// it to null when the line has none.
        /// </summary>
        public string QuickImage { get; set; }

        public string Text
        {
            get
            {
                CustomTextView txt = (CustomTextView)FindViewWithTag("TV");
                return txt.Text;
            }
        }

        /// <summary>
        /// Field initializers run before any constructor body, so subclasses can use margin in
        /// their constructors.
        /// </summary>
        protected int margin = SizeHelper.ValueOf(10);

        public RulesPageTextCell(Android.Content.Context context) : base(context)
        {
            this.SetBackgroundColor(Color.White);
            this.SetMinimumHeight(30);
            this.LayoutParameters = new AbsListView.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

            textView = LabelHelper.CreateLabel(context, "", FontHelpers.TableFont14);
            LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            layout.SetMargins(margin, margin, margin, margin);
            textView.LayoutParameters = layout;
            textView.SetMaxLines(100);
            textView.SetTextColor(Color.Black);
            textView.Typeface = FontHelpers.SegoeUISemiLightTypeFace;
            // The adapter and the Text getter both find the label by this tag.
            textView.Tag = "TV";

            this.AddView(textView);
        }
    }
}
