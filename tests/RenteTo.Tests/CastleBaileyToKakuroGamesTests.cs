using System.Linq;
using Phone;
using Xunit;

namespace RenteTo.Tests
{
    /// <summary>
    /// The games CastleBailey to Kakuro. A board is written as its tiles' solution
    /// characters in tile index order ('.' or '-' where nothing is entered), with the taps that
    /// enter each character: "X2" takes two taps for an X, and no map a digit's value in taps.
    /// </summary>
    public class CastleBaileyToKakuroGamesTests
    {
        const string Futoshiki = "2.4.1.3.......1.3.2.4.......3.2.4.1.......4.1.3.2";
        const string Kakuro = "-----123-241-896";
        const string DigitalBattleShips = ".....O.LXR...........O.O.U.....D..LR";

        /// <summary>The board tile of an index; pages give their clue tiles index 0 and add them first.</summary>
        static BoardTile Cell(Device phone, int index)
        {
            phone.Layout();
            return phone.Views().OfType<BoardTile>().Last(t => t.Index == index);
        }

        static int Taps(char c, string map)
        {
            if (map.Length == 0)
                return char.IsDigit(c) ? c - '0' : 0;
            for (int i = 0; i < map.Length; i += 2)
                if (map[i] == c)
                    return map[i + 1] - '0';
            return 0;
        }

        /// <summary>Enters a board but the tile at skip; the tile at index comes first, with extraTaps more.</summary>
        static Device Play(string game, string board, string map, int index = -1, int extraTaps = 0, int skip = -1)
        {
            var phone = TestPhone.OpenGame(game);
            var order = Enumerable.Range(0, board.Length).OrderBy(i => i != index);
            foreach (int i in order.Where(i => i != skip))
                for (int t = Taps(board[i], map) + (i == index ? extraTaps : 0); t > 0; t--)
                    phone.Tap(Cell(phone, i));
            return phone;
        }

        [Theory]
        [InlineData("CastleBailey", "XXXX..XX..X.....", "X2")]
        [InlineData("Clouds", "........XXXX.XXXX...XX...", "X2")]
        [InlineData("Consecutives", ".324243131424213", "")]
        [InlineData("DesertDunes", "...#..##....#...", "#2")]
        [InlineData("DigitalBattleShips", DigitalBattleShips, "O2X3L4U5R6D7")]
        [InlineData("DisconnectFour", "XXX0000XXX0X00X000X0XXX0X", "X102")]
        [InlineData("Fillomino", "4433445313553355", "")]
        [InlineData("FourMeNot", "XX#XX.XXXXX..XXX", "X2")]
        [InlineData("Futoshiki", Futoshiki, "")]
        [InlineData("Gardener", "..X..X....X.....", "X2")]
        [InlineData("HiddenStars", "*21.**.18....*..", "*2")]
        [InlineData("HolidayIsland", "5X5XX.X.X1.X.XX.X..X.XXXX", "X2")]
        [InlineData("Kakurasu", "..X..XXX..XX.XX.", "X2")]
        [InlineData("Kakuro", Kakuro, "")]
        public void TheGamePlaysToAWin(string game, string board, string map)
        {
            // The board is not solved until its first entered tile is.
            int held = Enumerable.Range(0, board.Length).First(i => Taps(board[i], map) > 0);
            var phone = Play(game, board, map, skip: held);
            Assert.False(phone.Solved());

            for (int t = Taps(board[held], map); t > 0; t--)
                phone.Tap(Cell(phone, held));

            Assert.True(phone.Solved());
        }

        /// <summary>
        /// A board right but for one tile, in a way the page checks with its own code, is not
        /// solved; Check puts that tile right, which solves it, and Undo takes the correction back.
        /// </summary>
        [Theory]
        // Kakuro's solution lists only the white cells: the last cell is its 9th character.
        [InlineData("Kakuro", Kakuro, "", 15, 1)]
        // Futoshiki's solution lists only the cells, not the signs between them.
        [InlineData("Futoshiki", Futoshiki, "", 48, 1)]
        // A yellow token where red belongs: both are pictures, told apart by their place in the cycle.
        [InlineData("DisconnectFour", "XXX0000XXX0X00X000X0XXX0X", "X102", 0, 1)]
        // A right end where a left end belongs: both are ship pieces, told apart by their shape.
        [InlineData("DigitalBattleShips", DigitalBattleShips, "O2X3L4U5R6D7", 7, 2)]
        // A note where a number belongs.
        [InlineData("Fillomino", "4433445313553355", "", 15, 1)]
        // A flower on a numbered cell of a bed that has its flower elsewhere.
        [InlineData("Gardener", "..X..X....X.....", "X2", 0, 2)]
        // A star taken back to a note, beside the arrows the check passes over.
        [InlineData("HiddenStars", "*21.**.18....*..", "*2", 0, 1)]
        public void CheckCorrectsTheOneWrongTileOfANearMiss(string game, string board, string map, int index, int extraTaps)
        {
            var phone = Play(game, board, map, index, extraTaps);
            var tile = Cell(phone, index);
            int wrong = tile.ContentIndex;
            Assert.False(phone.Solved());

            phone.TapButton("Check");

            Assert.NotEqual(wrong, tile.ContentIndex);
            Assert.True(phone.Solved());
            phone.TapButton("Undo");
            Assert.Equal(wrong, tile.ContentIndex);
        }

        [Fact]
        public void FillominoRedrawsTheRegionsAfterATapAndACorrection()
        {
            var phone = Play("Fillomino", "4433445313553355", "");
            // Row 1 is 4 4 5 3: the 4s share a thin side, the 4 and the 5 a thick one.
            Assert.Equal(TileBorders.MinThickness, Cell(phone, 4).BorderThickness.Right);
            Assert.Equal(TileBorders.ThickThickness, Cell(phone, 5).BorderThickness.Right);

            phone.Tap(Cell(phone, 5));
            Assert.Equal(TileBorders.ThickThickness, Cell(phone, 4).BorderThickness.Right);
            phone.TapButton("Check");

            Assert.Equal("4", Cell(phone, 5).GetCurrentFixedTextValue());
            Assert.Equal(TileBorders.MinThickness, Cell(phone, 4).BorderThickness.Right);
        }

        [Fact]
        public void FussyWaiterTakesDishesAndDrinksByHalvesAndKeepsTheGivenOnes()
        {
            var phone = TestPhone.OpenGame("FussyWaiter");
            string[] given = "B . 1 4 2 . . . A . . C . 1 . .".Split(' ');
            string[] solution = "B3 A2 C1 D4 D2 C3 A4 B1 A1 B4 D3 C2 C4 D1 B2 A3".Split(' ');
            for (int i = 0; i < solution.Length; i++)
            {
                var tile = Cell(phone, i);
                float side = tile.Width;
                // The upper left half takes the dish, the lower right half the drink.
                for (int t = solution[i][0] - 'A' + 1; t > 0; t--)
                    phone.Tap(tile, side / 4, side / 4);
                for (int t = solution[i][1] - '0'; t > 0; t--)
                    phone.Tap(tile, side * 3 / 4, side * 3 / 4);
                if (given[i] != ".")
                    Assert.Contains(given[i], tile.GetCurrentEditableTextValue());
                if (i < solution.Length - 1)
                    Assert.False(phone.Solved());
            }

            Assert.True(phone.Solved());
        }
    }
}
