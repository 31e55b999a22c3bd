// Stand-in for Android.OS: Bundle, which holds the Intent extras.
using System.Collections.Generic;

namespace Android.OS
{
    public class BaseBundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public int GetInt(string key) => GetInt(key, 0);

        public int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;

        public void PutInt(string key, int value) => values[key] = value;

        public void PutString(string key, string value) => values[key] = value;

        public void PutBoolean(string key, bool value) => values[key] = value;
    }

    public sealed class Bundle : BaseBundle
    {
    }
}
