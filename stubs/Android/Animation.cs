// Stand-in for Android.Animation: animators step on the host's clock, a frame every 16 ms,
// with linear timing, so every run of the same input ends the same way.
using System;
using System.Linq;
using Android.Runtime;
using Android.Views;

namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
        public event EventHandler AnimationStart;
        public event EventHandler AnimationEnd;

        public long StartDelay { get; set; }

        public abstract void Start();

        public virtual void Cancel()
        {
        }

        protected void OnAnimationStart() => AnimationStart?.Invoke(this, EventArgs.Empty);

        protected void OnAnimationEnd() => AnimationEnd?.Invoke(this, EventArgs.Empty);
    }

    public class ValueAnimator : Animator
    {
        const long FrameMillis = 16;

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation)
            {
                Animation = animation;
            }

            public ValueAnimator Animation { get; }
        }

        float[] values;
        long duration = 300;
        long startTime;
        bool running;
        Action frame;

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public float AnimatedFraction { get; private set; }
        internal float CurrentValue { get; private set; }

        public void SetFloatValues(params float[] values) => this.values = values;

        public virtual ValueAnimator SetDuration(long value)
        {
            duration = value;
            return this;
        }

        public override void Start()
        {
            Cancel();
            running = true;
            startTime = Host.Now + StartDelay;
            OnAnimationStart();
            frame = Step;
            Host.Post(frame, StartDelay);
        }

        /// <summary>
        /// Cancelling raises no AnimationEnd here, while on Android cancelling a started animator
        /// calls its cancel and then its end listeners.
        /// </summary>
        public override void Cancel()
        {
            if (frame != null)
                Host.Remove(frame);
            frame = null;
            running = false;
        }

        void Step()
        {
            if (!running)
                return;
            // The fraction is the raw share of elapsed time; Android's ValueAnimator passes it
            // through its default AccelerateDecelerateInterpolator first.
            AnimatedFraction = duration <= 0 ? 1f : Math.Min(1f, (Host.Now - startTime) / (float)duration);
            CurrentValue = ValueAt(AnimatedFraction);
            Apply(CurrentValue);
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
            if (AnimatedFraction >= 1f)
            {
                running = false;
                frame = null;
                OnAnimationEnd();
                return;
            }
            Host.Post(frame, FrameMillis);
        }

        protected virtual float[] Values(float[] given) => given;

        float ValueAt(float fraction)
        {
            var v = Values(values);
            if (v.Length == 1)
                return v[0];
            float position = fraction * (v.Length - 1);
            int i = Math.Min((int)position, v.Length - 2);
            return v[i] + (v[i + 1] - v[i]) * (position - i);
        }

        internal virtual void Apply(float value)
        {
        }
    }

    public sealed class ObjectAnimator : ValueAnimator
    {
        View target;
        string property;
        float? from;

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
        {
            // The target must be a View here, and Get throws for any property but the seven it
            // lists; Android animates any object through the property's getter and setter.
            var animator = new ObjectAnimator { target = (View)target, property = propertyName };
            animator.SetFloatValues(values);
            return animator;
        }

        public override ValueAnimator SetDuration(long value) => base.SetDuration(value);

        public override void Start()
        {
            from = null;
            base.Start();
        }

        /// <summary>One value animates from the property's value at the first frame, as on Android.</summary>
        protected override float[] Values(float[] given)
        {
            from ??= Get();
            return given.Length == 1 ? new[] { from.Value, given[0] } : given;
        }

        float Get() => property switch
        {
            "alpha" => target.Alpha,
            "scaleX" => target.ScaleX,
            "scaleY" => target.ScaleY,
            "translationX" => target.TranslationX,
            "translationY" => target.TranslationY,
            "x" => target.Left + target.TranslationX,
            "y" => target.Top + target.TranslationY,
            _ => throw new ArgumentException("The stand-in animates no property " + property),
        };

        internal override void Apply(float value)
        {
            switch (property)
            {
                case "alpha": target.Alpha = value; break;
                case "scaleX": target.ScaleX = value; break;
                case "scaleY": target.ScaleY = value; break;
                case "translationX": target.TranslationX = value; break;
                case "translationY": target.TranslationY = value; break;
                case "x": target.TranslationX = value - target.Left; break;
                case "y": target.TranslationY = value - target.Top; break;
            }
        }
    }
}
