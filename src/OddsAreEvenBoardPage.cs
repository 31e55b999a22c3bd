/*
 * Builds and checks a number-placement board where each tile takes a tint from its area and a
 * stronger or weaker opacity from its odd/even flag. SetupBoard copies the puzzle fields from
 * puzzleDetails into fields, creates tiles in row-major order through CreateBoardTile, and finally
 * draws area borders. CreateBoardTile reads those fields, so they must be set before the tile
 * loop. Empty tiles cycle through blank, the numbers 1 to boardSize and a note, while given tiles
 * show a clue that cannot be changed. CheckSolution compares each tile's text with solutionString
 * and, on the first mismatch, can pass the tile to HighlightError, which sets the expected value
 * and records it in puzzleStatus.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using System;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class OddsAreEvenBoardPage : BaseBoardPage
    {
        /// <summary>
        /// Tints for tiles whose odd/even flag is '1', one per area; the constructor gives them 0.7
        /// opacity.
        /// </summary>
        private static Color[] oddBackgrounds = { AllColoursHelper.DarkBlue, AllColoursHelper.DarkGreen, AllColoursHelper.Gray, AllColoursHelper.DarkMagenta, AllColoursHelper.Olive, AllColoursHelper.DarkSalmon, AllColoursHelper.DarkSlateGray, AllColoursHelper.SteelBlue, AllColoursHelper.DarkGoldenrod };
        /// <summary>
        /// Same nine colours as oddBackgrounds but set to 0.4 opacity, so odd and even tiles of one
        /// area differ only in strength.
        /// </summary>
        private static Color[] evenBackgrounds = { AllColoursHelper.DarkBlue, AllColoursHelper.DarkGreen, AllColoursHelper.Gray, AllColoursHelper.DarkMagenta, AllColoursHelper.Olive, AllColoursHelper.DarkSalmon, AllColoursHelper.DarkSlateGray, AllColoursHelper.SteelBlue, AllColoursHelper.DarkGoldenrod };

        /// <summary>
        /// One character per tile giving its area; when empty, every tile uses entry 0 of the
        /// colour arrays and no area borders are drawn.
        /// </summary>
        private string areasLayout = "";
        /// <summary>
        /// One character per tile, where '1' marks an odd tile and any other character an even one.
        /// </summary>
        private string oddsAndEven = "";

        public OddsAreEvenBoardPage()
            : base(GameType.OddsAreEven, " 123456789?<>-")
        {
            // Writes back into the static arrays, which every instance of this page shares.
            for (int i = 0; i < evenBackgrounds.Length; i++)
            {
                evenBackgrounds[i] = AllColoursHelper.ColourWithOpacity(evenBackgrounds[i], 0.4f);
            }

            for (int i = 0; i < oddBackgrounds.Length; i++)
            {
                oddBackgrounds[i] = AllColoursHelper.ColourWithOpacity(oddBackgrounds[i], 0.7f);
            }
        }


        protected override void SetupBoard()															
        {
            initialSetup = puzzleDetails[2];																
            areasLayout = puzzleDetails[3];
            oddsAndEven = puzzleDetails[4];
            string operators = puzzleDetails[5];
            solutionString = puzzleDetails[6];

            // Square tiles share the middle bar's width equally: a bar 360 wide on a 6x6 board
            // gives tiles 60 wide.
            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize;

            SetupBoardGrid(boardSize);

            int tileIndex = 0;
            BoardTile boardTile = null;

            // Row-major order makes tileIndex equal to rowCount * boardSize + colCount, the same
            // index used into the layout strings and tiles.
            for (int rowCount = 0; rowCount < boardSize; rowCount++)
            {
                for (int colCount = 0; colCount < boardSize; colCount++)
                {
                    boardTile = CreateBoardTile(tileIndex);
                    AddTileToBoardGrid(boardTile, rowCount, colCount);
                    tileIndex++;
                }
            }

            if (!string.IsNullOrEmpty(areasLayout))																				
            {
                // Border thickness is a twentieth of a tile, so a 60-wide tile gets a thickness of
                // 3.
                BorderUpAreas(areasLayout, tileWidth / 20);
            }
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);

            if (!string.IsNullOrEmpty(areasLayout))
            {
                // The parsed area value is 1-based, so a value of 3 selects entry 2 of the colour
                // arrays; with nine colours, values must lie from 1 to 9.
                int areaInt = ParseCharEsa(areasLayout[tileIndex], 'F') - 1;  

                if (oddsAndEven[tileIndex] == '1')
                {
                    tile.SetBackground(oddBackgrounds[areaInt]);
                }
                else
                {
                    tile.SetBackground(evenBackgrounds[areaInt]);
                }
            }
            else if (oddsAndEven[tileIndex] == '1')
            {
                tile.SetBackground(oddBackgrounds[0]);
            }
            else
            {
                tile.SetBackground(evenBackgrounds[0]);
            }

            // '.' marks a tile the player fills, and any other character is a given clue shown as
            // it is.
            if (initialSetup[tileIndex] == '.')
            {
                // Contents are added in this order: blank, then the numbers 1 to boardSize (1 to 6
                // on a 6x6 board), then a note.
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);

                for (int index = 0; index < boardSize; index++)
                {
                    tile.AddPossibleContent(BoardTileContentType.TextFixed, (index + 1).ToString(), null, ContentBrush.Normal, FillShape.Square);
                }

                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);

                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;
            }
            else
            {
                // The clue is the only content, CycleContent brings it into view, and no tap or
                // hold handlers are attached, so the player cannot change it.
                tile.AddPossibleContent(BoardTileContentType.TextFixed, initialSetup[tileIndex].ToString(), null, ContentBrush.Subtle, FillShape.Square, 1);
                tile.CycleContent();
            }

            tiles.Add(tile);

            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // Without a solution, the board can never be reported as solved.
            if (string.IsNullOrEmpty(solutionString))
            {
                return false;
            }

            for (int index = 0; index < boardSize * boardSize; index++)
            {
                BoardTile tile = tiles[index];

                // Given clue tiles are TextFixed too, so they are compared like player entries; a
                // blank or note tile fails at once.
                if (tile.CurrentContentType == BoardTileContentType.TextFixed)
                {
                    // Only the first character of the tile text is compared with the solution
                    // character.
                    if (tile.GetCurrentFixedTextValue()[0] != this.solutionString[index])
                    {
                        if (highlightError) HighlightError(tile);
                        // Checking stops at the first wrong tile, so at most one tile is
                        // highlighted per call.
                        return false;
                    }
                }
                else
                {
                    if (highlightError) HighlightError(tile);
                    return false;
                }
            }

            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            // Sets the tile to the value from solutionString and keeps the returned status in
            // puzzleStatus together with the player's moves.
            TileStatus status = tile.SelectTextFixedValue(solutionString[tile.Index].ToString());
            puzzleStatus.Add(status);
            tile.Blink(BlinkType.Opacity);
        }
    }
}
