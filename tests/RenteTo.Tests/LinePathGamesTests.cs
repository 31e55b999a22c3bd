/*
 * Plays the line-path games by drags across the board, and in Yalooniq by holds on shaded cells,
 * then checks which tile sides each touch or drag turns on. Play reads a solution as one character
 * per cell, row by row, each either 'X' for a cell to hold or a set of TileSide flags, and drags
 * each straight run of line once, from its left or top end. Line reads the sides a tile has drawn
 * and TapAt taps a point inside one tile. The rule tests break a played solution, then press
 * Check, Undo or Restart and read the sides back.
 */
using System.Linq;
using Phone;
using Xunit;

namespace RenteTo.Tests
{
    /// <summary>The line-path games, played by drags across the board (and holds in Yalooniq).</summary>
    public class LinePathGamesTests
    {
        /// <summary>
        /// Solutions for Play: one character per cell of a square grid, 25 for 5 by 5 and 16 for 4
        /// by 4.
        /// </summary>
        const string MasyuSolution = "0C5590AC530AA000AA0006300";
        const string NumberLinkSolution = "8C949AA6532A451C3C5965343";
        const string YalooniqSolution = "C59XAXA0A0696553";

        /// <summary>Enters a solution as a player does: one drag along each straight run of line; an X cell is held.</summary>
        static Device Play(string game, string solution)
        {
            var phone = TestPhone.OpenGame(game);
            // The grid is square, so n is the square root of the length: 25 characters give 5.
            int n = (int)System.Math.Sqrt(solution.Length);
            var board = phone.Find<MiddleBarView>();
            // Layout runs first, so the board has its width before w is taken from it.
            phone.Layout();
            float w = board.Width / (float)n;
            // Centre of cell k along either axis: with w = 100, k = 2 lies at 250.
            float Centre(int k) => k * w + w / 2;
            // An 'X' cell has no line sides; any other character becomes its TileSide flags.
            TileSide Sides(int r, int c) => solution[r * n + c] == 'X' ? TileSide.None : (TileSide)Helpers.ParseCharEsa(solution[r * n + c], 'F');
            for (int r = 0; r < n; r++)
                for (int c = 0; c < n; c++)
                {
                    if (solution[r * n + c] == 'X')
                        phone.Hold(phone.Tile(r, c));
                    int end = c;
                    // A cell with Right but not Left starts a horizontal run, and end walks right
                    // while each cell goes on to the right. Right on columns 1 and 2 but not on 3
                    // gives one drag from column 1 to 3.
                    if (Sides(r, c).HasFlag(TileSide.Right) && !Sides(r, c).HasFlag(TileSide.Left))
                    {
                        while (Sides(r, end).HasFlag(TileSide.Right))
                            end++;
                        phone.Drag(board, Centre(c), Centre(r), Centre(end), Centre(r));
                    }
                    end = r;
                    // The same for vertical runs, started at their top cell and walking down while
                    // each cell has Bottom.
                    if (Sides(r, c).HasFlag(TileSide.Bottom) && !Sides(r, c).HasFlag(TileSide.Top))
                    {
                        while (Sides(end, c).HasFlag(TileSide.Bottom))
                            end++;
                        phone.Drag(board, Centre(c), Centre(r), Centre(c), Centre(end));
                    }
                }
            return phone;
        }

        /// <summary>
        /// The cast means only line-path tiles can be read this way.
        /// </summary>
        static TileSide Line(Device phone, int row, int column) => ((LinePathBoardTile)phone.Tile(row, column)).LinePathValues;

        /// <summary>Taps a tile at a point given as fractions of its side.</summary>
        static void TapAt(Device phone, int row, int column, float x, float y)
        {
            var tile = phone.Tile(row, column);
            phone.Tap(tile, tile.Width * x, tile.Height * y);
        }

        [Theory]
        [InlineData("CoffeeAndSugar", "000080000AC510AA000A65553")]
        [InlineData("LineSweeper", "00C9000AA00C3690A0C306530")]
        [InlineData("Masyu", MasyuSolution)]
        [InlineData("NumberLink", NumberLinkSolution)]
        [InlineData("NumberPath", "4559C55365594553")]
        [InlineData("Yalooniq", YalooniqSolution)]
        public void PlaysToAWin(string game, string solution)
        {
            Assert.True(Play(game, solution).Solved());
        }

        [Fact]
        public void ALoopOneSegmentShortIsNotSolvedAndCheckDrawsItOnBothTiles()
        {
            var phone = Play("Masyu", MasyuSolution);
            phone.Log.Clear();
            // At x 0.9, by the right side of (0, 1), the tap toggles off the segment to (0, 2),
            // leaving (0, 1) with Bottom only.
            TapAt(phone, 0, 1, 0.9f, 0.5f);
            Assert.Equal(TileSide.Bottom, Line(phone, 0, 1));
            Assert.False(phone.Solved());

            phone.TapButton("Check");
            // Check draws the missing segment on both tiles it joins.
            Assert.Equal(TileSide.Right | TileSide.Bottom, Line(phone, 0, 1));
            Assert.Equal(TileSide.Left | TileSide.Right, Line(phone, 0, 2));
            Assert.True(phone.Solved());

            // Undo takes it off both: (0, 1) goes back to Bottom and (0, 2) to Right.
            phone.TapButton("Undo");
            Assert.Equal(TileSide.Bottom, Line(phone, 0, 1));
            Assert.Equal(TileSide.Right, Line(phone, 0, 2));
        }

        [Fact]
        public void ADragOffTheBoardsSideDrawsNoLineOnTheOtherSide()
        {
            var phone = TestPhone.OpenGame("Masyu");
            var board = phone.Find<MiddleBarView>();
            phone.Layout();
            float w = board.Width / 5f;
            // From the last cell of the first row out past the right edge, then down a row.
            phone.Drag(board, 4.5f * w, 0.2f * w, 5.9f * w, 1.8f * w);
            // No tile gets any side: the part past the edge does not wrap onto the next row's
            // first cell.
            Assert.All(phone.Views().OfType<LinePathBoardTile>(), t => Assert.Equal(TileSide.None, t.LinePathValues));
        }

        [Fact]
        public void NumberLinkStillJudgesTheBlankCellsBetweenTheNumbers()
        {
            var phone = Play("NumberLink", NumberLinkSolution);
            phone.Log.Clear();
            // By the bottom of (1, 1), so the segment to (2, 1) goes and (1, 1) keeps only Top.
            TapAt(phone, 1, 1, 0.5f, 0.9f);
            Assert.Equal(TileSide.Top, Line(phone, 1, 1));
            // That cell has no number, yet the broken line still keeps the win away.
            Assert.False(phone.Solved());
        }

        [Fact]
        public void YalooniqWantsItsShadedCellsHeldAndCheckMendsShadeAndLine()
        {
            var phone = Play("Yalooniq", YalooniqSolution);
            phone.Log.Clear();
            // (1, 1) is an 'X' in the solution, so Play already held it; this second hold takes it
            // back to ContentIndex 0.
            phone.Hold(phone.Tile(1, 1));
            Assert.False(phone.Solved());

            phone.TapButton("Check");
            // ContentIndex 1 is the held state that Check restores.
            Assert.Equal(1, phone.Tile(1, 1).ContentIndex);
            Assert.True(phone.Solved());
            // Undo puts the content back and leaves the lines as they are.
            phone.TapButton("Undo");
            Assert.Equal(0, phone.Tile(1, 1).ContentIndex);
            Assert.Equal(TileSide.Top | TileSide.Bottom, Line(phone, 1, 0));

            // Held again, so that only the line is wrong in the next step.
            phone.Hold(phone.Tile(1, 1));
            phone.Log.Clear();
            // By the right side of (2, 2): its Right segment toggles off.
            TapAt(phone, 2, 2, 0.9f, 0.5f);
            Assert.False(phone.Solved());
            phone.TapButton("Check");
            // Check restores Right along with the Top the tile kept.
            Assert.Equal(TileSide.Top | TileSide.Right, Line(phone, 2, 2));
            Assert.True(phone.Solved());
        }

        [Fact]
        public void TapsAndDragsToggleOnlyTheSegmentsCrossedAndRestartClearsThem()
        {
            var phone = TestPhone.OpenGame("NumberPath");
            var board = phone.Find<MiddleBarView>();
            phone.Layout();
            float w = board.Width / 4f;
            // Near the top of a top-row tile, by its right side: the top is the board's edge, so the right is drawn.
            TapAt(phone, 0, 1, 0.9f, 0.05f);
            Assert.Equal(TileSide.Right, Line(phone, 0, 1));
            Assert.Equal(TileSide.Left, Line(phone, 0, 2));

            phone.Drag(board, w / 2, w * 1.5f, w * 3.5f, w * 1.5f);
            // The first drag across row 1 draws three segments, columns 0 to 3; dragging back from
            // 3 to 2 toggles the last one off.
            phone.Drag(board, w * 3.5f, w * 1.5f, w * 2.5f, w * 1.5f);
            Assert.Equal(TileSide.Right, Line(phone, 1, 0));
            Assert.Equal(TileSide.Left, Line(phone, 1, 2));
            Assert.Equal(TileSide.None, Line(phone, 1, 3));
            // Off the board's right side the finger draws nothing, not even at the left side.
            phone.Drag(board, w * 3.5f, w * 1.5f, w * 4.5f, w * 2.5f);
            Assert.Equal(TileSide.None, Line(phone, 1, 3) | Line(phone, 2, 0) | Line(phone, 2, 3) | Line(phone, 3, 0));

            // Restart clears every one of the 16 tiles.
            phone.TapButton("Restart");
            for (int i = 0; i < 16; i++)
                Assert.Equal(TileSide.None, Line(phone, i / 4, i % 4));
        }
    }
}
