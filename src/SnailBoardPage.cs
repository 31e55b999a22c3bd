/*
 * Builds and checks a Snail board whose cells are laid out along an inward clockwise spiral, so
 * the tile index, initialSetup and solutionString all follow spiral order rather than rows.
 * SetupBoard first finds the highest digit in the solution, which sets the note characters and the
 * digits each playable cell offers. It then walks the spiral, giving each tile a border set for
 * its direction of travel.
 */
using System;
using Android.App;
using Android.Content;

namespace RenteTo
{
	[Activity (Label = "Snail", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]	
	class SnailBoardPage : BaseBoardPage
	{
		/// <summary>
		/// Highest digit offered; it grows past 3 only while the next digit appears in the
		/// solution, e.g. a solution with '4' but no '5' gives 4.
		/// </summary>
		private int maxDigit = 3;

		public SnailBoardPage () : base(GameType.Snail, " •123?")
		{
		}
		protected override void SetupBoard ()
		{
			initialSetup = puzzleDetails[2];
			solutionString = puzzleDetails[3];

			while (solutionString.Contains((maxDigit + 1).ToString()))
				maxDigit++;

			if (maxDigit > 3)
				SetInfoPanelImages ("Instructions_info.png", 1, maxDigit.ToString ());

			string availableNoteChars = " •";
			for (int i = 1; i <= maxDigit; i++)
				availableNoteChars += i.ToString ();
			availableNoteChars += "?";
			noteInputPanel.AvailableNoteChars = availableNoteChars;

			tileWidth = ((float)MiddleBarView.Frame.Width / (float)boardSize);

			SetupBoardGrid (boardSize, 0);

			int x = 0;
			int y = 0;
			int sideLength = boardSize;
			int sideIndex = 0;
			float thickGap = TileBorders.ThickThickness;
			float thinGap = TileBorders.MinThickness;
			// One border set per direction of travel (0 right, 1 down, 2 left, 3 up), each with
			// one thick side, plus corner sets that join the thick sides of two consecutive
			// directions.
			TileBorders border0 = new TileBorders (thinGap, thickGap, thinGap, thinGap);
			TileBorders border1 = new TileBorders (thinGap, thinGap, thickGap, thinGap);
			TileBorders border2 = new TileBorders (thinGap, thinGap, thinGap, thickGap);
			TileBorders border3 = new TileBorders (thickGap, thinGap, thinGap, thinGap);
			TileBorders border0to1 = new TileBorders (thinGap, thickGap, thickGap, thinGap);
			TileBorders border1to2 = new TileBorders (thinGap, thinGap, thickGap, thickGap);
			TileBorders border2to3 = new TileBorders (thickGap, thinGap, thinGap, thickGap);
			TileBorders border3to0 = new TileBorders (thickGap, thickGap, thinGap, thinGap);

			int index = 0;
			BoardTile t = null;
			// The first row is filled left to right along row 0 with the rightward border.
			for (; index < boardSize; index++) {
				t = CreateBoardTile (index);
				t.SetBorder (border0);
				AddTileToBoardGrid (t, 0, y);
				y++;
			}

			// last tile of first row
			t.SetBorder (border0to1);

			int sideCounter = 0;
			int nextSideShortCounter = 0;

			sideIndex = 1;
			// The first-row loop left y one past the last column.
			y--;
			// Each step moves one cell and places the next tile; a side ends after sideLength-1
			// tiles, and every second side shortens sideLength. E.g. boardSize 4 gives 4 tiles
			// right, then 3 down, 3 left, 2 up, 2 right, 1 down and 1 left, 16 in all.
			while (index < (boardSize * boardSize)) {
				t = CreateBoardTile (index);

				switch (sideIndex) {
				case 0:
					// right
					t.SetBorder (border0);
					y++;
					break;
				case 1:
					// down
					t.SetBorder (border1);
					x++;
					break;
				case 2:
					// left
					t.SetBorder (border2);
					y--;
					break;
				case 3:
					// up
					t.SetBorder (border3);
					x--;
					break;
				}

				AddTileToBoardGrid (t, x, y);

				nextSideShortCounter++;

				index++;

				// increase side counter
				if (nextSideShortCounter >= (sideLength - 1)) {
					nextSideShortCounter = 0;
					sideCounter++;

					if (sideCounter % 2 == 0) {
						sideLength--;
					}

					switch (sideIndex) {
					case 0:
						t.SetBorder (border0to1);
						break;
					case 1:
						t.SetBorder (border1to2);
						break;
					case 2:
						t.SetBorder (border2to3);
						break;
					case 3:
						t.SetBorder (border3to0);
						break;
					}

					sideIndex++;
					if (sideIndex == 4)
						sideIndex = 0;
				}
			}
			// The last tile's border is replaced with three thick sides. sideIndex has already
			// turned past the final move: a 4x4 board ends at (2,1) moving left with sideIndex 3,
			// and a 3x3 board ends at the centre (1,1) moving right with sideIndex 1.
			if (sideIndex == 3)
				t.SetBorder (new TileBorders (thickGap, thickGap, thinGap, thickGap));
			else
				t.SetBorder (new TileBorders (thinGap, thickGap, thickGap, thickGap));
		}
			
		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile b = new BoardTile (this, tileWidth, tileIndex);


			// '0' marks a playable cell offering digits 1 to maxDigit; any other character is a
			// fixed given.
			if (initialSetup[tileIndex] == '0') {
				b.AddPossibleContent (BoardTileContentType.EmptyUndefined);

				if (!AppDelegate.InvertTapOrder) {
					b.AddPossibleContent (BoardTileContentType.EmptySure);
					for (int j = 1; j <= maxDigit; j++)
						b.AddPossibleContent (BoardTileContentType.TextFixed, j.ToString ());
				} else {
					for (int j = 1; j <= maxDigit; j++)
						b.AddPossibleContent (BoardTileContentType.TextFixed, j.ToString ());
					b.AddPossibleContent (BoardTileContentType.EmptySure);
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
					if (t.GetCurrentFixedTextValue () [0] != solutionString [i]) {
						if (highlightError) {
							HighlightError (t);
						}
						return false;
					}
				} else {
					// A cell without a digit passes only where the solution holds '0'.
					if (solutionString [i] != '0') {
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
			if (solutionString[tile.Index] == '0') {
				ts = tile.SelectEmptySure ();
			} else {
				ts = tile.SelectTextFixedValue (solutionString [tile.Index].ToString ());
			}
			puzzleStatus.Add (ts);

			tile.Blink (BlinkType.Opacity, null);
		}
	}
}
