/*
 * Builds and checks a Tatami board. SetupBoard reads the digit range, a per-cell border code, the
 * givens and the solution from puzzleDetails[2] to [5], then creates each cell and sets its border
 * from its code. CheckSolution requires every cell to hold the matching digit.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;

namespace RenteTo
{
	[Activity (Label = "Tatami", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]			
	public class TatamiBoardPage : BaseBoardPage
	{
		/// <summary>
		/// Parsed from puzzleDetails[2]; playable cells offer digits 1 to tatamiSize.
		/// </summary>
		private int tatamiSize = 3;
		private string borderLayout;

		public TatamiBoardPage () : base (GameType.Tatami, " 12345?")
		{
		}

		protected override void SetupBoard ()
		{
			tatamiSize = int.Parse (puzzleDetails[2]);
			borderLayout = puzzleDetails [3];
			initialSetup = puzzleDetails [4];
			solutionString = puzzleDetails [5];

			// Note characters run up to the highest digit found in the solution, starting from 3,
			// e.g. " 123?" when no '4' appears; this limit is computed separately from tatamiSize.
			int maxDigit = 3;
			while (solutionString.Contains((maxDigit + 1).ToString()))
				maxDigit++;

			string availableNoteChars = " ";
			for (int i = 1; i <= maxDigit; i++)
				availableNoteChars += i.ToString ();
			availableNoteChars += "?";
			noteInputPanel.AvailableNoteChars = availableNoteChars;

			tileWidth = ((float)MiddleBarView.Frame.Width / (float)boardSize - 0.1F);

			SetupBoardGrid (boardSize, 0);

			// thick needs to be much more thick than normal, otherwise it will look bad !
			float normal = SizeHelper.ValueOf (0.5f);
			float thick = SizeHelper.ValueOf (4f);
			// R, D, L and U each leave a single side at normal thickness; H leaves the first and
			// third sides normal, and V leaves the second and fourth.
			TileBorders borderR = new TileBorders (normal, thick, thick, thick);
			TileBorders borderD = new TileBorders (thick, normal, thick, thick);
			TileBorders borderL = new TileBorders (thick, thick, normal, thick);
			TileBorders borderU = new TileBorders (thick, thick, thick, normal);

			TileBorders borderH = new TileBorders (normal, thick, normal, thick);
			TileBorders borderV = new TileBorders (thick, normal, thick, normal);

			Dictionary<char, TileBorders> charToBorder = new Dictionary<char, TileBorders> ();
			charToBorder.Add ('R', borderR);
			charToBorder.Add ('D', borderD);
			charToBorder.Add ('L', borderL);
			charToBorder.Add ('U', borderU);
			charToBorder.Add ('H', borderH);
			charToBorder.Add ('V', borderV);


			int index = 0;
			BoardTile t = null;
			for (int x = 0; x < boardSize; x++) {
				for (int y = 0; y < boardSize; y++) {
					t = CreateBoardTile (index);
					// borderLayout holds one code per cell in row-major order; a character other
					// than R, D, L, U, H or V makes the dictionary lookup throw
					// KeyNotFoundException.
					t.SetBorder (charToBorder [borderLayout [index]]);
					AddTileToBoardGrid (t, x, y);
					index++;
				}
			}
		}

		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile b = new BoardTile (this, tileWidth, tileIndex);

			// '.' marks a playable cell; any other character is shown as a fixed given.
			if (initialSetup[tileIndex] == '.') {
				b.AddPossibleContent (BoardTileContentType.EmptyUndefined);

				for (int j = 0; j < tatamiSize; j++) {
					b.AddPossibleContent (BoardTileContentType.TextFixed, (j + 1).ToString ());
				}
				b.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent);

				b.Tapped += tile_Tapped;
				b.Held += tile_Held;
			} else {
				b.AddPossibleContent (BoardTileContentType.TextFixed, initialSetup[tileIndex].ToString (), null, ContentBrush.Subtle);
				b.CycleContent ();
			}
			tiles.Add (b);

			return b;
		}

		protected override bool CheckSolution (bool highlightError)
		{
			for (int i = 0; i < (boardSize*boardSize); i++) {
				BoardTile t = tiles [i];
				if (t.CurrentContentType == BoardTileContentType.TextFixed) {
					// Givens are compared as well, and any cell without a digit fails, so the
					// check passes only when every cell matches solutionString.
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
			TileStatus ts = null;
			// Selects the expected digit, records the returned status and blinks the tile.
			ts = tile.SelectTextFixedValue (solutionString [tile.Index].ToString ());

			puzzleStatus.Add (ts);

			tile.Blink (BlinkType.Opacity, null);
		}
	}
}
