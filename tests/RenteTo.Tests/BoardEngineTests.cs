/*
 * Xunit tests that play board games through a simulated phone: each opens a game by name with
 * TestPhone.OpenGame, taps tiles and buttons, and then checks tile contents, shapes, the log or
 * whether the board is solved. Hitori is played from the HitoriShaded solution, where one tap
 * shades a cell. Tents is played from four tent cells that each take two taps. One test opens the
 * board again on a new device that uses the same data folder, to show that moves and their undo
 * history are kept.
 */
using System.Linq;
using Xunit;

namespace RenteTo.Tests
{
    public class BoardEngineTests
    {
        // Hitori's puzzle: the shaded cells are (0,1), (1,4), (2,3), (3,1), (4,2) and (4,4); one tap shades.
        static readonly (int Row, int Column)[] HitoriShaded = { (0, 1), (1, 4), (2, 3), (3, 1), (4, 2), (4, 4) };

        [Fact]
        public void HitoriPlaysToAWin()
        {
            var phone = TestPhone.OpenGame("Hitori");
            // Only five of the six solution cells are shaded here, so the board must still be
            // unsolved; the win has to come from the last tap and not before it.
            foreach (var (row, column) in HitoriShaded.Take(5))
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
        public void APageWithoutALabelOfItsOwnIsTitledWithItsGamesName()
        {
            var phone = TestPhone.OpenGame("BalancedTapas");

            // The expected title is the game's name followed by " 1", because this page has no
            // label of its own.
            Assert.Equal("BalancedTapas 1", phone.Find<CustomTextView>().Text);
        }

        [Fact]
        public void AfterAnUndoTheSameMoveWinsAgain()
        {
            var phone = TestPhone.OpenGame("Tents");
            foreach (var (row, column) in new[] { (0, 1), (2, 0), (2, 3), (4, 1) })
                phone.TapTile(row, column, 2);
            // Undo takes back only the last tap, so (4,1) goes from tent to sure-empty. One more
            // tap brings the tent back, and the log then holds the solved toast twice, once for
            // each win.
            phone.TapButton("Undo");

            phone.TapTile(4, 1);

            Assert.Equal(2, phone.Log.Count(line => line == "toast: Puzzle solved !"));
        }

        [Fact]
        public void CheckCorrectsTheFirstWrongTileOfAWrongBoard()
        {
            var phone = TestPhone.OpenGame("Hitori");
            foreach (var (row, column) in HitoriShaded)
                phone.TapTile(row, column);
            phone.Log.Clear();
            // Neither (0,0) nor (4,3) is in HitoriShaded, so these two taps shade two wrong cells.
            phone.TapTile(0, 0);
            phone.TapTile(4, 3);
            Assert.False(phone.Solved());

            // A single Check corrects only (0,0), the first wrong tile. (4,3) stays a square until
            // the second Check turns it into a sure empty circle and the board is solved.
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
            // A single Tents tap moves a tile's content index from 0 to 1; the two taps on (0,1)
            // took it to 2.
            Assert.Equal(1, phone.Tile(3, 3).ContentIndex);

            phone.TapButton("Undo");
            Assert.Equal(0, phone.Tile(3, 3).ContentIndex);
            Assert.Equal(2, phone.Tile(0, 1).ContentIndex);
            // Each Undo steps back one tap, not one tile, so this second Undo takes (0,1) from 2
            // back to 1.
            phone.TapButton("Undo");
            Assert.Equal(1, phone.Tile(0, 1).ContentIndex);

            phone.TapTile(2, 0, 2);
            // Restart puts both tapped tiles back to index 0, even though (2,0) was tapped after
            // the undos.
            phone.TapButton("Restart");
            Assert.Equal(0, phone.Tile(0, 1).ContentIndex);
            Assert.Equal(0, phone.Tile(2, 0).ContentIndex);
        }

        /// <summary>
        /// Reads the text of the tile's one Note content; Single throws if the tile has no Note
        /// content or more than one.
        /// </summary>
        static string Note(BoardTile tile) => tile.PossibleContentItems.Single(c => c.ContentType == BoardTileContentType.Note).Text;

        [Fact]
        public void NotesAreEnteredUndoneAndNeverCountAsSolved()
        {
            var phone = TestPhone.OpenGame("Hitori");
            foreach (var (row, column) in HitoriShaded.Skip(1))
                phone.TapTile(row, column);
            // Every solution cell except (0,1) is shaded, and a long press on (0,1) opens the note
            // panel, so X and O go into that tile as a note.
            phone.Hold(phone.Tile(0, 1));
            var panel = phone.Find<NoteInputPanel>();
            phone.TapButton("X");
            phone.TapButton("O");

            var tile = phone.Tile(0, 1);
            Assert.Equal(BoardTileContentType.Note, tile.CurrentContentType);
            Assert.Equal("OX", Note(tile));
            // A note does not count as shading, so the board is unsolved until Check replaces the
            // note with a shaded square.
            Assert.False(phone.Solved());
            phone.TapButton("Check");
            Assert.Equal(FillShape.Square, tile.GetCurrentFullShape());
            Assert.True(phone.Solved());

            phone.TapButton("Undo");
            phone.TapButton("Undo");
            // After two undos the note reads "X", so the Check and the entry of O were each taken
            // back as one step.
            Assert.Equal("X", Note(tile));
            phone.TapButton("OK");
            Assert.Equal(Android.Views.ViewStates.Gone, panel.Visibility);
        }

        [Fact]
        public void QuickInputPanelComesOnlyWithTheTrialOrThePurchaseAndSetsTheChosenValue()
        {
            var phone = TestPhone.New();
            phone.Start("TentsBoardPage", new System.Collections.Generic.Dictionary<string, object> { ["SelectedLevel"] = 0 });
            Assert.All(phone.Views().OfType<BoardTile>(), t => Assert.IsType<MiddleBarView>(t.Parent));

            // Without TestQuickInput, every BoardTile sits on the MiddleBarView board. With it, a
            // tile off the board offers the tent image, and after that choice a single tap on a
            // board cell sets a tent.
            phone.Start("TentsBoardPage", new System.Collections.Generic.Dictionary<string, object> { ["SelectedLevel"] = 0, ["TestQuickInput"] = 1 });
            var tentChoice = phone.Views().OfType<BoardTile>().Single(t => t.PossibleContentItems[0].ImageKey == "TileContent_tent" && !(t.Parent is MiddleBarView));
            phone.Tap(tentChoice);
            foreach (var (row, column) in new[] { (0, 1), (2, 0), (2, 3), (4, 1) })
                phone.TapTile(row, column);

            Assert.True(phone.Solved());
        }

        [Fact]
        public void MovesLeftOnABoardAreThereWhenItOpensAgain()
        {
            var phone = TestPhone.OpenGame("Hitori");
            phone.TapTile(0, 1);
            phone.TapTile(2, 2, 2);
            // Two Back presses leave the board and then the game. The new device on the same
            // DataDir must then show both taps, and Undo must still take (2,2) from an empty
            // circle back to a square.
            phone.Back();
            phone.Back();

            var again = TestPhone.OpenGame("Hitori", TestPhone.New(phone.DataDir));

            Assert.Equal(FillShape.Square, again.Tile(0, 1).GetCurrentFullShape());
            Assert.Equal(FillShape.EmptyCircle, again.Tile(2, 2).GetCurrentFullShape());
            again.TapButton("Undo");
            Assert.Equal(FillShape.Square, again.Tile(2, 2).GetCurrentFullShape());
            Assert.False(again.Solved());
        }

        [Fact]
        public void APinchZoomsTheBoardUpToItsLimit()
        {
            var phone = TestPhone.OpenGame("Hitori");
            var board = phone.Find<MiddleBarView>();

            phone.Pinch(board, 1.2f);
            Assert.Equal(1.2f, board.ScaleX, 2);
            // The first pinch scales the board to 1.2, but a further pinch by 4 stops at 1.5, the
            // zoom limit; both values are compared to two decimal places.
            phone.Pinch(board, 4f);
            Assert.Equal(1.5f, board.ScaleX, 2);
        }
    }
}
