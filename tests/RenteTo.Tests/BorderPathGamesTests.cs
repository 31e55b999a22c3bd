using System;
using System.Collections.Generic;
using System.Linq;
using Phone;
using Xunit;

namespace RenteTo.Tests
{
    /// <summary>The border-path games: a tap near a side of a cell draws or removes the line there.</summary>
    public class BorderPathGamesTests
    {
        static readonly TileSide[] Sides = { TileSide.Left, TileSide.Top, TileSide.Right, TileSide.Bottom };

        static int Hex(char c) => Convert.ToInt32(c.ToString(), 16);

        static BorderPathBoardTile Tile(Device phone, int row, int column) => (BorderPathBoardTile)phone.Tile(row, column);

        static void TapSide(Device phone, int row, int column, TileSide side)
        {
            var tile = phone.Tile(row, column);
            float w = tile.Width, h = tile.Height, m = 4;
            var (x, y) = side switch
            {
                TileSide.Left => (m, h / 2),
                TileSide.Top => (w / 2, m),
                TileSide.Right => (w - m, h / 2),
                _ => (w / 2, h - m),
            };
            phone.Tap(tile, x, y);
        }

        /// <summary>
        /// The taps that draw a board of side masks (a hex digit a cell), each line once: the right
        /// and bottom sides of every cell, the left and top ones on the board's edge. The sides of
        /// skip (a hex digit a cell) are there already; "outer" skips the board's edge.
        /// </summary>
        static List<Action> Moves(Device phone, int columns, string masks, string skip = "")
        {
            var moves = new List<Action>();
            int rows = masks.Length / columns;
            for (int i = 0; i < masks.Length; i++)
            {
                int row = i / columns, column = i % columns;
                int outer = (column == 0 ? 1 : 0) | (row == 0 ? 2 : 0) | (column == columns - 1 ? 4 : 0) | (row == rows - 1 ? 8 : 0);
                int given = skip == "outer" ? outer : skip.Length > i ? Hex(skip[i]) : 0;
                int sides = Hex(masks[i]) & ~given & (4 | 8 | outer);
                foreach (var side in Sides.Where(s => (sides & (int)s) != 0))
                    moves.Add(() => TapSide(phone, row, column, side));
            }
            return moves;
        }

        [Theory]
        [InlineData("BoxItUp", 4, "04D104718C516751", "")]
        [InlineData("BoxItAround", 4, "04108C98AAAA2673", "")]
        [InlineData("BoxItAgain", 5, "888C1673614D141C79C165361", "")]
        [InlineData("CarpentersSquare", 4, "7B679ED57BAC9AAE", "outer")]
        [InlineData("Domino", 4, "418841224141", "")]
        [InlineData("FenceItUp", 5, "73AE75DBED9EBE73EBE5DBEBC", "button")]
        [InlineData("FenceLits", 4, "8841A6D169E10261", "")]
        [InlineData("FenceSentinels", 4, "3A26571CD55B249E", "")]
        [InlineData("Galaxies", 4, "7B6FD79E3C36DF9C", "button")]
        [InlineData("Loopy", 3, "3AE5BA9AE", "008102000")]
        [InlineData("Neighbours", 4, "4980477945924161", "")]
        [InlineData("NorthPoleFishing", 4, "88C0AAE060030630", "004F00CF4FF30220")]
        [InlineData("OverUnder", 4, "8C5126D188E92632", "")]
        [InlineData("Planks", 3, "777555DDD", "outer")]
        [InlineData("Rooms", 4, "49884BA206710451", "")]
        [InlineData("SheepAndWolves", 4, "79889A2E2E534BC1", "")]
        [InlineData("SlitherLink", 4, "79889A2E2E534BC1", "")]
        public void PlaysToAWin(string game, int columns, string solution, string skip)
        {
            var phone = TestPhone.OpenGame(game);
            var moves = Moves(phone, columns, solution, skip == "button" ? "outer" : skip);
            // The board's edge comes last, from the button, where the game has one.
            if (skip == "button")
                moves.Add(() => phone.TapButton("Tap to fill Border"));
            moves.Take(moves.Count - 1).ToList().ForEach(move => move());
            Assert.False(phone.Solved());

            moves.Last()();

            Assert.True(phone.Solved());
        }

        [Fact]
        public void CheckDrawsAMissingLineOnBothItsCellsAndUndoTakesItBack()
        {
            var phone = TestPhone.OpenGame("BoxItUp");
            // The edge of the board is no line to draw here.
            TapSide(phone, 0, 0, TileSide.Top);
            TapSide(phone, 3, 3, TileSide.Right);
            Assert.Equal(TileSide.None, Tile(phone, 0, 0).MarkedBorderPath);
            Assert.Equal(TileSide.None, Tile(phone, 3, 3).MarkedBorderPath);
            // Every line but the first: the one between (0,1) and (0,2).
            var moves = Moves(phone, 4, "04D104718C516751");
            moves.Skip(1).ToList().ForEach(move => move());
            Assert.False(phone.Solved());

            phone.TapButton("Check");

            Assert.Equal(TileSide.Right, Tile(phone, 0, 1).MarkedBorderPath);
            Assert.Equal(TileSide.Left | TileSide.Right | TileSide.Bottom, Tile(phone, 0, 2).MarkedBorderPath);
            Assert.True(phone.Solved());
            phone.TapButton("Undo");
            Assert.Equal(TileSide.None, Tile(phone, 0, 1).MarkedBorderPath);
            Assert.Equal(TileSide.Right | TileSide.Bottom, Tile(phone, 0, 2).MarkedBorderPath);
        }

        [Fact]
        public void DominoesOfAPairTwiceAreNoWinAndCheckOutlinesTheCorrectedDomino()
        {
            var phone = TestPhone.OpenGame("Domino");
            // Pips 0202 / 1101 / 2210. Joining (0,0)-(0,1) and (0,2)-(0,3) gives 0-2 twice.
            TapSide(phone, 0, 0, TileSide.Right);
            TapSide(phone, 0, 2, TileSide.Right);
            Moves(phone, 4, "000041414141").ForEach(move => move());
            // The bottom edge of the wide board is no line to draw either.
            TapSide(phone, 2, 1, TileSide.Bottom);
            Assert.Equal(TileSide.Left, Tile(phone, 2, 1).MarkedBorderPath);
            Assert.False(phone.Solved());

            phone.TapButton("Check");

            // (0,2) now belongs with (1,2) below it: its domino is outlined thick but for that side.
            var tile = Tile(phone, 0, 2);
            Assert.Equal(TileSide.Bottom, tile.MarkedBorderPath);
            Assert.Equal(TileBorders.ThickThickness, tile.BorderThickness.Top);
            Assert.Equal(TileBorders.MinThickness, tile.BorderThickness.Bottom);
            Assert.False(phone.Solved());
        }

        [Fact]
        public void WallsAgainstIceCubesMayBeDrawnOrNot()
        {
            var phone = TestPhone.OpenGame("NorthPoleFishing");
            Moves(phone, 4, "88C0AAE060030630", "004F00CF4FF30220").ForEach(move => move());
            Assert.True(phone.Solved());
            phone.Log.Clear();

            // (1,2) has ice cubes to its right and below: draw both walls.
            TapSide(phone, 1, 2, TileSide.Right);
            TapSide(phone, 1, 2, TileSide.Bottom);
            phone.TapButton("Check");

            Assert.True(phone.Solved());
            Assert.Equal(TileSide.Top | TileSide.Right | TileSide.Bottom, Tile(phone, 1, 2).MarkedBorderPath);
        }

        [Fact]
        public void IceCubesOnBothSidesOfACellAreBothItsWalls()
        {
            // (1,1) and (1,3) have ice above and below, (0,2) and (2,2) to the left and right.
            const string masks = "40504B8A40704302";
            var phone = TestPhone.OpenPuzzle("NorthPoleFishing", "1\t4\tOXOX.....X.X...O\t" + masks);
            Moves(phone, 4, masks, "4F5F0A0A4F5F0202").ForEach(move => move());
            Assert.True(phone.Solved());
        }

        [Fact]
        public void RestartKeepsWhatTheBoardStartedWith()
        {
            var phone = TestPhone.OpenGame("Loopy");
            // The line between (0,2) and (1,2) is given: a tap from either side leaves it.
            TapSide(phone, 0, 2, TileSide.Bottom);
            Assert.Equal(TileSide.Top, Tile(phone, 1, 2).MarkedBorderPath);
            TapSide(phone, 1, 2, TileSide.Top);
            Assert.Equal(TileSide.Bottom, Tile(phone, 0, 2).MarkedBorderPath);
            TapSide(phone, 0, 0, TileSide.Left);
            phone.TapButton("Restart");
            Assert.Equal(TileSide.None, Tile(phone, 0, 0).MarkedBorderPath);
            Assert.Equal(TileSide.Top, Tile(phone, 1, 2).MarkedBorderPath);

            phone = TestPhone.OpenGame("CarpentersSquare");
            TapSide(phone, 0, 0, TileSide.Bottom);
            phone.TapButton("Restart");
            Assert.Equal(TileSide.Left | TileSide.Top, Tile(phone, 0, 0).MarkedBorderPath);
            Assert.Equal(TileSide.Right | TileSide.Bottom, Tile(phone, 3, 3).MarkedBorderPath);
        }
    }
}
