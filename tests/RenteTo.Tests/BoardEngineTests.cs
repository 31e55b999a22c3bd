using System.Linq;
using Xunit;

namespace RenteTo.Tests
{
    public class BoardEngineTests
    {
        // Hitori's puzzle: the shaded cells are (0,1), (1,3), (2,0), (3,2) and (4,4); one tap shades.
        static readonly (int Row, int Column)[] HitoriShaded = { (0, 1), (1, 3), (2, 0), (3, 2), (4, 4) };

        [Fact]
        public void HitoriPlaysToAWin()
        {
            var phone = TestPhone.OpenGame("Hitori");
            foreach (var (row, column) in HitoriShaded.Take(4))
                phone.TapTile(row, column);
            Assert.False(phone.Solved());

            phone.TapTile(4, 4);

            Assert.True(phone.Solved());
        }

        [Fact]
        public void TentsPlaysToAWin()
        {
            var phone = TestPhone.OpenGame("Tents");
            Assert.Equal("1", phone.Tile(5, 0).GetCurrentFixedTextValue());
            // Two taps put a tent: empty, sure-empty, tent.
            foreach (var (row, column) in new[] { (0, 1), (2, 0), (2, 3), (4, 1) })
                phone.TapTile(row, column, 2);

            Assert.True(phone.Solved());
        }

        [Fact]
        public void CheckCorrectsTheFirstWrongTileOfAWrongBoard()
        {
            var phone = TestPhone.OpenGame("Hitori");
            foreach (var (row, column) in HitoriShaded)
                phone.TapTile(row, column);
            phone.Log.Clear();
            phone.TapTile(0, 0);
            phone.TapTile(4, 3);
            Assert.False(phone.Solved());

            phone.TapButton("Check");

            Assert.Equal(FillShape.EmptyCircle, phone.Tile(0, 0).GetCurrentFullShape());
            Assert.Equal(FillShape.Square, phone.Tile(4, 3).GetCurrentFullShape());
            Assert.False(phone.Solved());
            phone.TapButton("Check");
            Assert.Equal(BoardTileContentType.FullSure, phone.Tile(4, 3).CurrentContentType);
            Assert.Equal(FillShape.EmptyCircle, phone.Tile(4, 3).GetCurrentFullShape());
            Assert.True(phone.Solved());
        }

        [Fact]
        public void UndoTakesBackTheLastTapAndRestartClearsTheBoard()
        {
            var phone = TestPhone.OpenGame("Tents");
            phone.TapTile(0, 1, 2);
            phone.TapTile(3, 3);
            Assert.Equal(1, phone.Tile(3, 3).ContentIndex);

            phone.TapButton("Undo");
            Assert.Equal(0, phone.Tile(3, 3).ContentIndex);
            Assert.Equal(2, phone.Tile(0, 1).ContentIndex);
            phone.TapButton("Undo");
            Assert.Equal(1, phone.Tile(0, 1).ContentIndex);

            phone.TapTile(2, 0, 2);
            phone.TapButton("Restart");
            Assert.Equal(0, phone.Tile(0, 1).ContentIndex);
            Assert.Equal(0, phone.Tile(2, 0).ContentIndex);
        }
    }
}
