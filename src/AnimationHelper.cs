using Android.Animation;
using Android.Views;

namespace RenteTo
{
    /// <summary>Short animations of a view, each over a duration after a delay, in milliseconds.</summary>
    public static class AnimationHelper
    {
        static ObjectAnimator Start(View view, string property, int duration, int delay, params float[] values)
        {
            var animator = ObjectAnimator.OfFloat(view, property, values);
            animator.SetDuration(duration);
            animator.StartDelay = delay;
            animator.Start();
            return animator;
        }

        /// <summary>Scales the view about its top left corner.</summary>
        public static void ScaleKeepTopLeft(View view, int duration, int delay, float fromX, float toX, float fromY, float toY)
        {
            view.PivotX = 0;
            view.PivotY = 0;
            Start(view, "scaleX", duration, delay, fromX, toX);
            Start(view, "scaleY", duration, delay, fromY, toY);
        }

        /// <summary>Moves the view so that its centre is at x.</summary>
        public static void MoveX(View view, int duration, int delay, int x) =>
            Start(view, "translationX", duration, delay, x - view.Left - view.Width / 2f);

        /// <summary>Moves the view so that its centre is at y.</summary>
        public static void MoveY(View view, int duration, int delay, int y) =>
            Start(view, "translationY", duration, delay, y - view.Top - view.Height / 2f);

        public static Animator Alpha(View view, int duration, int delay, float alpha) => Start(view, "alpha", duration, delay, alpha);
    }
}
