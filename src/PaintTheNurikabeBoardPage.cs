/*
 * Runs a region-painting board where tapping any tile paints or clears its whole region at once.
 * SetupBoard reads the clues, border layout and solution, computes a region number for every tile
 * with RegionHelper.FindRegions, builds the tiles, and then draws borders. A region's state is
 * held on its first tile. Taps and error highlights toggle that tile, record only its change in
 * puzzleStatus, and copy its state to every tile of the region through FillNeighboursRegion.
 * FillAllRegions repeats that copy for all regions after loading, undo and restart, and checks for
 * a win only after undo.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class PaintTheNurikabeBoardPage : BaseBoardPage
    {
        /// <summary>
        /// Region number for each tile index, filled by SetupBoard before any tap or fill reads it.
        /// </summary>
        int[] regions;						

        /// <summary>
        /// Border layout string, used both to find regions and to draw their borders.
        /// </summary>
        private string bordersLayout = "";			

        public PaintTheNurikabeBoardPage()
            : base(GameType.PaintTheNurikabe, " 123456789?")
        {
            // After undo and restart, each region is brought back in line with the state of its
            // first tile.
            UndoFired += PaintTheNurikabeBoardPage_UndoFired;
            RestartFired += PaintTheNurikabeBoardPage_RestartFired;
        }

        protected override void OnPuzzleLoadCompleted()								
        {
            base.OnPuzzleLoadCompleted();

            // After loading, spreads each region's leading state to all of its tiles without
            // checking for a win.
            FillAllRegions(false);
        }


        private void PaintTheNurikabeBoardPage_UndoFired(object sender, EventArgs e)
        {
            FillAllRegions();
        }

        private void PaintTheNurikabeBoardPage_RestartFired(object sender, EventArgs e)
        {
            FillAllRegions(false);
        }


        protected override void SetupBoard()															
        {
            initialSetup = puzzleDetails[2];															
            bordersLayout = puzzleDetails[3];															
            solutionString = puzzleDetails[4];															

            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize - 0.1f;		

            SetupBoardGrid(boardSize);																	

            int tileIndex = 0;																			
            BoardTile boardTile = null;																	

            // Regions are computed here, before any tap, highlight or FillAllRegions call reads
            // them.
            regions = RegionHelper.FindRegions(bordersLayout, boardSize);								

            for (int rowCount = 0; rowCount < boardSize; rowCount++)
            {
                for (int colCount = 0; colCount < boardSize; colCount++)
                {
                    boardTile = CreateBoardTile(tileIndex);												
                    AddTileToBoardGrid(boardTile, rowCount, colCount);									
                    tileIndex++;
                }
            }

            // Called once every tile is in the grid, with thick and minimal border thicknesses.
            BorderUp(bordersLayout, TileBorders.Thickness.ThickThickness, TileBorders.Thickness.MinThickness, 0);		
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);					

            // Every tile, clue or not, toggles between a half-opacity blank and a half-opacity
            // painted square; there is no note or sure-empty content.
            BoardTileContent emptyContent = tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);
            emptyContent.Opacity = 0.5f;
            tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square, 0.5f);

            if (initialSetup[tileIndex] != '.')
            {
                // The clue number sits in the background, so a clue tile can still be painted
                // along with its region.
                tile.SetBackgroundItem(BoardTileContentType.TextFixed, ParseCharEsa(initialSetup[tileIndex], 'Z').ToString(), null, ContentBrush.Subtle, FillShape.Square, 1, true);
            }

            // Uses the region handler instead of tile_Tapped, and no hold handler is attached.
            tile.Tapped += paintNurikabeTile_Tapped;

            tiles.Add(tile);														

            return tile;
        }

        protected override bool CheckSolution(bool highlightError)																	
        {
            for (int index = 0; index < boardSize * boardSize; index++)
            {
                BoardTile tile = tiles[index];														

                // '.' tiles must be unpainted and 'X' tiles painted; any other solution character
                // accepts either state.
                if (solutionString[index] == '.' && tile.CurrentContentType == BoardTileContentType.FullSure)
                {
                    if (highlightError) HighlightError(tile);
                    return false;
                }
                else if (solutionString[index] == 'X' && tile.CurrentContentType != BoardTileContentType.FullSure)			//X
                {
                    if (highlightError) HighlightError(tile);
                    return false;
                }
            }

            return true;																	
        }

        protected override void HighlightError(BoardTile tile)
        {
            // Corrects the whole region at once: the region's first tile is flipped and its new
            // state is copied to every tile in the region.
            int firstRegionTileIndex = RegionHelper.FindFirstRegionTileIndex(regions, tile);
            BoardTile firstRegionTile = tiles[firstRegionTileIndex];

            if (AppDelegate.SoundOnTap) SoundHelpers.PlaySound(SoundType.Click);

            TileStatus status = null;

            bool isPainted = (firstRegionTile.CurrentContentType == BoardTileContentType.FullSure);
            if (isPainted)
            {
                status = firstRegionTile.SelectEmptyUndefined();
            }
            else
            {
                status = firstRegionTile.SelectFullShape(FillShape.Square);
            }
            puzzleStatus.Add(status);																	

            // !isPainted is the state just given to the first tile, since that tile was flipped
            // from isPainted.
            FillNeighboursRegion(regions[firstRegionTileIndex], !isPainted);									

            tile.Blink(BlinkType.Opacity);
        }

        protected void paintNurikabeTile_Tapped(object sender, EventArgs e)															
        {
            BoardTile tile = sender as BoardTile;

            RegionTileTapped(tile);
        }

        private void RegionTileTapped(BoardTile tile)																					
        {
            int firstRegionTileIndex = RegionHelper.FindFirstRegionTileIndex(regions, tile);
            BoardTile firstRegionTile = tiles[firstRegionTileIndex];

            if (AppDelegate.SoundOnTap) SoundHelpers.PlaySound(SoundType.Click);

            TileStatus status = null;

            // The region's first tile holds the region's state, while the tapped tile may be any
            // member of the region.
            bool isPainted = firstRegionTile.CurrentContentType == BoardTileContentType.FullSure;									
            if (isPainted)
            {
                status = firstRegionTile.SelectEmptyUndefined();
            }
            else
            {
                status = firstRegionTile.SelectFullShape(FillShape.Square);
            }
            puzzleStatus.Add(status);																	

            // Read again after the toggle so the fill follows the state the first tile actually
            // ended in.
            isPainted = firstRegionTile.CurrentContentType == BoardTileContentType.FullSure;												
            FillNeighboursRegion(regions[firstRegionTileIndex], isPainted);								

            CheckWinning();																				
        }

        private void FillAllRegions(bool checkWinning = true)																			
        {
            // Regions already filled, so each region is filled once, from the first of its tiles
            // met in tiles order.
            List<int> doneList = new List<int>();													

            foreach (BoardTile tile in tiles)														
            {
                int currRegionInt = regions[tile.Index];											
                if (!doneList.Contains(currRegionInt))												
                {
                    // A region whose first-met tile is painted becomes fully painted; otherwise
                    // every tile in it is cleared.
                    if (tile.CurrentContentType == BoardTileContentType.FullSure)					
                    {
                        FillNeighboursRegion(currRegionInt, true);									
                    }
                    else
                    {
                        FillNeighboursRegion(currRegionInt, false);									
                    }

                    doneList.Add(currRegionInt);													
                }
            }

            if (checkWinning) CheckWinning();															
        }

        /// <summary>
        /// Scans every tile index and applies the state to the tiles in regionInt; these selections
        /// are not added to puzzleStatus.
        /// </summary>
        private void FillNeighboursRegion(int regionInt, bool fill)																		
        {
            for (int index = 0; index < regions.Length; index++)									
            {
                if (regions[index] == regionInt)													
                {
                    if (fill)
                    {
                        tiles[index].SelectFullShape(FillShape.Square);								
                    }
                    else
                    {
                        tiles[index].SelectEmptyUndefined();										
                    }
                }
            }
        }
    }
}
