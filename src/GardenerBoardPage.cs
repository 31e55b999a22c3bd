/*
 * Sets up a square Gardener puzzle, where each tile can hold a flower, and checks the player's
 * flowers against a solution string in which 'X' marks a flower cell and any other character marks
 * a non-flower cell. SetupBoard reads the start layout, border layout and solution from
 * puzzleDetails, then creates tiles row by row, so the shared tiles list, initialSetup and
 * solutionString all use the same row-major index. CheckSolution and GetSolutionString both walk
 * that list by index, and HighlightError sets a wrong tile to the state the solution calls for.
 */
using System;
using System.Drawing;

using Android.App;
using Android.Content.PM;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace RenteTo
{
    [Activity(
        ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class GardenerBoardPage : BaseBoardPage
    {
        #region Fields

        /// <summary>
        /// Border layout text read from puzzleDetails[3] in SetupBoard and passed on to BorderUp
        /// once every tile exists.
        /// </summary>
        string bordersLayout = "";

        #endregion
        #region Constructors

        public GardenerBoardPage(): base(GameType.Gardener, " ۝۞?")
        {
        }
        #endregion

        #region Board Methods

        protected override void SetupBoard()
        {
            // Entries 2, 3 and 4 of puzzleDetails hold the start layout, border layout and
            // solution; CreateBoardTile reads initialSetup, so this must come before the tile
            // loop.
            this.initialSetup = this.puzzleDetails[2];
            this.bordersLayout = this.puzzleDetails[3];
            this.solutionString = this.puzzleDetails[4];
            // Tiles split the middle bar's width evenly, e.g. width 600 and boardSize 6 give 100
            // per tile.
            this.tileWidth = (float)this.MiddleBarView.Frame.Width / (float)this.boardSize;
            this.SetupBoardGrid(this.boardSize, 0);
            int tileIndex = 0;
            BoardTile boardTile = null;
            for (int i = 0; i < this.boardSize; i++)
            {
                for (int j = 0; j < this.boardSize; j++)
                {
                    boardTile = this.CreateBoardTile(tileIndex);
                    this.AddTileToBoardGrid(boardTile, i, j);
                    tileIndex++;
                }
            }
            // Borders are drawn after the loop, once every tile has been placed in the grid.
            this.BorderUp(this.bordersLayout, TileBorders.Thickness.ThickThickness, TileBorders.Thickness.MinThickness, 0);
        }

        /// <summary>
        /// Content is added in cycling order: empty, a small circle that marks the cell as sure to
        /// be empty, a flower, then a note. A tile whose initialSetup character is not a space also
        /// shows that character, parsed, as fixed background text.
        /// </summary>
        protected override BoardTile CreateBoardTile(int tileIndex)
        { 
            BoardTile returnedTile = new BoardTile(this, this.tileWidth, tileIndex);
            returnedTile.AddPossibleContent(
                BoardTileContentType.EmptyUndefined,
                null,
                null,
                ContentBrush.Normal,
                FillShape.Square,
                1f
            );
            returnedTile.AddPossibleContent(
                BoardTileContentType.FullSure,
                null,
                null,
                ContentBrush.Subtle,
                FillShape.EmptyCircle,
                0.25f
            );
            // initialSetup must hold at least boardSize² characters, one per tile in row-major
            // order; a space means no clue.
            char initialValue = this.initialSetup[tileIndex];
            if (initialValue != ' ')
            {
                returnedTile.SetBackgroundItem(
                    BoardTileContentType.TextFixed,
                    BaseBoardPage.ParseCharEsa(initialValue, 'F').ToString(),
                    null,
                    ContentBrush.Normal,
                    FillShape.Square,
                    0.9f,
                    true
                );

                // On a clue tile the flower is drawn with the accent brush at 0.65 scale, so it
                // does not fill the tile the way the plain flower below does.
                returnedTile.AddPossibleContent(
                    BoardTileContentType.Image,
	                    null,
                        "Images/TileContent/flower_red.png",
	                    ContentBrush.Accent,
	                    FillShape.Square,
                        0.65f
		        );
            } else
            {
                returnedTile.AddPossibleContent(
                    BoardTileContentType.Image,
                        null,
                        "Images/TileContent/flower_red.png",
                        ContentBrush.Normal,
                        FillShape.Square,
                        1f
                    );   
            }
            returnedTile.AddPossibleContent(
            BoardTileContentType.Note,
                null,
                null,
                ContentBrush.Accent,
                FillShape.Square,
                1f
            );
            returnedTile.Tapped += tile_Tapped;
            returnedTile.Held += tile_Held;
            this.tiles.Add(returnedTile);
            return returnedTile;
        }

        /// <summary>
        /// Returns false when there is no solution, and otherwise stops at the first mismatch in
        /// row-major order. A flower where the solution has no 'X' fails, and so does any
        /// non-flower content, circle or note included, where the solution has 'X'. Only that first
        /// wrong tile is highlighted.
        /// </summary>
        protected override bool CheckSolution(bool highlightError)
        {
            if (this.solutionString.Length == 0)
            {
                return false;
            }
            for(int i = 0; i < this.boardSize * this.boardSize; i++)
            {
                BoardTile tile = this.tiles[i];
                if (tile.CurrentContentType == BoardTileContentType.Image)
                {
                    if (this.solutionString[i] != 'X')
                    {
                        if (highlightError)
                        {
                            this.HighlightError(tile);
                        }
                        return false;
                    }
                }
                else
                {
                    
                    if (this.solutionString[i] == 'X')
                    {
                        if (highlightError)
                        {
                            this.HighlightError(tile);
                        }
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Puts the tile into the state the solution calls for: the flower when the solution has
        /// 'X', the circle mark otherwise. It then records the returned status in puzzleStatus and
        /// blinks the tile.
        /// </summary>
        protected override void HighlightError(BoardTile tile)
        {
            TileStatus status;
            if (this.solutionString[tile.Index] == 'X')
            {
                status = tile.SelectImage();
            }
            else
            {
                status = tile.SelectFullShape(FillShape.EmptyCircle);
            }
            this.puzzleStatus.Add(status);
            tile.Blink(BlinkType.Opacity);
        }

        /// <summary>
        /// Uses the same encoding as the solution: 'X' for a flower and '.' for anything else. For
        /// example, a 2x2 board with a flower only on tile 1 gives ".X..".
        /// </summary>
        protected override string GetSolutionString()
        {
            string solutionString = "";
            for (int i = 0; i < this.boardSize * this.boardSize; i++)
            {
                if (this.tiles[i].CurrentContentType == BoardTileContentType.Image)
                {
                    solutionString += "X";
                }
                else
                {
                    solutionString += ".";
                }
            }
            return solutionString;
        }
        #endregion
    }
}
