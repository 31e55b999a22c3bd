/*
 * Builds and checks a ProofOfQuilt board where the player fills cells with one of four half-square
 * triangles. Some cells are fixed solid blocks and some carry digit clues. SetupBoard reads the
 * setup and solution strings, and CreateBoardTile gives each cell a fixed order of contents. In
 * that order, the tile's ContentIndex maps to the solution letters through tilesKey.
 * CheckSolution, HighlightError and GetSolutionString all depend on the same mapping: content 2 is
 * 'A' (top-left half), 3 is 'B', 4 is 'C', and 5 is 'D' (bottom-left half).
 */
using Android.App;
using Android.Content.PM;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape, Label = "")]  
    public class ProofOfQuiltBoardPage : BaseBoardPage
    {
        /// <summary>
        /// Indexed by ContentIndex - 1. For example, ContentIndex 4 (bottom-right half) gives
        /// tilesKey[3] = 'C'. Index 0 ('.') matches content 1, the sure-empty state.
        /// </summary>
        char[] tilesKey = { '.', 'A', 'B', 'C', 'D' };

        /// <summary>
        /// The input characters list four triangle glyphs, which follow the same order as the four
        /// half fills.
        /// </summary>
        public ProofOfQuiltBoardPage() : base(GameType.ProofOfQuilt, " •◤◥◢◣?") { }

        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];
            // No 0.1 is subtracted here, so the tiles use the full frame width.
            tileWidth = MiddleBarView.Frame.Width / boardSize;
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
            char initialSetupChar = initialSetup[tileIndex];
            // '#' marks a fixed solid cell that cannot be changed.
            if (initialSetupChar == '#')
            {
                tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                tile.CycleContent();
            }
            else if (char.IsDigit(initialSetupChar) == false)
            {
                // The order of these contents sets ContentIndex: 0 undecided, 1 sure-empty, 2 to 5
                // the four triangles, 6 note. tilesKey and HighlightError both rely on this order.
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);
                tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.TopLeftHalf, 1);
                tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.TopRightHalf, 1);
                tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.BottomRightHalf, 1);
                tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.BottomLeftHalf, 1);
                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);
                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;
            }
            else
            {
                // Digit cells show the digit as background text and can only toggle a circle
                // marker. They have no hold handler, so notes cannot be taken on them.
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);
                tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.EmptyCircle, 1);
                tile.SetBackgroundItem(BoardTileContentType.TextFixed, initialSetupChar.ToString(), null, ContentBrush.Subtle, FillShape.Square, 1, true);
                tile.SetBackground(ContentBrush.Normal);
                tile.Tapped += tile_Tapped;
            }
            tiles.Add(tile);
            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // An empty solution can never be matched.
            if (solutionString.Length == 0) { return false; }
            // Cells whose solution is a digit or '#' are skipped, so only the triangle and empty
            // cells are checked.
            for (int tileIndex = 0; tileIndex < (boardSize * boardSize); ++tileIndex)
            {
                BoardTile tile = tiles[tileIndex];
                // read the answer character
                char solutionChar = solutionString[tileIndex];
                // not a digit, nor a #, so must be a letter A, B, C, D
                if ((char.IsDigit(solutionChar) == false) && (solutionChar != '#'))
                {
                    // tile should be colored
                    if (tile.CurrentContentType == BoardTileContentType.FullSure)
                    {
                        // identify tile type
                        int tileContentIndex = tile.ContentIndex;
                        // A triangle on a cell whose solution is '.' gives a key letter other than
                        // '.', so it fails here as an extra fill.
                        char tileChar = tilesKey[tileContentIndex-1];
                        if (solutionChar != tileChar)
                        {
                            // if we want to show user the mistake. Otherwise we would just return false without side effects.
                            if (highlightError) { HighlightError(tile); }
                            return false;
                        }
                    }
                    // missing colour somewhere
                    else if (char.IsLetter(solutionChar))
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
            // The snapshot is taken before ContentIndex changes, so the recorded status holds both
            // the old and the corrected state.
            TileStatus currentStatus = new TileStatus(tile);
            // Each solution character selects the matching content position: '.' gives sure-empty
            // (1), and 'A' to 'D' give 2 to 5. Any other character leaves the tile as it is.
            switch (solutionString[tile.Index])
            {
                case '.':
                    tile.ContentIndex = 1;
                    break;
                case 'A':
                    tile.ContentIndex = 2;
                    break;
                case 'B':
                    tile.ContentIndex = 3;
                    break;
                case 'C':
                    tile.ContentIndex = 4;
                    break;
                case 'D':
                    tile.ContentIndex = 5;
                    break;
            }
            TileStatus redTile = new TileStatus(tile, currentStatus);
            puzzleStatus.Add(redTile);

            tile.Blink(BlinkType.Opacity);
        }
        
        /// <summary>
        /// Rebuilds a string in the same format as the solution from the current board. Digit and
        /// '#' cells are copied from initialSetup, triangle cells give their key letter, and
        /// everything else gives '.'. For example, on a 2x2 board with setup "1#.." and tiles
        /// showing the top-right half and nothing, the result is "1#B.".
        /// </summary>
        protected override string GetSolutionString()
        {
            string solutionToBeTested = "";
            for (int tileIndex = 0; tileIndex < (boardSize * boardSize); ++tileIndex)
            {
                BoardTile tile = tiles[tileIndex];
                char initialSetupChar = initialSetup[tileIndex];
                if ((char.IsDigit(initialSetupChar)) || (initialSetupChar == '#'))
                {
                    solutionToBeTested += initialSetupChar.ToString();
                }
                else if (tile.CurrentContentType == BoardTileContentType.FullSure)
                {
                    int tileContentIndex = tile.ContentIndex;
                    char tileChar = tilesKey[tileContentIndex-1];
                    solutionToBeTested += tileChar.ToString();
                }
                else
                {
                    solutionToBeTested += ".";
                }
            }
            return solutionToBeTested;
        }
    }
}
