/*
 * Builds a Tents board: a boardSize-square playing grid plus one extra row below it and one extra
 * column to its right, which hold fixed clue text. In the solution string 'T' marks a fixed tree
 * and 'C' a tent cell. Every other cell is editable and cycles through empty, sure-empty, tent and
 * note. Only playing tiles go into the tiles list, in row-major order, so CheckSolution and
 * HighlightError can index solutionString by tile position.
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
	[Activity(Label = "Tents",
		ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class TentsBoardPage : BaseBoardPage
    {
		public TentsBoardPage(): base(GameType.Tents, " •▲?")
        {
        }

        #region Activity / View Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Create your application here
            var extras = this.Intent.Extras;
            this.SelectedLevel = extras.GetInt("SelectedLevel");
            this.TestQuickInputPanel = extras.GetInt("TestQuickInput") == 1;
            base.OnCreate(savedInstanceState);
        }

        #endregion

        #region Board Methods

        protected override void SetupBoard()
        {
            // Clue text: the first boardSize characters fill the bottom row from left to right,
            // the next boardSize fill the right column from top to bottom, and '.' means blank.
            // For boardSize 6, characters 0 to 5 go below the board and 6 to 11 beside it.
            string outerBoardFixedValues = this.puzzleDetails[2];
            this.solutionString = this.puzzleDetails[3];
            int gridSize = this.boardSize + 1;
            // The extra clue row and column count as one more tile each way, e.g. width 700 and
            // boardSize 6 give 100 per tile.
            this.tileWidth = (float)this.MiddleBarView.Frame.Width / (float)gridSize;
            this.SetupBoardGrid(gridSize, 0);
            int tileIndex = 0;
            int fixedValueIndex = 0;
            BoardTile boardTile;
            // Clue tiles all use index 0 and are not added to tiles, so tiles holds only the
            // playing cells, whose indices match solutionString.
            for (int i = 0; i < gridSize - 1; i++)
            {
                boardTile = this.CreateOuterBoardTile(0, outerBoardFixedValues[fixedValueIndex].ToString());
                this.AddTileToBoardGrid(boardTile, gridSize - 1, i);
                fixedValueIndex++;
            }
            for (int i = 0; i < gridSize - 1; i++)
            {
                boardTile = this.CreateOuterBoardTile(0, outerBoardFixedValues[fixedValueIndex].ToString());
                this.AddTileToBoardGrid(boardTile, i, gridSize - 1);
                fixedValueIndex++;
            }
            for (int i = 0; i < gridSize - 1; i++)
            {
                for (int j = 0; j < gridSize - 1; j++)
                {
                    boardTile = this.CreateBoardTile(tileIndex);
                    this.AddTileToBoardGrid(boardTile, i, j);
                    tileIndex++;
                }
            }
        }

        /// <summary>
        /// A clue tile has a single fixed-text content, blank for '.'. It has no borders and no tap
        /// or hold handlers; CycleContent makes the text the shown content.
        /// </summary>
        private BoardTile CreateOuterBoardTile(int tileIndex, string outerBoardFixedValue)
        {
            BoardTile returnedTile = new BoardTile(this, this.tileWidth, tileIndex);
            if (outerBoardFixedValue != ".")
            {
                returnedTile.AddPossibleContent(
                    BoardTileContentType.TextFixed,
                    outerBoardFixedValue,
                    null,
                    ContentBrush.Subtle,
                    FillShape.Square,
                    1f
                    );
            }
            else
            {
                returnedTile.AddPossibleContent(
                    BoardTileContentType.TextFixed,
                    "",
                    null,
                    ContentBrush.Subtle,
                    FillShape.Square,
                    1f
                    );
            }
            returnedTile.CycleContent();
            returnedTile.SetBorder(TileBorders.NoTileBorders);
            returnedTile.FadeIn();
            return returnedTile;
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        { 
            BoardTile returnedTile = new BoardTile(this, this.tileWidth, tileIndex);
            // Tree cells come from the solution string, so solutionString must hold at least
            // boardSize² characters.
            char tileValue = this.solutionString[tileIndex];
            if (tileValue != 'T')
            {
                returnedTile.AddPossibleContent(
                    BoardTileContentType.EmptyUndefined,
                    null,
                    null,
                    ContentBrush.Normal,
                    FillShape.Square,
                    1f
                );
                // The tap order setting swaps the tent and sure-empty entries, so the first tap
                // from empty gives a tent instead of a sure-empty mark.
                if (!AppDelegate.InvertTapOrder)
                {
                    returnedTile.AddPossibleContent(
                        BoardTileContentType.EmptySure,
                        null,
                        null,
                        ContentBrush.Normal,
                        FillShape.Square,
                        1f
                    );
                    returnedTile.AddPossibleContent(
                        BoardTileContentType.Image,
                            null,
                            "TileContent_tent",
                            ContentBrush.Normal,
                            FillShape.Square,
                            1f
                    );
                }
                else
                {
                    returnedTile.AddPossibleContent(
                        BoardTileContentType.Image,
                            null,
                            "TileContent_tent",
                            ContentBrush.Normal,
                            FillShape.Square,
                            1f
                    );
                    returnedTile.AddPossibleContent(
                        BoardTileContentType.EmptySure,
                        null,
                        null,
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
            }
            else
            {
                // Trees are fixed images with no tap or hold handlers.
                returnedTile.AddPossibleContent(
                    BoardTileContentType.Image,
                        null,
                        "TileContent_tree",
                        ContentBrush.Normal,
	                    FillShape.Square,
	                    1f
                        );
                returnedTile.CycleContent();
            }
            this.tiles.Add(returnedTile);
            return returnedTile;
        }

        /// <summary>
        /// Stops at the first mismatch in row-major order. A tent on a cell that is not 'C' fails,
        /// and so does any other content on a 'C' cell. There is no check for an empty solution
        /// string.
        /// </summary>
        protected override bool CheckSolution(bool highlightError)
        {
            for (int i = 0; i < this.boardSize * this.boardSize; i++)
            {
                BoardTile tile = this.tiles[i];
                // Trees are also Image content, so tree cells are skipped rather than being taken
                // for tents.
                if (this.solutionString[i] != 'T')
                {
                    if (tile.CurrentContentType == BoardTileContentType.Image)
                    {
                        if (this.solutionString[i] != 'C')
                        {
                            if (highlightError)
                            {
                                this.HighlightError(tile);
                            }
                            return false;
                        }
                    } 
                    else if (this.solutionString[i] == 'C')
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
        /// Sets the tile to what the solution needs: sure-empty for a non-'C' cell, or the tent for
        /// a 'C' cell. It then records the status and blinks the background.
        /// </summary>
        protected override void HighlightError(BoardTile tile)
        {
            TileStatus status;
            if (this.solutionString[tile.Index] != 'C')
            {
                status = tile.SelectEmptySure();
            }
            else
            {
                status = tile.SelectImage();
            }
            this.puzzleStatus.Add(status);
            tile.Blink(BlinkType.Background);
        }
        #endregion
    }
}
