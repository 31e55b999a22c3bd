/*
 * Maps each line of a rules file to a list row: the line's prefix picks a row view, and GetView
 * strips the markup from the line and fills that view. GetItemViewType and GetView share one
 * classification, and ListView only hands back a recycled view of the type being bound, so the
 * casts in GetView match. Link rows store their target in RulesPageTextCellWithLink.Link, which
 * RulesActivity reads on a tap.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;

namespace RenteTo
{
    /// <summary>
    /// Row for a line that links to another rules page; an arrow icon marks it, and Link holds the
    /// target the adapter parsed from the line.
    /// </summary>
    internal class RulesPageTextCellWithLink : RulesPageTextCell
    {
        const string linkBullet = "Icons_navigate_right.png";

        public string Link { get; set; }

        public RulesPageTextCellWithLink(Android.Content.Context context) : base(context)
        {
            int size = SizeHelper.ValueOf(30);

            // Width 0 with weight 1 lets the text take all the width left beside the arrow, which
            // keeps the arrow at the row's right edge.
            LinearLayout.LayoutParams tvLayout = new LinearLayout.LayoutParams(0, LayoutParams.WrapContent);
            tvLayout.Weight = 1;
            textView.LayoutParameters = tvLayout;

            CustomImageView imageView = new CustomImageView(context);
            imageView.SetImageDrawable(ImageHelper.LoadImage(context, linkBullet));
            LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(size, LayoutParams.MatchParent);
            layout.SetMargins(margin, margin, margin, margin);
            imageView.LayoutParameters = layout;

            this.AddView(imageView);

            // Non-focusable children leave the row itself to receive list item clicks; a focusable
            // child inside a row would keep ListView's ItemClick from firing.
            textView.Focusable = imageView.Focusable = false;
        }
    }

    class RulesListAdapter : ArrayAdapter<string>

    {
        /// <summary>
        /// Each member's numeric value is the view type id the list sees, so the order here defines
        /// the ids.
        /// </summary>
        enum ItemViewType
        {
            Text,
            TextWithBullet,
            SectionHeader,
            SectionFooter,
            Separator,
            Image,
            RulesLink,
            Link,
        }

        string[] rulesLines;

        public RulesListAdapter(Context context, string[] items) : base(context, -1, -1, items)
        {
            rulesLines = items;
        }

        public override int ViewTypeCount
        {
            get
            {
                // ListView requires every id from GetItemViewType to lie below this count;
                // counting the enum's eight members covers every value that is cast from it.
                return Enum.GetValues(typeof(ItemViewType)).Length;
            }
        }

        /// <summary>
        /// Checks run in order and the first match wins: "" gives a separator, "Images/Rules…" an
        /// image, "Rules/…" a rules link, "Link:…" or "ParksSeasons:…" a link, "••Scoring" a
        /// section header, "• Tap a cell" a bulleted line, and anything else plain text.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            string line = rulesLines[position];

            if (String.IsNullOrEmpty(line))
                return (int)ItemViewType.Separator;
            if (line.StartsWith("Images/Rules"))
                return (int)ItemViewType.Image;
            if (line.StartsWith("Rules/"))
                return (int)ItemViewType.RulesLink;
            if (line.StartsWith("ParksSeasons:"))
                return (int)ItemViewType.Link;
            if (line.StartsWith("Link:"))
                return (int)ItemViewType.Link;
            bool bullet = !String.IsNullOrEmpty(line) && line[0] == '•';
            if (bullet && line.Length > 1 && line[1] == '•')
                return (int)ItemViewType.SectionHeader;
            if (bullet)
                return (int)ItemViewType.TextWithBullet;
            return (int)ItemViewType.Text;
        }

        public override int Count
        {
            get
            {
                return rulesLines.Length;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        static string[] footerSplitter = new string[] { "•footer•:" };
        static string[] doubleColon = new string[] { "::" };

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            string line = GetItem(position);
            ItemViewType type = (ItemViewType)GetItemViewType(position);

            // A new cell is built only when the list has none to recycle for this view type.
            if (convertView == null)
            {
                switch (type)
                {
                    case ItemViewType.Text:
                        convertView = new RulesPageTextCell(Context);
                        break;
                    case ItemViewType.TextWithBullet:
                        convertView = new RulesPageTextCellWithBullet(Context);
                        break;
                    case ItemViewType.SectionHeader:
                        convertView = new RulesPageSectionCell(Context);
                        break;
                    case ItemViewType.Separator:
                        convertView = new RulesPageSeparatorCell(Context);
                        break;
                    case ItemViewType.Image:
                        convertView = new RulesPageImageCell(Context, false);
                        break;
                    case ItemViewType.RulesLink:
                        convertView = new RulesPageTextCellWithLink(Context);
                        break;
                    case ItemViewType.Link:
                        convertView = new RulesPageTextCellWithLink(Context);
                        break;
                }
            }
            switch (type)
            {
                case ItemViewType.Text:
                    // A "text::image" line keeps only the part before "::" as text and stores the
                    // part after it as QuickImage, e.g. "Swap rows::Rules_swap.png"; a line
                    // without one leaves a recycled cell no image.
                    ((RulesPageTextCell)convertView).QuickImage = null;
                    if (line.Contains(doubleColon[0]))
                    {
                        string[] splitString = line.Split(doubleColon, StringSplitOptions.None);
                        ((RulesPageTextCell)convertView).QuickImage = splitString[1];
                        line = splitString[0];
                    }
                    break;
                case ItemViewType.TextWithBullet:
                    // Substring(2) drops the bullet and the character after it, so "• Tap a cell"
                    // becomes "Tap a cell"; the "::" split then works as it does for plain text.
                    line = line.Substring(2);
                    ((RulesPageTextCell)convertView).QuickImage = null;
                    if (line.Contains(doubleColon[0]))
                    {
                        string[] splitString = line.Split(doubleColon, StringSplitOptions.None);
                        ((RulesPageTextCell)convertView).QuickImage = splitString[1];
                        line = splitString[0];
                    }
                    break;
                case ItemViewType.Separator:
                    line = " ";
                    break;
                case ItemViewType.Image:
                    // Image lines name assets by folder, so "Images/Rules/Hitori_1.png" becomes
                    // the file name "Rules_Hitori_1.png".
                    string imageName = line.Replace("Images/Rules/", "Rules_");
                    ((RulesPageImageCell)convertView).ImageSource = imageName;

                    // Image cells have no view tagged "TV", so this row returns before the shared
                    // text step below, which would find no label.
                    return convertView;

                case ItemViewType.RulesLink:
                    // The split is on every colon: "Rules/Hedgehog:Hedgehog rules" gives Link
                    // "Rules/Hedgehog" and text "Hedgehog rules".
                    var linkSplit = line.Split(new char[] { ':' });
                    ((RulesPageTextCellWithLink)convertView).Link = linkSplit[0];
                    line = linkSplit[1];
                    break;

                case ItemViewType.Link:
                    // The prefix word at index 0 is ignored: "Link:Hedgehog:See Hedgehog" gives
                    // Link "Hedgehog", which the activity turns into "Rules/Hedgehog.txt", and
                    // text "See Hedgehog".
                    linkSplit = line.Split(new char[] { ':' });
                    var linkTo = linkSplit[1];
                    RulesPageTextCellWithLink c = ((RulesPageTextCellWithLink)convertView);
                    c.Link = linkTo;
                    line = linkSplit[2];
                    break;
            }

            // Every text cell type tags its label "TV" in RulesPageTextCell, so one lookup sets
            // the text for all of them; section headers reach here with their line unchanged.
            CustomTextView txt = (CustomTextView)convertView.FindViewWithTag("TV");
            txt.Text = line;

            return convertView;
        }
    }
}
