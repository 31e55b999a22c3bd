/*
 * Displays a rules text asset as a scrolling list below a title bar, and defines three of the row
 * views that list uses. OnCreate reads every line of the file named by the RulesFile extra and
 * hands the array to RulesListAdapter, which picks a row view for each line. Item clicks are
 * hooked so that a row holding a link opens another rules file through NavigationHelpers. The
 * image, separator and bullet rows here only set up their layout; the adapter fills in their
 * content.
 */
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
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RenteTo
{
    /// <summary>
    /// Shows one rules file under a title bar, a list cell a line (see RulesListAdapter). The
    /// Intent extra RulesFile names the asset, e.g. "Rules/Hitori.txt"; a tap on a link row opens
    /// the rules page it links to.
    /// </summary>
    [Activity(Label = "Rules", ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorPortrait)]
    class RulesActivity : Activity
    {
        /// <summary>
        /// Key of the Intent extra that carries the asset path; OnCreate reads it back with the
        /// same key, so a caller must put a string under it.
        /// </summary>
        public const string RulesFileExtra = "RulesFile";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            string rulesFile = Intent.Extras.GetString(RulesFileExtra);
            var lines = new List<string>();
            // The whole file is read up front, one list entry per line. Empty lines are kept, and
            // the adapter turns them into separator rows.
            using (var reader = new StreamReader(Assets.Open(rulesFile)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    lines.Add(line);
            }

            var layout = new LinearLayout(this);
            layout.Orientation = Orientation.Vertical;
            layout.SetBackgroundColor(AppDelegate.BackgroundBrush);

            // "Rules/Hedgehog/Hedgehog_City.txt" is titled "Hedgehog City".
            layout.AddView(new TitleBar(this, System.IO.Path.GetFileNameWithoutExtension(rulesFile).Replace('_', ' ')));

            var listView = new ListView(this);
            // Height 0 with weight 1 lets the list take all the height the title bar leaves and
            // scroll inside it.
            listView.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, 1);
            listView.Adapter = new RulesListAdapter(this, lines.ToArray());
            listView.ItemClick += ListView_ItemClick;
            layout.AddView(listView);

            SetContentView(layout);
        }

        /// <summary>
        /// A "Rules/X:Title" row links to "Rules/X"; a "Link:X:Text" or "ParksSeasons:X:Text" row,
        /// which the adapter gives one type, links to the page X under Rules. Either opens that
        /// path with ".txt" added, e.g. "Rules/Hedgehog" and "Link:Hedgehog:…" both open
        /// "Rules/Hedgehog.txt".
        /// </summary>
        void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Only link rows are RulesPageTextCellWithLink, so a tap on any other row yields null
            // here and does nothing.
            string link = (e.View as RulesPageTextCellWithLink)?.Link;
            if (link == null)
                return;
            NavigationHelpers.OpenRulesFile(this, (link.StartsWith("Rules/") ? link : "Rules/" + link) + ".txt");
        }
    }

    internal class RulesPageImageCell : CustomRelativeLayout
    {
        CustomImageView iv;
        CustomTextView tv;

        public RulesPageImageCell(Android.Content.Context context, bool withSolution) : base(context)
        {
            this.SetMinimumHeight(SizeHelper.RulesImageCellSize);
            BorderColor = Android.Graphics.Color.DarkGray;
            BorderWidth = 2;

            // With a solution label, the label's height is taken from the cell size, so the image
            // shrinks to leave room for it.
            float solutionHeight = withSolution ? SizeHelper.ValueOfHeight(22) : 0;
            float imageSize = SizeHelper.RulesImageCellSize - solutionHeight;

            iv = new CustomImageView(context);
            iv.Tag = "IV";
            // The image square is centred across the screen width, 1 pixel down: with ScreenWidth
            // 1080 and an image size of 600, it spans x 240 to 840.
            iv.FrameF = new System.Drawing.RectangleF((SizeHelper.ScreenWidth - imageSize) / 2f, 1f, imageSize, imageSize);
            this.SetBackgroundColor(AllColoursHelper.Gray);
            this.AddView(iv);

            if (withSolution)
            {
                tv = LabelHelper.CreateLabel(context, null, 0);
                tv.Text = "Tap to show solution";
                float left = 0f;
                float width = SizeHelper.ScreenWidth - left;
                // The label starts 3 pixels above the image's bottom edge, so the two overlap
                // slightly; BringToFront at the end keeps the image drawn over the label.
                tv.FrameF = new System.Drawing.RectangleF(left, imageSize - 3f, width, solutionHeight);
                tv.TextAlignment = TextAlignment.ViewEnd;
                tv.Gravity = GravityFlags.End;
                tv.TextSize = FontHelpers.TinyFont10;
                tv.TextColor = Android.Graphics.Color.DarkGray;
                tv.SetBackgroundColor(Android.Graphics.Color.Transparent);
                this.AddView(tv);
            }

            iv.BringToFront();
        }

        public string ImageSource
        {
            set
            {
                // Set-only: the adapter sets this on every bind of an image row, which replaces
                // any image a recycled cell showed.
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
            // Fixing the row height to the minimum height keeps the band thin, whatever the single
            // space the adapter puts in its label.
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

            // Index 0 puts the bullet before the label the base constructor already added, so it
            // sits at the left of the text.
            this.AddView(iv, 0);
        }
    }
}
