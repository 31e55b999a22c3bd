// Stand-in for Android.OS: Bundle (Intent extras) and the main thread's Handler and Looper,
// whose posted work runs on the host's clock.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
    public class BaseBundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public int GetInt(string key) => GetInt(key, 0);

        public int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;

        public bool GetBoolean(string key) => values.TryGetValue(key, out var v) && v is bool b && b;

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public ICollection<string> KeySet() => values.Keys;

        public void PutInt(string key, int value) => values[key] = value;

        public void PutString(string key, string value) => values[key] = value;

        public void PutBoolean(string key, bool value) => values[key] = value;

        internal object Get(string key) => values.TryGetValue(key, out var v) ? v : null;
    }

    public sealed class Bundle : BaseBundle
    {
    }

    public sealed class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        public Handler(Looper looper)
        {
        }

        public bool Post(Action action)
        {
            Host.Post(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Host.Post(action, delayMillis);
            return true;
        }

        public void RemoveCallbacks(Action action) => Host.Remove(action);
    }

    public static class SystemClock
    {
        public static long UptimeMillis() => Host.Now;
    }
}
