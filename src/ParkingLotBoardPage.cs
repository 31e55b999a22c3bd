/*
 * Builds and checks a board where the player places directional car pieces. Every tile is playable
 * and cycles through blank, sure-empty, six car images and a note. A clue character, when given,
 * is shown as background text. CheckSolution maps a car image back to its letter through tilesKey
 * and compares it with solutionString. HighlightError maps the expected letter the other way to
 * set the tile's content index directly, and records the states before and after in puzzleStatus.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using System;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ParkingLotBoardPage : BaseBoardPage
    {
        /// <summary>
        /// Letter for each content index from EmptySure onward: content index 1 maps to '.', and
        /// content indexes 2 to 7 map to 'L', 'R', 'H', 'T', 'B', 'V' in the order the car images
        /// are added.
        /// </summary>
        char[] tilesKey = { '.', 'L', 'R', 'H', 'T', 'B', 'V' };

        public ParkingLotBoardPage()
            : base(GameType.ParkingLot, " •◄►▲▼─│█?")
        {
        }

        protected override void SetupBoard()															
        {
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];			

            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize - 0.1f;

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
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);	

            if (initialSetup[tileIndex] != '.')
            {
                // Clue text goes into the background at 0.7 opacity, and the tile stays playable.
                tile.SetBackgroundItem(BoardTileContentType.TextFixed, initialSetup[tileIndex].ToString(), null, ContentBrush.Normal, FillShape.Square, 0.7f, true);
            }

            tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);
            tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square);
            // The order of these six images must match tilesKey from 'L' to 'V'; reordering either
            // one would put CheckSolution and HighlightError out of step.
            tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/car_left.png", ContentBrush.Normal, FillShape.Square, 0.6f);
            tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/car_right.png", ContentBrush.Normal, FillShape.Square, 0.6f);
            tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/car_horizontal.png", ContentBrush.Normal, FillShape.Square, 0.6f);
            tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/car_top.png", ContentBrush.Normal, FillShape.Square, 0.6f);
            tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/car_bottom.png", ContentBrush.Normal, FillShape.Square, 0.6f);
            tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/car_vertical.png", ContentBrush.Normal, FillShape.Square, 0.6f);
            tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square);
            tile.Tapped += tile_Tapped;
            tile.Held += tile_Held;

            tiles.Add(tile);

            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            for (int tileIndex = 0; tileIndex < boardSize * boardSize; tileIndex++)
            {
                BoardTile tile = tiles[tileIndex];

                if (tile.CurrentContentType == BoardTileContentType.Image)
                {
                    // Subtracting one skips EmptyUndefined, so the first car image, at content
                    // index 2, reads tilesKey[1], which is 'L'.
                    char solutionChar = tilesKey[tile.ContentIndex - 1];
                    if (solutionString[tileIndex] != solutionChar)
                    {
                        if (highlightError) HighlightError(tile);
                        return false;
                    }
                }
                else
                {
                    // Blank, sure-empty and note tiles all mean no car, so the solution must be
                    // '.'.
                    if (solutionString[tileIndex] != '.')
                    {
                        if (highlightError) HighlightError(tile);
                        return false;
                    }
                }
            }

            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            TileStatus status;

            if (solutionString[tile.Index] != '.')
            {
                // Example: for 'T', IndexOf gives 4, and content index 5 selects car_top, the
                // sixth content added.
                int index = Array.IndexOf(tilesKey, solutionString[tile.Index]);
                // ContentIndex is set directly instead of through a Select helper, so the tile
                // state is captured before and after to build the status.
                TileStatus currentStatus = new TileStatus(tile);
                tile.ContentIndex = index + 1;
                status = new TileStatus(tile, currentStatus);
            }
            else
            {
                status = tile.SelectEmptySure();
            }

            puzzleStatus.Add(status);
            tile.Blink(BlinkType.Opacity);
        }
    }
}
