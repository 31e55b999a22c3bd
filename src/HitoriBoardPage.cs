/*
 * Builds a Hitori board where each cell shows its given value as a background and the player
 * cycles it through undefined, shaded, circled and note states. CheckSolution treats only the
 * shaded-square state as shaded and compares every cell with 'X' in the solution string.
 * HighlightError puts the expected state on a wrong cell and makes it blink.
 */
using Android.Widget;
using Android.Graphics;

using System;
using Android.App;
using Android.Content.PM;
using Android.Views;

namespace RenteTo
{
    [Activity(Label = "Hitori", ScreenOrientation = ScreenOrientation.Portrait)]
    class HitoriBoardPage : BaseBoardPage
    {
        public HitoriBoardPage() : base(GameType.Hitori, " OX█?")
        {
        }

        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];

            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize;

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
            BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);
            // The layout's character for this cell is passed through ParseCharEsa with 'F', and
            // the result is shown as fixed background text, so the value stays visible under every
            // tap state.
            string value = ParseCharEsa(initialSetup[tileIndex], 'F').ToString();
            boardTile.SetBackgroundItem(BoardTileContentType.TextFixed, value, null, ContentBrush.Subtle, FillShape.Square, 1, true);
            boardTile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);
            // Both of these entries are FullSure. The shape tells them apart: the 0.8 square is
            // the shaded state and the empty circle is the kept state, which is why the checks
            // read the shape as well as the type.
            boardTile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square, 0.8f);
            boardTile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.EmptyCircle, 1);
            boardTile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);
            boardTile.Tapped += new EventHandler(tile_Tapped);
            boardTile.Held += new EventHandler(tile_Held);

            tiles.Add(boardTile);
            return boardTile;
        }


        protected override bool CheckSolution(bool highlightError)
        {
            // An empty solution string never counts as solved, and the check stops before indexing
            // into it.
            if (solutionString.Length == 0)
                return false;

            for (int i = 0; i < boardSize * boardSize; i++)
            {
                BoardTile boardTile = tiles[i];

                // A cell counts as shaded only when it shows the square FullSure. A circled,
                // undefined or note cell counts as unshaded.
                if (boardTile.CurrentContentType == BoardTileContentType.FullSure &&
                    boardTile.GetCurrentFullShape() == FillShape.Square)
                {
                    if (solutionString[i] != 'X')
                    {
                        if (highlightError)
                            HighlightError(boardTile);
                        return false;
                    }
                }
                else
                {
                    // An unshaded cell must not be 'X' in the solution, so a cell left undefined
                    // where the solution wants shading fails here.
                    if (solutionString[i] == 'X')
                    {
                        if (highlightError)
                            HighlightError(boardTile);
                        return false;
                    }
                }
            }
            return true;
        }
        protected override void HighlightError(BoardTile tile)
        {
            TileStatus status = null;
            // 'X' selects the shaded square, and any other solution character selects the circle.
            // The change is recorded in puzzleStatus before the tile blinks.
            if (solutionString[tile.Index] == 'X')
            {
                status = tile.SelectFullShape(FillShape.Square);
            }
            else
            {
                status = tile.SelectFullShape(FillShape.EmptyCircle);
            }
            puzzleStatus.Add(status);
            tile.Blink(BlinkType.Opacity);
        }
    }
}
