/*
 * Builds a Kakuro board from a space-separated layout in which "." marks a cell to fill and any
 * other token becomes a clue tile. Playable cells cycle through empty, the digits 1 to 9 and a
 * note. CheckSolution skips clue tiles and keeps a separate counter into the solution string. That
 * counter is handed to HighlightError, so the solution string needs only one character per
 * playable cell.
 */
using Android.Widget;
using Android.Graphics;

using System;
using Android.App;
using Android.Content.PM;

namespace RenteTo
{
    [Activity(Label = "Kakuro", ScreenOrientation = ScreenOrientation.Portrait)]
    public class KakuroBoardPage : BaseBoardPage
    {
        private string[] initialSetupSplitted;
        char[] splitter = new char[] { ' ' };
        public KakuroBoardPage() : base(GameType.Kakuro, " 123456789?-")
        {
        }
        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];
            // Splitting on single spaces gives one token per cell in row-major order. Two spaces
            // in a row would yield an empty token and shift every later cell.
            initialSetupSplitted = initialSetup.Split(splitter);

            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize - 0.1f;

            SetupBoardGrid(boardSize, 0);

            int tileIndex = 0;
            BoardTile boardTile = null;

            for (int i = 0; i < boardSize; i++)
                for (int j = 0; j < boardSize; j++)
                {
                    boardTile = CreateBoardTile(tileIndex);
                    AddTileToBoardGrid(boardTile, i, j);
                    tileIndex++;
                }
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile boardTile = null;

            // Only the exact token "." makes a playable cell. Any other token, including an empty
            // one, is passed whole to the clue tile to read.
            if (initialSetupSplitted[tileIndex] == ".")
            {
                boardTile = new BoardTile(this, tileWidth, tileIndex);
                boardTile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);

                for (int i = 0; i < 9; i++)
                    boardTile.AddPossibleContent(BoardTileContentType.TextFixed, (i + 1).ToString(), null, ContentBrush.Normal, FillShape.Square, 1);

                boardTile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);

                boardTile.Tapped += new EventHandler(tile_Tapped);
                boardTile.Held += new EventHandler(tile_Held);
            }
            else   //tile holding a pre-defined number
            {
                boardTile = new KakuroHintBoardTile(this, tileWidth, tileIndex, initialSetupSplitted[tileIndex]);
            }
            tiles.Add(boardTile);
            return boardTile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            int solutionIndex = 0;
            // solutionIndex advances only for cells that are not clues. For example, if the first
            // row is clue, cell, cell, then the second tile reads solution character 0 and the
            // third reads character 1.
            for (int i = 0; i < boardSize * boardSize; i++)
            {
                BoardTile boardTile = tiles[i];
                // A clue tile is recognised by its current content type, so the skip depends on
                // KakuroHintBoardTile keeping that type current.
                if (boardTile.CurrentContentType != BoardTileContentType.KakuroHint)
                {
                    if (boardTile.CurrentContentType == BoardTileContentType.TextFixed)
                    {
                        if (boardTile.GetCurrentFixedTextValue()[0] != solutionString[solutionIndex])
                        {
                            if (highlightError)
                                HighlightError(boardTile, solutionIndex);
                            return false;
                        }
                    }
                    else
                    {
                        if (highlightError)
                            HighlightError(boardTile, solutionIndex);
                        return false;
                    }
                    solutionIndex++;
                }
            }
            return true;
        }
        /// <summary>
        /// Takes the solution position from the caller because, with clue tiles skipped, it differs
        /// from the tile's index. The tile is set to the expected digit, the change is recorded and
        /// the tile blinks.
        /// </summary>
        protected void HighlightError(BoardTile tile, int solutionIndex)
        {
            TileStatus status = null;
            status = tile.SelectTextFixedValue(solutionString[solutionIndex].ToString());
            puzzleStatus.Add(status);
            tile.Blink(BlinkType.Opacity);
        }
    }
}
