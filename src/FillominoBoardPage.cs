/*
 * Runs a Fillomino board. Editable tiles cycle through blank, the numbers 1 to maxNumber and a
 * note, while given tiles show one fixed number. After each tap, undo, restart, load and error
 * highlight, BorderUpFillomino redraws every tile's borders. A side is thick on the board edge,
 * between two different numbers, and toward an empty tile once the region reaches its size.
 * IsAreaComplete sizes a region by a flood fill in GetNeighborTiles, and the two share the
 * checkedTiles visit list.
 */
namespace RenteTo
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using Android.App;
    using Android.Content.PM;

    [Activity(Label = "Fillomino", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class FillominoBoardPage : BaseBoardPage
    {
        /// <summary>
        /// Holds the largest value in the solution, which starts at 0. It sets how many numbers an
        /// editable tile offers.
        /// </summary>
        private int maxNumber;
        /// <summary>
        /// A single shared border set, thick on every side, for tiles showing "1", since a region
        /// of one cell is always closed.
        /// </summary>
        private TileBorders oneBorder = new TileBorders(TileBorders.ThickThickness);

        /// <summary>
        /// Cells already visited by the flood fill, stored as (row, column) points. The list is
        /// cleared at the start of each IsAreaComplete call.
        /// </summary>
        private List<Point> checkedTiles = new List<Point>();

        public FillominoBoardPage()
        : base(GameType.Fillomino, " 123456789?")
        {
            this.UndoFired += FillominoBoardPage_UndoFired;
            this.RestartFired += FillominoBoardPage_RestartFired;
        }

        protected override void SetupBoard()
        {
            this.initialSetup = this.puzzleDetails[2];
            this.solutionString = this.puzzleDetails[3];

            // An optional fifth field selects a variant rule to show in the info panel.
            if (this.puzzleDetails.Length > 4)
            {
                string instructionSetId = this.puzzleDetails[4];
                if (!string.IsNullOrEmpty(instructionSetId))
                {
                    string[] instructionSets = new string[8]
                    {
                        "No Rectangles",
                        "Only Rectangles",
                        "No 2x2 Squares",
                        "Non Consecutive",
                        "Consecutive",
                        "No Row or Column Repeats",
                        "All Odds",
                        "All Evens",
                    };

                    // The ids run parallel to the names above. The id must be one of these eight,
                    // because Array.IndexOf returns -1 otherwise and indexing with -1 throws.
                    string[] instructionSetIds = new string[8] { "r", "R", "S", "c", "C", "N", "O", "E" };
                    var instructionSetIndex = Array.IndexOf(instructionSetIds, instructionSetId);
                    SetInfoPanelImages("Images/Instructions/info.png", 1, instructionSets[instructionSetIndex]);
                }
            }

            // For example, if the solution characters parse to 3, 1 and 5, maxNumber becomes 5 and
            // each editable tile offers 1 to 5. Characters equal to '.' are skipped.
            for (int i = 0; i < this.solutionString.Length; i++)
            {
                if (this.solutionString[i] != '.')
                {
                    int value = ParseCharEsa(this.solutionString[i]);
                    if (value > this.maxNumber)
                    {
                        this.maxNumber = value;
                    }
                }
            }

            // Each tile is 0.1 units narrower than an even share of the bar width, unlike the
            // other pages.
            this.tileWidth = (float)this.MiddleBarView.Frame.Width / boardSize - 0.1f;

            this.SetupBoardGrid(this.boardSize, 0);

            int tileIndex = 0;
            BoardTile tile = null;

            for (int row = 0; row < this.boardSize; row++)
            {
                for (int column = 0; column < this.boardSize; column++)
                {
                    tile = this.CreateBoardTile(tileIndex);
                    this.AddTileToBoardGrid(tile, row, column);

                    tileIndex++;
                }
            }
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, this.tileWidth, tileIndex);

            if (this.initialSetup[tileIndex] == '.')
            {
                // The order added here is the order the content cycles: blank, then 1 to
                // maxNumber, then a note.
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null);
                for (int i = 0; i < this.maxNumber; i++)
                {
                    tile.AddPossibleContent(BoardTileContentType.TextFixed, (i + 1).ToString(), null, ContentBrush.Normal);
                }

                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent);

                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;

                // This handler is subscribed after tile_Tapped, so the redraw sees the tile's new
                // content.
                tile.Tapped += tile_TappedBorderUp;

                this.tiles.Add(tile);
            }
            else
            {
                int initValue = ParseCharEsa(this.initialSetup[tileIndex]);
                tile.AddPossibleContent(BoardTileContentType.TextFixed, initValue.ToString(), null, ContentBrush.Subtle);
                // A given tile has a single content item, and one cycle selects it. No tap or hold
                // handlers are attached, so it cannot be changed.
                tile.CycleContent();

                this.tiles.Add(tile);
            }

            return tile;
        }

        /// <summary>
        /// Every tile must show a fixed number equal to the solution's number. A blank or a note
        /// fails at once.
        /// </summary>
        protected override bool CheckSolution(bool highlightError)
        {
            int tileCount = this.boardSize * this.boardSize;
            for (int i = 0; i < tileCount; i++)
            {
                BoardTile tile = this.tiles[i];
                if (tile.CurrentContentType == BoardTileContentType.TextFixed)
                {
                    // The comparison is made as strings, so a solution character is parsed and
                    // converted back to text, such as "4", before matching the tile's text.
                    string number = ParseCharEsa(this.solutionString[i]).ToString();
                    if (tile.GetCurrentFixedTextValue() != number)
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
                    if (highlightError)
                    {
                        this.HighlightError(tile);
                    }

                    return false;
                }
            }

            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            string number = ParseCharEsa(this.solutionString[tile.Index]).ToString();
            // Sets the tile to the solution's number. All borders are then redrawn because a
            // changed number can move region edges.
            TileStatus tileStatus = tile.SelectTextFixedValue(number);

            this.puzzleStatus.Add(tileStatus);
            tile.Blink(BlinkType.Opacity, null);
            this.BorderUpFillomino();
        }

        private void FillominoBoardPage_RestartFired(object sender, EventArgs e)
        {
            this.BorderUpFillomino();
        }

        private void FillominoBoardPage_UndoFired(object sender, EventArgs e)
        {
            this.BorderUpFillomino();
        }

        protected override void OnPuzzleLoadCompleted()
        {
            base.OnPuzzleLoadCompleted();

            this.BorderUpFillomino();
        }

        private void tile_TappedBorderUp(object sender, EventArgs e)
        {
            this.BorderUpFillomino();
        }

        /// <summary>
        /// Recomputes every tile's borders from its own number and the numbers of its four
        /// neighbours.
        /// </summary>
        private void BorderUpFillomino()
        {
            for (int row = 0; row < this.boardSize; row++)
            {
                for (int column = 0; column < this.boardSize; column++)
                {
                    int index = column + row * this.boardSize;

                    BoardTile tile = this.tiles[index];
                    // An empty result means the tile shows no number. Such a tile keeps thin inner
                    // sides and is thick only along the board edge.
                    string number = tile.GetCurrentFixedTextValue();
                    // A "1" skips both the flood fill and the side checks.
                    if (number == "1")
                    {
                        tile.SetBorder(this.oneBorder);
                    }
                    else
                    {
                        // This is false for an empty tile. It is computed once per tile and reused
                        // for all four sides.
                        bool isAreaComplete = this.IsAreaComplete(number, row, column);

                        string compareValue;
                        // Sides start thin and are thickened one by one below.
                        TileBorders borders = new TileBorders(TileBorders.MinThickness);

                        //Top
                        if (row == 0)
                        {
                            borders.Top = TileBorders.ThickThickness;
                        }
                        else if (!string.IsNullOrEmpty(number))
                        {
                            compareValue = this.tiles[index - boardSize].GetCurrentFixedTextValue();
                            // A side is thick when the neighbour shows a different number, or when
                            // the neighbour is empty and the region is complete. For example,
                            // three connected "3" cells next to an empty tile get a thick edge,
                            // while two "3" cells leave it thin because the region can still grow.
                            if ((string.IsNullOrEmpty(compareValue) && isAreaComplete) ||
                            (compareValue != number && !string.IsNullOrEmpty(compareValue)))
                            {
                                borders.Top = TileBorders.ThickThickness;
                            }
                        }

                        //Bottom
                        if (row == boardSize - 1)
                        {
                            borders.Bottom = TileBorders.ThickThickness;
                        }
                        else if (!string.IsNullOrEmpty(number))
                        {
                            // Vertical neighbours are found at index ± boardSize, and the row
                            // checks keep those indexes inside the list.
                            compareValue = this.tiles[index + boardSize].GetCurrentFixedTextValue();
                            if ((string.IsNullOrEmpty(compareValue) && isAreaComplete) ||
                            (compareValue != number && !string.IsNullOrEmpty(compareValue)))
                            {
                                borders.Bottom = TileBorders.ThickThickness;
                            }
                        }

                        //Left
                        if (column == 0)
                        {
                            borders.Left = TileBorders.ThickThickness;
                        }
                        else if (!string.IsNullOrEmpty(number))
                        {
                            // The column == 0 check above keeps index - 1 from wrapping to the
                            // last tile of the previous row.
                            compareValue = this.tiles[index - 1].GetCurrentFixedTextValue();
                            if ((string.IsNullOrEmpty(compareValue) && isAreaComplete) ||
                            (compareValue != number && !string.IsNullOrEmpty(compareValue)))
                            {
                                borders.Left = TileBorders.ThickThickness;
                            }
                        }

                        //Right
                        if (column == boardSize - 1)
                        {
                            borders.Right = TileBorders.ThickThickness;
                        }
                        else if (!string.IsNullOrEmpty(number))
                        {
                            compareValue = this.tiles[index + 1].GetCurrentFixedTextValue();
                            if ((string.IsNullOrEmpty(compareValue) && isAreaComplete) ||
                            (compareValue != number && !string.IsNullOrEmpty(compareValue)))
                            {
                                borders.Right = TileBorders.ThickThickness;
                            }
                        }

                        // Updates this tile's borders with the sides set above.
                        this.tiles[index].SetBorder(borders);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the connected cells showing areaNumber, including this one, number at
        /// least that value. For example, five connected "4" cells count as complete.
        /// </summary>
        private bool IsAreaComplete(string areaNumber, int row, int column)
        {
            if (string.IsNullOrEmpty(areaNumber))
            {
                return false;
            }

            this.checkedTiles.Clear();

            int number = 0;
            // If parsing fails, number stays 0, so the method returns true.
            int.TryParse(areaNumber, out number);

            int count = 0;
            count = this.GetNeighborTiles(areaNumber, row, column);

            if (count >= number)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A recursive depth-first count of the orthogonally connected cells holding the same text.
        /// Visited cells return 0, so each cell is counted once. The recursion depth can reach the
        /// size of the region.
        /// </summary>
        private int GetNeighborTiles(string areaNumber, int row, int column)
        {
            Point point = new Point(row, column);
            if (this.checkedTiles.Contains(point))
            {
                return 0;
            }

            this.checkedTiles.Add(point);

            int count = 1;

            // Each direction first checks the board bounds, then compares the neighbour's text
            // with the region's value as strings.
            if (row > 0 && areaNumber == this.tiles[(row - 1) * this.boardSize + column].GetCurrentFixedTextValue())
            {
                count += this.GetNeighborTiles(areaNumber, row - 1, column);
            }

            if (row < boardSize - 1 && areaNumber == this.tiles[(row + 1) * this.boardSize + column].GetCurrentFixedTextValue())
            {
                count += this.GetNeighborTiles(areaNumber, row + 1, column);
            }

            if (column > 0 && areaNumber == this.tiles[row * this.boardSize + column - 1].GetCurrentFixedTextValue())
            {
                count += this.GetNeighborTiles(areaNumber, row, column - 1);
            }

            if (column < boardSize - 1 && areaNumber == this.tiles[row * this.boardSize + column + 1].GetCurrentFixedTextValue())
            {
                count += this.GetNeighborTiles(areaNumber, row, column + 1);
            }

            return count;
        }
    }
}
