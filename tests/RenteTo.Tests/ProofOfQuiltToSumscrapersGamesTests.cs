using System;
using System.Linq;
using Phone;
using Xunit;

namespace RenteTo.Tests
{
    /// <summary>The games ProofOfQuilt to Sumscrapers: each plays its puzzle to a win, then the rules their pages check.</summary>
    public class ProofOfQuiltToSumscrapersGamesTests
    {
        /// <summary>Taps each cell of the square board, row by row, as often as its digit says; offset is where the board starts on the grid (1 under a ring of clues).</summary>
        static Device Enter(Device phone, string taps, int offset = 0)
        {
            int n = (int)Math.Sqrt(taps.Length);
            for (int i = 0; i < taps.Length; i++)
                phone.TapTile(i / n + offset, i % n + offset, taps[i] - '0');
            return phone;
        }

        static Device Play(string game, string taps, int offset = 0) => Enter(TestPhone.OpenGame(game), taps, offset);

        // The taps of each puzzle's solution: how far each cell steps through its items.
        const string QuiltTaps = "0000045003200000";   // ◢◣ over ◥◤: a tilted square
        const string ShopAndGasTaps = "4141532550053662";
        const string SentinelsTaps = "0202000020000020";
        const string SnailTaps = "2300440200300420432002403";   // dot, then 1 2 3: a digit d is d+1 taps
        const string SlantedTaps = "1222111111211211";   // \ one tap, / two

        [Theory]
        [InlineData("ProofOfQuilt", QuiltTaps, 0)]
        [InlineData("RippleEffect", "0321321421321420", 0)]
        [InlineData("RobotCrosswords", "3020423103420453", 0)]
        [InlineData("RobotFences", "0243040243212134", 0)]
        [InlineData("Sentinels", SentinelsTaps, 0)]
        [InlineData("ShopAndGas", ShopAndGasTaps, 0)]
        [InlineData("Skydoku", "1234341221434321", 1)]
        [InlineData("Skyscrapers", "0143143243213210", 1)]
        [InlineData("SlantedMaze", SlantedTaps, 0)]
        [InlineData("Snail", SnailTaps, 0)]
        [InlineData("Snake", "0022220202222020000200000", 0)]
        [InlineData("Sumscrapers", "0143143243213210", 1)]
        public void PlaysToAWin(string game, string taps, int offset)
        {
            var phone = TestPhone.OpenGame(game);
            Assert.False(phone.Solved());

            Enter(phone, taps, offset);

            Assert.True(phone.Solved());
        }

        /// <summary>Each side of a cell takes its own taps: the left slot goes dot, 1, 2...; the right dot, 0, 1...</summary>
        [Fact]
        public void Square100PlaysToAWinByTheSideTapped()
        {
            var phone = TestPhone.OpenGame("Square100");
            string[] answer = { "20", "61", "19", "35", "20", "45", "45", "19", "36" };
            const string middles = "011524493";
            for (int i = 0; i < 9; i++)
            {
                var tile = phone.Tile(i / 3, i % 3);
                bool left = answer[i][1] == middles[i];
                char digit = left ? answer[i][0] : answer[i][1];
                for (int k = 0; k < (left ? digit - '0' + 1 : digit - '0' + 2); k++)
                    phone.Tap(tile, left ? 5 : tile.Width - 5, tile.Height / 2);
            }

            Assert.Equal("61 ", phone.Tile(0, 1).GetCurrentEditableTextValue());
            Assert.True(phone.Solved());
        }

        [Fact]
        public void Square100CheckWritesTheMissingDigitOnItsSide()
        {
            var phone = TestPhone.OpenGame("Square100");

            phone.TapButton("Check");
            Assert.Equal("20•", phone.Tile(0, 0).GetCurrentEditableTextValue());
            phone.TapButton("Check");
            phone.TapButton("Check");
            Assert.Equal("•19", phone.Tile(0, 2).GetCurrentEditableTextValue());

            phone.TapButton("Undo");
            Assert.Equal(" 1 ", phone.Tile(0, 2).GetCurrentEditableTextValue());
        }

        // Shop and Gas accepts any closed road from home that keeps its rules; each board below is a closed road that breaks one.
        [Theory]
        [InlineData("4661500550053662")]   // round the rim: a gas station left off the road
        [InlineData("4141555553253662")]   // goes straight through a gas station
        [InlineData("4141532554153232")]   // turns at a shop
        [InlineData("4661310542053662")]   // meets a shop first and two gas stations in a row
        [InlineData("3141532550053662")]   // home is └: the road leaves it to the right but comes back in from below
        public void ShopAndGasRoadThatBreaksARuleIsNotSolved(string taps)
        {
            Assert.False(Play("ShopAndGas", taps).Solved());
        }

        [Fact]
        public void SkydokuCluesStandBesideTheRowsTheyCount()
        {
            var phone = TestPhone.OpenGame("Skydoku");
            // A 4 left of the first row and right of the last: each row seen whole from there.
            Assert.Equal("4", phone.Tile(1, 0).GetCurrentFixedTextValue());
            Assert.Equal("4", phone.Tile(4, 5).GetCurrentFixedTextValue());
        }

        [Fact]
        public void ShopAndGasCheckLaysTheRightPieceOnAWrongRoad()
        {
            var phone = Play("ShopAndGas", "4661500550053662");

            phone.TapButton("Check");

            Assert.Equal(FillShape.BottomLeftAngle, phone.Tile(0, 1).GetCurrentFullShape());
        }

        [Fact]
        public void QuiltTriangleOnAnEmptyCellIsWrongAndCircledCluesDoNotCount()
        {
            // A ◤ at (3,0), where the answer has none, then the answer with the clue at (0,1) circled.
            var phone = TestPhone.OpenGame("ProofOfQuilt");
            phone.TapTile(3, 0, 2);
            Enter(phone, "0100045003200000");
            Assert.False(phone.Solved());

            phone.TapTile(3, 0, 6);

            Assert.Equal(BoardTileContentType.EmptySure, phone.Tile(3, 0).CurrentContentType);
            Assert.Equal(FillShape.EmptyCircle, phone.Tile(0, 1).GetCurrentFullShape());
            Assert.True(phone.Solved());
        }

        [Fact]
        public void SentinelsExtraTowerIsWrongButANoteIsNoTower()
        {
            var phone = Play("Sentinels", SentinelsTaps.Remove(0, 1).Insert(0, "2"));
            Assert.False(phone.Solved());

            phone.TapTile(0, 0);

            Assert.Equal(BoardTileContentType.Note, phone.Tile(0, 0).CurrentContentType);
            Assert.True(phone.Solved());
        }

        [Fact]
        public void SnailDigitOffTheSpiralIsWrongButADotIsEmpty()
        {
            var phone = Play("Snail", SnailTaps.Remove(2, 1).Insert(2, "2"));
            Assert.False(phone.Solved());

            phone.TapTile(0, 2, 5);

            Assert.Equal(BoardTileContentType.EmptySure, phone.Tile(0, 2).CurrentContentType);
            Assert.True(phone.Solved());
        }

        [Fact]
        public void SlantedMazeNeedsADiagonalInEveryCell()
        {
            var phone = Play("SlantedMaze", SlantedTaps.Remove(5, 1).Insert(5, "3"));
            Assert.Equal(BoardTileContentType.Note, phone.Tile(1, 1).CurrentContentType);
            Assert.False(phone.Solved());

            phone.TapButton("Check");

            Assert.Equal(FillShape.DiagonalTLBR, phone.Tile(1, 1).GetCurrentFullShape());
            Assert.True(phone.Solved());
        }
    }
}
