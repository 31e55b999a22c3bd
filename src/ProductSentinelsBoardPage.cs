/*
 * Builds and checks a ProductSentinels board where the player places towers on a square grid
 * around fixed clue tiles. SetupBoard splits the space-separated solution into one token per cell.
 * CreateBoardTile uses each token to decide whether the cell is playable or shows a fixed clue.
 * CheckSolution compares tower placements with the tokens, and HighlightError corrects and blinks
 * the first wrong tile.
 */
using Android.App;
using Android.Content.PM;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class ProductSentinelsBoardPage : BaseBoardPage
    {
        /// <summary>
        /// Holds one token per board cell in row-major order. Tokens are "." for no tower, "X" for
        /// a tower, or clue text that is shown as-is.
        /// </summary>
        string[] solutionSplitted;

        public ProductSentinelsBoardPage() : base(GameType.ProductSentinels, " •█?") { }

        protected override void SetupBoard()
        {
            solutionString = puzzleDetails[2];
            // RemoveEmptyEntries means repeated spaces do not create empty tokens, so tile indices
            // still line up with tokens.
            solutionSplitted = solutionString.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Subtracting 0.1 keeps boardSize tiles just inside the frame. For example, 600/6 -
            // 0.1 = 99.9, and six tiles take 599.4.
            tileWidth = (MiddleBarView.Frame.Width / boardSize) - 0.1f;
            SetupBoardGrid(boardSize);
            int index = 0;
            BoardTile tile = null;
            for (int row = 0; row < boardSize; row++)
            {
                for (int column = 0; column < boardSize; column++)
                {
                    tile = CreateBoardTile(index);
                    AddTileToBoardGrid(tile, row, column);
                    index += 1;
                }
            }
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);            
            // Both "." and "X" cells are playable. Showing the real answer would give it away, so
            // every non-clue cell looks the same at the start.
            if (solutionSplitted[tileIndex] == "." || solutionSplitted[tileIndex] == "X")
            {
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);
                // InvertTapOrder only decides whether the sure-empty mark or the tower comes first
                // in the tap cycle.
                if (AppDelegate.InvertTapOrder == false)
                {
                    tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                    tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/tower.png", ContentBrush.Normal, FillShape.Square, 1);
                }
                else
                {
                    tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/tower.png", ContentBrush.Normal, FillShape.Square, 1);
                    tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                }
                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);
                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;
            }
            else
            {
                // Clue cells display their token text and have no tap handlers. Cycling once makes
                // that text visible.
                tile.AddPossibleContent(BoardTileContentType.TextFixed, solutionSplitted[tileIndex], null, ContentBrush.Subtle, FillShape.Square, 1);
                tile.CycleContent();
            }
            tiles.Add(tile);
            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // Checks only tower placement: a tower must sit on an "X" and every non-tower tile
            // must not sit on an "X". Clue tiles are never "X", so they always pass.
            for (int i = 0; i < (boardSize * boardSize); ++i)
            {
                BoardTile tile = tiles[i];
                if (tile.CurrentContentType == BoardTileContentType.Image)
                {
                    // wrongly placed tower
                    if (solutionSplitted[i] != "X")
                    {
                        // if we want to show user the mistake. Otherwise we would just return false without side effects.
                        if (highlightError) { HighlightError(tile); }
                        return false;
                    }
                }
                else
                {
                    // missing tower
                    if (solutionSplitted[i] == "X")
                    {
                        // if we want to show user the mistake. Otherwise we would just return false without side effects.
                        if (highlightError) { HighlightError(tile); }
                        return false;
                    }
                }
            }
            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            TileStatus redTile;
            // An "X" cell is switched to the tower, and any other cell is switched to sure-empty.
            // The returned status is kept so the correction can be shown in red.
            if (solutionSplitted[tile.Index] == "X")
            {
                redTile = tile.SelectImage();
            }
            else
            {
                redTile = tile.SelectEmptySure();
            }
            puzzleStatus.Add(redTile);

            tile.Blink(BlinkType.Opacity);
        }
    }
}
