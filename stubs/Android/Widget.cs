// Stand-in for Android.Widget: layouts, the list view with its adapters, text, buttons, images,
// check box, seek bar, number picker and toasts, with the state the app reads back and the
// events Android raises. Text has no font: its natural size is estimated from the text size.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    /// <summary>
    /// Only Long is defined in this stub, while Android's ToastLength also has Short.
    /// </summary>
    public enum ToastLength
    {
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// The context and duration are ignored here and nothing appears on screen: Show only
        /// reports the text as a line, whereas Android displays the toast for a time set by the
        /// duration.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Host.Report("toast: " + text);
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }
        internal GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        public new class LayoutParams : MarginLayoutParams
        {
            public float Weight;

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }
        }

        bool Vertical => Orientation == Orientation.Vertical;

        IEnumerable<View> Shown => children.Where(c => c.Visibility != ViewStates.Gone);

        static float Weight(View c) => c.LayoutParameters is LayoutParams lp ? lp.Weight : 0f;

        int MainSpec(View c) => Vertical ? c.LayoutParameters?.Height ?? LayoutParams.WrapContent : c.LayoutParameters?.Width ?? LayoutParams.WrapContent;

        int CrossSpec(View c) => Vertical ? c.LayoutParameters?.Width ?? LayoutParams.WrapContent : c.LayoutParameters?.Height ?? LayoutParams.WrapContent;

        int MainNatural(View c) => Vertical ? c.NaturalHeight() : c.NaturalWidth();

        int CrossNatural(View c) => Vertical ? c.NaturalWidth() : c.NaturalHeight();

        (int Before, int After, int CrossBefore, int CrossAfter) MainMargins(View c)
        {
            var m = Margins(c);
            return Vertical ? (m.Top, m.Bottom, m.Left, m.Right) : (m.Left, m.Right, m.Top, m.Bottom);
        }

        int Along() => Shown.Sum(c =>
        {
            var m = MainMargins(c);
            return m.Before + m.After + Resolve(MainSpec(c), 0, MainNatural(c));
        });

        int Across() => Shown.Select(c =>
        {
            var m = MainMargins(c);
            return m.CrossBefore + m.CrossAfter + Resolve(CrossSpec(c), 0, CrossNatural(c));
        }).DefaultIfEmpty(0).Max();

        internal override int NaturalWidth() => Math.Max(MinimumWidth, (Vertical ? Across() : Along()) + PaddingLeft + PaddingRight);

        internal override int NaturalHeight() => Math.Max(MinimumHeight, (Vertical ? Along() : Across()) + PaddingTop + PaddingBottom);

        /// <summary>
        /// Children follow each other along the orientation; the room left is shared by weight, or,
        /// without weights, placed by the gravity. Across, a child fills, wraps or is centred by the gravity.
        /// </summary>
        internal override void LayoutChildren()
        {
            int mainRoom = Vertical ? Height - PaddingTop - PaddingBottom : Width - PaddingLeft - PaddingRight;
            int crossRoom = Vertical ? Width - PaddingLeft - PaddingRight : Height - PaddingTop - PaddingBottom;
            var shown = Shown.ToList();
            var sizes = new Dictionary<View, int>();
            int used = 0;
            foreach (var c in shown)
            {
                var m = MainMargins(c);
                int spec = MainSpec(c);
                sizes[c] = spec == LayoutParams.MatchParent ? 0 : Resolve(spec, 0, MainNatural(c));
                used += sizes[c] + m.Before + m.After;
            }
            float totalWeight = shown.Sum(Weight);
            int left = Math.Max(0, mainRoom - used);
            foreach (var c in shown)
            {
                if (totalWeight > 0 && Weight(c) > 0)
                    sizes[c] += (int)(left * Weight(c) / totalWeight);
                else if (MainSpec(c) == LayoutParams.MatchParent)
                {
                    sizes[c] = left;
                    left = 0;
                }
            }
            int usedAll = shown.Sum(c => sizes[c] + MainMargins(c).Before + MainMargins(c).After);
            int mainGravity = Vertical ? (int)Gravity & 0x70 : (int)Gravity & 0x07;
            int position = totalWeight > 0 ? 0 : mainGravity switch
            {
                0x10 or 0x01 => (mainRoom - usedAll) / 2,
                0x50 or 0x05 => mainRoom - usedAll,
                _ => 0,
            };
            int crossGravity = Vertical ? (int)Gravity & 0x07 : (int)Gravity & 0x70;
            foreach (var c in shown)
            {
                var m = MainMargins(c);
                position += m.Before;
                int cross = Resolve(CrossSpec(c), crossRoom - m.CrossBefore - m.CrossAfter, CrossNatural(c));
                // Across the orientation, only centring is applied. Right or bottom gravity leaves
                // the child at the start, and a child's own layout gravity is not read, whereas
                // Android's LinearLayout aligns such children to the end or by their own gravity.
                int crossAt = m.CrossBefore + (crossGravity == 0x10 || crossGravity == 0x01 ? Math.Max(0, (crossRoom - cross - m.CrossBefore - m.CrossAfter) / 2) : 0);
                if (Vertical)
                    c.SetFrame(PaddingLeft + crossAt, PaddingTop + Math.Max(0, position), cross, sizes[c]);
                else
                    c.SetFrame(PaddingLeft + Math.Max(0, position), PaddingTop + crossAt, sizes[c], cross);
                position += sizes[c] + m.After;
            }
            foreach (var c in children.Where(c => c.Visibility == ViewStates.Gone))
                c.SetFrame(0, 0, 0, 0);
        }
    }

    public interface IListAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal event EventHandler Changed;

        public abstract int Count { get; }
        public virtual int ViewTypeCount => 1;

        public virtual int GetItemViewType(int position) => 0;

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    public class ArrayAdapter<T> : BaseAdapter
    {
        readonly T[] objects;

        /// <summary>
        /// The two resource ids are ignored, and GetView hands back convertView unchanged. So this
        /// adapter never builds a row and gives null when there is none to reuse, unlike Android's
        /// ArrayAdapter, which inflates the resource and sets the item's text.
        /// </summary>
        public ArrayAdapter(Context context, int resource, int textViewResourceId, T[] objects)
        {
            Context = context;
            this.objects = objects;
        }

        public Context Context { get; }
        public override int Count => objects.Length;

        public T GetItem(int position) => objects[position];

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent) => convertView;
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context)
        {
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        /// <summary>A tap on a row that none of the row's own views took.</summary>
        public event EventHandler<ItemClickEventArgs> ItemClick;

        internal void PerformItemClick(View view, int position, long id) =>
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }

        public void InvalidateViews() => Populate();

        internal virtual void Populate()
        {
        }
    }

    /// <summary>Shows every row of its adapter, one under the other; rows are handed back for reuse by view type.</summary>
    public class ListView : AbsListView
    {
        BaseAdapter adapter;

        public ListView(Context context) : base(context)
        {
        }

        public Drawable Divider { get; set; }
        public int DividerHeight { get; set; }

        public IListAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                    adapter.Changed -= Adapter_Changed;
                // Only BaseAdapter subclasses are accepted, since the cast throws for any other
                // IListAdapter. Android's ListView takes any ListAdapter.
                adapter = (BaseAdapter)value;
                if (adapter != null)
                    adapter.Changed += Adapter_Changed;
                Populate();
            }
        }

        void Adapter_Changed(object sender, EventArgs e) => Populate();

        /// <summary>
        /// Every row of the adapter is built and kept as a child, with no scrolling and no limit to
        /// the rows that fit. Android's ListView creates views only for the rows on screen and
        /// recycles those that scroll off.
        /// </summary>
        internal override void Populate()
        {
            var spare = children.GroupBy(c => c.RowViewType).ToDictionary(g => g.Key, g => new Queue<View>(g));
            RemoveAllViews();
            if (adapter == null)
                return;
            for (int i = 0; i < adapter.Count; i++)
            {
                int type = adapter.GetItemViewType(i);
                View convert = spare.TryGetValue(type, out var queue) && queue.Count > 0 ? queue.Dequeue() : null;
                var row = adapter.GetView(i, convert, this);
                row.RowViewType = type;
                if (row.Parent is ViewGroup old)
                    old.RemoveView(row);
                AddView(row);
            }
        }

        int pressedRow = -1;

        int RowAt(float y) => children.FindIndex(row => y >= row.Top && y < row.Bottom);

        /// <summary>
        /// The list takes every touch its rows leave: a finger that goes down and comes up on the
        /// same row clicks that item.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (!Enabled)
                return Clickable || LongClickable;
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    pressedRow = RowAt(e.GetY());
                    break;
                case MotionEventActions.Up:
                    int row = RowAt(e.GetY());
                    if (row >= 0 && row == pressedRow)
                        PerformItemClick(children[row], row, adapter.GetItemId(row));
                    pressedRow = -1;
                    break;
                case MotionEventActions.Cancel:
                    pressedRow = -1;
                    break;
            }
            return true;
        }

        internal override int NaturalHeight() => children.Sum(c => RowHeight(c)) + DividerHeight * Math.Max(0, children.Count - 1);

        int RowHeight(View row) => Resolve(row.LayoutParameters?.Height ?? LayoutParams.WrapContent, 0, Math.Max(row.MinimumHeight, row.NaturalHeight()));

        internal override void LayoutChildren()
        {
            int y = 0;
            foreach (var row in children)
            {
                int h = RowHeight(row);
                row.SetFrame(0, y, Width, h);
                y += h + DividerHeight;
            }
        }
    }

    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get => text;
            set => text = value ?? "";
        }

        /// <summary>In scaled pixels, as on Android.</summary>
        public float TextSize { get; set; } = 14f;
        public GravityFlags Gravity { get; set; }
        public Typeface Typeface { get; set; }
        internal Color TextColour { get; private set; } = Color.Black;
        internal int MaxLines { get; private set; } = int.MaxValue;

        public void SetTextColor(Color color) => TextColour = color;

        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;

        /// <summary>
        /// Empty in this stub: no shadow is kept or drawn, while Android draws one under the text.
        /// </summary>
        public void SetShadowLayer(float radius, float dx, float dy, Color color)
        {
        }

        float Pixels => TextSize * DisplayMetrics.Current.Density;

        int Lines => Math.Min(MaxLines, Math.Max(1, text.Split('\n').Length));

        /// <summary>
        /// For example, at 14 sp and a display density of 2, Pixels is 28. A ten-character line is
        /// then estimated at 10 × 28 × 0.55 = 154 pixels wide, and one line at 28 × 1.25 = 35
        /// pixels high, before padding.
        /// </summary>
        internal override int NaturalWidth() => Math.Max(MinimumWidth, (int)(text.Split('\n').Max(l => l.Length) * Pixels * 0.55f) + PaddingLeft + PaddingRight);

        internal override int NaturalHeight() => Math.Max(MinimumHeight, (int)(Lines * Pixels * 1.25f) + PaddingTop + PaddingBottom);
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Clickable = true;
        }
    }

    public abstract class CompoundButton : Button
    {
        bool isChecked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (Enabled && e.ActionMasked == MotionEventActions.Up)
                Checked = !Checked;
            return base.OnTouchEvent(e);
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public enum ScaleType
        {
            FitCenter,
        }

        public ImageView(Context context) : base(context)
        {
        }

        public Drawable Drawable { get; private set; }
        internal ScaleType Scale { get; private set; } = ScaleType.FitCenter;

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;

        public void SetScaleType(ScaleType scaleType) => Scale = scaleType;

        internal override int NaturalWidth() => Math.Max(base.NaturalWidth(), (Drawable as BitmapDrawable)?.Bitmap?.Width ?? 0);

        internal override int NaturalHeight() => Math.Max(base.NaturalHeight(), (Drawable as BitmapDrawable)?.Bitmap?.Height ?? 0);

        /// <summary>
        /// Only a BitmapDrawable is drawn, and it is stretched over the whole view whatever the
        /// scale type. Android's FitCenter keeps the bitmap's proportions and centres it.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            if ((Drawable as BitmapDrawable)?.Bitmap is Bitmap bitmap)
                canvas.DrawBitmap(bitmap, null, new RectF(0, 0, Width, Height), null);
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
            Clickable = true;
        }
    }

    public class ProgressBar : View
    {
        int progress;

        public ProgressBar(Context context) : base(context)
        {
        }

        /// <summary>
        /// Setting Max here leaves a larger progress as it is, while Android lowers the progress to
        /// the new maximum. SecondaryProgress is not clamped either, unlike Android.
        /// </summary>
        public int Max { get; set; } = 100;
        public int SecondaryProgress { get; set; }

        public int Progress
        {
            get => progress;
            set
            {
                int clamped = Math.Max(0, Math.Min(Max, value));
                if (clamped == progress)
                    return;
                progress = clamped;
                OnProgressChanged(false);
            }
        }

        internal virtual void OnProgressChanged(bool fromUser)
        {
        }

        internal void SetProgressFromUser(int value)
        {
            int clamped = Math.Max(0, Math.Min(Max, value));
            if (clamped == progress)
                return;
            progress = clamped;
            OnProgressChanged(true);
        }
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context) : base(context)
        {
        }
    }

    /// <summary>A touch sets the progress from where it falls along the bar.</summary>
    public class SeekBar : AbsSeekBar
    {
        IOnSeekBarChangeListener listener;

        public SeekBar(Context context) : base(context)
        {
        }

        public interface IOnSeekBarChangeListener
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
            void OnStartTrackingTouch(SeekBar seekBar);
            void OnStopTrackingTouch(SeekBar seekBar);
        }

        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) => listener = l;

        internal override void OnProgressChanged(bool fromUser) => listener?.OnProgressChanged(this, Progress, fromUser);

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (!Enabled)
                return false;
            if (e.ActionMasked == MotionEventActions.Down)
                listener?.OnStartTrackingTouch(this);
            if (Width > 0)
                SetProgressFromUser((int)Math.Round(e.GetX() / Width * Max));
            if (e.ActionMasked == MotionEventActions.Up)
                listener?.OnStopTrackingTouch(this);
            return true;
        }
    }

    /// <summary>A tap on the picker's upper third shows the value before, on its lower third the value after.</summary>
    public class NumberPicker : LinearLayout
    {
        int value;
        int minValue;
        int maxValue;

        public NumberPicker(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
        }

        public class ValueChangeEventArgs : EventArgs
        {
            public ValueChangeEventArgs(NumberPicker picker, int oldVal, int newVal)
            {
                Picker = picker;
                OldVal = oldVal;
                NewVal = newVal;
            }

            public NumberPicker Picker { get; }
            public int OldVal { get; }
            public int NewVal { get; }
        }

        public event EventHandler<ValueChangeEventArgs> ValueChanged;

        public bool WrapSelectorWheel { get; set; } = true;

        public int MinValue
        {
            get => minValue;
            set
            {
                // There is no range check: Android throws for a negative minimum or maximum, while
                // here any value is taken and the current value is clamped again.
                minValue = value;
                Value = this.value;
            }
        }

        public int MaxValue
        {
            get => maxValue;
            set
            {
                maxValue = value;
                Value = this.value;
            }
        }

        public int Value
        {
            get => value;
            set => this.value = Math.Max(minValue, Math.Min(maxValue, value));
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (!Enabled)
                return false;
            if (e.ActionMasked == MotionEventActions.Up && Height > 0)
            {
                int step = e.GetY() < Height / 3f ? -1 : e.GetY() > Height * 2f / 3f ? 1 : 0;
                int next = value + step;
                if (next < minValue)
                    next = WrapSelectorWheel ? maxValue : minValue;
                if (next > maxValue)
                    next = WrapSelectorWheel ? minValue : maxValue;
                if (next != value)
                {
                    int old = value;
                    value = next;
                    ValueChanged?.Invoke(this, new ValueChangeEventArgs(this, old, next));
                }
            }
            return true;
        }

        internal override int NaturalHeight() => Math.Max(base.NaturalHeight(), (int)(48 * 3 * DisplayMetrics.Current.Density));

        internal override int NaturalWidth() => Math.Max(base.NaturalWidth(), (int)(64 * DisplayMetrics.Current.Density));
    }
}
