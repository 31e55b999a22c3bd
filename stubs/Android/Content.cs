// Stand-in for Android.Content, Android.Content.PM, Android.Content.Res, Android.Net and
// Android.Util: contexts, intents, shared preferences kept in the host's data folder, assets read
// from the app's output folder, and the display the host gives each activity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
    }

    public abstract class Context : Java.Lang.Object
    {
        public abstract Resources Resources { get; }
        public abstract AssetManager Assets { get; }
        public abstract PackageManager PackageManager { get; }
        public abstract ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode);
        public abstract void StartActivity(Intent intent);
    }

    public class ContextWrapper : Context
    {
        static readonly Resources resources = new Resources();
        static readonly AssetManager assets = new AssetManager();
        static readonly PackageManager packageManager = new PackageManager();

        public override Resources Resources => resources;
        public override AssetManager Assets => assets;
        public override PackageManager PackageManager => packageManager;

        /// <summary>
        /// The mode is ignored.
        /// </summary>
        public override ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        public override void StartActivity(Intent intent) => Host.StartActivity(this, intent);
    }

    public class ContextThemeWrapper : ContextWrapper
    {
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        Bundle extras;

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public virtual Bundle Extras => extras;

        /// <summary>The activity class an explicit intent names; null for an intent that leaves the app.</summary>
        internal Type Component { get; }

        public Intent PutExtra(string name, int value)
        {
            Bundle().PutInt(name, value);
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            Bundle().PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            Bundle().PutBoolean(name, value);
            return this;
        }

        internal Bundle Bundle() => extras ??= new Bundle();

        public override string ToString() => $"Intent {{ act={Action} dat={Data} }}";
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public interface ISharedPreferences
    {
        bool GetBoolean(string key, bool defValue);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }

    /// <summary>
    /// One preferences file a name, in shared_prefs under the host's data folder: a line a value,
    /// "type&lt;TAB&gt;key&lt;TAB&gt;value", with tabs, newlines and backslashes escaped.
    /// </summary>
    sealed class SharedPreferences : ISharedPreferences
    {
        readonly string file;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        SharedPreferences(string name)
        {
            file = Path.Combine(Host.DataDir, "shared_prefs", name + ".txt");
            if (!File.Exists(file))
                return;
            foreach (var line in File.ReadAllLines(file))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                var key = Unescape(parts[1]);
                var text = Unescape(parts[2]);
                values[key] = parts[0] switch
                {
                    "bool" => bool.Parse(text),
                    "int" => int.Parse(text),
                    "long" => long.Parse(text),
                    "float" => (object)float.Parse(text, System.Globalization.CultureInfo.InvariantCulture),
                    _ => text,
                };
            }
        }

        /// <summary>
        /// Each call reads the file into a new object; Android keeps one instance per name, so a
        /// commit through one is seen by all, while here an object only sees it after reading the
        /// file again.
        /// </summary>
        internal static ISharedPreferences Get(string name) => new SharedPreferences(name);

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");

        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

        /// <summary>
        /// A stored value of another type yields the default here, where Android throws
        /// ClassCastException.
        /// </summary>
        T Value<T>(string key, T defValue) => values.TryGetValue(key, out var v) && v is T t ? t : defValue;

        public bool GetBoolean(string key, bool defValue) => Value(key, defValue);
        public string GetString(string key, string defValue) => Value(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences owner;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();

            public Editor(SharedPreferences owner)
            {
                this.owner = owner;
            }

            ISharedPreferencesEditor Put(string key, object value)
            {
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

            public bool Commit()
            {
                var stored = SharedPreferences.Get(Path.GetFileNameWithoutExtension(owner.file)) as SharedPreferences;
                var values = stored.values;
                foreach (var change in changes)
                {
                    if (change.Value == null)
                        values.Remove(change.Key);
                    else
                        values[change.Key] = change.Value;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(owner.file));
                File.WriteAllLines(owner.file, values.Select(v => string.Join("\t",
                    v.Value switch { bool => "bool", int => "int", long => "long", float => "float", _ => "string" },
                    Escape(v.Key),
                    Escape(Convert.ToString(v.Value, System.Globalization.CultureInfo.InvariantCulture)))));
                owner.values.Clear();
                foreach (var v in values)
                    owner.values[v.Key] = v.Value;
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        Sensor = 4,
        NoSensor = 5,
        SensorLandscape = 6,
        SensorPortrait = 7,
        ReverseLandscape = 8,
        FullSensor = 10,
        UserLandscape = 11,
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>No other app is installed on the host.</summary>
        public virtual Intent GetLaunchIntentForPackage(string packageName) => null;
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public virtual DisplayMetrics DisplayMetrics => DisplayMetrics.Current;
    }

    public sealed class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Host.AssetsDir, fileName));

        /// <summary>An asset's descriptor, for a player to read; a missing asset throws, as on a device.</summary>
        public AssetFileDescriptor OpenFd(string fileName)
        {
            if (!File.Exists(Path.Combine(Host.AssetsDir, fileName)))
                throw new FileNotFoundException(fileName);
            // The descriptor carries only the asset's name, without the file descriptor, start
            // offset and length that Android's has.
            return new AssetFileDescriptor { FileName = fileName };
        }
    }

    public sealed class AssetFileDescriptor : Java.Lang.Object
    {
        internal string FileName { get; set; }
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => text;
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>The display the host gives the running activity.</summary>
        internal static DisplayMetrics Current = new DisplayMetrics { WidthPixels = 720, HeightPixels = 1280, Density = 2f };

        public int WidthPixels;
        public int HeightPixels;
        public float Density;
    }
}
