using System;
using System.IO;
using System.Linq;
using Android.Views;
using Phone;
using Xunit;

// The host is one phone a process: tests take turns with it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenteTo.Tests
{
    /// <summary>A freshly started phone with an empty data folder of its own, and ways to reach a board.</summary>
    static class TestPhone
    {
        public static Device New(string dataDir = null) =>
            new Device(dataDir ?? Path.Combine(Path.GetTempPath(), "renteto-tests", Guid.NewGuid().ToString("N")));

        /// <summary>Starts the app and taps the game in the launcher's list.</summary>
        public static Device OpenGame(string game, Device phone = null)
        {
            phone ??= New();
            phone.Start();
            phone.Tap(phone.Find<CustomTextView>(row => row.Text == game));
            return phone;
        }

        /// <summary>Starts a game's board page on a puzzle of the test's own, a line of the puzzle file; the other assets are the app's.</summary>
        public static Device OpenPuzzle(string game, string puzzle)
        {
            var phone = New();
            string assets = Path.Combine(phone.DataDir, "Assets");
            foreach (string file in Directory.GetFiles(Android.Runtime.Host.AssetsDir, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(assets, Path.GetRelativePath(Android.Runtime.Host.AssetsDir, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            File.WriteAllText(Path.Combine(assets, "Puzzles", game + ".txt"), puzzle);
            Android.Runtime.Host.AssetsDir = assets;
            phone.Start(game + "BoardPage", new System.Collections.Generic.Dictionary<string, object> { [BaseBoardPage.SelectedLevelExtra] = 0 });
            return phone;
        }

        /// <summary>The tile at a row and column of the board's grid.</summary>
        public static BoardTile Tile(this Device phone, int row, int column)
        {
            phone.Layout();
            return phone.Find<BoardTile>(t => Math.Round((double)t.Left / t.Width) == column && Math.Round((double)t.Top / t.Height) == row);
        }

        public static void TapTile(this Device phone, int row, int column, int times = 1)
        {
            for (int i = 0; i < times; i++)
                phone.Tap(phone.Tile(row, column));
        }

        public static void TapButton(this Device phone, string text) =>
            phone.Tap(phone.Find<Android.Widget.TextView>(b => b.Text == text));

        public static bool Solved(this Device phone) => phone.Log.Contains("toast: Puzzle solved !");
    }
}
