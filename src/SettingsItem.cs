/*
 * Holds the data for one settings entry and the row views that show it. SettingsListViewBaseItem
 * lays out a horizontal row of an optional icon and a title-and-description column. Each control
 * subclass adds its widget after that column, so the widget sits at the right end, and Setup
 * copies an entry's title, description, index and icon into the row. The cycling controls keep
 * their position as a boxed int in the button's Tag, step through their values with wrap-around on
 * each click, then raise their event with null arguments; the slider and checkbox raise theirs
 * from the widget's own callbacks.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace RenteTo
{

    /// <summary>
    /// Plain data for one row: Type tells which kind of row shows it, and Setup copies Index onto
    /// the view.
    /// </summary>
    internal class SettingsItem
    {
        public enum SettingType
        {
            Checkbox,
            Slider,
            CycleColour,
            CycleText,
            CycleImage,
            Item,
            Separator,
            SectionHeader,
        }

        public string Title { get; set; }
        public string Description { get; set; }
        public int Index { get; set; }
        public string ImageFile { get; set; }
        public SettingType Type { get; set; }
    }

    /// <summary>
    /// An instance of this class is constructed for each cell in the menu view.  It requires parameters.
    /// </summary>
    internal class SettingsListViewSliderItem : SettingsListViewBaseItem, SeekBar.IOnSeekBarChangeListener
    {
        protected SeekBar seekBar;
        /// <summary>
        /// Raised with null EventArgs; handlers read PercentValue from the sender.
        /// </summary>
        public event EventHandler ValueChanged;

        public SettingsListViewSliderItem(Android.Content.Context context) : base(context)
        {
            seekBar = new SeekBar(context);
            LinearLayout.LayoutParams sliderLayout = new LinearLayout.LayoutParams(SizeHelper.ValueOf(300), LayoutParams.MatchParent);
            sliderLayout.SetMargins(margin, margin, margin, margin);
            seekBar.LayoutParameters = sliderLayout;
            // Progress runs from 0 to 100, matching PercentValue, and starts at 1 until a value is
            // set.
            seekBar.Max = 100;
            seekBar.Progress = 1;
            seekBar.SecondaryProgress = 10;
            seekBar.SetOnSeekBarChangeListener(this);

            this.AddView(seekBar);
        }

        int percentValue;
        public int PercentValue
        {
            get
            {
                return percentValue;
            }
            set
            {
                // When the value differs, setting Progress also calls OnProgressChanged, which
                // writes the same value back to percentValue.
                percentValue = value;
                seekBar.Progress = percentValue;
            }
        }

        /// <summary>
        /// Tracks every change, whether from a drag or from code, but raises no event; listeners
        /// hear of a change only when the finger lifts.
        /// </summary>
        public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
        {
            percentValue = progress;
        }

        public void OnStartTrackingTouch(SeekBar seekBar)
        {

        }

        public void OnStopTrackingTouch(SeekBar seekBar)
        {
            // ValueChanged fires once per drag, at its end, with PercentValue already holding the
            // final position.
            if (ValueChanged != null)
                ValueChanged(this, null);
        }
    }

    internal class SettingsListViewCycleColourItem : SettingsListViewBaseItem
    {
        protected RoundedButton button;

        public event EventHandler ButtonClicked;

        Color[] values;

        public SettingsListViewCycleColourItem(Android.Content.Context context, Color[] values) : base(context)
        {
            this.values = values;

            button = new RoundedButton(context, "", AllColoursHelper.BackgroundBrush, AllColoursHelper.ForegroundBrush, AllColoursHelper.ForegroundBrush);
            button.BorderWidth = 2;
            button.BorderColor = AllColoursHelper.ForegroundBrush;
            // Tag holds the selected index as a boxed int, starting at 0; the button keeps the
            // constructor's background colour until SelectedIndex is set.
            button.Tag = 0;
            button.Click += button_Click;
            button.Gravity = GravityFlags.Center;
            LinearLayout.LayoutParams buttonLayout = new LinearLayout.LayoutParams(SizeHelper.ValueOf(100), LayoutParams.MatchParent);
            button.SetRoundBorder(Roundness.SemiRound);
            buttonLayout.SetMargins(margin, margin, margin * 2, margin);
            button.LayoutParameters = buttonLayout;

            this.AddView(button);
        }

        void button_Click(object sender, EventArgs e)
        {
            // The index moves before the event is raised, so handlers read the new SelectedIndex.
            CycleValues();

            if (ButtonClicked != null)
                ButtonClicked(this, null);
        }

        void CycleValues()
        {
            // Steps one forward and wraps: with three values, index 2 becomes 3, which is not
            // below the length, so it returns to 0.
            int newIndex = SelectedIndex;
            newIndex++;
            if (newIndex >= values.Length)
                newIndex = 0;
            SelectedIndex = newIndex;
        }

        public int SelectedIndex
        {
            get
            {
                return (int)button.Tag;
            }
            set
            {
                // An index outside 0 to values.Length - 1 throws on this lookup before Tag
                // changes.
                button.BackgroundColor = values[value];
                button.Tag = value;
            }
        }
    }

    internal class SettingsListViewCycleTextItem : SettingsListViewBaseItem
    {
        protected RoundedButton button;

        public event EventHandler ButtonClicked;

        string[] values;

        public SettingsListViewCycleTextItem(Android.Content.Context context, string[] values) : base(context)
        {
            this.values = values;

            // The button starts on the first value's text, in step with Tag 0.
            button = new RoundedButton(context, values[0], AllColoursHelper.BackgroundBrush, AllColoursHelper.ForegroundBrush, AllColoursHelper.ForegroundBrush);
            button.BorderWidth = 1;
            button.Tag = 0;
            button.Click += button_Click;
            button.Gravity = GravityFlags.Center;
            LinearLayout.LayoutParams buttonLayout = new LinearLayout.LayoutParams(SizeHelper.ValueOf(100), LayoutParams.MatchParent);
            button.SetRoundBorder(Roundness.SemiRound);
            buttonLayout.SetMargins(margin, margin, margin * 2, margin);
            button.LayoutParameters = buttonLayout;

            this.AddView(button);
        }

        void button_Click(object sender, EventArgs e)
        {
            CycleValues();

            if (ButtonClicked != null)
                ButtonClicked(this, null);
        }

        void CycleValues()
        {
            int newIndex = SelectedIndex;
            newIndex++;
            if (newIndex >= values.Length)
                newIndex = 0;
            SelectedIndex = newIndex;
        }

        public int SelectedIndex
        {
            get
            {
                return (int)button.Tag;
            }
            set
            {
                button.Text = values[value];
                button.Tag = value;
            }
        }

        public string SelectedText
        {
            get
            {
                return button.Text;
            }
            set
            {
                // Matches by exact string; when no value matches, the text and index stay as they
                // were, and with duplicates the last match wins.
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] == value)
                    {
                        button.Tag = i;
                        button.Text = value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// An instance of this class is constructed for each cell in the menu view.  It requires parameters.
    /// </summary>
    internal class SettingsListViewCheckItem : SettingsListViewBaseItem
    {
        protected CheckBox checkBox;

        public event EventHandler CheckChanged;

        public SettingsListViewCheckItem(Android.Content.Context context) : base(context)
        {
            checkBox = new CheckBox(context);
            checkBox.Gravity = GravityFlags.End | GravityFlags.CenterVertical;
            LinearLayout.LayoutParams checkBoxLayout = new LinearLayout.LayoutParams(SizeHelper.ValueOf(100), LayoutParams.MatchParent);
            checkBoxLayout.SetMargins(margin, margin, margin, margin);
            checkBox.LayoutParameters = checkBoxLayout;
            checkBox.CheckedChange += checkBox_CheckedChange;

            this.AddView(checkBox);
        }

        void checkBox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Android raises CheckedChange for changes made through Checked as well as by touch,
            // so CheckChanged also fires when code sets a different value.
            if (CheckChanged != null)
                CheckChanged(this, null);
        }

        public bool Checked
        {
            get
            {
                return checkBox.Checked;
            }
            set
            {
                checkBox.Checked = value;
            }
        }
    }

    internal class SettingsListViewCycleImageItem : SettingsListViewBaseItem
    {
        protected ImageButton button;

        public event EventHandler ButtonClicked;

        string[] values;

        public SettingsListViewCycleImageItem(Android.Content.Context context, string[] values) : base(context)
        {
            this.values = values;

            button = new ImageButton(context);
            // Uses the same wrap-around index scheme as the other cycle items, with the first
            // image loaded to match Tag 0.
            button.Tag = 0;
            button.Click += button_Click;

            LinearLayout.LayoutParams buttonLayout = new LinearLayout.LayoutParams(SizeHelper.ValueOf(100), LayoutParams.MatchParent);
            buttonLayout.SetMargins(margin, margin, margin * 2, margin);
            button.LayoutParameters = buttonLayout;

            button.SetImageDrawable(ImageHelper.LoadImage(Context, values[0]));
            button.SetScaleType(ImageView.ScaleType.FitCenter);
            button.SetBackgroundColor(Color.Transparent);

            this.AddView(button);
        }

        void button_Click(object sender, EventArgs e)
        {
            CycleValues();

            if (ButtonClicked != null)
                ButtonClicked(this, null);
        }

        void CycleValues()
        {
            int newIndex = SelectedIndex;
            newIndex++;
            if (newIndex >= values.Length)
                newIndex = 0;
            SelectedIndex = newIndex;
        }

        public int SelectedIndex
        {
            get
            {
                return (int)button.Tag;
            }
            set
            {
                // Each step loads the drawable for the new index again through
                // ImageHelper.LoadImage.
                button.SetImageDrawable(ImageHelper.LoadImage(Context, values[value]));
                button.Tag = value;
            }
        }
    }

    internal class SettingsListViewHeaderItem : SettingsListViewBaseItem
    {
        public SettingsListViewHeaderItem(Android.Content.Context context) : base(context)
        {
            this.SetMinimumHeight(40);
            this.LayoutParameters = new AbsListView.LayoutParams(SizeHelper.ScreenWidth, LayoutParams.WrapContent);
            this.SetBackgroundColor(Color.LightGray);
            // Up to 20 lines let long headings wrap instead of being cut.
            titleTextView.SetMaxLines(20);
        }

        /// <summary>
        /// Hides the base Setup rather than overriding it: only a call through a
        /// SettingsListViewHeaderItem reference runs this one. It restyles the title and leaves the
        /// description and icon untouched.
        /// </summary>
        internal void Setup(SettingsItem item)
        {
            titleTextView.TextSize = FontHelpers.SmallerFont12;
            titleTextView.SetTypeface(FontHelpers.SegoeUITypeFace, TypefaceStyle.Normal);
            titleTextView.Text = item.Title;
            Index = item.Index;
        }
    }

    internal class SettingsListViewSeparatorItem : SettingsListViewBaseItem
    {
        public SettingsListViewSeparatorItem(Android.Content.Context context) : base(context)
        {
            this.SetMinimumHeight(20);
            // The band is a sixth of a normal row's height, for example 20 pixels for a 120-pixel
            // row.
            this.LayoutParameters = new AbsListView.LayoutParams(SizeHelper.ScreenWidth, SizeHelper.SettingsListItemHeight / 6);
            this.SetBackgroundColor(AllColoursHelper.SubtleBrush);
        }
    }

    internal class SettingsListViewBaseItem : LinearLayout
    {
        public int Index { get; set; }

        protected TextView titleTextView;
        protected CustomTextView descriptionTextView;
        protected CustomImageView iconImageView;

        protected LinearLayout textLayout;

        protected int margin;

        public SettingsListViewBaseItem(Android.Content.Context context) : base(context)
        {
            // Blocking descendant focus keeps the row itself the focus target in the list, so the
            // list's item click can still fire for taps outside the child controls.
            this.DescendantFocusability = DescendantFocusability.BlockDescendants;
            this.LayoutParameters = new AbsListView.LayoutParams(SizeHelper.ScreenWidth, SizeHelper.SettingsListItemHeight);
            this.Orientation = Orientation.Horizontal;

            margin = SizeHelper.ValueOf(5);

            iconImageView = new CustomImageView(context);
            iconImageView.Tag = "icon";
            iconImageView.Focusable = false;
            // The icon is a square filling the row height less its margins: a 120-pixel row with
            // 10-pixel margins gives a 100-pixel icon.
            int squareSize = SizeHelper.SettingsListItemHeight - (SizeHelper.PuzzleListIconMargin * 2);
            LinearLayout.LayoutParams imageLayout = new LinearLayout.LayoutParams(squareSize, squareSize);
            imageLayout.SetMargins(SizeHelper.PuzzleListIconMargin, SizeHelper.PuzzleListIconMargin, SizeHelper.PuzzleListIconMargin, SizeHelper.PuzzleListIconMargin);
            iconImageView.LayoutParameters = imageLayout;
            iconImageView.SetScaleType(ImageView.ScaleType.FitCenter);
            // Hidden until Setup gets an image file; Gone takes no space, so rows without an icon
            // start their text at the left edge.
            iconImageView.Visibility = ViewStates.Gone;

            this.AddView(iconImageView);

            textLayout = new LinearLayout(context);
            textLayout.Focusable = false;
            // Width 0 and weight 1 give the text column all the width not taken by the icon and by
            // the control a subclass appends.
            LinearLayout.LayoutParams llLayout = new LinearLayout.LayoutParams(0, LayoutParams.MatchParent);
            llLayout.Weight = 1;
            llLayout.SetMargins(margin, margin, margin, margin);
            textLayout.LayoutParameters = llLayout;
            textLayout.Orientation = Orientation.Vertical;
            textLayout.SetGravity(GravityFlags.CenterVertical);

            this.AddView(textLayout);

            textLayout.Tag = "l1";

            titleTextView = LabelHelper.CreateLabel(context, "", FontHelpers.MidFont18);
            titleTextView.Tag = "title";
            titleTextView.Focusable = false;

            titleTextView.SetTextColor(AllColoursHelper.ForegroundBrush);
            titleTextView.SetTypeface(FontHelpers.SegoeUITypeFace, TypefaceStyle.Bold);
            LinearLayout.LayoutParams titleLayout = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            titleLayout.SetMargins(margin, margin, margin, margin / 2);
            titleTextView.LayoutParameters = titleLayout;

            textLayout.AddView(titleTextView);

            descriptionTextView = LabelHelper.CreateLabel(context, null, FontHelpers.SmallishFont13);

            // Tablets get the smaller description font.
            if (SizeHelper.IsTablet)
                descriptionTextView.TextSize = FontHelpers.TinyishFont11;

            descriptionTextView.Focusable = false;
            descriptionTextView.Tag = "description";
            descriptionTextView.TextColor = AllColoursHelper.SubtleBrush;
            descriptionTextView.SetTypeface(FontHelpers.SegoeUITypeFace, TypefaceStyle.Normal);
            LinearLayout.LayoutParams descriptionLayout = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            descriptionLayout.SetMargins(margin, 0, margin, margin);
            descriptionTextView.LayoutParameters = descriptionLayout;

            textLayout.AddView(descriptionTextView);

        }

        internal void Setup(SettingsItem item)
        {
            titleTextView.Text = item.Title;
            descriptionTextView.Text = item.Description;
            Index = item.Index;

            // Because visibility is set in both branches, a later Setup call on the same row also
            // hides an icon shown earlier.
            if (String.IsNullOrEmpty(item.ImageFile))
            {
                iconImageView.Visibility = ViewStates.Gone;
            }
            else
            {
                iconImageView.SetImageFile(this.Context, item.ImageFile);
                iconImageView.Visibility = ViewStates.Visible;
            }
        }
    }
}
