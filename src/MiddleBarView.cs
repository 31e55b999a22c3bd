using System;
using System.Drawing;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using PointF = Android.Graphics.PointF;

namespace RenteTo
{
    /// <summary>
    /// The board: holds the tiles at their grid positions and turns finger movements over them
    /// into gestures. A tap stays with the tile under it; a finger that moves further than the
    /// touch slop becomes a drag (when InterceptDragging), a swipe (when swipes are on), or a pan
    /// of the zoomed board; two fingers pinch the board between 1 and the page's maxZoomRatio.
    /// </summary>
    public class MiddleBarView : RelativeLayout
    {
        enum Gesture
        {
            None,
            Drag,
            Swipe,
            Pan,
            Pinch,
        }

        readonly BaseBoardPage page;
        Rectangle frame;
        Gesture gesture;
        bool swipesEnabled;
        float downX, downY, lastRawX, lastRawY;
        float pinchDistance, pinchScale;

        public MiddleBarView(BaseBoardPage page) : base(page)
        {
            this.page = page;
        }

        public event EventHandler DragStarted;
        public event EventHandler DragMoved;
        public event EventHandler DragEnded;
        public event EventHandler SwipeLeft;
        public event EventHandler SwipeRight;
        public event EventHandler SwipeUp;
        public event EventHandler SwipeDown;

        /// <summary>Drags over the board go to the page, not to the tiles under the finger.</summary>
        public bool InterceptDragging { get; set; }

        /// <summary>Where the drag began, in the board's coordinates.</summary>
        public PointF DragStart { get; private set; } = new PointF();

        /// <summary>Where the finger is now, in the board's coordinates.</summary>
        public PointF DragPosition { get; private set; } = new PointF();

        public Rectangle Frame
        {
            get => frame;
            set
            {
                frame = value;
                LayoutParameters = SizeHelper.FrameLayoutParams(value);
                // Width and Height hold from now on: pages size their layers by them while setting up.
                Layout(value.Left, value.Top, value.Right, value.Bottom);
            }
        }

        float TouchSlop => 8 * Context.Resources.DisplayMetrics.Density;

        public void EnableSwipeGestures(Activity activity) => swipesEnabled = true;

        /// <summary>Puts a view under the others.</summary>
        public void SendToBack(View view)
        {
            RemoveView(view);
            AddView(view, 0);
        }

        public override bool OnInterceptTouchEvent(MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    Begin(e);
                    return false;
                case MotionEventActions.PointerDown:
                    return StartPinch(e);
                case MotionEventActions.Move:
                    return gesture == Gesture.None && Moved(e) && Choose(e);
            }
            return false;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    Begin(e);
                    return true;
                case MotionEventActions.PointerDown:
                    StartPinch(e);
                    break;
                case MotionEventActions.PointerUp:
                    if (gesture == Gesture.Pinch)
                        gesture = Gesture.None;
                    break;
                case MotionEventActions.Move:
                    if (gesture == Gesture.None && Moved(e))
                        Choose(e);
                    Follow(e);
                    break;
                case MotionEventActions.Up:
                    Follow(e);
                    End(e);
                    break;
                case MotionEventActions.Cancel:
                    gesture = Gesture.None;
                    break;
            }
            return true;
        }

        void Begin(MotionEvent e)
        {
            gesture = Gesture.None;
            downX = e.GetX();
            downY = e.GetY();
            lastRawX = e.RawX;
            lastRawY = e.RawY;
        }

        bool Moved(MotionEvent e) => Math.Abs(e.GetX() - downX) > TouchSlop || Math.Abs(e.GetY() - downY) > TouchSlop;

        /// <summary>Decides what a moving finger does; a drag starts at once.</summary>
        bool Choose(MotionEvent e)
        {
            gesture = InterceptDragging ? Gesture.Drag
                : swipesEnabled ? Gesture.Swipe
                : page.zoomAndPanEnabled && ScaleX > 1f ? Gesture.Pan
                : Gesture.None;
            if (gesture == Gesture.Drag)
            {
                DragStart = new PointF(downX, downY);
                DragPosition = new PointF(e.GetX(), e.GetY());
                DragStarted?.Invoke(this, EventArgs.Empty);
            }
            return gesture != Gesture.None;
        }

        void Follow(MotionEvent e)
        {
            switch (gesture)
            {
                case Gesture.Drag:
                    DragPosition = new PointF(e.GetX(), e.GetY());
                    if (e.ActionMasked == MotionEventActions.Move)
                        DragMoved?.Invoke(this, EventArgs.Empty);
                    break;
                case Gesture.Pan:
                    TranslationX = Clamp(TranslationX + e.RawX - lastRawX, Width * (ScaleX - 1) / 2);
                    TranslationY = Clamp(TranslationY + e.RawY - lastRawY, Height * (ScaleY - 1) / 2);
                    break;
                case Gesture.Pinch:
                    if (e.PointerCount > 1)
                        Zoom(pinchScale * Distance(e) / pinchDistance);
                    break;
            }
            lastRawX = e.RawX;
            lastRawY = e.RawY;
        }

        void End(MotionEvent e)
        {
            if (gesture == Gesture.Drag)
                DragEnded?.Invoke(this, EventArgs.Empty);
            if (gesture == Gesture.Swipe)
            {
                float dx = e.GetX() - downX, dy = e.GetY() - downY;
                if (Math.Max(Math.Abs(dx), Math.Abs(dy)) > Math.Min(Width, Height) / 4f)
                {
                    var swipe = Math.Abs(dx) > Math.Abs(dy) ? (dx < 0 ? SwipeLeft : SwipeRight) : (dy < 0 ? SwipeUp : SwipeDown);
                    swipe?.Invoke(this, EventArgs.Empty);
                }
            }
            gesture = Gesture.None;
        }

        bool StartPinch(MotionEvent e)
        {
            if (!page.zoomAndPanEnabled || e.PointerCount < 2)
                return false;
            gesture = Gesture.Pinch;
            pinchDistance = Math.Max(1f, Distance(e));
            pinchScale = ScaleX;
            return true;
        }

        static float Distance(MotionEvent e) => (float)Math.Sqrt(Math.Pow(e.GetX(1) - e.GetX(0), 2) + Math.Pow(e.GetY(1) - e.GetY(0), 2));

        static float Clamp(float value, float limit) => Math.Max(-limit, Math.Min(limit, value));

        /// <summary>Scales the board about its centre, between 1 and the page's limit.</summary>
        void Zoom(float scale)
        {
            scale = Math.Max(1f, Math.Min(page.maxZoomRatio, scale));
            PivotX = Width / 2f;
            PivotY = Height / 2f;
            ScaleX = ScaleY = page.zoomRatio = scale;
            TranslationX = Clamp(TranslationX, Width * (scale - 1) / 2);
            TranslationY = Clamp(TranslationY, Height * (scale - 1) / 2);
        }
    }
}
