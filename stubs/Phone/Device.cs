// The Phone's host: plays Android's part for the app. It starts activities and runs their
// lifecycle, keeps the back stack, lays out and prints the screen as text, delivers touches,
// shows toasts and dialogs as lines, and owns the main thread's clock. Tests drive it directly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Phone
{
    public class Device
    {
        /// <summary>Time a command leaves for posted work and animations to finish.</summary>
        public const long SettleMillis = 1000;

        readonly Assembly app;
        readonly List<Activity> stack = new List<Activity>();
        readonly List<AlertDialog> dialogs = new List<AlertDialog>();
        readonly string applicationLabel;
        List<View> chain;
        View consumer;

        /// <summary>Starts the app's process: the data folder, the clock, the app's Application.</summary>
        public Device(string dataDir)
        {
            app = typeof(RenteTo.Resource).Assembly;
            DataDir = dataDir;
            Directory.CreateDirectory(dataDir);
            Host.Clear();
            Android.BillingClient.Api.PlayStore.Purchases.Clear();
            Host.DataDir = dataDir;
            Host.AssetsDir = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets");
            Host.ResourcesDir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
            var manifest = System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
            System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
            applicationLabel = (string)manifest.Element("application")?.Attribute(android + "label");
            Host.Report = line => Log.Add(line);
            // An intent without a component is only reported as a line. It is never matched
            // against intent filters, so it starts no activity of this app or another, as Android
            // would.
            Host.StartActivity = (context, intent) =>
            {
                if (intent.Component == null)
                    Host.Report("intent: " + intent.Action + " " + intent.Data);
                else
                    Host.Post(() => Launch(intent.Component, intent), 0);
            };
            Host.FinishActivity = activity => Host.Post(() => Close(activity), 0);
            Host.ShowDialog = dialog =>
            {
                dialogs.Add(dialog);
                Host.Report("dialog: " + dialog.Title + ": " + dialog.Message + " " + string.Concat(dialog.Buttons.Select(b => "[" + b.Text + "]")));
            };
            var applicationType = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            var application = applicationType == null ? new Application() : (Application)Activator.CreateInstance(applicationType, true);
            Application.Context = application;
            application.OnCreate();
        }

        public string DataDir { get; }

        /// <summary>One line for each toast, dialog, sound and intent that leaves the app, in order.</summary>
        public List<string> Log { get; } = new List<string>();

        public Activity Top => stack.LastOrDefault();

        public IEnumerable<AlertDialog> Dialogs => dialogs.Where(d => d.Showing);

        public long Now => Host.Now;

        public IEnumerable<Type> Activities =>
            app.GetTypes().Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<ActivityAttribute>() != null);

        /// <summary>Starts the launcher, or the activity of that class name with those extras, as `am start` does.</summary>
        public Activity Start(string activityName = null, IDictionary<string, object> extras = null)
        {
            var type = activityName == null
                ? Activities.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>().MainLauncher)
                    ?? throw new InvalidOperationException("The app has no activity marked MainLauncher")
                : Activities.FirstOrDefault(t => string.Equals(t.Name, activityName, StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException("The app has no activity " + activityName);
            var intent = new Intent((Context)null, type);
            intent.Bundle();
            foreach (var extra in extras ?? new Dictionary<string, object>())
            {
                switch (extra.Value)
                {
                    case int i: intent.PutExtra(extra.Key, i); break;
                    case bool b: intent.PutExtra(extra.Key, b); break;
                    // Ints and bools keep their type. Any other value, such as a long or a double,
                    // is put as an invariant-culture string, so the activity has to read it back
                    // as a string extra.
                    default: intent.PutExtra(extra.Key, Convert.ToString(extra.Value, CultureInfo.InvariantCulture)); break;
                }
            }
            Host.Post(() => Launch(type, intent), 0);
            Settle();
            return Top;
        }

        static bool Landscape(Type type) => type.GetCustomAttribute<ActivityAttribute>()?.ScreenOrientation switch
        {
            ScreenOrientation.Landscape or ScreenOrientation.SensorLandscape or ScreenOrientation.UserLandscape or ScreenOrientation.ReverseLandscape => true,
            _ => false,
        };

        static void SetDisplay(Type type)
        {
            bool landscape = Landscape(type);
            // Every activity gets this fixed display of 720 by 1280 pixels at density 2, turned
            // only when its attribute names a landscape orientation. There is no rotation, so
            // sensor, user or unspecified orientations stay portrait.
            DisplayMetrics.Current = new DisplayMetrics { WidthPixels = landscape ? 1280 : 720, HeightPixels = landscape ? 720 : 1280, Density = 2f };
        }

        void Launch(Type type, Intent intent)
        {
            var previous = Top;
            previous?.PerformPause();
            SetDisplay(type);
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            activity.Title = type.GetCustomAttribute<ActivityAttribute>()?.Label ?? applicationLabel;
            stack.Add(activity);
            // Creation always gets null as its saved state. An activity is not recreated from
            // saved state here, as Android does after a configuration change or the process being
            // killed.
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformPostCreate();
            activity.PerformResume();
            previous?.PerformStop();
        }

        void Close(Activity activity)
        {
            int index = stack.IndexOf(activity);
            if (index < 0)
                return;
            bool top = index == stack.Count - 1;
            if (top)
                activity.PerformPause();
            // Finishing an activity below the top removes it silently. Only the top one is paused
            // and stopped, and the new top is started and resumed before the closed activity is
            // stopped, matching Android's order.
            stack.RemoveAt(index);
            if (top && Top != null)
            {
                SetDisplay(Top.GetType());
                Top.PerformStart();
                Top.PerformResume();
            }
            if (top)
                activity.PerformStop();
            activity.PerformDestroy();
        }

        /// <summary>Moves the clock on, running posted work and animations as they fall due.</summary>
        public void Wait(long millis) => Host.RunUntil(Host.Now + millis);

        public void Settle() => Wait(SettleMillis);

        /// <summary>The back key: the activity handles it, which by default finishes it.</summary>
        public void Back()
        {
            Top?.OnBackPressed();
            Settle();
        }

        /// <summary>Presses the button of that text on the dialog shown last.</summary>
        public void Press(string buttonText)
        {
            var dialog = Dialogs.LastOrDefault() ?? throw new InvalidOperationException("No dialog is shown");
            if (!dialog.Press(buttonText))
                throw new ArgumentException("The dialog has no button " + buttonText);
            Settle();
        }

        // Views: the tree of the top activity, by path ("0" is the content view, "0/2" its third child).

        public View Root => Top?.ContentView;

        /// <summary>The layout pass: the content view fills the display.</summary>
        public void Layout() => Root?.SetFrame(0, 0, DisplayMetrics.Current.WidthPixels, DisplayMetrics.Current.HeightPixels);

        public View Find(string path)
        {
            Layout();
            var parts = path.Split('/');
            View view = parts[0] == "0" ? Root : null;
            foreach (var part in parts.Skip(1))
                view = (view as ViewGroup)?.GetChildAt(int.Parse(part));
            return view ?? throw new ArgumentException("No view at " + path);
        }

        public IEnumerable<View> Views() => Descendants(Root);

        static IEnumerable<View> Descendants(View view)
        {
            if (view == null)
                yield break;
            yield return view;
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    foreach (var v in Descendants(group.GetChildAt(i)))
                        yield return v;
        }

        public T Find<T>(Func<T, bool> match = null) where T : View =>
            Views().OfType<T>().FirstOrDefault(v => match == null || match(v)) ?? throw new ArgumentException("No " + typeof(T).Name + " found");

        static List<View> ChainTo(View view)
        {
            var chain = new List<View>();
            for (var v = view; v != null; v = v.Parent as View)
                chain.Insert(0, v);
            return chain;
        }

        static (float X, float Y) ToRoot(View view, float x, float y)
        {
            for (var v = view; v.Parent is View; v = (View)v.Parent)
                (x, y) = v.ToParent(x, y);
            return (x, y);
        }

        // Touches, at coordinates local to the view touched.

        public void Tap(View view, float? x = null, float? y = null)
        {
            var p = Point(view, x, y);
            Touch(view, MotionEventActions.Down, p);
            Wait(50);
            Touch(view, MotionEventActions.Up, p);
            Settle();
        }

        public void Hold(View view, float? x = null, float? y = null)
        {
            var p = Point(view, x, y);
            Touch(view, MotionEventActions.Down, p);
            Wait(600);
            Touch(view, MotionEventActions.Up, p);
            Settle();
        }

        public void Drag(View view, float x1, float y1, float x2, float y2, int steps = 10)
        {
            Touch(view, MotionEventActions.Down, (x1, y1));
            for (int i = 1; i <= steps; i++)
            {
                Wait(16);
                Touch(view, MotionEventActions.Move, (x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps));
            }
            Touch(view, MotionEventActions.Up, (x2, y2));
            Settle();
        }

        /// <summary>A quick fling from the view's centre over half its size.</summary>
        public void Swipe(View view, string direction)
        {
            Layout();
            float cx = view.Width / 2f, cy = view.Height / 2f, dx = 0, dy = 0;
            switch (direction.ToLowerInvariant())
            {
                case "left": dx = -view.Width / 2f; break;
                case "right": dx = view.Width / 2f; break;
                case "up": dy = -view.Height / 2f; break;
                case "down": dy = view.Height / 2f; break;
                default: throw new ArgumentException("A swipe goes left, right, up or down");
            }
            Touch(view, MotionEventActions.Down, (cx, cy));
            for (int i = 1; i <= 4; i++)
            {
                Wait(10);
                Touch(view, MotionEventActions.Move, (cx + dx * i / 4, cy + dy * i / 4));
            }
            Touch(view, MotionEventActions.Up, (cx + dx, cy + dy));
            Settle();
        }

        /// <summary>Two fingers about the view's centre, moving apart (scale over 1) or together.</summary>
        public void Pinch(View view, float scale, int steps = 10)
        {
            Layout();
            float cx = view.Width / 2f, cy = view.Height / 2f, d = Math.Min(view.Width, view.Height) / 5f;
            (float, float)[] Fingers(float distance) => new[] { (cx - distance, cy), (cx + distance, cy) };
            Touch(view, MotionEventActions.Down, Fingers(d)[0]);
            Touch(view, MotionEventActions.PointerDown, Fingers(d), 1);
            for (int i = 1; i <= steps; i++)
            {
                Wait(16);
                Touch(view, MotionEventActions.Move, Fingers(d + (d * scale - d) * i / steps), 0);
            }
            Touch(view, MotionEventActions.PointerUp, Fingers(d * scale), 1);
            Touch(view, MotionEventActions.Up, Fingers(d * scale)[0]);
            Settle();
        }

        (float, float) Point(View view, float? x, float? y)
        {
            Layout();
            return (x ?? view.Width / 2f, y ?? view.Height / 2f);
        }

        void Touch(View view, MotionEventActions action, (float X, float Y) point) => Touch(view, action, new[] { point }, 0);

        /// <summary>
        /// Delivers one event of a gesture as Android does: on the way down the path to the view
        /// each ancestor may intercept; an event nobody consumes goes back up; the rest of the
        /// gesture goes to whoever consumed its start, unless an ancestor intercepts on the way.
        /// </summary>
        void Touch(View view, MotionEventActions action, (float X, float Y)[] points, int index)
        {
            if (action == MotionEventActions.Down)
            {
                Layout();
                chain = ChainTo(view);
                consumer = null;
            }
            if (chain == null)
                return;
            var root = points.Select(p => ToRoot(view, p.X, p.Y)).ToArray();
            var events = new MotionEvent[chain.Count];
            events[0] = new MotionEvent(action, index, root.Select(p => p.X).ToArray(), root.Select(p => p.Y).ToArray(), 0, Host.Now)
            { RawX = root[0].X, RawY = root[0].Y };
            for (int i = 1; i < chain.Count; i++)
                events[i] = events[i - 1].Map(chain[i].FromParent);
            if (action == MotionEventActions.Down)
            {
                for (int i = 0; i < chain.Count - 1 && consumer == null; i++)
                    if (chain[i] is ViewGroup g && g.OnInterceptTouchEvent(events[i]) && g.DispatchTouchEvent(events[i]))
                        consumer = g;
                for (int i = chain.Count - 1; i >= 0 && consumer == null; i--)
                    if (chain[i].DispatchTouchEvent(events[i]))
                        consumer = chain[i];
            }
            else if (consumer != null)
            {
                int k = chain.IndexOf(consumer);
                bool taken = false;
                for (int i = 0; i < k && !taken; i++)
                {
                    if (chain[i] is ViewGroup g && !g.DisallowIntercept && g.OnInterceptTouchEvent(events[i]))
                    {
                        consumer.DispatchTouchEvent(events[k].WithAction(MotionEventActions.Cancel));
                        consumer = g;
                        taken = true;
                    }
                }
                if (!taken)
                    consumer.DispatchTouchEvent(events[k]);
            }
            if (action == MotionEventActions.Up || action == MotionEventActions.Cancel)
            {
                foreach (var g in chain.OfType<ViewGroup>())
                    g.RequestDisallowInterceptTouchEvent(false);
                chain = null;
            }
            // Work posted while the event was handled that is already due runs now, before the
            // next event of the gesture is delivered.
            Host.RunUntil(Host.Now);
        }

        // The screen as text.

        public string Screen()
        {
            var text = new StringBuilder();
            var top = Top;
            if (top == null)
                return "(no activity: the app is closed)\n";
            var metrics = DisplayMetrics.Current;
            text.Append($"== {top.GetType().Name} \"{top.Title}\" {metrics.WidthPixels}x{metrics.HeightPixels} ==\n");
            Layout();
            if (Root != null)
                Describe(Root, "0", text);
            foreach (var dialog in Dialogs)
                text.Append("dialog: " + dialog.Title + ": " + dialog.Message + " " + string.Concat(dialog.Buttons.Select(b => "[" + b.Text + "]")) + "\n");
            return text.ToString();
        }

        static string F(float v) => Math.Round(v, 1).ToString(CultureInfo.InvariantCulture);

        static void Describe(View view, string path, StringBuilder text)
        {
            if (view.Visibility == ViewStates.Gone)
                return;
            var topLeft = ToRoot(view, 0, 0);
            var bottomRight = ToRoot(view, view.Width, view.Height);
            text.Append($"{path} {view.GetType().Name} {F(topLeft.X)},{F(topLeft.Y)} {F(bottomRight.X - topLeft.X)}x{F(bottomRight.Y - topLeft.Y)}");
            switch (view)
            {
                case NumberPicker picker: text.Append($" value {picker.Value} of {picker.MinValue}..{picker.MaxValue}"); break;
                case CompoundButton check: text.Append(check.Checked ? " checked" : " unchecked"); break;
                case TextView tv when tv.Text.Length > 0: text.Append(" \"" + tv.Text.Replace("\r", "").Replace("\n", "\\n") + "\""); break;
                case SeekBar seek: text.Append($" progress {seek.Progress}/{seek.Max}"); break;
            }
            if (view.Tag != null)
                text.Append(" tag " + view.Tag);
            if (view.Visibility == ViewStates.Invisible)
                text.Append(" invisible");
            if (view.Alpha != 1f)
                text.Append(" alpha " + F(view.Alpha));
            if (view.Visibility == ViewStates.Visible)
            {
                // Drawing goes to a canvas that records its calls. They are printed after the
                // view's line instead of being rendered to pixels.
                var canvas = new Canvas();
                view.Draw(canvas);
                if (canvas.Calls.Count > 0)
                    text.Append(" | " + string.Join("; ", canvas.Calls));
            }
            text.Append('\n');
            if (view is ViewGroup group && view.Visibility == ViewStates.Visible)
                for (int i = 0; i < group.ChildCount; i++)
                    Describe(group.GetChildAt(i), path + "/" + i, text);
        }
    }
}
