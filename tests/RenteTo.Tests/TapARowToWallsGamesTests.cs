using Xunit;

namespace RenteTo.Tests
{
    /// <summary>The games TapARow to Walls: each plays its puzzle to a win, then the rules their pages check.</summary>
    public class TapARowToWallsGamesTests
    {
        /// <summary>Taps each cell of the board, row by row, as often as its hex digit in taps says.</summary>
        static void Enter(Phone.Device phone, int columns, string taps, int last = -1)
        {
            for (int i = 0; i < (last < 0 ? taps.Length : last); i++)
                phone.TapTile(i / columns, i % columns, Helpers.ParseCharEsa(taps[i], 'F'));
        }

        // The taps that enter each puzzle's solution: shading, sea and walls two taps (dot, then the
        // mark), a digit d as many taps (TennerGrid d + 1, from 0), Walls one tap down, two across.
        // Thermometers takes the top filled cell of each thermometer only: the mercury fills below it.
        [Theory]
        [InlineData("Tapa", 4, "2222020222020200")]
        [InlineData("TapaIslands", 4, "2202020222020222")]
        [InlineData("TapAlike", 4, "2202020222020222")]
        [InlineData("TapARow", 4, "2202020222020222")]
        [InlineData("TapDifferently", 4, "2202020222020222")]
        [InlineData("Tatami", 4, "0212212112122121")]
        [InlineData("Tatamino", 4, "0331230231033313")]
        [InlineData("TennerGrid", 10, "125400A638693182457A0000000000")]
        [InlineData("TheOddBrick", 4, "0034341221034021")]
        [InlineData("Thermometers", 4, "0200020022020020")]
        [InlineData("TierraDelFuego", 4, "0200022200200020")]
        [InlineData("TurnTwice", 4, "0020200002020000")]
        [InlineData("Walls", 4, "2222010110111220")]
        [InlineData("WallSentinels", 4, "2020002000200000")]
        public void PlaysToAWin(string game, int columns, string taps)
        {
            var phone = TestPhone.OpenGame(game);
            int last = taps.TrimEnd('0').Length - 1;
            Enter(phone, columns, taps, last);
            Assert.False(phone.Solved());

            phone.TapTile(last / columns, last % columns, Helpers.ParseCharEsa(taps[last], 'F'));

            Assert.True(phone.Solved());
        }

        [Fact]
        public void MercuryRisesFromTheBulbWithoutGapsAndUndoTakesItBackACellAtATime()
        {
            // The first thermometer runs up column 0 from its bulb at (3,0); its solution fills (3,0) and (2,0).
            var phone = TestPhone.OpenGame("Thermometers");
            bool Filled(int row) => phone.Tile(row, 0).CurrentContentType == BoardTileContentType.Image;

            phone.TapTile(0, 0, 2);
            Assert.True(Filled(0) && Filled(1) && Filled(2) && Filled(3));

            // A tap that empties a filled cell drains the cells above it; those below stay.
            phone.TapTile(1, 0, 1);
            Assert.Equal(BoardTileContentType.EmptyUndefined, phone.Tile(1, 0).CurrentContentType);
            Assert.Equal(BoardTileContentType.EmptyUndefined, phone.Tile(0, 0).CurrentContentType);
            Assert.True(Filled(2) && Filled(3));

            phone.TapButton("Undo");
            Assert.True(Filled(0) && !Filled(1));
            phone.TapButton("Undo");
            Assert.True(Filled(1));

            // With the rest solved, the full column is two filled cells too many: emptying the lower one
            // drains the top one as well, and that solves the board.
            Enter(phone, 4, "0200020002020020");
            Assert.False(phone.Solved());
            phone.TapTile(1, 0);
            Assert.False(Filled(0));
            Assert.True(phone.Solved());
        }

        [Fact]
        public void AWallMustRunTheWayTheSolutionSaysAndCirclingANumberChangesNothing()
        {
            var phone = TestPhone.OpenGame("Walls");
            // (0,0) down instead of across.
            Enter(phone, 4, "1222010110111220");
            phone.TapTile(1, 0);
            Assert.Equal(BoardTileContentType.FullSure, phone.Tile(1, 0).CurrentContentType);
            Assert.False(phone.Solved());

            phone.TapButton("Check");

            Assert.Equal(2, phone.Tile(0, 0).ContentIndex);
            Assert.True(phone.Solved());
            phone.TapButton("Undo");
            Assert.Equal(1, phone.Tile(0, 0).ContentIndex);
        }

        [Fact]
        public void ANoteIsNoDigitAndCheckPutsTheDigitBackAsAMoveThatUndoTakesBack()
        {
            var phone = TestPhone.OpenGame("TennerGrid");
            // The first cell, 0, ten taps on: past the digits, the note.
            Enter(phone, 10, "B25400A638693182457A");
            Assert.Equal(BoardTileContentType.Note, phone.Tile(0, 0).CurrentContentType);
            Assert.False(phone.Solved());

            phone.TapButton("Check");

            Assert.Equal("0", phone.Tile(0, 0).GetCurrentFixedTextValue());
            Assert.True(phone.Solved());
            phone.TapButton("Undo");
            Assert.Equal(BoardTileContentType.Note, phone.Tile(0, 0).CurrentContentType);
        }
    }
}
