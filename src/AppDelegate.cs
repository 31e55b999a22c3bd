/*
 * Holds the app-wide settings in static properties. They are loaded from a private
 * shared-preferences file when the Application object is created, and SaveMainSettings writes all
 * of them back. The brush properties derive their colours from LightTheme on each read, so pages
 * that ask after a theme change get the new colours. The property initialisers cover reads made
 * before OnCreate runs, and OnCreate uses the same defaults for keys missing from the file.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;

namespace RenteTo
{
    /// <summary>
    /// The app's process: reads the main settings when it starts and keeps them, with the theme's
    /// brushes, for every page. SaveMainSettings writes them back.
    /// </summary>
    [Application]
    public class AppDelegate : Application
    {
        /// <summary>
        /// OnCreate and SaveMainSettings both open the preferences under this name, so they read
        /// and write the same file.
        /// </summary>
        internal const string SettingsName = "MainSettings";

        public AppDelegate()
        {
        }

        /// <summary>
        /// The Android runtime uses this constructor when it wraps an existing Java object;
        /// transfer says who owns the JNI handle.
        /// </summary>
        protected AppDelegate(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public static bool InvertTapOrder { get; set; }
        public static bool SoundOnTap { get; set; } = true;
        public static bool LightTheme { get; set; } = true;
        public static bool RemoveAdsPurchased { get; set; }
        public static bool HedgehogRulesIntroShown { get; set; }

        public static Color BackgroundBrush => LightTheme ? Color.White : Color.Black;
        public static Color ForegroundBrush => LightTheme ? Color.Black : Color.White;
        public static Color SubtleBrush => LightTheme ? AllColoursHelper.SlateGray : AllColoursHelper.Gray;
        public static Color AccentBrush => AllColoursHelper.DarkOrange;

        public override void OnCreate()
        {
            base.OnCreate();
            // Each key is the property's name through nameof. Renaming a property therefore
            // changes its key, and the value saved under the old name is no longer found, so the
            // default applies.
            var settings = GetSharedPreferences(SettingsName, FileCreationMode.Private);
            InvertTapOrder = settings.GetBoolean(nameof(InvertTapOrder), false);
            SoundOnTap = settings.GetBoolean(nameof(SoundOnTap), true);
            LightTheme = settings.GetBoolean(nameof(LightTheme), true);
            HedgehogRulesIntroShown = settings.GetBoolean(nameof(HedgehogRulesIntroShown), false);
            // The purchase is saved but not read back: only the billing client reports it.
            RemoveAdsPurchased = false;
        }

        public static void SaveMainSettings(Context context)
        {
            // All five values go into one editor, and Commit writes the batch synchronously before
            // returning.
            context.GetSharedPreferences(SettingsName, FileCreationMode.Private).Edit()
                .PutBoolean(nameof(InvertTapOrder), InvertTapOrder)
                .PutBoolean(nameof(SoundOnTap), SoundOnTap)
                .PutBoolean(nameof(LightTheme), LightTheme)
                .PutBoolean(nameof(RemoveAdsPurchased), RemoveAdsPurchased)
                .PutBoolean(nameof(HedgehogRulesIntroShown), HedgehogRulesIntroShown)
                .Commit();
        }
    }
}
