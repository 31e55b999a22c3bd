/*
 * Sets up a board of border-path tiles from a space-separated clue list, with taps on the outer
 * board border turned off. Each tile is wired to the base page's border-tap and restore handlers
 * and starts with minimal borders, and clue numbers are shown as fixed background text.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using System;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class OverUnderBoardPage : BorderPathBaseBoardPage
    {
        /// <summary>
        /// One entry per tile in row-major order, split on spaces so a clue can have several
        /// digits; an empty entry, such as two spaces in a row produce, or a '.' means no clue.
        /// </summary>
        private string[] initialSetupNumbers;

        public OverUnderBoardPage()
            : base(GameType.OverUnder, null)
        {
            allowBoardBorderTaps = false;
        }

        protected override void SetupBoard()															
        {
            initialSetup = puzzleDetails[2];																
            solutionString = puzzleDetails[3];														
            initialSetupNumbers = initialSetup.Split(' ');

            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize;

            SetupBoardGrid(boardSize);

            int tileIndex = 0;
            BoardTile boardTile = null;

            for (int rowCount = 0; rowCount < boardSize; rowCount++)
            {
                for (int colCount = 0; colCount < boardSize; colCount++)
                {
                    boardTile = CreateBoardTile(tileIndex);
                    AddTileToBoardGrid(boardTile, rowCount, colCount);
                    tileIndex++;
                }
            }
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            // Border lines use the accent brush at 0.6 opacity.
            BorderPathBoardTile tile = new BorderPathBoardTile(this, tileWidth, tileIndex, ContentBrush.Accent, 0.6f);

            tile.BorderTapped += tile_BorderTapped;
            tile.RestoreBorderTriggered += tile_RestoreBorderTriggered;

            tile.SetBorder(TileBorders.MinTileBorders);																//BORDERS

            if (initialSetupNumbers[tileIndex] != "" && initialSetupNumbers[tileIndex] != ".")
            {
                // A clue is shown as subtle fixed text in the tile's background item.
                tile.SetBackgroundItem(BoardTileContentType.TextFixed, initialSetupNumbers[tileIndex], null, ContentBrush.Subtle, FillShape.Square, 1, true);
            }

            tiles.Add(tile);

            return tile;
        }
    }
}
