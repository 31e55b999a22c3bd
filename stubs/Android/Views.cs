// Stand-in for Android.Views: the view tree with its real state (children, layout parameters,
// frames, tag, id, visibility, alpha, transforms), touch events that fire by Android's rules
// (a touch goes down the tree, an ancestor may intercept it, an unconsumed one bubbles back up;
// a press becomes a click, or a long click after 500 ms on the host's clock), drawing into a
// recording Canvas, and a small layout pass: margins, match/wrap sizes, LinearLayout weights and
// gravity. There is no renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Widget;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        CenterVertical = 16,
        Center = 17,
        End = 8388613,
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum TextAlignment
    {
        TextStart = 2,
        ViewEnd = 6,
    }

    public enum DescendantFocusability
    {
        BlockDescendants = 393216,
    }

    [Flags]
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        PointerDown = 5,
        PointerUp = 6,
    }

    public interface IViewParent
    {
        IViewParent Parent { get; }
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly float[] xs;
        readonly float[] ys;

        internal MotionEvent(MotionEventActions action, int actionIndex, float[] xs, float[] ys, long downTime, long eventTime)
        {
            ActionMasked = action;
            ActionIndex = actionIndex;
            this.xs = xs;
            this.ys = ys;
            DownTime = downTime;
            EventTime = eventTime;
        }

        public MotionEventActions ActionMasked { get; }
        public int ActionIndex { get; }
        public int PointerCount => xs.Length;
        public long DownTime { get; }
        public long EventTime { get; }
        public float RawX { get; internal set; }
        public float RawY { get; internal set; }

        public float GetX() => xs[0];
        public float GetY() => ys[0];
        public float GetX(int pointerIndex) => xs[pointerIndex];
        public float GetY(int pointerIndex) => ys[pointerIndex];

        /// <summary>The same event in another view's coordinates.</summary>
        internal MotionEvent Map(Func<float, float, (float X, float Y)> map)
        {
            var nx = new float[xs.Length];
            var ny = new float[ys.Length];
            for (int i = 0; i < xs.Length; i++)
                (nx[i], ny[i]) = map(xs[i], ys[i]);
            return new MotionEvent(ActionMasked, ActionIndex, nx, ny, DownTime, EventTime) { RawX = RawX, RawY = RawY };
        }

        internal MotionEvent WithAction(MotionEventActions action) =>
            new MotionEvent(action, 0, xs, ys, DownTime, EventTime) { RawX = RawX, RawY = RawY };
    }

    public class View : Java.Lang.Object
    {
        const long LongPressTimeout = 500;

        ViewGroup.LayoutParams layoutParameters;
        EventHandler click;
        EventHandler<LongClickEventArgs> longClick;
        Action pendingLongPress;
        bool longPressFired;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public float Alpha { get; set; } = 1f;
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool LongClickable { get; set; }
        public bool Focusable { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float PivotX { get; set; }
        public float PivotY { get; set; }
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public int MinimumHeight { get; private set; }
        public int MinimumWidth { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Bottom => Top + Height;
        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>The colour SetBackgroundColor set, drawn under the view's own drawing.</summary>
        internal Color? BackgroundColour { get; private set; }
        internal bool WillNotDraw { get; private set; }

        /// <summary>The adapter's view type of a list row, so the list hands it back for a row of the same type.</summary>
        internal int RowViewType { get; set; }

        public ViewGroup.LayoutParams LayoutParameters
        {
            get => layoutParameters;
            set
            {
                layoutParameters = value;
                RequestLayout();
            }
        }

        public event EventHandler Click
        {
            add
            {
                Clickable = true;
                click += value;
            }
            remove => click -= value;
        }

        public event EventHandler<LongClickEventArgs> LongClick
        {
            add
            {
                LongClickable = true;
                longClick += value;
            }
            remove => longClick -= value;
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public void SetBackgroundColor(Color color)
        {
            BackgroundColour = color;
            Invalidate();
        }

        public void SetWillNotDraw(bool willNotDraw) => WillNotDraw = willNotDraw;

        public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>
        /// This does nothing here, whereas Android schedules the view to be redrawn; a Canvas
        /// records calls only when Draw is called on it.
        /// </summary>
        public void Invalidate()
        {
        }

        /// <summary>
        /// This does nothing here, whereas Android schedules a layout pass; frames change only
        /// through Layout and SetFrame.
        /// </summary>
        public void RequestLayout()
        {
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Host.Post(action, delayMillis);
            return true;
        }
        public void BringToFront() => (Parent as ViewGroup)?.BringChildToFront(this);

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public bool PerformClick()
        {
            if (click == null)
                return false;
            click(this, EventArgs.Empty);
            return true;
        }

        public bool PerformLongClick()
        {
            if (longClick == null)
                return false;
            var args = new LongClickEventArgs(true);
            longClick(this, args);
            return args.Handled;
        }

        public View FindViewWithTag(object tag) => FindView(v => Equals(v.Tag, tag));

        public View FindViewById(int id) => FindView(v => v.Id == id);

        internal virtual View FindView(Func<View, bool> match) => match(this) ? this : null;

        public virtual bool DispatchTouchEvent(MotionEvent e) => OnTouchEvent(e);

        /// <summary>
        /// A clickable view takes the whole gesture: a press that lasts 500 ms is a long click,
        /// a shorter one a click when the finger comes up. Other views leave the touch to their parent.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!Clickable && !LongClickable)
                return false;
            if (!Enabled)
                return true;
            // Move events are ignored, so a finger that slides off the view still clicks on Up.
            // Android cancels the press and the pending long press once the touch leaves the
            // view's bounds.
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    longPressFired = false;
                    if (LongClickable)
                    {
                        pendingLongPress = () =>
                        {
                            pendingLongPress = null;
                            longPressFired = PerformLongClick();
                        };
                        Host.Post(pendingLongPress, LongPressTimeout);
                    }
                    break;
                case MotionEventActions.Up:
                    CancelLongPress();
                    if (!longPressFired)
                        PerformClick();
                    break;
                case MotionEventActions.Cancel:
                    CancelLongPress();
                    break;
            }
            return true;
        }

        void CancelLongPress()
        {
            if (pendingLongPress != null)
                Host.Remove(pendingLongPress);
            pendingLongPress = null;
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
            if (BackgroundColour?.A > 0)
                canvas.DrawColor(BackgroundColour.Value);
            OnDraw(canvas);
        }

        // The layout pass: a view's natural (wrap_content) size, and its frame in its parent.

        internal virtual int NaturalWidth() => Math.Max(MinimumWidth, PaddingLeft + PaddingRight);

        internal virtual int NaturalHeight() => Math.Max(MinimumHeight, PaddingTop + PaddingBottom);

        /// <summary>Places the view in its parent at once, as the layout pass would (right and bottom exclusive).</summary>
        public void Layout(int l, int t, int r, int b) => SetFrame(l, t, r - l, b - t);

        internal void SetFrame(int left, int top, int width, int height)
        {
            int oldWidth = Width, oldHeight = Height;
            Left = left;
            Top = top;
            Width = Math.Max(0, width);
            Height = Math.Max(0, height);
            if (Width != oldWidth || Height != oldHeight)
                OnSizeChanged(Width, Height, oldWidth, oldHeight);
            LayoutChildren();
        }

        internal virtual void LayoutChildren()
        {
        }

        /// <summary>Maps a point in this view's coordinates to its parent's, through its position and transform.</summary>
        internal (float X, float Y) ToParent(float x, float y) =>
            (Left + TranslationX + PivotX + (x - PivotX) * ScaleX, Top + TranslationY + PivotY + (y - PivotY) * ScaleY);

        internal (float X, float Y) FromParent(float x, float y) =>
            ((x - Left - TranslationX - PivotX) / ScaleX + PivotX, (y - Top - TranslationY - PivotY) / ScaleY + PivotY);
    }

    public abstract class ViewGroup : View, IViewParent
    {
        internal readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;
        public DescendantFocusability DescendantFocusability { get; set; }
        internal bool DisallowIntercept { get; private set; }

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public int IndexOfChild(View child) => children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            if (index < 0 || index > children.Count)
                children.Add(child);
            else
                children.Insert(index, child);
            child.Parent = this;
            RequestLayout();
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
                view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in children)
                child.Parent = null;
            children.Clear();
        }

        public virtual void BringChildToFront(View child)
        {
            if (children.Remove(child))
                children.Add(child);
        }

        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            DisallowIntercept = disallowIntercept;
            (Parent as ViewGroup)?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        internal override View FindView(Func<View, bool> match)
        {
            if (match(this))
                return this;
            foreach (var child in children)
            {
                var found = child.FindView(match);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal static (int Left, int Top, int Right, int Bottom) Margins(View child) =>
            child.LayoutParameters is MarginLayoutParams m ? (m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin) : (0, 0, 0, 0);

        /// <summary>A child's size along one axis: its own, its parent's room for match_parent, or its natural size.</summary>
        internal static int Resolve(int spec, int room, int natural) =>
            spec >= 0 ? spec : spec == LayoutParams.MatchParent ? Math.Max(0, room) : natural;

        internal override int NaturalWidth()
        {
            int w = 0;
            foreach (var c in children.Where(c => c.Visibility != ViewStates.Gone))
            {
                var m = Margins(c);
                w = Math.Max(w, m.Left + m.Right + Resolve(c.LayoutParameters?.Width ?? LayoutParams.WrapContent, 0, c.NaturalWidth()));
            }
            return Math.Max(base.NaturalWidth(), w + PaddingLeft + PaddingRight);
        }

        internal override int NaturalHeight()
        {
            int h = 0;
            foreach (var c in children.Where(c => c.Visibility != ViewStates.Gone))
            {
                var m = Margins(c);
                h = Math.Max(h, m.Top + m.Bottom + Resolve(c.LayoutParameters?.Height ?? LayoutParams.WrapContent, 0, c.NaturalHeight()));
            }
            return Math.Max(base.NaturalHeight(), h + PaddingTop + PaddingBottom);
        }

        /// <summary>By default each child sits at its margins, as in a FrameLayout or a RelativeLayout without rules.</summary>
        internal override void LayoutChildren()
        {
            int roomW = Width - PaddingLeft - PaddingRight, roomH = Height - PaddingTop - PaddingBottom;
            foreach (var c in children)
            {
                var m = Margins(c);
                var lp = c.LayoutParameters;
                c.SetFrame(PaddingLeft + m.Left, PaddingTop + m.Top,
                    Resolve(lp?.Width ?? LayoutParams.WrapContent, roomW - m.Left - m.Right, c.NaturalWidth()),
                    Resolve(lp?.Height ?? LayoutParams.WrapContent, roomH - m.Top - m.Bottom, c.NaturalHeight()));
            }
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public int Width;
            public int Height;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public int LeftMargin;
            public int TopMargin;
            public int RightMargin;
            public int BottomMargin;

            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        readonly List<(string Property, float To)> targets = new List<(string, float)>();
        long duration = 300;

        internal ViewPropertyAnimator(View view)
        {
            this.view = view;
            // The animator starts from the host's queue with no delay, much as Android starts it
            // on the next frame. Only alpha can be animated in this stub.
            Host.Post(Start, 0);
        }

        public ViewPropertyAnimator Alpha(float value) => Add("alpha", value);

        public ViewPropertyAnimator SetDuration(long value)
        {
            duration = value;
            return this;
        }

        ViewPropertyAnimator Add(string property, float value)
        {
            targets.Add((property, value));
            return this;
        }

        void Start()
        {
            foreach (var target in targets)
            {
                var animator = ObjectAnimator.OfFloat(view, target.Property, target.To);
                animator.SetDuration(duration);
                animator.Start();
            }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace Ns = "http://schemas.android.com/apk/res/android";
        readonly Context context;

        internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        /// <summary>Builds the views of Resources/layout/&lt;name&gt;.xml, the name and the ids taken from the app's Resource class.</summary>
        public View Inflate(int resource, ViewGroup root)
        {
            var name = ResourceName("Layout", resource) ?? throw new InvalidOperationException($"Resource ID #0x{resource:x} is no layout");
            var view = Create(XDocument.Load(System.IO.Path.Combine(Host.ResourcesDir, "layout", name + ".xml")).Root);
            root?.AddView(view);
            // The inflated view is returned even when root is given, whereas Android attaches it
            // and returns root. Here the view also keeps its own MarginLayoutParams, where Android
            // builds them from root.
            return view;
        }

        static IEnumerable<Type> ResourceClasses(string kind) =>
            AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
                .Where(t => t.Name == "Resource" && t.DeclaringType == null)
                .Select(t => t.GetNestedType(kind))
                .Where(t => t != null);

        static string ResourceName(string kind, int id) =>
            ResourceClasses(kind).SelectMany(t => t.GetFields()).FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id)?.Name;

        static int ResourceId(string kind, string name) =>
            (int)(ResourceClasses(kind).Select(t => t.GetField(name)).First(f => f != null).GetRawConstantValue());

        /// <summary>
        /// A dp size is truncated to whole pixels and a px or plain number is read as pixels.
        /// Android rounds a layout dimension to the nearest pixel, so 1.5 density and 15dp gives 22
        /// here but 23 on Android.
        /// </summary>
        static int Size(string value) => value switch
        {
            null => ViewGroup.LayoutParams.WrapContent,
            "match_parent" or "fill_parent" => ViewGroup.LayoutParams.MatchParent,
            "wrap_content" => ViewGroup.LayoutParams.WrapContent,
            _ when value.EndsWith("dp") => (int)(float.Parse(value[..^2]) * Android.Util.DisplayMetrics.Current.Density),
            _ => int.Parse(value.TrimEnd('p', 'x')),
        };

        View Create(XElement element)
        {
            View view = element.Name.LocalName switch
            {
                "LinearLayout" => new LinearLayout(context),
                "RelativeLayout" => new RelativeLayout(context),
                "FrameLayout" => new FrameLayout(context),
                "ListView" => new ListView(context),
                "TextView" => new TextView(context),
                "Button" => new Button(context),
                "ImageView" => new ImageView(context),
                var other => throw new InvalidOperationException("The stand-in inflates no " + other),
            };
            // Only id, orientation, text, layout_width and layout_height are read. Margins,
            // padding, gravity, weight and every other attribute are ignored, though Android
            // applies them.
            var id = (string)element.Attribute(Ns + "id");
            if (id != null)
                view.Id = ResourceId("Id", id.Substring(id.IndexOf('/') + 1));
            if (view is LinearLayout linear && (string)element.Attribute(Ns + "orientation") == "vertical")
                linear.Orientation = Orientation.Vertical;
            if (view is TextView text)
                text.Text = (string)element.Attribute(Ns + "text");
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(
                Size((string)element.Attribute(Ns + "layout_width")), Size((string)element.Attribute(Ns + "layout_height")));
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Create(child));
            return view;
        }
    }
}

namespace Android.Views.Animations
{
    internal static class NamespaceMarker { }
}

namespace Android.Views.InputMethods
{
    internal static class NamespaceMarker { }
}
