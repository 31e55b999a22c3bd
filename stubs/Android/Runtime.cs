// Stand-in for Android.Runtime, plus the stand-in's link to the host program that plays Android
// here (stubs/Phone): the main thread's clock and queue, the data folder, and the hooks through
// which activities start and finish and toasts, dialogs, sounds and outside intents are shown.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
    }

    internal static class Host
    {
        sealed class Job
        {
            public long Due;
            public long Order;
            public Action Action;
        }

        static readonly List<Job> jobs = new List<Job>();
        static long order;

        /// <summary>The main thread's clock in milliseconds; it moves only when the host advances it.</summary>
        internal static long Now { get; private set; }

        internal static string DataDir = ".";
        internal static string AssetsDir = "Assets";
        internal static string ResourcesDir = "Resources";

        /// <summary>One line for each toast, dialog, sound and intent that leaves the app.</summary>
        internal static Action<string> Report = line => { };
        internal static Action<Context, Intent> StartActivity = (c, i) => { };
        internal static Action<Activity> FinishActivity = a => { };
        internal static Action<AlertDialog> ShowDialog = d => { };

        internal static void Post(Action action, long delayMillis)
        {
            jobs.Add(new Job { Due = Now + Math.Max(0, delayMillis), Order = order++, Action = action });
        }

        internal static void Remove(Action action)
        {
            jobs.RemoveAll(j => j.Action == action);
        }

        internal static void Clear()
        {
            jobs.Clear();
            Now = 0;
        }

        /// <summary>Runs, in time order, every job due up to the given time, then sets the clock there.</summary>
        internal static void RunUntil(long time)
        {
            while (true)
            {
                Job next = null;
                foreach (var job in jobs)
                    if (job.Due <= time && (next == null || job.Due < next.Due || (job.Due == next.Due && job.Order < next.Order)))
                        next = job;
                if (next == null)
                    break;
                jobs.Remove(next);
                Now = Math.Max(Now, next.Due);
                next.Action();
            }
            Now = Math.Max(Now, time);
        }
    }
}
