using System;
using System.Collections.Generic;
using System.Linq;
using Phone;
using Xunit;

namespace RenteTo.Tests
{
    /// <summary>The games Mosaik to ProductSentinels: each plays its puzzle to a win; then the rules their pages check.</summary>
    public class MosaikToProductSentinelsGamesTests
    {
        /// <summary>Taps each cell from its first item: a digit a cell, row by row; frame: the clue rows around the board.</summary>
        static void Enter(Device phone, string taps, int frame = 0)
        {
            int size = (int)Math.Sqrt(taps.Length);
            for (int i = 0; i < taps.Length; i++)
                phone.TapTile(i / size + frame, i % size + frame, taps[i] - '0');
        }

        // One tap fills a Mosaik cell; two put forest, a shade, a tree, a lake, a pole or a tower;
        // a number n takes n taps (n + 1 where a dot comes first); the cars L R H T B V take 2 to 7.
        [Theory]
        [InlineData("Mosaik", "1111011110100001000010000", 0)]
        [InlineData("Nooks", "2220200000020202000222222", 0)]
        [InlineData("NoughtsAndCrosses", "2340300200130204", 0)]
        [InlineData("NumberCrossing", "2304042030504203", 1)]
        [InlineData("Nurikabe", "2220202202202200", 0)]
        [InlineData("OddsAreEven", "0034342121434312", 0)]
        [InlineData("Orchards", "0002220000202200000002200", 0)]
        [InlineData("PaintTheNurikabe", "1010000001001000", 0)]
        [InlineData("Pairakabe", "0000222022022200200022222", 0)]
        [InlineData("ParkingLot", "2305000750066243", 0)]
        [InlineData("ParkLakes", "2220022202222000000002020", 0)]
        [InlineData("Pata", "2222220020202202002022000", 0)]
        [InlineData("PowerGrid", "0202022000200200020200202", 0)]
        [InlineData("ProductSentinels", "0020020000020000", 0)]
        [InlineData("Trees", "0000000220000020", 0)]
        public void PlaysToAWin(string game, string taps, int frame)
        {
            var phone = TestPhone.OpenGame(game);
            int last = taps.LastIndexOfAny("123456789".ToCharArray()), size = (int)Math.Sqrt(taps.Length);
            Enter(phone, taps.Substring(0, last) + new string('0', taps.Length - last), frame);
            Assert.False(phone.Solved());

            phone.TapTile(last / size + frame, last % size + frame, taps[last] - '0');

            Assert.True(phone.Solved());
        }

        // Clues the pages draw from their records.

        [Fact]
        public void CluesShowAsTheRecordsGiveThem()
        {
            var phone = TestPhone.OpenGame("NumberCrossing");
            Assert.Equal(new[] { "1", "5", "5", "3" }, Enumerable.Range(1, 4).Select(c => phone.Tile(0, c).GetCurrentFixedTextValue()));
            Assert.Equal("2", phone.Tile(4, 5).GetCurrentFixedTextValue());
            phone = TestPhone.OpenGame("ProductSentinels");
            Assert.Equal("16", phone.Tile(3, 0).GetCurrentFixedTextValue());
            phone = TestPhone.OpenGame("Pata");
            // "(13)": two numbers of a clue on a diagonal of the cell.
            Assert.Equal("1     \r\n     3", phone.Tile(2, 1).GetCurrentFixedTextValue());
            phone = TestPhone.OpenGame("PowerGrid");
            Assert.Equal(" ", phone.Tile(5, 0).GetCurrentFixedTextValue());
            Assert.Equal("2", phone.Tile(2, 5).GetCurrentFixedTextValue());
            // The grey cell is a fixed block: a tap does nothing.
            phone.TapTile(4, 0);
            Assert.Equal(BoardTileContentType.FullSure, phone.Tile(4, 0).CurrentContentType);
        }

        // Check: each page corrects the first wrong tile its own way, and undo takes that back.

        [Fact]
        public void MosaikCountsADotAsEmptyAndChecksAFilledDotCellBackToADot()
        {
            var phone = TestPhone.OpenGame("Mosaik");
            Enter(phone, "1111011110100001000010000".Replace('0', '2'));
            Assert.True(phone.Solved());

            phone = TestPhone.OpenGame("Mosaik");
            Enter(phone, "1111111110100001000010000");
            phone.TapButton("Check");
            Assert.Equal(FillShape.TopLeftSpot, phone.Tile(0, 4).GetCurrentFullShape());
            Assert.True(phone.Solved());
            phone.TapButton("Undo");
            Assert.Equal(FillShape.Square, phone.Tile(0, 4).GetCurrentFullShape());
        }

        [Fact]
        public void ParkingLotNeedsEachCarEndTheRightWayRound()
        {
            var phone = TestPhone.OpenGame("ParkingLot");
            Enter(phone, "3205000750066243");
            Assert.False(phone.Solved());

            phone.TapButton("Check");
            Assert.Equal(2, phone.Tile(0, 0).ContentIndex);
            Assert.False(phone.Solved());
            phone.TapButton("Check");
            Assert.Equal(3, phone.Tile(0, 1).ContentIndex);
            Assert.True(phone.Solved());
            phone.TapButton("Undo");
            Assert.Equal(2, phone.Tile(0, 1).ContentIndex);
        }

        [Fact]
        public void PaintTheNurikabePaintsCorrectsAndUndoesWholeRegions()
        {
            var phone = TestPhone.OpenGame("PaintTheNurikabe");
            // Region B is (0,2), (1,2) and (1,3); a tap on any of them paints all three.
            phone.TapTile(1, 3);
            Assert.All(new[] { (0, 2), (1, 2), (1, 3) }, p => Assert.Equal(BoardTileContentType.FullSure, phone.Tile(p.Item1, p.Item2).CurrentContentType));
            // Region E, (0,3) with the clue 1, must stay unpainted.
            phone.TapTile(0, 3);
            phone.TapTile(0, 0);
            phone.TapTile(2, 1);
            phone.TapTile(3, 0);
            Assert.False(phone.Solved());

            phone.TapButton("Check");
            Assert.Equal(BoardTileContentType.EmptyUndefined, phone.Tile(0, 3).CurrentContentType);
            Assert.True(phone.Solved());
            phone.TapButton("Undo");
            phone.TapButton("Undo");
            Assert.Equal(BoardTileContentType.FullSure, phone.Tile(0, 3).CurrentContentType);
            Assert.Equal(BoardTileContentType.EmptyUndefined, phone.Tile(3, 1).CurrentContentType);
            Assert.Equal(BoardTileContentType.FullSure, phone.Tile(2, 2).CurrentContentType);
        }

        [Fact]
        public void NoughtsAndCrossesCircledCellsSkipTheDotAndMustHoldANumber()
        {
            var phone = TestPhone.OpenGame("NoughtsAndCrosses");
            phone.TapTile(2, 2);
            Assert.Equal("1", phone.Tile(2, 2).GetCurrentFixedTextValue());
            phone.TapTile(2, 2, 4);
            // Back to blank: the whole solution but this circled cell is not solved.
            Enter(phone, "2340300200030204");
            Assert.False(phone.Solved());
            phone.TapButton("Check");
            Assert.Equal("1", phone.Tile(2, 2).GetCurrentFixedTextValue());
            Assert.True(phone.Solved());
        }

        // Near misses: boards a page must not call solved.

        [Fact]
        public void NumberCrossingRefusesADigitWhereTheLineStaysEmpty()
        {
            var phone = TestPhone.OpenGame("NumberCrossing");
            Enter(phone, "2304042030504223", 1);
            Assert.False(phone.Solved());
            phone.TapButton("Check");
            Assert.Equal(BoardTileContentType.EmptySure, phone.Tile(4, 3).CurrentContentType);
            Assert.True(phone.Solved());
        }

        // Trees (ParksBoardPage): a fixed tree, wrong trees, and the two-tree puzzles' alert.

        [Fact]
        public void TreesKeepsTheFixedTreeAndClearsATreeInTheWrongColumn()
        {
            var phone = TestPhone.OpenGame("Trees");
            phone.TapTile(0, 1);
            Assert.Equal(BoardTileContentType.Image, phone.Tile(0, 1).CurrentContentType);
            Enter(phone, "0000000220002000");
            Assert.False(phone.Solved());
            phone.TapButton("Check");
            Assert.Equal(BoardTileContentType.EmptySure, phone.Tile(3, 0).CurrentContentType);
            Assert.False(phone.Solved());
            phone.TapButton("Check");
            Assert.Equal(BoardTileContentType.Image, phone.Tile(3, 2).CurrentContentType);
            Assert.True(phone.Solved());
        }

        [Fact]
        public void TwoTreePuzzleAlertsOnceLeadsToTheRulesAndNeedsBothTreesOfARow()
        {
            var phone = TestPhone.New();
            var extras = new Dictionary<string, object> { { BaseBoardPage.SelectedLevelExtra, 1 } };
            phone.Start("ParksBoardPage", extras);
            Assert.Contains(phone.Log, line => line.StartsWith("dialog: Now with 2 Trees !"));
            phone.Press("OK");
            phone.Settle();
            Assert.Equal("RulesActivity", phone.Top.GetType().Name);
            phone.Back();
            phone.Settle();

            string[] trees = { "13", "57", "13", "57", "02", "46", "02", "46" };
            for (int row = 0; row < 8; row++)
                foreach (char column in trees[row].Substring(0, row == 7 ? 1 : 2))
                    phone.TapTile(row, column - '0', 2);
            Assert.False(phone.Solved());
            phone.TapTile(7, 6, 2);
            Assert.True(phone.Solved());

            phone.Log.Clear();
            phone.Start("ParksBoardPage", extras);
            Assert.DoesNotContain(phone.Log, line => line.StartsWith("dialog:"));
        }
    }
}
