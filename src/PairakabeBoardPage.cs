/*
 * Builds and checks a paint-or-leave board whose solution string also supplies the clues. Tiles
 * whose solution character is '.' or 'X' are playable and cycle through blank, sure-empty, painted
 * and note, with the middle two swapped when AppDelegate.InvertTapOrder is set. Every other
 * character is shown as a fixed clue. CheckSolution requires painted tiles exactly where the
 * solution has 'X', and HighlightError sets the expected state and records it in puzzleStatus.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using System;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class PairakabeBoardPage : BaseBoardPage
    {
        public PairakabeBoardPage()
            : base(GameType.Pairakabe, " •█?")
        {
        }

        protected override void SetupBoard()															
        {
            // Only one puzzle field is read, because the solution string both places the clues and
            // checks the answer.
            solutionString = puzzleDetails[2];														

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

            // '.' and 'X' are the two kinds of tile the player decides; any other character is a
            // clue.
            if (solutionString[tileIndex] == '.' || solutionString[tileIndex] == 'X')
            {
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);

                if (!AppDelegate.InvertTapOrder)
                {
                    tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                    tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                }
                else
                {
                    tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                    tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                }

                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);
                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;
            }
            else
            {
                // The clue text is the solution character itself, and no handlers are attached, so
                // it cannot be changed.
                tile.AddPossibleContent(BoardTileContentType.TextFixed, solutionString[tileIndex].ToString(), null, ContentBrush.Subtle, FillShape.Square, 1);
                tile.CycleContent();
            }

            tiles.Add(tile);																			

            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            for (int tileIndex = 0; tileIndex < boardSize * boardSize; tileIndex++)
            {
                BoardTile tile = tiles[tileIndex];

                // Painted tiles must match 'X' and every other content must not. Clue tiles always
                // pass, since their character is neither '.' nor 'X'.
                if (tile.CurrentContentType == BoardTileContentType.FullSure)
                {
                    if (solutionString[tileIndex] != 'X')
                    {
                        if (highlightError) HighlightError(tile);
                        return false;
                    }
                }
                else
                {
                    if (solutionString[tileIndex] == 'X')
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
            // An 'X' tile is painted, and any other tile is set to sure-empty.
            if (solutionString[tile.Index] == 'X')
            {
                status = tile.SelectFullShape(FillShape.Square);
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
