/*
 * Sets up and checks a Parks puzzle, in which each row holds one or two trees at columns given by
 * the solution. SetupBoard decodes the solution into the solution list, reads any pre-placed
 * trees, colours each tile by its area and builds the grid. The width of a solution entry sets
 * treesPerArea, which then drives the info panel image count, the one-time two-tree alert in
 * OnPuzzleLoadCompleted and the branch taken in CheckSolution. Errors are shown through
 * HighlightTreeError rather than HighlightError.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using Point = System.Drawing.Point;
using Color = Android.Graphics.Color;


namespace RenteTo
{
	[Activity (Label = "Parks", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]			
	public class ParksBoardPage : BaseBoardPage
	{
		/// <summary>
		/// Number of trees per row, column and area, taken from the length of the first solution
		/// entry.
		/// </summary>
		private int treesPerArea = 2;
		/// <summary>
		/// Correct tree columns: one per row when treesPerArea is 1, otherwise two consecutive
		/// entries per row, so row x uses indices x*2 and x*2+1.
		/// </summary>
		private List<int> solution = new List<int>();


		public ParksBoardPage () : base (GameType.Trees, " •♣■1234567890?")
		{
		}

		protected override void SetupBoard ()
		{
			string boardSetup = puzzleDetails [2];
			solutionString = puzzleDetails [3];

			// solution has 2 numbers for each row/col. e.g. 
			// '01' if 1 tree per area or
			// 'AB' if 2 trees per area
			string[] solutionSplitted = solutionString.Split (' ');

			// E.g. a first entry '3' gives 1 tree per area, while a two-character entry gives 2.
			treesPerArea = solutionSplitted [0].Length;

			solution.Clear ();

			if (treesPerArea == 1) {
				for (int i = 0; i < boardSize; i++)
					solution.Add (int.Parse (solutionSplitted [i]));
			} else {
				for (int i = 0; i < boardSize; i++) {
					string rowString = solutionSplitted [i];
					int j1 = BaseBoardPage.ParseCharEsa (rowString [0], 'F');
					int j2 = BaseBoardPage.ParseCharEsa (rowString [1], 'F');

					solution.Add (j1);
					solution.Add (j2);
				}
			}

			// separate fixed tree positions.
			if (puzzleDetails.Length > 4) {
				initialSetup = puzzleDetails [4];
				// Each space-separated entry holds two characters, decoded into the row and column
				// of a fixed tree.
				string[] stringPoints = initialSetup.Split (' ');
				foreach (string stringPoint in stringPoints) {
					int indexX = BaseBoardPage.ParseCharEsa (stringPoint [0], 'F');
					int indexY = BaseBoardPage.ParseCharEsa (stringPoint [1], 'F');
					initialSetupPoints.Add (new Point (indexX, indexY));
				}
			}

			SetInfoPanelImages ("TileContent_tree.png", treesPerArea, null);

			tileWidth = ((float)MiddleBarView.Frame.Width / (float)boardSize);

			SetupBoardGrid (boardSize, 0);
			for (int x = 0; x < boardSize; x++) {
				for (int y = 0; y < boardSize; y++) {
					// Row-major index; boardSetup holds one area character per tile in the same
					// order, with 'X' for tiles outside any area.
					int tileIndex = (x * boardSize + y);
					BoardTile b = new BoardTile (this, tileWidth, tileIndex);

					char tileAreaChar = boardSetup[tileIndex];

					if (tileAreaChar != 'X') {
						// area tile
						int tileArea = BaseBoardPage.ParseCharEsa (tileAreaChar, 'F');
						// The decoded area selects one of the 14 colours in areaBackgrounds.
						b.SetBackground (areaBackgrounds [tileArea]);

						if (!initialSetupPoints.Contains (new Point (x, y))) {			
							b.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal);


							// InvertTapOrder swaps whether the marked-empty state or the tree
							// comes directly after the undecided state.
							if (!AppDelegate.InvertTapOrder) {
								b.AddPossibleContent (BoardTileContentType.EmptySure, null, null, ContentBrush.White);
								b.AddPossibleContent (BoardTileContentType.Image, null, "TileContent_tree", ContentBrush.Normal);
							} else {
								b.AddPossibleContent (BoardTileContentType.Image, null, "TileContent_tree", ContentBrush.Normal);
								b.AddPossibleContent (BoardTileContentType.EmptySure, null, null, ContentBrush.White);
							}

							b.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent);

							b.Tapped += tile_Tapped;
							b.Held += tile_Held;
						} else {				
							// A pre-placed tree gets only the tree image, shows it at once and
							// gets no tap handlers.
							b.AddPossibleContent (BoardTileContentType.Image, null, "TileContent_tree", ContentBrush.Normal);
							b.CycleContent ();
						}
					} else {
						// empty tile
						b.SetBackground (ContentBrush.Background);
						b.AddPossibleContent (BoardTileContentType.EmptySure, null, null, ContentBrush.Normal);
						b.CycleContent ();
					}

					AddTileToBoardGrid (b, x, y);

					b.Alpha = 0f;

					tiles.Add (b);
				}
			}
		}


		// called when the puzzle has been loaded
		protected override void OnPuzzleLoadCompleted ()
		{
			base.OnPuzzleLoadCompleted();

			if (treesPerArea == 2) {

				// The flag is stored before the alert is shown, so the alert appears once per
				// stored preference, and its OK action opens the rules; any exception from the
				// preferences or the alert is swallowed and loading goes on.
				bool alertAlreadyShown = false;
				try {
					ISharedPreferences prefs = GetSharedPreferences ("LGPreferences", FileCreationMode.Private);

					// check if the alert was already shown in the past
					alertAlreadyShown = prefs.GetBoolean ("TwoTreesAlertShown", false);
					if (!alertAlreadyShown) {
						alertAlreadyShown = true;

						// now set the flag (editor will commit())
						ISharedPreferencesEditor editor = prefs.Edit();
						editor.PutBoolean("TwoTreesAlertShown", true);
						editor.Commit ();

						Helpers.ShowAlertWithOK (this, "Ok, from now on look on the top right for the number of Trees per:\nPark / Row / Column !\n\nCheck the rules for a brief tutorial", "Now with 2 Trees !", () => ShowRules ());
					}
				} catch {
				}
			}
		}

		protected override bool CheckSolution (bool highlightError)
		{
			if (treesPerArea == 1) {
				for (int x = 0; x < boardSize; x++) {
					// In row x only a tile showing the tree image counts as a tree; e.g. with
					// boardSize 6 and solution[1] = 4, tile 10 must be a tree and every other tile
					// of row 1 must not.
					int correctTreeIndex = solution[x];
					for (int y = 0; y < boardSize; y++) {
						BoardTile t = tiles [(boardSize * x) + y];
						if (t.CurrentContentType == BoardTileContentType.Image) {
							if (y != correctTreeIndex) {
								if (highlightError) {
									// false here means the correct content is empty, so the tile
									// is switched to marked-empty.
									HighlightTreeError (t, false);
								}
								return false;
							}
						} else {
							if (y == correctTreeIndex) {
								if (highlightError) {
									HighlightTreeError (t, true);
								}
								return false;
							}
						}
					}
				}

				return true;
			} else { // two trees per row/col/area !
				for (int x = 0; x < boardSize; x++) {
					int correctTreeIndex1 = solution[x * 2];
					int correctTreeIndex2 = solution[x * 2 + 1];
					for (int y = 0; y < boardSize; y++) {
						BoardTile t = tiles [(boardSize * x) + y];
						if (t.CurrentContentType == BoardTileContentType.Image) {
							// A tree fails unless it sits on one of the row's two columns, and
							// either of those columns left without a tree also fails.
							if (y != correctTreeIndex1 && y != correctTreeIndex2) {
								if (highlightError) {
									HighlightTreeError (t, false);
								}
								return false;
							}
						} else {
							if (y == correctTreeIndex1 || y == correctTreeIndex2) {
								if (highlightError) {
									HighlightTreeError (t, true);
								}
								return false;
							}
						}
					}
				}

				return true;
			}
		}

		/// <summary>
		/// Puts the correct content into the tile, records the returned status in puzzleStatus and
		/// blinks it.
		/// </summary>
		private void HighlightTreeError (BoardTile tile, bool correctIsTree)
		{
			TileStatus ts = null;
			if (!correctIsTree) {
				ts = tile.SelectEmptySure ();
			} else {
				ts = tile.SelectImage ();
			}
			puzzleStatus.Add (ts);

			tile.Blink (BlinkType.Opacity, null);
		}

		/// <summary>
		/// Left empty: Parks errors go through HighlightTreeError, which needs to know whether the
		/// correct content is a tree.
		/// </summary>
		protected override void HighlightError (BoardTile tile)
		{
		}

		private static Color[] areaBackgrounds = new Color[] {AllColoursHelper.DarkBlue, AllColoursHelper.DarkGreen,
			AllColoursHelper.Gray, AllColoursHelper.DarkMagenta,
			AllColoursHelper.Olive, AllColoursHelper.DarkSalmon,
			AllColoursHelper.DarkSlateGray, AllColoursHelper.SteelBlue,
			AllColoursHelper.DarkGoldenrod, AllColoursHelper.DarkOrange,
			AllColoursHelper.DarkOrchid, AllColoursHelper.DarkTurquoise,
			AllColoursHelper.DarkKhaki, AllColoursHelper.DarkCyan};
	}

}
