// Stand-in for Android.App: the activity and its lifecycle as the host drives it, the application
// context, the [Activity] attribute and alert dialogs (shown through the host).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Unspecified;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    public class Application : ContextWrapper
    {
        public Application()
        {
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public static Context Context { get; internal set; }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : ContextThemeWrapper
    {
        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public virtual Intent Intent { get; set; }
        public string Title { get; set; }
        public bool IsFinishing { get; private set; }
        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        /// <summary>The root of the activity's views, as SetContentView set it.</summary>
        internal View ContentView { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed() => Finish();

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Host.FinishActivity(this);
        }

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));

        public virtual void SetContentView(View view) => ContentView = view;

        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById(id) as T;

        /// <summary>
        /// Runs the action at once on the caller's thread; Android does so only when called on the
        /// UI thread and otherwise posts it to that thread's queue.
        /// </summary>
        public void RunOnUiThread(Action action) => action();

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        internal void PerformStart() => OnStart();
        /// <summary>
        /// OnPostCreate always gets null here, whereas Android passes it the same saved state that
        /// OnCreate got.
        /// </summary>
        internal void PerformPostCreate() => OnPostCreate(null);
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
    }

    public class Dialog : Java.Lang.Object
    {
        public virtual void Show()
        {
        }

        public virtual void Dismiss()
        {
        }
    }

    public class AlertDialog : Dialog
    {
        internal string Title { get; private set; }
        internal string Message { get; private set; }
        internal readonly List<(string Text, int Which, EventHandler<DialogClickEventArgs> Handler)> Buttons =
            new List<(string, int, EventHandler<DialogClickEventArgs>)>();
        internal bool Showing { get; private set; }

        public override void Show()
        {
            Showing = true;
            Host.ShowDialog(this);
        }

        public override void Dismiss() => Showing = false;

        /// <summary>Presses the button with this text, as a tap on it does; false when there is none.</summary>
        internal bool Press(string text)
        {
            foreach (var button in Buttons)
            {
                if (string.Equals(button.Text, text, StringComparison.OrdinalIgnoreCase))
                {
                    // The dialog is dismissed before the button's handler runs; Android runs the
                    // listener first and dismisses afterwards.
                    Dismiss();
                    button.Handler?.Invoke(this, new DialogClickEventArgs(button.Which));
                    return true;
                }
            }
            return false;
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Buttons.Add((text, -1, handler));
                return this;
            }

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }
}
