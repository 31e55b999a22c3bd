/*
 * Builds a domino board in which each tile can mark one of its sides, using a grid height,
 * per-tile clue characters and a solution string read from the puzzle details. A tile's marked
 * side is the only state the border redraw reads. The redraw shows the marked side thin and the
 * other three sides thick. It runs after the puzzle finishes loading, after undo or restart, after
 * an inner border tap is accepted, and after an error is highlighted. The solution check compares
 * each tile's mark, as an integer, with one character per tile.
 */
namespace RenteTo
{
    using System;
    using Android.App;
    using Android.Content.PM;

    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class DominoBoardPage : BorderPathBaseBoardPage
    {
        /// <summary>
        /// Number of rows; boardSize is the number of columns. It is parsed from the puzzle details
        /// and bounds every row loop and tile count on this page.
        /// </summary>
        protected int boardHeight;

        public DominoBoardPage()
        : base(GameType.Domino)
        {
            // Taps on the outer edge of the board are refused here, and tile_TappedBorderUp also
            // returns false for them without redrawing.
            this.allowBoardBorderTaps = false;

            // Undo and restart can change tile marks, so both handlers redraw every border
            // afterwards.
            this.UndoFired += DominoBoardPage_UndoFired;
            this.RestartFired += DominoBoardPage_RestartFired;
        }

        protected override void SetupBoard()
        {
            // Layout of the puzzle details: [2] is the row count, [3] is one clue character per
            // tile and [4] is one solution character per tile. Int32.Parse throws if [2] is not an
            // integer.
            this.boardHeight = Int32.Parse(this.puzzleDetails[2]);
            this.initialSetup = this.puzzleDetails[3];
            this.solutionString = this.puzzleDetails[4];

            // The width comes from the column count only. For example, an 800-unit bar with
            // boardSize 8 gives tiles 100 units wide, whatever the height.
            this.tileWidth = (float)this.MiddleBarView.Frame.Width / this.boardSize;

            this.SetupBoardGrid(this.boardSize, this.boardHeight);

            int tileIndex = 0;
            BoardTile tile = null;

            // The fill is row-major, so tileIndex equals row * boardSize + column. BorderUpDomino
            // and CheckSolution rely on that same order.
            for (int row = 0; row < boardHeight; row++)
            {
                for (int column = 0; column < boardSize; column++)
                {
                    tile = this.CreateBoardTile(tileIndex);
                    this.AddTileToBoardGrid(tile, row, column);

                    tileIndex++;
                }
            }
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BorderPathBoardTile tile = new BorderPathBoardTile(this, this.tileWidth, tileIndex, ContentBrush.Accent);

            tile.BorderTapped += tile_BorderTapped;
            // Delegates run in subscription order, so this redraw handler runs after
            // tile_BorderTapped.
            tile.BorderTapped += tile_TappedBorderUp;
            tile.RestoreBorderTriggered += tile_RestoreBorderTriggered;
            tile.SetBorder(TileBorders.MinTileBorders);

            // No '.' check is made here, unlike the other pages, so every tile is expected to have
            // a clue character.
            int initValue = ParseCharEsa(this.initialSetup[tileIndex]);
            tile.SetBackgroundItem(BoardTileContentType.TextFixed, initValue.ToString(), null, ContentBrush.Subtle, FillShape.Square);
            this.tiles.Add(tile);

            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // The check stops at the first tile whose marked side, converted to its integer value,
            // differs from the parsed solution character.
            int tileCount = this.boardSize * this.boardHeight;
            for (int i = 0; i < tileCount; i++)
            {
                BorderPathBoardTile tile = (BorderPathBoardTile)this.tiles[i];

                int solutionNumber = ParseCharEsa(this.solutionString[i]);
                if (solutionNumber != (int)tile.MarkedBorderPath)
                {
                    if (highlightError)
                    {
                        this.HighlightError(tile);
                        // Borders are redrawn after highlighting so they reflect the tile's
                        // current mark.
                        this.BorderUpDomino();
                    }

                    return false;
                }
            }

            return true;
        }

        protected override string GetSolutionString()
        {
            // Each tile's marked side is written as one character through Helpers.GetCharEsa, in
            // the same row-major order that CheckSolution parses.
            string result = "";

            int tileCount = this.boardSize * this.boardHeight;
            for (int i = 0; i < tileCount; i++)
            {
                TileSide markedPosition = ((BorderPathBoardTile)this.tiles[i]).MarkedBorderPath;
                result += (Helpers.GetCharEsa((int)markedPosition));
            }

            return result;
        }

        private void DominoBoardPage_UndoFired(object sender, EventArgs e)
        {
            this.BorderUpDomino();
        }

        private void DominoBoardPage_RestartFired(object sender, EventArgs e)
        {
            this.BorderUpDomino();
        }

        protected override void OnPuzzleLoadCompleted()
        {
            // Base loading runs first, so the redraw reads the marks as they stand once loading
            // has finished.
            base.OnPuzzleLoadCompleted();

            this.BorderUpDomino();
        }

        private bool tile_TappedBorderUp(BorderPathBoardTile sender, TileSide tapPosition)
        {
            // A tap on the board's outer edge returns false and leaves the borders unchanged.
            if (this.IsTapOnBoardBorder(sender, tapPosition))
                return false;

            this.BorderUpDomino();
            return true;
        }

        /// <summary>
        /// Recomputes every tile's borders from that tile's own mark alone, without looking at its
        /// neighbours.
        /// </summary>
        private void BorderUpDomino()
        {
            for (int row = 0; row < this.boardHeight; row++)
            {
                for (int column = 0; column < this.boardSize; column++)
                {
                    int index = column + row * this.boardSize;

                    BorderPathBoardTile tile = (BorderPathBoardTile)this.tiles[index];
                    TileSide currentMark = tile.MarkedBorderPath;

                    // All four sides start thick, and only the marked side is thinned. For
                    // example, a tile marked Top gets a thin top and thick left, right and bottom
                    // sides.
                    TileBorders borders = new TileBorders(TileBorders.ThickThickness);

                    switch (currentMark)
                    {
                        // The continue skips the final SetBorder call, so an unmarked tile shows
                        // minimum borders on all sides.
                        case TileSide.None:
                            {
                                tile.SetBorder(TileBorders.MinTileBorders);
                                continue;
                            }

                        case TileSide.Left:
                            {
                                borders.Left = TileBorders.MinThickness;
                                break;
                            }

                        case TileSide.Top:
                            {
                                borders.Top = TileBorders.MinThickness;
                                break;
                            }

                        case TileSide.Right:
                            {
                                borders.Right = TileBorders.MinThickness;
                                break;
                            }

                        case TileSide.Bottom:
                            {
                                borders.Bottom = TileBorders.MinThickness;
                                break;
                            }

                        // Any other TileSide value is drawn the same way as None.
                        default:
                            {
                                tile.SetBorder(TileBorders.MinTileBorders);
                                continue;
                            }
                    }

                    tile.SetBorder(borders);
                }
            }
        }
    }
}
