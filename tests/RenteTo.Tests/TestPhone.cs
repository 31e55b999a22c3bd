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
