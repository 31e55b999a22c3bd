/*
 * Builds a Number Crossing board as a square of inner playable tiles framed by a ring of fixed
 * clue tiles, then checks the player's entries against a solution string. SetupBoard reads the
 * pipe-separated clues and the solution from puzzleDetails, then lays out the ring and the inner
 * grid. Only inner tiles are registered in tiles, so CheckSolution and HighlightError can use a
 * tile's Index directly as a position in solutionString.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;


namespace RenteTo
{
	[Activity (Label = "Number Crossing", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]
	public class NumberCrossingBoardPage : BaseBoardPage
	{
		/// <summary>
		/// Clue texts from puzzleDetails[2], split on '|' and consumed in order: top row, bottom
		/// row, left column, right column.
		/// </summary>
		private string[] initialSetupSplitted;

		public NumberCrossingBoardPage () : base (GameType.NumberCrossing, " •123456789?")
		{
		}

		protected override void SetupBoard ()
		{
			initialSetup = puzzleDetails [2];
			solutionString = puzzleDetails [3];

			initialSetupSplitted = initialSetup.Split ('|');

			// boardSize is now the number of inner tiles
			int totalSize = boardSize + 2;

			// Tiles are sized so that totalSize of them fit across the bar; e.g. boardSize 5 gives
			// totalSize 7 and 20 clue entries read from initialSetupSplitted.
			tileWidth = ((float)MiddleBarView.Frame.Width / (float)totalSize);

			SetupBoardGrid (totalSize, 0);

			int actualTileIndex = 0;
			int numbersTileIndex = 0;

			BoardTile b = null;
			// Clue tiles all receive index 0 and are never added to tiles; only numbersTileIndex
			// advances through the clue array.
			for (int x = 1; x < totalSize - 1; x++) {
				b = CreateOuterBoardTile (actualTileIndex, initialSetupSplitted[numbersTileIndex]);
				AddTileToBoardGrid (b, 0, x);

				numbersTileIndex++;
			}

			for (int x = 1; x < totalSize - 1; x++) {
				b = CreateOuterBoardTile (actualTileIndex, initialSetupSplitted[numbersTileIndex]);
				AddTileToBoardGrid (b, totalSize - 1, x);

				numbersTileIndex++;
			}

			for (int x = 1; x < totalSize - 1; x++) {
				b = CreateOuterBoardTile (actualTileIndex, initialSetupSplitted[numbersTileIndex]);
				AddTileToBoardGrid (b, x, 0);

				numbersTileIndex++;
			}

			for (int x = 1; x < totalSize - 1; x++) {
				b = CreateOuterBoardTile (actualTileIndex, initialSetupSplitted[numbersTileIndex]);
				AddTileToBoardGrid (b, x, totalSize - 1);

				numbersTileIndex++;
			}

			// Inner tiles get indices 0 to boardSize*boardSize-1 in row-major order, matching
			// positions in solutionString.
			for (int x = 1; x < totalSize - 1; x++) {
				for (int y = 1; y < totalSize - 1; y++) {

					b = CreateBoardTile (actualTileIndex); 
					AddTileToBoardGrid (b, x, y);

					actualTileIndex++;
				}
			}
		}

		private BoardTile CreateOuterBoardTile (int tileIndex, string outerBoardFixedValue)
		{
			BoardTile b = new BoardTile (this, tileWidth, tileIndex);
			b.AddPossibleContent (BoardTileContentType.TextFixed, outerBoardFixedValue, null, ContentBrush.Subtle);

			b.CycleContent ();
			b.SetBorder (TileBorders.NoTileBorders);
			b.FadeIn ();

			return b;
		}

		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile b = new BoardTile (this, tileWidth, tileIndex);

			// Possible contents, in the order added: undecided, marked empty, digits 1 to 9, then
			// a note.
			b.AddPossibleContent (BoardTileContentType.EmptyUndefined);
			b.AddPossibleContent (BoardTileContentType.EmptySure);
			for (int i = 0; i < 9; i++) {
				b.AddPossibleContent (BoardTileContentType.TextFixed, (i+1).ToString());
			}
			b.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent);

			b.Tapped += tile_Tapped;
			b.Held += tile_Held;
			tiles.Add (b);

			return b;
		}

		protected override bool CheckSolution (bool highlightError)
		{
			if (string.IsNullOrEmpty (solutionString))
				return false;

			for (int i = 0; i < (boardSize*boardSize); i++) {
				BoardTile t = tiles [i];
				if (t.CurrentContentType == BoardTileContentType.TextFixed) {
					// A '.' in the solution means the cell holds no digit, so any digit there
					// fails, as does a digit that differs from the expected character; the first
					// mismatch ends the scan.
					if (solutionString [i] != '.' && t.GetCurrentFixedTextValue () [0] != solutionString [i]) {
						if (highlightError) {
							HighlightError (t);
						}
						return false;
					} else if (solutionString [i] == '.') {
						if (highlightError) {
							HighlightError (t);
						}
						return false;
					}
				} else {
					if (solutionString [i] != '.') {
						if (highlightError) {
							HighlightError (t);
						}
						return false;
					}
				}
			}
			return true;
		}

		protected override void HighlightError (BoardTile tile)
		{
			TileStatus ts = null;
			// Puts the expected content into the tile, records the returned status in
			// puzzleStatus, then blinks the tile.
			if (solutionString[tile.Index] == '.') {
				ts = tile.SelectEmptySure ();
			} else {
				ts = tile.SelectTextFixedValue (solutionString [tile.Index].ToString ());
			}
			puzzleStatus.Add (ts);

			tile.Blink (BlinkType.Opacity, null);
		}
	}
}
