using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;

namespace RenteTo
{
    /// <summary>The team's other puzzle apps.</summary>
    public enum LogicGameType
    {
        ParksCantica,
        ParksLandscapes,
        ParksSeasons,
    }

    /// <summary>Another app of the team: its name, a line about it, its icon, and how to open it or its store page.</summary>
    public class OtherGame
    {
        readonly LogicGameType gameType;

        OtherGame(LogicGameType gameType, string name, string midDescription)
        {
            this.gameType = gameType;
            Name = name;
            MidDescription = midDescription;
        }

        public static Dictionary<LogicGameType, OtherGame> OtherGames { get; } = new Dictionary<LogicGameType, OtherGame>
        {
            { LogicGameType.ParksCantica, new OtherGame(LogicGameType.ParksCantica, "Parks Cantica", "Parks puzzles, set to music") },
            { LogicGameType.ParksLandscapes, new OtherGame(LogicGameType.ParksLandscapes, "Parks Landscapes", "Parks puzzles in new landscapes") },
            { LogicGameType.ParksSeasons, new OtherGame(LogicGameType.ParksSeasons, "Parks Seasons", "Parks puzzles through the seasons") },
        };

        public string Name { get; }

        public string MidDescription { get; }

        /// <summary>The app's package: the team's prefix and the game's name.</summary>
        public string PackageName => "com.renteto." + gameType.ToString().ToLowerInvariant();

        public Drawable AppIcon => ImageHelper.LoadImage(Application.Context, "OtherGames_" + gameType);

        /// <summary>Opens the app when it is installed, else its store page.</summary>
        public void OpenApp(Activity activity)
        {
            Intent launch = activity.PackageManager.GetLaunchIntentForPackage(PackageName);
            if (launch != null)
                activity.StartActivity(launch);
            else
                OpenAppInStore(activity);
        }

        public void OpenAppInStore(Activity activity) =>
            activity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + PackageName)));
    }
}
