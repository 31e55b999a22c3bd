/*
 * Builds and checks a board over a forest background where the player marks tiles as water or as
 * surely empty. SetupBoard first turns each clue character into display text in initialSetupArray,
 * then creates the tiles in row-major order. CreateBoardTile reads that array, so the conversion
 * must come first. Playable tiles cycle through blank, sure-empty, the water image and note, with
 * the middle two swapped under AppDelegate.InvertTapOrder. CheckSolution requires the water image
 * exactly where the solution has '#', and HighlightError sets the expected content and records it
 * in puzzleStatus.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using System;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ParkLakesBoardPage : BaseBoardPage
    {
        /// <summary>
        /// Display text for each tile: '.' for a playable tile, otherwise the clue text.
        /// </summary>
        private string[] initialSetupArray;

        public ParkLakesBoardPage()
            : base(GameType.ParkLakes, " •█1234567890?")
        {

        }

        protected override void SetupBoard()														
        {
            initialSetup = puzzleDetails[2];															
            solutionString = puzzleDetails[3];															

            // One entry per character, so initialSetup needs exactly one character per tile.
            initialSetupArray = new string[initialSetup.Length];
            int index = 0;
            foreach (char c in initialSetup)
            {
                // Characters accepted by Helpers.IsCharDigitOrHex are replaced by the number
                // ParseCharEsa returns for them; any other character, '.' included, is kept as it
                // is.
                if (Helpers.IsCharDigitOrHex(c, 'Z'))
                {
                    initialSetupArray[index] = ParseCharEsa(c, 'Z').ToString();
                }
                else
                {
                    initialSetupArray[index] = c.ToString();
                }
                index++;
            }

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

            // Every tile, playable or clue, gets the forest image as a background item at 0.95
            // opacity.
            tile.SetBackgroundItem(BoardTileContentType.Image, null, "Images/TileContent/forest.png", ContentBrush.Normal, FillShape.Square, 0.95f, true);

            if (initialSetupArray[tileIndex] == ".")
            {
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);

                if (!AppDelegate.InvertTapOrder)
                {
                    tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                    tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/sea.png", ContentBrush.Normal, FillShape.Square, 1);
                }
                else
                {
                    tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/sea.png", ContentBrush.Normal, FillShape.Square, 1);
                    tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                }

                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);

                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;
            }
            else
            {
                // Clues show the converted text, and without tap handlers they stay fixed.
                tile.AddPossibleContent(BoardTileContentType.TextFixed, initialSetupArray[tileIndex], null, ContentBrush.Subtle, FillShape.Square);
                tile.CycleContent();
            }

            tiles.Add(tile);																			
            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            for (int index = 0; index < boardSize * boardSize; index++)
            {
                BoardTile tile = tiles[index];														

                // Only the water image counts as water, so blank, sure-empty, note and clue tiles
                // must all be non-'#' in the solution.
                if (tile.CurrentContentType == BoardTileContentType.Image)
                {
                    if (solutionString[index] != '#')
                    {
                        if (highlightError) HighlightError(tile);
                        return false;
                    }
                }
                else if (solutionString[index] == '#')
                {
                    if (highlightError) HighlightError(tile);
                    return false;
                }
            }

            return true;																				
        }

        protected override void HighlightError(BoardTile tile)
        {
            TileStatus status;

            // '#' tiles are set to water, and all others to sure-empty.
            if (solutionString[tile.Index] == '#')
            {
                status = tile.SelectImage();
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
