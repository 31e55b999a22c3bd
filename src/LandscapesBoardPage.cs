/*
 * Builds a board split into bordered regions, where the player sets a terrain type on marked cells
 * and each region is painted with that type's background. SetupBoard reads the givens, border
 * layout and solution, computes a region number per cell with RegionHelper.FindRegions, then
 * creates the tiles and draws the borders. A tap on an editable tile, an undo, a restart, a
 * finished load and a highlighted error all repaint every region through FillAllRegions, so the
 * painting follows the current tile state. CheckSolution looks only at cells whose solution is not
 * '.'.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Views.InputMethods;
using Android.Gms.Ads;
using Android.Gms.Ads.Interstitial;

namespace RenteTo
{
	[Activity (ScreenOrientation = ScreenOrientation.Landscape)]
	public class LandscapesBoardPage : BaseBoardPage
	{
		static Color[] backgroundColour = new Color [] {
			AllColoursHelper.DarkBlue, AllColoursHelper.DarkGreen, AllColoursHelper.Gray,
			AllColoursHelper.DarkMagenta, AllColoursHelper.Olive
		};

		static string[] backgrounds = new string[] {
			"Images/TileContent/forest_lighter.png", 
			"Images/TileContent/sand3.png",
			"Images/TileContent/pebbles.png",
			"Images/TileContent/sea.png"
		};

		static string[] icons = new string[] {
			"Images/TileContent/tree.png", 
			"Images/128/palm.png",
			"Images/TileContent/flower_red.png",
			"Images/128/fish.png"
		};

		/// <summary>
		/// Region number for each cell index, as returned by RegionHelper.FindRegions; cells with
		/// equal numbers are repainted together.
		/// </summary>
		int[] regions;

		string bordersLayout = "";

		public LandscapesBoardPage () : base (GameType.Landscapes, " 1234?")
		{
			UndoFired += DifferentNeighboursBoardPage_UndoFired;
			RestartFired += DifferentNeighboursBoardPage_RestartFired;

			hasQuickInputPanel = false;
		}

		protected override void OnPuzzleLoadCompleted()
		{
			// Regions are painted only after the base load step has run, so the first display
			// matches the tile contents.
			base.OnPuzzleLoadCompleted ();
			FillAllRegions ();
		}

		void DifferentNeighboursBoardPage_UndoFired (object sender, EventArgs e)
		{
			FillAllRegions ();
		}

		void DifferentNeighboursBoardPage_RestartFired (object sender, EventArgs e)
		{
			FillAllRegions ();
		}

		protected override void  SetupBoard()
		{
			initialSetup = puzzleDetails [2];
			bordersLayout = puzzleDetails [3];
			solutionString = puzzleDetails [4];

			// Shaving 0.1 off each tile keeps the boardSize tiles together just under the bar
			// width.
			tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize - 0.1f;
			SetupBoardGrid (boardSize, borderOffset: 0);

			int tileIndex = 0;
			BoardTile currentTile = null;

			// Regions must exist before any FillAllRegions call indexes them.
			regions = RegionHelper.FindRegions (bordersLayout, boardSize);

			for (int row = 0; row < boardSize; row++)
			{
				for (int col = 0; col < boardSize; col++)
				{
					currentTile = CreateBoardTile (tileIndex);

					AddTileToBoardGrid (currentTile, row, col);

					tileIndex++;
				}
			}

			BorderUp (bordersLayout, TileBorders.Thickness.ThickThickness, TileBorders.Thickness.MinThickness);
		}

		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile newTile = new BoardTile (this, tileWidth, tileIndex);

			if (initialSetup [tileIndex] == '.')
			{
				// Only cells that are blank in the givens and not '.' in the solution become
				// editable; every other cell holds a single undefined content.
				if (solutionString [tileIndex] == '.')
				{
					newTile.AddPossibleContent (BoardTileContentType.EmptyUndefined);
					tiles.Add (newTile);
				} else // .. '1', '2', '3' or '4'..
				{
					newTile.AddPossibleContent (BoardTileContentType.EmptySure);

					// The positions after the first are the four terrain choices.
					// FillNeighboursRegion maps positions 1..4 to backgrounds[0..3] and treats 0
					// and the note at 5 as unfilled.
					for (int accessTile = 0; accessTile < 4; accessTile++)
					{
						newTile.AddPossibleContent (BoardTileContentType.EmptySure);
					}

					newTile.AddPossibleContent (BoardTileContentType.Note, brush: ContentBrush.Accent);

					newTile.Tapped += tile_Tapped;
					// A second tap handler repaints the regions after the base tap handling runs.
					newTile.Tapped += neighboursTile_Tapped;
					newTile.Held += this.tile_Held;
					tiles.Add (newTile);
				}
			} else {
				newTile.AddPossibleContent (BoardTileContentType.EmptyUndefined);
				tiles.Add (newTile);
			}

			return newTile;
		}

		protected override bool CheckSolution (bool highlightError)
		{
			for (int index = 0; index < boardSize * boardSize; index++)
			{
				BoardTile currentTile = tiles [index];

				if (solutionString [index] != '.')
				{
					// Single-content tiles were never editable and are skipped. Editable tiles
					// compare their content position, as a digit, with the solution; for example,
					// position 2 becomes '2' and must equal the solution character.
					if (currentTile.PossibleContentItems.Length > 1) // was selected, need to check if not '.'
					{
						char contentChar = char.Parse (currentTile.ContentIndex.ToString ());

						if (contentChar != solutionString [index])
						{
							if (highlightError)
							{
								HighlightError (currentTile);
							}

							return false;
						}
					}
				}
			}

			return true;
		}

		protected override void HighlightError (BoardTile tile)
		{
			if (solutionString [tile.Index] == '.') {
				TileStatus tileStatus = tile.SelectEmptySure ();
				puzzleStatus.Add (tileStatus);
			} else {
				char contentChar = solutionString [tile.Index];
				// The solution digit is used as the content position directly, so '3' selects the
				// third terrain choice.
				int contentIndex = ParseCharEsa (contentChar);

				TileStatus tileStatus = tile.ChangeContent (contentIndex);
				puzzleStatus.Add (tileStatus);
			} 

			tile.Blink (BlinkType.Opacity);

			// check if should cycle regions...
			FillAllRegions ();
		}

		protected void neighboursTile_Tapped (object sender, EventArgs e)
		{
			FillAllRegions ();
		}

		void FillAllRegions ()
		{
			foreach (BoardTile currentTile in tiles)
			{
				// Given cells (not '.' in the givens, one content) and editable cells repaint
				// their region; blank, non-editable cells start no repaint.
				if (initialSetup[currentTile.Index] != '.' && currentTile.PossibleContentItems.Length == 1)
				{
					int currentRegion = regions [currentTile.Index];
					FillNeighboursRegion (currentTile.Index, currentRegion);
				} else if (currentTile.PossibleContentItems.Length > 1)
				{
					int currentRegion = regions [currentTile.Index];
					FillNeighboursRegion (currentTile.Index, currentRegion);
				}
			}
		}

		void FillNeighboursRegion (int tileIndex, int regionInt)
		{
			int regionFill;

			// A given cell's fill comes from its given digit, and an editable cell's fill from its
			// current content position.
			if (initialSetup [tileIndex] != '.') {
				regionFill = ParseCharEsa (initialSetup [tileIndex]);
			} else {
				regionFill = tiles [tileIndex].ContentIndex;
			}


			// Scans every cell for the same region number. When a region has several source cells,
			// the last one visited in tiles order decides its look.
			for (int i = 0; i < regions.Length; i++)
			{
				if (regions [i] == regionInt)
				{
					switch (regionFill)
					{
					case 0: // unselected, show unfilled..
					case 5:
						tiles[i].SetBackgroundItem (BoardTileContentType.EmptyUndefined);
						break;
					default:
						tiles[i].SetBackgroundItem (BoardTileContentType.Image, "", backgrounds[regionFill - 1]);
						break;
					}
				}
			}
		}
	}
}
