/*
 * Runs a board where the player fills open cells with numbers, and thick borders are drawn around
 * groups of equal, orthogonally connected numbers. SetupBoard scans the solution for its largest
 * digit, which fixes how many numbers each open cell offers, then builds tiles in row-major order.
 * BorderUpTatamino recomputes every tile's borders from the numbers currently shown. It is rerun
 * after loading, after each tap on an open cell, after undo and restart, and after a highlighted
 * error. It relies on IsAreaComplete and GetNeighborTiles, which share the checkedTiles list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Widget;

namespace RenteTo {
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class TataminoBoardPage : BaseBoardPage {

		/// <summary>
		/// Largest digit in the solution; open cells offer the numbers 1 through this value.
		/// </summary>
		int maxNumber;
        /// <summary>
        /// Uniform thick border used for any tile showing "1", which is always boxed on all four
        /// sides.
        /// </summary>
        TileBorders oneBorder = new TileBorders(TileBorders.ThickThickness);

		/// <summary>
		/// Cells already visited by the current flood fill, stored as Point(row, column);
		/// IsAreaComplete clears it before each fill.
		/// </summary>
		List<Point> checkedTiles = new List<Point>();

		public TataminoBoardPage() : base(GameType.Tatamino, " 123?") {
			this.UndoFired += TataminoBoardPage_UndoFired;
			this.RestartFired += TataminoBoardPage_RestartFired;
		}

		protected override void SetupBoard() {
			initialSetup = puzzleDetails[2];

			solutionString = puzzleDetails[3];

			for (int i = 0; i < solutionString.Length; i++) {
				if (solutionString[i] != '.') {
					// Each non-'.' solution character is parsed as a single digit; e.g. a solution
					// using 1, 2 and 3 sets maxNumber to 3.
					int solutionNum = int.Parse(solutionString[i].ToString());
					if (solutionNum > maxNumber) {
						maxNumber = solutionNum;

					}
				}
			}

			//Compute tile width
			tileWidth = (float)MiddleBarView.Frame.Width / boardSize - 0.1f;

			//Add board grid to Activity
			SetupBoardGrid(boardSize);

			int tileIndex = 0;
			BoardTile boardTile = null;
			for (int i = 0; i < boardSize; i++) {
				for (int j = 0; j < boardSize; j++) {
					boardTile = CreateBoardTile(tileIndex);
					AddTileToBoardGrid(boardTile, i, j);
					tileIndex++;
				}
			}
		}

		protected override BoardTile CreateBoardTile(int tileIndex) {
			BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);
			if (initialSetup[tileIndex] == '.') {
				boardTile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
				// With maxNumber 3 the tap cycle is undefined, "1", "2", "3", then a note.
				for (int i = 0; i < maxNumber; i++) {
					boardTile.AddPossibleContent(BoardTileContentType.TextFixed, (i + 1).ToString());
				}
				boardTile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

				boardTile.Tapped += tile_Tapped;
				boardTile.Held += tile_Held;

                // Border-up all tiles
                boardTile.Tapped += tile_TappedBorderUp;

                tiles.Add(boardTile);
			} else {
				boardTile.AddPossibleContent(BoardTileContentType.TextFixed, initialSetup[tileIndex].ToString(), brush: ContentBrush.Subtle);
				boardTile.CycleContent();

				tiles.Add(boardTile);
			}

			return boardTile;
		}

		protected override bool CheckSolution(bool highlightError) {
			for (int i = 0; i < boardSize * boardSize; i++) {
				BoardTile boardTile = tiles[i];

				if (boardTile.CurrentContentType == BoardTileContentType.TextFixed) {
					// Only the first character of the shown text is compared, as the solution
					// holds one digit per cell; any tile not showing a number fails.
					if (boardTile.GetCurrentFixedTextValue()[0] != solutionString[i]) {
						if (highlightError) {
							HighlightError(boardTile);
						}

						return false;
					}
				} else {
					if (highlightError) {
						HighlightError(boardTile);
					}

					return false;
				}
			}

			return true;
		}

		protected override void HighlightError(BoardTile tile) {
			TileStatus tileStatus = tile.SelectTextFixedValue(solutionString[tile.Index].ToString());

			puzzleStatus.Add(tileStatus);

            tile.Blink();

            // The corrected value can change group outlines, so borders are redrawn.
            BorderUpTatamino();
        }

        private void TataminoBoardPage_RestartFired(object sender, EventArgs e) {
            BorderUpTatamino();
        }

        private void TataminoBoardPage_UndoFired(object sender, EventArgs e) {
            BorderUpTatamino();
        }

		protected override void OnPuzzleLoadCompleted() {
			base.OnPuzzleLoadCompleted();

			BorderUpTatamino();
		}

		void tile_TappedBorderUp(object sender, EventArgs e) {
			BorderUpTatamino();
		}

        /// <summary>
        /// Each tile starts with thin borders and gets a thick one on every board edge. An inner
        /// side turns thick only when the tile shows a number and either the neighbour shows a
        /// different number, or the neighbour is empty and the tile's group is already complete.
        /// Empty tiles keep thin inner sides.
        /// </summary>
        void BorderUpTatamino() {
			//Set border for tiles
			for (int y = 0; y < boardSize; y++) {
				for (int x = 0; x < boardSize; x++) {
					int tileIndex = x + (y * boardSize);
					BoardTile boardTile = tiles[tileIndex];
					TileBorders tileBorders = new TileBorders(TileBorders.MinThickness);
					string tileValue = boardTile.GetCurrentFixedTextValue();

					// A "1" is a complete group by itself, so it gets thick borders all round and
					// skips the neighbour tests.
					if(tileValue == "1") {
						boardTile.SetBorder(oneBorder);
						continue;
					}

					bool isAreaComplete = IsAreaComplete(tileValue, y, x);
                    
					//Top
					if (y == 0) {
						tileBorders.Top = TileBorders.ThickThickness;
					} else {
                        if (!string.IsNullOrEmpty(tileValue)) {
                            string topValue = tiles[tileIndex - boardSize].GetCurrentFixedTextValue();
                            // Example: two adjacent "2" tiles form a complete group, so the side
                            // between them stays thin while their sides facing empty cells turn
                            // thick; with only one "2" placed, those empty-facing sides stay thin.
                            if ((string.IsNullOrEmpty(topValue) && isAreaComplete) || (topValue != tileValue && !string.IsNullOrEmpty(topValue))) {
                                tileBorders.Top = TileBorders.ThickThickness;
                            }
                        }
                    }

					//Bottom
					if (y == boardSize - 1) {
						tileBorders.Bottom = TileBorders.ThickThickness;
					} else {
                        if (!string.IsNullOrEmpty(tileValue)) {
                            string bottomValue = tiles[tileIndex + boardSize].GetCurrentFixedTextValue();
                            if ((string.IsNullOrEmpty(bottomValue) && isAreaComplete) || (bottomValue != tileValue && !string.IsNullOrEmpty(bottomValue))) {
                                tileBorders.Bottom = TileBorders.ThickThickness;
                            }
                        }
                    }

					//Left
					if (x == 0) {
						tileBorders.Left = TileBorders.ThickThickness;
					} else {
                        if (!string.IsNullOrEmpty(tileValue)) {
                            string leftValue = tiles[tileIndex - 1].GetCurrentFixedTextValue();
                            if ((string.IsNullOrEmpty(leftValue) && isAreaComplete) || (leftValue != tileValue && !string.IsNullOrEmpty(leftValue))) {
                                tileBorders.Left = TileBorders.ThickThickness;
                            }
                        }
                    }

					//Right
					if (x == boardSize - 1) {
						tileBorders.Right = TileBorders.ThickThickness;
					} else {
                        if (!string.IsNullOrEmpty(tileValue)) {
                            string rightValue = tiles[tileIndex + 1].GetCurrentFixedTextValue();
                            if ((string.IsNullOrEmpty(rightValue) && isAreaComplete) || (rightValue != tileValue && !string.IsNullOrEmpty(rightValue))) {
                                tileBorders.Right = TileBorders.ThickThickness;
                            }
                        }
                    }

					tiles[tileIndex].SetBorder(tileBorders);
				}
			}
		}

		/// <summary>
		/// Returns false for an empty tile. Otherwise it counts the connected tiles showing
		/// areaNumber and reports complete when the count reaches or exceeds that number, so three
		/// joined "2" tiles also count as complete. A value that fails to parse leaves areaSize at
		/// 0 and counts as complete.
		/// </summary>
		private bool IsAreaComplete(string areaNumber, int row, int column) {
			if (string.IsNullOrEmpty(areaNumber)) {
				return false;
			}

			checkedTiles.Clear();

			int areaSize = 0;
			int.TryParse(areaNumber, out areaSize);

			int tilesInArea = 0;
			tilesInArea = GetNeighborTiles(areaNumber, row, column);

			if (tilesInArea >= areaSize) {
				return true;
			}

			return false;
		}

		private int GetNeighborTiles(string areaNumber, int row, int column) {
			// Depth-first flood fill: the start cell counts as 1, and each orthogonal neighbour
			// with the same text adds its own count, while checkedTiles keeps a cell from being
			// counted twice.
			Point p = new Point(row, column);
			if (checkedTiles.Contains(p)) {
				return 0;
			}

			checkedTiles.Add(p);

			int total = 1;
			// TOP
			if (row > 0 && areaNumber == tiles[(((row - 1) * boardSize) + column)].GetCurrentFixedTextValue()) {
				total += GetNeighborTiles(areaNumber, row - 1, column);
			}

			// BOTTOM
			if (row < boardSize - 1 && areaNumber == tiles[(((row + 1) * boardSize) + column)].GetCurrentFixedTextValue()) {
				total += GetNeighborTiles(areaNumber, row + 1, column);
			}

			// LEFT
			if (column > 0 && areaNumber == tiles[(row * boardSize) + column - 1].GetCurrentFixedTextValue()) {
				total += GetNeighborTiles(areaNumber, row, column - 1);
			}

			// RIGHT
			if (column < boardSize - 1 && areaNumber == tiles[((row * boardSize) + column + 1)].GetCurrentFixedTextValue()) {
				total += GetNeighborTiles(areaNumber, row, column + 1);
			}

			return total;
		}
	}
}
