/*
 * Builds and checks a Skyscrapers board: a square of inner cells framed by a ring of one-character
 * clues. SetupBoard takes the clues, the given digits and the solution from puzzleDetails[2], [3]
 * and [4], and limits the note panel to digits 1 to boardSize. It then places the ring clockwise
 * and the inner cells row by row. CheckSolution requires every inner cell to hold the matching
 * digit.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;


namespace RenteTo
{
	[Activity (Label = "Skyscrapers", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]
	public class SkyscrapersBoardPage : BaseBoardPage
	{
		private string boardSetup;

		public SkyscrapersBoardPage () : base (GameType.Skyscrapers, " 123456?")
		{
		}

		protected override void SetupBoard ()
		{
			initialSetup = puzzleDetails [2];
			boardSetup = puzzleDetails [3];
			solutionString = puzzleDetails [4];

			// boardSize is now the number of inner tiles
			int totalSize = boardSize + 2;

			// E.g. boardSize 4 gives the note characters " 1234?".
			string availableNoteChars = " ";
			for (int i=0; i<boardSize; i++)
				availableNoteChars += (i+1).ToString();
			availableNoteChars += "?";
			noteInputPanel.AvailableNoteChars = availableNoteChars;

			tileWidth = ((float)MiddleBarView.Frame.Width / (float)totalSize);

			SetupBoardGrid (totalSize, 0);

			int actualTileIndex = 0;
			int outerTileIndex = 0;

			BoardTile b = null;
			// Clues run clockwise from the top-left: top row left to right, right column downward,
			// bottom row right to left, left column upward. Each clue takes one character of
			// initialSetup, so 4*boardSize characters are needed.
			for (int y = 1; y < totalSize - 1; y++) {
				// Clue tiles share index 0 and are not added to tiles, so tiles holds only the
				// inner cells, in row-major order.
				b = CreateOuterBoardTile (actualTileIndex, initialSetup[outerTileIndex].ToString ());
				AddTileToBoardGrid (b, 0, y);

				outerTileIndex++;
			}

			for (int x = 1; x < totalSize - 1; x++) {
				b = CreateOuterBoardTile (actualTileIndex, initialSetup[outerTileIndex].ToString ());
				AddTileToBoardGrid (b, x, totalSize - 1);

				outerTileIndex++;
			}

			for (int y = totalSize - 2; y >= 1; y--) {
				b = CreateOuterBoardTile (actualTileIndex, initialSetup[outerTileIndex].ToString ());
				AddTileToBoardGrid (b, totalSize - 1, y);

				outerTileIndex++;
			}

			for (int x = totalSize - 2; x >= 1; x--) {
				b = CreateOuterBoardTile (actualTileIndex, initialSetup[outerTileIndex].ToString ());
				AddTileToBoardGrid (b, x, 0);

				outerTileIndex++;
			}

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
			// A clue of '0' is drawn blank.
			if (outerBoardFixedValue == "0")
				outerBoardFixedValue = " ";
			b.AddPossibleContent (BoardTileContentType.TextFixed, outerBoardFixedValue, null, ContentBrush.Subtle);

			b.CycleContent ();
			b.SetBorder (TileBorders.NoTileBorders);
			b.FadeIn ();

			return b;
		}

		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile b = new BoardTile (this, tileWidth, tileIndex);

			// A space, or no boardSetup at all, makes a playable cell offering digits 1 to
			// boardSize; any other character is a fixed given.
			if (string.IsNullOrEmpty (boardSetup) || boardSetup[tileIndex] == ' ') {
				b.AddPossibleContent (BoardTileContentType.EmptyUndefined);

				for (int i = 0; i < boardSize; i++) {
					b.AddPossibleContent (BoardTileContentType.TextFixed, (i+1).ToString());
				}

				b.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent);

				b.Tapped += tile_Tapped;
				b.Held += tile_Held;
			} else {
				b.AddPossibleContent (BoardTileContentType.TextFixed, boardSetup[tileIndex].ToString (), null, ContentBrush.Subtle);
				b.CycleContent ();
			}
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
					// Given cells are compared too, since their fixed text is also TextFixed; any
					// cell without a digit fails.
					if (t.GetCurrentFixedTextValue () [0] != solutionString [i]) {
						if (highlightError) {
							HighlightError (t);
						}
						return false;
					}
				} else {
					if (highlightError) {
						HighlightError (t);
					}
					return false;
				}
			}
			return true;
		}

		protected override void HighlightError (BoardTile tile)
		{
			// Selects the expected digit, since every cell must hold one.
			TileStatus ts = tile.SelectTextFixedValue (solutionString [tile.Index].ToString ());
			puzzleStatus.Add (ts);

			tile.Blink (BlinkType.Opacity, null);
		}
	}
}
