/*
 * Builds and checks a PowerGrid board where the player marks telegraph squares on a square grid,
 * with clue numbers along the bottom row and the right column. SetupBoard reads the clue, setup
 * and solution strings from puzzleDetails and lays out a grid one cell larger than the puzzle.
 * Clue tiles are built by CreateOuterBoardTile and are never added to tiles. Because of this,
 * tiles[i] lines up with solutionString[i]. CheckSolution walks those playable and fixed tiles in
 * order and stops at the first mismatch, and HighlightError records and blinks the corrected tile.
 */
using System;
using Android.App;
using Android.Content.PM;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class PowerGridBoardPage : BaseBoardPage
    {
        public PowerGridBoardPage() : base(GameType.PowerGrid, " •█?") { }

        protected override void SetupBoard()
        {
            // The clue string is read in order: the first boardSize characters go to the bottom
            // row and the next boardSize go to the right column.
            string puzzleOuterClues = puzzleDetails[2];
            initialSetup = puzzleDetails[3];
            solutionString = puzzleDetails[4];
            // A "D" in the sixth field switches on the diagonal variant, which only shows a label
            // in the info panel here.
            bool diagonalOnly = puzzleDetails[5] == "D";
            if (diagonalOnly) { SetInfoPanelImages("Images/information.png", 1, "• DIAGONAL •"); }
            int newBoardSize = boardSize + 1;
            // The extra row and column hold the clues. For example, a 600-wide frame with
            // boardSize 5 gives 600/6 - 0.1 = 99.9 per tile, so six tiles take 599.4 and stay
            // inside the frame.
            tileWidth = (MiddleBarView.Frame.Width / newBoardSize) - 0.1f;
            SetupBoardGrid(newBoardSize, 0);
            // index is not advanced by the two clue loops, so every clue tile is built with index
            // 0 and the inner tiles start numbering at 0.
            int index = 0;
            int outerIndex = 0;
            BoardTile tile = null;
            for (int column = 0; column < newBoardSize - 1; column++)
            {
                // The clue tiles fill the last grid row, one per puzzle column, and the
                // bottom-right corner cell is left empty.
                tile = CreateOuterBoardTile(index, puzzleOuterClues[outerIndex]);
                AddTileToBoardGrid(tile, newBoardSize - 1, column);
                outerIndex += 1;
            }
            for (int row = 0; row < newBoardSize - 1; row++)
            {
                tile = CreateOuterBoardTile(index, puzzleOuterClues[outerIndex]);
                AddTileToBoardGrid(tile, row, newBoardSize - 1);
                outerIndex += 1;
            }
            // Inner tiles are created row by row, so the tile index equals row * boardSize +
            // column, matching the position in initialSetup and solutionString.
            for (int row = 0; row < newBoardSize - 1; row++)
            {
                for (int column = 0; column < newBoardSize - 1; column++)
                {
                    tile = CreateBoardTile(index);
                    AddTileToBoardGrid(tile, row, column);
                    index += 1;                    
                }
            }
        }

        /// <summary>
        /// Builds a clue tile with one fixed text content. When ParseCharEsa returns -1 the tile
        /// shows a blank instead of a number.
        /// </summary>
        BoardTile CreateOuterBoardTile(int tileIndex, char outerBoardFixedValue)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);           
            int valueAsInt = ParseCharEsa(outerBoardFixedValue);
            if (valueAsInt != -1)
            {
                tile.AddPossibleContent(BoardTileContentType.TextFixed, valueAsInt.ToString(), null, ContentBrush.Subtle, FillShape.Square, 1);
            }
            else
            {
                tile.AddPossibleContent(BoardTileContentType.TextFixed, " ", null, ContentBrush.Subtle, FillShape.Square, 1);
            }
            // Cycling once moves the tile onto its only content, so the clue becomes visible.
            tile.CycleContent();
            tile.SetBorder(TileBorders.NoTileBorders);
            tile.FadeIn();
            return tile;
        }

        /// <summary>
        /// A '.' in initialSetup, or no setup at all, makes a playable tile that cycles through
        /// undecided, sure-empty, telegraph and note. Any other character makes a fixed filled tile
        /// with no tap handlers.
        /// </summary>
        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);
            if (string.IsNullOrEmpty(initialSetup) || initialSetup[tileIndex] == '.')
            {
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);
                // InvertTapOrder only swaps whether the sure-empty mark or the telegraph comes
                // first in the tap cycle.
                if (AppDelegate.InvertTapOrder == false)
                {
                    tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                    tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/128/telegraph.png", ContentBrush.Normal, FillShape.Square, 1);
                }
                else
                {
                    tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/128/telegraph.png", ContentBrush.Normal, FillShape.Square, 1);
                    tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                }
                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);
                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;
            }
            else
            {
                tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.Square, 1);
                tile.CycleContent();
            }
            tiles.Add(tile);
            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // A tile showing the telegraph image passes only where the solution has 'X'. Every
            // other tile, including fixed filled ones, passes only where the solution has '.'.
            for (int i = 0; i < (boardSize * boardSize); ++i)
            {                
                BoardTile tile = tiles[i];
                if (tile.CurrentContentType == BoardTileContentType.Image)
                {
                    // wrongly placed telegraph
                    if (solutionString[i] != 'X')
                    {
                        // if we want to show user the mistake. Otherwise we would just return false without side effects.
                        if (highlightError) { HighlightError(tile); }
                        return false;
                    }
                }
                else
                {
                    // not a telegraph, extra or missing
                    if (solutionString[i] != '.')
                    {
                        // if we want to show user the mistake. Otherwise we would just return false without side effects.
                        if (highlightError) { HighlightError(tile); }
                        return false;
                    }
                }
            }
            // All boardSize * boardSize tiles matched, so the board is solved.
            return true;
        }
        
        protected override void HighlightError(BoardTile tile)
        {
            TileStatus redTile;
            // Puts the tile into the state the solution expects, either telegraph or sure-empty,
            // and keeps the returned status so it can be shown in red.
            if (solutionString[tile.Index] == 'X')
            {
                // missing telegraph
                redTile = tile.SelectImage();
            }
            else if (solutionString[tile.Index] == '.')
            {
                // extra telegraph
                redTile = tile.SelectEmptySure();
            }
            else
            {
                // Solution characters other than 'X' and '.' are rejected with an exception.
                throw new Exception("HEY !");
            }
            puzzleStatus.Add(redTile);

            tile.Blink(BlinkType.Opacity);
        }
    }
}
