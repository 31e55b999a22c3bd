/*
 * Builds a grid ten columns wide and boardSize rows tall from dot-separated cell values, lets the
 * player enter a digit from 0 to 9 in each open cell, and checks entries against a dot-separated
 * solution. SetupBoard splits both strings, sizes tiles to a tenth of the bar width and creates
 * tiles in row-major order, so tiles[i] matches solutionValues[i]. The last row is shaded, and its
 * given values use the normal brush.
 */
using Android.App;
using Android.Content.PM;
using System;

namespace RenteTo {
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class TennerGridBoardPage : BaseBoardPage {
		protected string[] initiallySolvedTiles;
		protected string[] solutionValues;

		public TennerGridBoardPage() : base(GameType.TennerGrid, " 0123456789?") {
		}

		protected override void SetupBoard() {
			initialSetup = puzzleDetails[2];
			solutionString = puzzleDetails[3];

			// A dot separates every two cells, so "3..5" is three cells: "3", open, "5". An empty
			// entry marks an open cell, and an entry may hold more than one character.
			initiallySolvedTiles = initialSetup.Split(new char[] { '.' }, StringSplitOptions.None);
			if (string.IsNullOrEmpty(solutionString)) {
				// With no solution the array holds one null per cell, keeping its length equal to
				// the tile count.
				solutionValues = new string[boardSize * 10];
			} else {
				solutionValues = solutionString.Split(new char[] { '.' }, StringSplitOptions.None);
			}

			tileWidth = MiddleBarView.Frame.Width / 10f;

			//Add board grid to Activity
			SetupBoardGrid(10, boardSize);


			float[] newRowY = new float[rowsY.Length + 1];
			Array.Copy(rowsY, newRowY, rowsY.Length);
			newRowY[newRowY.Length - 1] = newRowY[newRowY.Length - 2] + tileWidth;

			int tileIndex = 0;
			BoardTile boardTile = null;
			for (int i = 0; i < boardSize; i++) {
				for (int j = 0; j < 10; j++) {
					boardTile = CreateBoardTile(tileIndex, i == boardSize - 1);
					AddTileToBoardGrid(boardTile, i, j);
					tileIndex++;
				}
			}
		}

		protected BoardTile CreateBoardTile(int tileIndex, bool lastRow) {
			BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);
			string tileStr = initiallySolvedTiles[tileIndex];

			if (!string.IsNullOrEmpty(tileStr)) {
				boardTile.AddPossibleContent(BoardTileContentType.TextFixed, tileStr, brush: lastRow ? ContentBrush.Normal : ContentBrush.Subtle);
				boardTile.CycleContent();
			} else {
				boardTile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
				for (int i = 0; i < 10; i++) {
					boardTile.AddPossibleContent(BoardTileContentType.TextFixed, i.ToString());
				}
				boardTile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

				boardTile.Tapped += tile_Tapped;
				boardTile.Held += tile_Held;

				// Selects the first content, the undefined state, so open cells start blank.
				boardTile.ChangeContent(0);
			}

			if (lastRow) {
				boardTile.SetBackground(ContentBrush.Subtle);
			}

			tiles.Add(boardTile);

			return boardTile;
		}

		protected override bool CheckSolution(bool highlightError) {
			// Loops over solutionValues rather than the tile count; a tile showing anything but a
			// number fails, and so does any text differing from the entry.
			for (int i = 0; i < solutionValues.Length; i++) {
				BoardTile boardTile = tiles[i];

				if (boardTile.CurrentContentType == BoardTileContentType.TextFixed) {
					if (boardTile.GetCurrentFixedTextValue() != solutionValues[i]) {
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
            // Snapshots the tile before the correction so the recorded status holds both the old
            // and the new state.
            TileStatus beforeStatus = new TileStatus(tile);

            tile.SelectTextFixedValue(solutionValues[tile.Index]);
            TileStatus afterStatus = new TileStatus(tile, beforeStatus);

            puzzleStatus.Add(afterStatus);

            tile.Blink();
		}
	}
}
