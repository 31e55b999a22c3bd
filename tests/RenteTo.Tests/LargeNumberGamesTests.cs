/*
 * Plays the large-number games by reading each puzzle's record from the puzzle assets and tapping
 * open tiles in the order of their solution numbers, since the page's picker steps to the next
 * number after each tap. A record is one line of the game's tab-separated asset file; its third
 * field holds the givens and a later field the solution, both comma-separated. The Hedgehog tests
 * also walk through the rules pages and the new-variant dialog the board page opens first. The
 * rest check Check, Undo and the number picker that comes in with a swipe.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Widget;
using Xunit;

namespace RenteTo.Tests
{
    /// <summary>The large-number games Hedgehog (five variants), HiddenPath and Hidoku: each plays to a win, then the rules their pages check.</summary>
    public class LargeNumberGamesTests
    {
        /// <summary>
        /// Reads line number level of Assets/Puzzles/&lt;game&gt;.txt under the test's base
        /// directory and splits it at tabs.
        /// </summary>
        static string[] Record(string game, int level) =>
            File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Assets/Puzzles", game + ".txt"))[level].Split('\t');

        /// <summary>Taps each open tile in the order of its number: the picker moves on to the next number after each.</summary>
        static void TapNumbersInOrder(Phone.Device phone, string[] solution, System.Func<int, bool> given)
        {
            // v runs to solution.Length, one number per cell; a number missing from the solution
            // gives index -1 and is skipped, and a given tile gets no tap.
            for (int v = 1; v <= solution.Length; v++)
            {
                int i = System.Array.IndexOf(solution, v.ToString());
                if (i >= 0 && !given(i))
                    phone.Tap(phone.Find<BoardTile>(t => t.Index == i));
            }
        }

        [Theory]
        [InlineData("Hidoku")]
        [InlineData("HiddenPath")]
        public void GamePlaysToAWin(string game)
        {
            var phone = TestPhone.OpenGame(game);
            var record = Record(game, 0);
            var solution = record[record.Length - 1].Split(',');
            var givens = record[2].Split(',');
            // && binds before ||: a cell is given when its number is in the givens field and that
            // field's first entry is not empty, or when the field has one entry per cell and this
            // cell's entry is not empty.
            TapNumbersInOrder(phone, solution, i => givens.Contains(solution[i]) && givens[0] != "" || givens.Length == solution.Length && givens[i] != "");

            Assert.True(phone.Solved());
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        public void EachHedgehogVariantPlaysToAWin(int level)
        {
            var phone = TestPhone.New();
            phone.Start("HedgehogBoardPage", new Dictionary<string, object> { ["SelectedLevel"] = level });
            // Starting the page opens its rules first; Back returns to the board page.
            Assert.Equal("RulesActivity", phone.Top.GetType().Name);
            phone.Back();
            // Levels above 0 also raise a dialog, and OK opens that variant's rules.
            if (level > 0)
            {
                phone.Press("OK");
                Assert.Equal("RulesActivity", phone.Top.GetType().Name);
                // The variant's own rules; the Enchanted Forest (4) has the Forest's.
                Assert.StartsWith("Rules/Hedgehog/Hedgehog_", phone.Top.Intent.Extras.GetString("RulesFile"));
                phone.Back();
            }
            var record = Record("Hedgehog", level);
            var givens = record[2].Split(',');
            // Hedgehog's givens field has one entry per cell, so a tile is given where its entry
            // is not empty; the solution is field 3.
            TapNumbersInOrder(phone, record[3].Split(','), i => givens[i] != "");

            Assert.True(phone.Solved());
        }

        [Fact]
        public void AVariantsRulesAreOfferedOnce()
        {
            var phone = TestPhone.New();
            var city = new Dictionary<string, object> { ["SelectedLevel"] = 2 };
            // Level 2 is a variant, so the first start shows the "New Variant !" dialog.
            phone.Start("HedgehogBoardPage", city);
            Assert.Contains(phone.Log, line => line.StartsWith("dialog: New Variant !"));
            phone.Log.Clear();
            phone.Start("HedgehogBoardPage", city);
            // On the second start no dialog appears and the board page is on top at once.
            Assert.DoesNotContain(phone.Log, line => line.StartsWith("dialog:"));
            Assert.Equal("HedgehogBoardPage", phone.Top.GetType().Name);
        }

        [Fact]
        public void AWrongNumberIsNotSolvedCheckWritesTheRightOneAndUndoTakesItBack()
        {
            var phone = TestPhone.OpenGame("Hidoku");
            // Each tap takes the next number not on the board: 1, 5, then 6 and 7 swapped, 8 to 11, 16.
            foreach (var (row, column) in new[] { (1, 3), (0, 0), (2, 0), (1, 0), (3, 0), (3, 1), (3, 2), (3, 3), (1, 2) })
                phone.TapTile(row, column);
            Assert.Equal("16", phone.Tile(1, 2).GetCurrentEditableTextValue());
            Assert.False(phone.Solved());

            phone.TapButton("Check");
            // Check writes the right number, 6, at (1, 0), which held 7.
            Assert.Equal("6", phone.Tile(1, 0).GetCurrentEditableTextValue());
            phone.TapButton("Undo");
            // Undo takes the correction back, so 7 returns.
            Assert.Equal("7", phone.Tile(1, 0).GetCurrentEditableTextValue());
        }

        [Fact]
        public void TheSpinnerComesInWithASwipeAndItsNumberGoesWhereTheTapIs()
        {
            var phone = TestPhone.OpenGame("Hidoku");
            var board = phone.Find<MiddleBarView>();
            phone.Swipe(board, "left");
            var picker = phone.Find<NumberPicker>();
            // The swipe brings in the picker and shrinks the board, so its ScaleX drops below 1.
            Assert.True(board.ScaleX < 1f);

            phone.Tap(picker, picker.Width / 2f, picker.Height - 1);
            phone.Tap(picker, picker.Width / 2f, picker.Height - 1);
            // Two taps near the picker's bottom edge leave its value at 3.
            Assert.Equal(3, picker.Value);
            phone.TapTile(1, 0);

            // 3 and 4 are given, so the tile takes 5.
            Assert.Equal("5", phone.Tile(1, 0).GetCurrentEditableTextValue());
        }
    }
}
