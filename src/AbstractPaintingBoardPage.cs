/*
 * Runs a region-painting puzzle where the inner grid is split into regions and all tiles of a
 * region share one state. SetupBoard reads the clue, border and solution fields, adds a bottom
 * clue row and a right clue column, computes a region number per tile, and puts a background image
 * behind the grid. A tap on any tile cycles the state of its region's first tile, FillRegion
 * copies that state across the region, and the win check follows. Load, undo and restart call
 * FillAllRegions to make the tiles uniform again. Filled tiles turn transparent to reveal the
 * image, while empty ones cover it with the app background.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Widget;
using System.Collections.Generic;

namespace RenteTo
{
    [Activity(Label = "AbstractPainting", ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class AbstractPaintingBoardPage : BaseBoardPage
    {
        #region Instance Members
        /// <summary>
        /// Region number per inner tile, indexed like tiles. It is built by
        /// RegionHelper.FindRegions in SetupBoard.
        /// </summary>
        int[] regions;
        /// <summary>
        /// Border layout from the puzzle, used both to compute regions and to draw borders.
        /// </summary>
        string bordersLayout = "";
        #endregion

        #region Constructors
        public AbstractPaintingBoardPage() : base(GameType.AbstractPainting, " •█?")
        {
            // Undo and restart can leave a region's tiles in different states, so both handlers
            // repaint every region; only undo goes on to check for a win.
            UndoFired += AbstractPaintingBoardPage_UndoFired;
            RestartFired += AbstractPaintingBoardPage_RestartFired;
        }
        #endregion

        #region Events
        protected override void OnPuzzleLoadCompleted() {
            base.OnPuzzleLoadCompleted();
            // Spreads the loaded tile states across their regions without triggering a win check
            // while loading.
            FillAllRegions(checkWinning: false);
        }

        private void AbstractPaintingBoardPage_UndoFired(object sender, System.EventArgs e)
        {
            FillAllRegions();
        }
        private void AbstractPaintingBoardPage_RestartFired(object sender, System.EventArgs e)
        {
            FillAllRegions(checkWinning: false);
        }

        protected override void SetupBoard()
        {
            string initialArea = puzzleDetails[2];
            bordersLayout = puzzleDetails[3];
            solutionString = puzzleDetails[4];

            // Only one clue line is added, a row under the grid and a column to its right, so a
            // 6x6 puzzle uses a 7x7 grid.
            int boardSizePlusFrame = boardSize + 1;

            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSizePlusFrame - 0.1f;

            SetupBoardGrid(boardSizePlusFrame);

            int tileIndex = 0;
            int initialSetupIndex = 0;
            BoardTile tile = null;

            //Outer board
            for (int column = 0; column < boardSizePlusFrame - 1; column++)
            {
                // initialArea holds boardSize clues for the bottom row, left to right, then
                // boardSize clues for the right column, top to bottom. These loops leave tileIndex
                // at 0 and keep the clue tiles out of tiles.
                tile = CreateOuterBoardTile(tileIndex, initialArea[initialSetupIndex]);
                AddTileToBoardGrid(tile, boardSizePlusFrame - 1, column);
                initialSetupIndex++;
            }

            //Right outer board
            for (int row = 0; row < boardSizePlusFrame - 1; row++)
            {
                tile = CreateOuterBoardTile(tileIndex, initialArea[initialSetupIndex]);
                AddTileToBoardGrid(tile, row, boardSizePlusFrame - 1);
                initialSetupIndex++;
            }


            //Regions
            regions = RegionHelper.FindRegions(bordersLayout, boardSize);

            //Create BoardTiles for all tiles of Middle
            for (int row = 0; row < boardSizePlusFrame - 1; row++)
            {
                for (int column = 0; column < boardSizePlusFrame - 1; column++)
                {
                    tile = CreateBoardTile(tileIndex);
                    AddTileToBoardGrid(tile, row, column);
                    tileIndex++;
                }
            }

            //Background
            CustomImageView imageView = new CustomImageView(this);
            // The image is sized to the bar minus one tile width, so it covers the inner grid but
            // not the clue row and column. It is sent to the back so the tiles sit over it.
            imageView.SetImageFile( this, "Images/TileContent/abstract1.jpg");
            imageView.LayoutParameters = new RelativeLayout.LayoutParams((int)(MiddleBarView.Width - tileWidth), (int)(MiddleBarView.Height - tileWidth));
            this.MiddleBarView.AddView(imageView);
            this.MiddleBarView.SendToBack(imageView);

            //Draw borders
            BorderUp(bordersLayout, TileBorders.Thickness.ThickThickness, TileBorders.Thickness.MinThickness);
        }

        private BoardTile CreateOuterBoardTile(int tileIndex, char outerBoardFixedValue)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);
            string outerBoardFixedValueText;

            // A '.' means no clue and shows empty text. Any other character is turned into a
            // number by ParseCharEsa with 'F' and shown as text.
            if (outerBoardFixedValue != '.')
            {
                outerBoardFixedValueText = ParseCharEsa(outerBoardFixedValue, 'F').ToString();
            }
            else
            {
                outerBoardFixedValueText = "";
            }

            tile.AddPossibleContent(BoardTileContentType.TextFixed, outerBoardFixedValueText, null, ContentBrush.Subtle);
            tile.SetBorder(TileBorders.NoTileBorders);
            tile.FadeIn();
            return tile;
        }
        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);

            // The tile contents are EmptyUndefined, EmptySure and FullSure. The variable ends up
            // holding the FullSure variant, and its opacity 0 hides the square, so a filled tile
            // shows only what lies behind it.
            var emptyVariant = tile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
            emptyVariant = tile.AddPossibleContent(BoardTileContentType.EmptySure);
            emptyVariant = tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square, 0.5f);
            emptyVariant.Opacity = 0f;

            tile.BorderThickness = TileBorders.MinTileBorders;
            // Only a tap handler is attached, so these tiles take no hold or note input.
            tile.Tapped += abstractPaintingTile_Tapped;
            tiles.Add(tile);
            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // A '.' cell must not be filled and an 'X' cell must be filled; any other solution
            // character accepts any state. The loop stops at the first mismatch.
            for (int i = 0; i < boardSize * boardSize; i++)
            {
                BoardTile tile = tiles[i];

                if (solutionString[i] == '.')
                {
                    if (tile.CurrentContentType == BoardTileContentType.FullSure)
                    {
                        if (highlightError)
                        {
                            HighlightError(tile);
                        }
                        return false;
                    }
                }
                else if (solutionString[i] == 'X')
                {
                    if (tile.CurrentContentType != BoardTileContentType.FullSure)
                    {
                        if (highlightError)
                        {
                            HighlightError(tile);
                        }
                        return false;
                    }
                }
            }
            return true;
        }
        protected override void HighlightError(BoardTile tile)
        {
            // Corrects the whole region at once. The region's first tile switches from filled to
            // sure-empty, or from anything else to filled, and the region copies it; only that
            // tile's change goes into puzzleStatus.
            int firstRegionIndex = RegionHelper.FindFirstRegionTileIndex(regions, tile);
            BoardTile firstRegionTile = tiles[firstRegionIndex];

            if (AppDelegate.SoundOnTap)
            {
                SoundHelpers.PlaySound(SoundType.Click);
            }

            TileStatus tileStatus = null;

            if (firstRegionTile.CurrentContentType == BoardTileContentType.FullSure)
            {
                tileStatus = firstRegionTile.SelectEmptySure();
            }
            else
            {
                tileStatus = firstRegionTile.SelectFullShape(FillShape.Square);
            }

            puzzleStatus.Add(tileStatus);
            FillRegion(regions[firstRegionIndex], firstRegionTile.CurrentContentType);

            // The blink goes on the tile that failed the check, which may not be the region's
            // first tile.
            tile.Blink(BlinkType.Opacity);
        }
        #endregion

        #region Guess functions
        protected void abstractPaintingTile_Tapped(object sender, System.EventArgs e)
        {
            BoardTile tile = sender as BoardTile;
            RegionTileTapped(tile);
        }
        #endregion

        #region Region Members
        /// <summary>
        /// Cycles the region's first tile from undefined to sure-empty, from sure-empty to filled,
        /// and from filled back to undefined; any other content resets to undefined. For example, a
        /// tap on an undefined region makes every tile in it sure-empty.
        /// </summary>
        private void RegionTileTapped(BoardTile tile)
        {

            int firstRegionIndex = RegionHelper.FindFirstRegionTileIndex(regions, tile);
            BoardTile firstRegionTile = tiles[firstRegionIndex];

            if (AppDelegate.SoundOnTap)
            {
                SoundHelpers.PlaySound(SoundType.Click);
            }

            TileStatus tileStatus = null;

            if (firstRegionTile.CurrentContentType == BoardTileContentType.FullSure)
            {
                tileStatus = firstRegionTile.SelectEmptyUndefined();
            }
            else if (firstRegionTile.CurrentContentType == BoardTileContentType.EmptyUndefined)
            {
                tileStatus = firstRegionTile.SelectEmptySure();
            }
            else if (firstRegionTile.CurrentContentType == BoardTileContentType.EmptySure)
            {
                tileStatus = firstRegionTile.SelectFullShape(FillShape.Square);
            }
            else
            {
                tileStatus = firstRegionTile.SelectEmptyUndefined();
            }

            // One TileStatus per tap is recorded, for the first region tile only. The rest of the
            // region is rebuilt from it here by FillRegion, and after undo by FillAllRegions.
            puzzleStatus.Add(tileStatus);
            FillRegion(regions[firstRegionIndex], firstRegionTile.CurrentContentType);

            CheckWinning();
        }

        private void FillAllRegions(bool checkWinning = true)
        {
            // Each region is filled once, from the first of its tiles met in tiles order. Later
            // tiles of the same region are skipped whatever their state.
            List<int> regionsAlreadyFilled = new List<int>();

            foreach (BoardTile tile in tiles)
            {
                int tileRegion = regions[tile.Index];

                if (!regionsAlreadyFilled.Contains(tileRegion))
                {
                    FillRegion(tileRegion, tile.CurrentContentType);
                    regionsAlreadyFilled.Add(tileRegion);
                }
            }

            if (checkWinning)
            {
                CheckWinning();
            }
        }
        /// <summary>
        /// Sets every tile whose region number equals regionInt, scanning all of regions. Filled
        /// tiles get a transparent background so the image shows, while sure-empty and any other
        /// state get the app background, which hides it. These per-tile selections are not added to
        /// puzzleStatus.
        /// </summary>
        private void FillRegion(int regionInt, BoardTileContentType contentType)
        {
            for (int i = 0; i < regions.Length; i++)
            {
                if (regions[i] == regionInt)
                {
                    if (contentType == BoardTileContentType.FullSure)
                    {
                        tiles[i].SelectFullShape(FillShape.Square);
                        tiles[i].BackgroundColor = Color.Transparent;
                    }
                    else if (contentType == BoardTileContentType.EmptySure)
                    {
                        tiles[i].SelectEmptySure();
                        tiles[i].BackgroundColor = AppDelegate.BackgroundBrush;
                    }
                    else
                    {
                        tiles[i].SelectEmptyUndefined();
                        tiles[i].BackgroundColor = AppDelegate.BackgroundBrush;
                    }
                }
            }
        }
        #endregion

    }
}
