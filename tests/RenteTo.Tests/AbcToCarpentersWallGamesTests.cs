/*
 * Plays the games Abc to CarpentersWall on a test phone, first to a win and then through the rules
 * their pages check. Grid games go through Enter, which turns a row-major solution string into a
 * tap count for each cell. Arrows, Bridges and AbstractPainting have their own input paths: frame
 * taps, drags between cell centres, and region taps. Bridges are counted by drawing the bridge
 * view onto a recording canvas and counting its line calls. Most rule tests build a near-solution
 * and assert it is not solved, then press Check (and often Undo) and assert what the page wrote or
 * took back.
 */
using System.Linq;
using Android.Graphics;
using Android.Views;
using Phone;
using Xunit;

namespace RenteTo.Tests
{
    /// <summary>The games Abc to CarpentersWall: each plays its puzzle to a win, then the rules their pages check.</summary>
    public class AbcToCarpentersWallGamesTests
    {
        /// <summary>
        /// Enters a row-major solution on the inner cells, from grid cell (offset, offset), but the
        /// cell skip: a cell gets as many taps as its character's place in tapOrder plus one, none
        /// when it is not there (clues, blanks).
        /// </summary>
        static void Enter(Device phone, int n, string solution, string tapOrder, int offset = 0, int skip = -1)
        {
            // Cell i goes to row i / n and column i % n, both shifted by offset: with n = 4 and
            // offset 1, i = 6 is tile (2, 3). IndexOf gives -1 for a character outside tapOrder,
            // so that cell gets 0 taps. In Abc a 'B' is at place 2 of ".ABC" and gets 3 taps, and
            // a '.' gets 1.
            for (int i = 0; i < solution.Length; i++)
                if (i != skip)
                    phone.TapTile(offset + i / n, offset + i % n, tapOrder.IndexOf(solution[i]) + 1);
        }

        /// <summary>
        /// Each row gives the game, the grid side n, the solution row by row, the tap order of the
        /// cell contents and the offset of the inner cells. Abc and BlackBox use offset 1, so their
        /// inner grid starts at tile (1, 1).
        /// </summary>
        [Theory]
        [InlineData("Abc", 4, " ABCC ABABC BC A", ".ABC", 1)]
        [InlineData("Archipelago", 5, ".X.XX.X.X..X.XX.X..X.XXXX", ".X", 0)]
        [InlineData("BalancedTapas", 4, ".XXXXX.X.X...XXX", ".X", 0)]
        [InlineData("BattleShips", 6, "...O.OLR.......LXR.U.....D.O........", ".OXLURD", 0)]
        [InlineData("BlackBox", 4, ".....XX...X.....", ".X", 1)]
        [InlineData("BootyIsland", 5, ".2X..X2......1X.X......X.", ".X", 0)]
        [InlineData("BotanicalPark", 5, ".1O..O...4..8.O.O39...7O.", ".O", 0)]
        [InlineData("Branches", 4, "L2RULH21LH3RLH3R", "VHLRUD", 0)]
        [InlineData("BusySeas", 5, "X.X........X.......X.X...", ".X", 0)]
        [InlineData("BWTapa", 4, ".XXX.X.X.X.XXXXX", ".X", 0)]
        [InlineData("Calcudoku", 4, "2413123443213142", "1234", 0)]
        [InlineData("CarpentersWall", 4, "7....XXX.X.X.X3.", ".X", 0)]
        public void TapsEnterTheSolutionAndWin(string game, int n, string solution, string tapOrder, int offset)
        {
            var phone = TestPhone.OpenGame(game);
            // The last cell that is more than a sure blank comes last.
            int last = solution.LastIndexOfAny(tapOrder.Replace(".", "").ToCharArray());
            // Every cell but last is entered, so the board is one step short and must not yet
            // count as solved. For Abc, " ABCC ABABC BC A" ends in 'A', so last is 15. Calcudoku's
            // tap order has no '.', so its last digit is chosen the same way.
            Enter(phone, n, solution, tapOrder, offset, last);
            Assert.False(phone.Solved());

            // The held-back cell gets its taps; this one move must turn the board solved, so the
            // win comes from the final entry and not from the page's start.
            phone.TapTile(offset + last / n, offset + last % n, tapOrder.IndexOf(solution[last]) + 1);

            Assert.True(phone.Solved());
        }

        [Fact]
        public void AbstractPaintingPaintsWholeRegionsToAWin()
        {
            var phone = TestPhone.OpenGame("AbstractPainting");
            // The clue 3 at (4, 0) confirms the expected puzzle is loaded before any tap.
            Assert.Equal("3", phone.Tile(4, 0).GetCurrentFixedTextValue());
            // One cell of each painted region, twice: sure blank, then painted.
            foreach (var (row, column) in new[] { (0, 0), (0, 2), (1, 1), (1, 2), (3, 2) })
                phone.TapTile(row, column, 2);

            Assert.True(phone.Solved());
        }

        [Fact]
        public void ArrowsPicksAnArrowOnEveryFrameTileToAWin()
        {
            const int n = 4;
            const string solution = "3212144489786993";
            // The frame has 4 * n = 16 tiles, one solution digit each, read clockwise from the top
            // row; sides holds, for each side, the choices a tile there cycles through.
            var sides = new[] { "123", "741", "789", "963" };
            var phone = TestPhone.OpenGame("Arrows");
            Assert.Equal("5", phone.Tile(2, 1).GetCurrentFixedTextValue());
            for (int k = 0; k < 4 * n; k++)
            {
                int side = k / n, i = k % n;
                // Side 0 is the top row left to right, 1 the right column (n + 1) top down, 2 the
                // bottom row (n + 1) right to left and 3 the left column bottom up; k = 9 gives
                // side 2, i = 1, tile (5, 3).
                var (row, column) = side == 0 ? (0, i + 1) : side == 1 ? (i + 1, n + 1) : side == 2 ? (n + 1, n - i) : (n - i, 0);
                // Taps are the digit's place in that side's choices plus one: k = 0 wants '3', at
                // place 2 of "123", so 3 taps.
                phone.TapTile(row, column, sides[side].IndexOf(solution[k]) + 1);
            }

            Assert.True(phone.Solved());
        }

        // Bridges: islands (row, column) and the bridges between them, as the puzzle's solution has them.
        static readonly ((int, int) From, (int, int) To, int Count)[] BridgesSolution =
        {
            ((0, 1), (0, 3), 2), ((0, 1), (2, 1), 2), ((2, 1), (2, 4), 2), ((2, 1), (4, 1), 2), ((2, 4), (4, 4), 1),
        };

        /// <summary>
        /// The board is 5 cells wide, so w is one cell's side and the drag runs from centre to
        /// centre: (0, 1) to (0, 3) goes from x 1.5w, y 0.5w to x 3.5w, y 0.5w. Each drag steps the
        /// bridge count between the two islands.
        /// </summary>
        static void DragBridge(Device phone, (int Row, int Column) from, (int Row, int Column) to)
        {
            var board = phone.Find<MiddleBarView>();
            float w = board.Width / 5f;
            phone.Drag(board, (from.Column + 0.5f) * w, (from.Row + 0.5f) * w, (to.Column + 0.5f) * w, (to.Row + 0.5f) * w);
        }

        /// <summary>
        /// Draws the Bridges view, found by its type name, onto a fresh recording canvas and counts
        /// its line calls. A double bridge draws two, so the count is the number of bridges, not of
        /// island pairs.
        /// </summary>
        static int BridgeLines(Device phone)
        {
            var canvas = new Canvas();
            phone.Find<View>(v => v.GetType().Name == "BridgesView").Draw(canvas);
            return canvas.Calls.Count(c => c.StartsWith("line"));
        }

        [Fact]
        public void BridgesDragsBuildTheBridgesToAWin()
        {
            var phone = TestPhone.OpenGame("Bridges");
            // Island (2, 1) shows 6, the sum of its three double bridges in BridgesSolution.
            Assert.Equal("6", phone.Tile(2, 1).GetCurrentFixedTextValue());
            foreach (var (from, to, count) in BridgesSolution)
                for (int i = 0; i < count; i++)
                    DragBridge(phone, from, to);

            // 2 + 2 + 2 + 2 + 1 = 9 lines, one per bridge in BridgesSolution.
            Assert.Equal(9, BridgeLines(phone));
            Assert.True(phone.Solved());
        }

        [Fact]
        public void BridgesWithoutASolutionIsPlayedButNeverSolved()
        {
            // The record's fields are split by tabs; the last one, the solution, is empty, while
            // the grid holds the same islands as the game, so the page plays but has nothing to
            // compare with.
            var phone = TestPhone.OpenPuzzle("Bridges", "1\t5\t.4.2.......6..3......2..1\t");
            Assert.NotNull(phone.Find<CustomTextView>(t => t.Text == "Work in progress (no solution)"));
            foreach (var (from, to, count) in BridgesSolution)
                for (int i = 0; i < count; i++)
                    DragBridge(phone, from, to);

            Assert.Equal(9, BridgeLines(phone));
            // The same drags draw the same 9 lines, yet Solved stays false with no solution to
            // match.
            Assert.False(phone.Solved());
        }

        // The rules the pages check.

        [Fact]
        public void BusySeasJudgesTheOpenCellsMarkedXToo()
        {
            // The first light stands on a cell the setup marks 'X'.
            var phone = TestPhone.OpenPuzzle("BusySeas", "1\t5\tX3..2...0.......3........\tX.X........X.......X.X...");
            // This differs from the setup's solution only at (0, 0), entered as '.' with one tap.
            Enter(phone, 5, "..X........X.......X.X...", ".X");
            Assert.False(phone.Solved());

            // Two more taps on (0, 0) are all the page needs to count the board solved.
            phone.TapTile(0, 0, 2);
            Assert.True(phone.Solved());
        }

        [Fact]
        public void AbstractPaintingTurnsTheWholeRegionOfATappedCellAndTakesItBackAsOne()
        {
            var phone = TestPhone.OpenGame("AbstractPainting");
            // These four cells form one region; (1, 1), outside it, must stay untouched.
            var region = new[] { (0, 0), (0, 1), (1, 0), (2, 0) };
            // The picture behind covers the inner cells.
            int side = phone.Tile(0, 0).Width * 4;
            // The picture must be as wide as four tiles, within 4 either way.
            Assert.InRange(phone.Find<CustomImageView>().Width, side - 4, side + 4);

            // (2, 0) is not the cell that keeps the region's state.
            phone.TapTile(2, 0, 2);
            // Two taps on one cell paint all four cells of its region FullSure.
            Assert.All(region, c => Assert.Equal(BoardTileContentType.FullSure, phone.Tile(c.Item1, c.Item2).CurrentContentType));
            Assert.Equal(BoardTileContentType.EmptyUndefined, phone.Tile(1, 1).CurrentContentType);
            phone.TapButton("Undo");
            // Undo takes the second tap back as one step for the whole region, leaving all four at
            // the first tap's EmptySure.
            Assert.All(region, c => Assert.Equal(BoardTileContentType.EmptySure, phone.Tile(c.Item1, c.Item2).CurrentContentType));

            phone.TapButton("Check");
            // Check fills the region as the solution wants, and (2, 0) is left with a transparent
            // background.
            Assert.All(region, c => Assert.Equal(BoardTileContentType.FullSure, phone.Tile(c.Item1, c.Item2).CurrentContentType));
            Assert.Equal(Color.Transparent, phone.Tile(2, 0).BackgroundColor);
        }

        [Fact]
        public void BridgesCycleBetweenNeighboursOnlyAndUndoTakesBackBothEnds()
        {
            var phone = TestPhone.OpenGame("Bridges");
            DragBridge(phone, (0, 1), (0, 3));
            Assert.Equal(1, BridgeLines(phone));
            // The drag direction does not matter: the reverse drag takes the same pair from 1
            // bridge to 2.
            DragBridge(phone, (0, 3), (0, 1));
            Assert.Equal(2, BridgeLines(phone));
            // A third drag wraps the count from 2 back to 0.
            DragBridge(phone, (0, 1), (0, 3));
            Assert.Equal(0, BridgeLines(phone));

            // Not neighbours, and a drag from the water: nothing is built.
            DragBridge(phone, (0, 1), (4, 4));
            DragBridge(phone, (1, 1), (2, 1));
            Assert.Equal(0, BridgeLines(phone));

            DragBridge(phone, (4, 4), (2, 4));
            DragBridge(phone, (2, 1), (2, 4));
            // Of the two single bridges just built, Undo removes only the later one, (2, 1) to (2,
            // 4), leaving 1 line.
            phone.TapButton("Undo");
            Assert.Equal(1, BridgeLines(phone));

            // The first island, (0, 1), gets both its double bridges.
            phone.TapButton("Check");
            // 1 + 2 + 2 = 5: the remaining single bridge plus the two double bridges of (0, 1),
            // both added by one press.
            Assert.Equal(5, BridgeLines(phone));
            // The other islands are still short of their bridges, so there is no win.
            Assert.False(phone.Solved());
        }

        [Fact]
        public void BattleShipsWantsTheRightPieceOfShipAndKeepsTheGivenOne()
        {
            var phone = TestPhone.OpenGame("BattleShips");
            // The whole solution goes in first, so the taps below change a finished board.
            Enter(phone, 6, "...O.OLR.......LXR.U.....D.O........", ".OXLURD");
            phone.Log.Clear();
            // The left end of the ship on row 1 becomes a middle piece: a ship cell, the wrong piece.
            phone.TapTile(1, 0, 8);
            // The tile shows the middle piece as a Square.
            Assert.Equal(FillShape.Square, phone.Tile(1, 0).GetCurrentFullShape());
            Assert.False(phone.Solved());
            // A single tap on (2, 4), the middle of row 2's ship, leaves it FullSure.
            phone.TapTile(2, 4);
            Assert.Equal(BoardTileContentType.FullSure, phone.Tile(2, 4).CurrentContentType);

            phone.TapButton("Check");

            // Check puts the left end back, and the board is solved again.
            Assert.Equal(FillShape.LeftEnding, phone.Tile(1, 0).GetCurrentFullShape());
            Assert.True(phone.Solved());
        }

        [Fact]
        public void BranchesChecksTheWayOfEachBranchButNotTheCircledNumbers()
        {
            var phone = TestPhone.OpenGame("Branches");
            // (0, 1) holds a '2', outside "VHLRUD", so Enter gives it no taps; this tap is its
            // only change.
            phone.TapTile(0, 1);
            // The branch ends in row 0 swapped: right where left is, left where right is.
            Enter(phone, 4, "R2LULH21LH3RLH3R", "VHLRUD");
            Assert.False(phone.Solved());

            phone.TapButton("Check");
            // Two presses, as the row has two wrong cells.
            phone.TapButton("Check");

            // ContentIndex matches the tap count: 'L' is at place 2 of "VHLRUD", so 3, and 'R' at
            // place 3, so 4.
            Assert.Equal(3, phone.Tile(0, 0).ContentIndex);
            Assert.Equal(4, phone.Tile(0, 2).ContentIndex);
            // Check leaves the tap on the number cell as it is, and that tap does not keep the win
            // away.
            Assert.Equal(BoardTileContentType.FullSure, phone.Tile(0, 1).CurrentContentType);
            Assert.True(phone.Solved());
        }

        [Fact]
        public void AbcWantsEveryLetterAndNoLetterInTheBlanks()
        {
            var phone = TestPhone.OpenGame("Abc");
            // Row 0 gets a C in its blank and lacks its own C.
            Enter(phone, 4, "CAB C ABABC BC A", ".ABC", 1);
            Assert.False(phone.Solved());

            // One press takes back one wrong entry: the C at (1, 1), the first inner cell, becomes
            // a sure blank.
            phone.TapButton("Check");
            Assert.Equal(BoardTileContentType.EmptySure, phone.Tile(1, 1).CurrentContentType);
            Assert.False(phone.Solved());
            // The second press writes the missing C at (1, 4), the end of the first inner row.
            phone.TapButton("Check");

            Assert.Equal("C", phone.Tile(1, 4).GetCurrentFixedTextValue());
            Assert.True(phone.Solved());
        }

        [Fact]
        public void ArrowsCountsANoteOnTheFrameAsWrongAndCheckPicksTheArrowOfThatSide()
        {
            var phone = TestPhone.OpenGame("Arrows");
            // The right side's arrows are 7, 4 and 1; the solution's first is 1, the fourth item is the note.
            phone.TapTile(1, 5, 4);
            Assert.Equal(BoardTileContentType.Note, phone.Tile(1, 5).CurrentContentType);
            // The top row gets the solution's first digits "3212", each its place in "123" plus
            // one taps.
            for (int column = 1; column <= 4; column++)
                phone.TapTile(0, column, "123".IndexOf("3212"[column - 1]) + 1);

            phone.TapButton("Check");

            // 3 is the place of '1' in "741" plus one.
            Assert.Equal(3, phone.Tile(1, 5).ContentIndex);
            phone.TapButton("Undo");
            // Undo brings back the note, not an empty tile.
            Assert.Equal(BoardTileContentType.Note, phone.Tile(1, 5).CurrentContentType);
        }

        [Fact]
        public void TapaCluesOfSeveralNumbersShowEachOnItsOwnLine()
        {
            var phone = TestPhone.OpenGame("BalancedTapas");
            var canvas = new Canvas();
            // Tile (2, 2) draws onto a recording canvas, whose calls are kept as strings.
            phone.Tile(2, 2).Draw(canvas);

            var texts = canvas.Calls.Where(c => c.StartsWith("text")).ToList();

            // A clue of two numbers makes two text calls, padded with spaces so the first sits at
            // the start of its line and the second at the end.
            Assert.Equal(2, texts.Count);
            Assert.StartsWith("text \"1     \" ", texts[0]);
            Assert.StartsWith("text \"     5\" ", texts[1]);
        }
    }
}
