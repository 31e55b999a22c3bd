using System;
using Phone;
using Xunit;

namespace RenteTo.Tests
{
    /// <summary>The board games Knightoku to MoreOrLess, played on each one's first puzzle.</summary>
    public class KnightokuToMoreOrLessGamesTests
    {
        /// <summary>Opens the game and taps each cell as often as its digit in taps says, row by row ('.' none).</summary>
        static Device Play(string game, string taps, Device phone = null)
        {
            phone ??= TestPhone.OpenGame(game);
            string cells = taps.Replace(" ", "");
            int n = (int)Math.Sqrt(cells.Length);
            for (int i = 0; i < cells.Length; i++)
                if (cells[i] != '.')
                    phone.TapTile(i / n, i % n, cells[i] - '0');
            return phone;
        }

        /// <summary>Taps that enter each puzzle's solution, one row of the board between spaces.</summary>
        [Theory]
        [InlineData("Knightoku", ".2.3 3421 4.1. 2134")]
        [InlineData("Kropki", "3124 1432 4213 2341")]
        [InlineData("Landscaper", "2... .22. 1212 .112")]
        [InlineData("Landscapes", ".... .... .3.. 2...")]
        [InlineData("LightBattleShips", ".2...2 ...... 5....5 7..6.. .....7 ...2..")]
        [InlineData("LightenUp", "....2 2..2. ..2.. ...2. .2...")]
        [InlineData("Lighthouses", "....2 ..... ..... ....2 ..2..")]
        [InlineData("Lits", "2..2. 2.222 2.2.2 22..2 .2222")]
        [InlineData("Magnets", "2323 ..32 ..23 ..32")]
        [InlineData("Mathrax", ".342 3124 4213 2431")]
        [InlineData("MineShips", "...2.. .5.... .3.46. ...... ....5. .2..7.")]
        [InlineData("Minesweeper", "2..22 ..... 2...2 .2... .2...")]
        [InlineData("MiniLits", ".22. ..22 .2.2 .222")]
        [InlineData("Mirrors", ".661 46.. 3661 .662")]
        [InlineData("MoreOrLess", "1342 4231 2413 3124")]
        public void EachGamePlaysToAWin(string game, string taps)
        {
            int last = taps.LastIndexOfAny("123456789".ToCharArray());
            var phone = Play(game, taps.Substring(0, last) + "." + taps.Substring(last + 1));
            Assert.False(phone.Solved());

            Play(game, System.Text.RegularExpressions.Regex.Replace(taps.Substring(0, last), "[0-9]", ".") + taps.Substring(last), phone);

            Assert.True(phone.Solved());
        }

        [Fact]
        public void DigitPagesWantTheSolutionsDigitInEveryCell()
        {
            // Knightoku: a note (the tap after the last digit) is not a digit.
            var phone = Play("Knightoku", ".5.3 3421 4.1. 2134");
            Assert.False(phone.Solved());
            phone.TapButton("Check");
            Assert.Equal("2", phone.Tile(0, 1).GetCurrentFixedTextValue());
            Assert.True(phone.Solved());

            // Mathrax: two digits of the bottom row swapped.
            phone = Play("Mathrax", ".342 3124 4213 4231");
            Assert.False(phone.Solved());
            phone.TapButton("Check");
            Assert.Equal("2", phone.Tile(3, 0).GetCurrentFixedTextValue());
            Assert.False(phone.Solved());
            phone.TapButton("Check");
            Assert.Equal("4", phone.Tile(3, 1).GetCurrentFixedTextValue());
            Assert.True(phone.Solved());
        }

        [Fact]
        public void LandscaperWantsEachPlantWhereItBelongs()
        {
            // A flower where the tree belongs at (2,0), a tree where the flower belongs at (2,1).
            var phone = Play("Landscaper", "2... .22. 2112 .112");
            Assert.False(phone.Solved());

            phone.TapButton("Check");

            Assert.Equal(1, phone.Tile(2, 0).ContentIndex);
            Assert.False(phone.Solved());
            phone.TapTile(2, 1);
            Assert.True(phone.Solved());
        }

        [Fact]
        public void LandscapesPaintsTheWholeRegionFromItsCell()
        {
            var phone = Play("Landscapes", ".... .... .1.. 2...");
            Assert.Equal(BoardTileContentType.Image, phone.Tile(1, 1).BackgroundContentType);
            Assert.False(phone.Solved());

            phone.TapButton("Check");

            Assert.Equal(3, phone.Tile(2, 1).ContentIndex);
            Assert.True(phone.Solved());
            phone.TapButton("Undo");
            Assert.Equal(1, phone.Tile(2, 1).ContentIndex);
        }

        [Fact]
        public void ShipPagesWantTheRightPieceAndLetWaterMarksBe()
        {
            // Water marked on open sea, and a one-tile ship where the top end of a ship belongs.
            var phone = Play("MineShips", "1..2.. .2.... .3.46. ...... ....5. .2..7.");
            Assert.False(phone.Solved());

            phone.TapButton("Check");

            Assert.Equal(FillShape.UpEnding, phone.Tile(1, 1).GetCurrentFullShape());
            Assert.True(phone.Solved());
        }

        [Fact]
        public void MarkPagesCheckOnlyTheirPicturesOrShading()
        {
            // Minesweeper: circled clues and dotted cells are no mistake.
            var phone = Play("Minesweeper", "2..22 11111 2...2 .2... .2...");
            Assert.True(phone.Solved());

            // Lighthouses: a light too many is.
            phone = Play("Lighthouses", "....2 ..... ..... ....2 2.2..");
            Assert.False(phone.Solved());
            phone.TapButton("Check");
            Assert.Equal(BoardTileContentType.EmptySure, phone.Tile(4, 0).CurrentContentType);
            Assert.True(phone.Solved());

            // Lits: so is a shaded cell outside the shapes.
            phone = Play("Lits", "2..2. 2.222 2.2.2 22..2 22222");
            Assert.False(phone.Solved());
            phone.TapButton("Check");
            Assert.Equal(BoardTileContentType.EmptySure, phone.Tile(4, 0).CurrentContentType);
            Assert.True(phone.Solved());
        }

        [Fact]
        public void MagnetsWantEachPoleOnItsHalf()
        {
            var phone = Play("Magnets", "3223 ..32 ..23 ..32");
            Assert.False(phone.Solved());

            phone.TapButton("Check");

            Assert.Equal(2, phone.Tile(0, 0).ContentIndex);
            phone.TapButton("Check");
            Assert.Equal(3, phone.Tile(0, 1).ContentIndex);
            Assert.True(phone.Solved());
        }

        [Fact]
        public void MirrorsPathMustRunFromEndToEnd()
        {
            // The corner at (2,3) turns up instead of down, so the path stops short of the end.
            var phone = Play("Mirrors", ".661 46.. 3662 .662");
            Assert.False(phone.Solved());

            phone.TapButton("Check");

            Assert.Equal(FillShape.BottomLeftAngle, phone.Tile(2, 3).GetCurrentFullShape());
            Assert.True(phone.Solved());
        }

        [Fact]
        public void LightenUpLightsTheBulbsRaysAndUndoPutsThemOut()
        {
            var phone = Play("LightenUp", "....2 ..... ..... ..... .....");
            Assert.Equal(Android.Graphics.Color.Yellow, phone.Tile(0, 1).BackgroundColor);
            Assert.Equal(Android.Graphics.Color.Yellow, phone.Tile(2, 4).BackgroundColor);

            phone.TapButton("Undo");

            Assert.NotEqual(Android.Graphics.Color.Yellow, phone.Tile(0, 1).BackgroundColor);
        }
    }
}
