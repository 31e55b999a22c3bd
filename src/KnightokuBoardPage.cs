/*
 * Builds and checks a digit-placement board whose cells are tinted by area. puzzleDetails gives
 * the givens at index 2 ('.' for blank), an area layout at index 3 and the solution at index 5.
 * Blank cells offer the digits 1..boardSize; given cells show their digit in a subtle brush and
 * get no tap handlers. CheckSolution walks tiles in row-major order and fails on the first cell
 * that holds no digit or a wrong one, and HighlightError then puts the correct digit in.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Views.InputMethods;
using Android.Gms.Ads;
using Android.Gms.Ads.Interstitial;
using Android.Graphics;

namespace RenteTo
{
	[Activity (ScreenOrientation = ScreenOrientation.Landscape)]
	public class KnightokuBoardPage : BaseBoardPage
	{
		/// <summary>
		/// Stored by SetupBoard and read again by CreateBoardTile for each tile; empty means a
		/// single colour and no area borders.
		/// </summary>
		string areasLayout = "";

		static Color[] areaBackgrounds = new Color [] {
			AllColoursHelper.DarkBlue, AllColoursHelper.DarkGreen, AllColoursHelper.Gray,
			AllColoursHelper.DarkMagenta, AllColoursHelper.Olive, AllColoursHelper.DarkSalmon,
			AllColoursHelper.DarkSlateGray, AllColoursHelper.SteelBlue, AllColoursHelper.DarkGoldenrod
		};

		public KnightokuBoardPage () : base (GameType.Knightoku, " 123456789?")
		{
			// Fades each area colour to 0.7 opacity by replacing its entry in the static array.
			for (int i = 0; i < areaBackgrounds.Length; i++)
			{
				areaBackgrounds [i] = AllColoursHelper.ColourWithOpacity (areaBackgrounds [i], 0.7f);
			}
		}

		protected override void SetupBoard()
		{
			initialSetup = puzzleDetails [2];
			areasLayout = puzzleDetails [3];

			string borders = puzzleDetails [4];

			solutionString = puzzleDetails [5];

			tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize;
			SetupBoardGrid (boardSize, borderOffset: 0);

			int tileIndex = 0;
			BoardTile currentTile = null;

			for (int row = 0; row < boardSize; row++)
			{
				for (int col = 0; col < boardSize; col++)
				{
					currentTile = CreateBoardTile (tileIndex);

					AddTileToBoardGrid (currentTile, row, col);

					tileIndex++;
				}
			}

			// Thick area borders are drawn only when a layout exists; their width is a twentieth
			// of a tile, for example 3 for a 60-unit tile.
			if (!string.IsNullOrEmpty (areasLayout))
			{
				BorderUpAreas(areasLayout, (tileWidth / 20.0f));
			}
		}

		/// <summary>
		/// Area characters are 1-based, so area 1 uses areaBackgrounds[0]. Nine colours means area
		/// numbers must stay between 1 and 9.
		/// </summary>
		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile newTile = new BoardTile (this, tileWidth, tileIndex);

			if (!string.IsNullOrEmpty (areasLayout))
			{
				int backgroundIndex = ParseCharEsa (areasLayout [tileIndex]) - 1;
				newTile.SetBackground (areaBackgrounds [backgroundIndex]);
			} else {
				// Without an area layout, every cell gets the first colour.
				newTile.SetBackground (areaBackgrounds [0]);
			}

			if (initialSetup [tileIndex] == '.')
			{
				newTile.AddPossibleContent (BoardTileContentType.EmptyUndefined);

				// For a 6x6 board, the choices after undefined are "1" to "6".
				for (int num = 0; num < boardSize; num++)
				{
					newTile.AddPossibleContent (BoardTileContentType.TextFixed, (num + 1).ToString ());
				}

				newTile.AddPossibleContent (BoardTileContentType.Note, brush: ContentBrush.Accent);

				newTile.Tapped += tile_Tapped;
				newTile.Held += this.tile_Held;
			} else {
				newTile.AddPossibleContent (BoardTileContentType.TextFixed, initialSetup [tileIndex].ToString (), brush: ContentBrush.Subtle);
				newTile.CycleContent ();
			}

			tiles.Add (newTile);
			return newTile;
		}

		protected override bool CheckSolution (bool highlightError)
		{
			if (string.IsNullOrEmpty (solutionString)) return false;

			for (int index = 0; index < boardSize * boardSize; index++)
			{
				BoardTile currentTile = tiles [index];

				if (currentTile.CurrentContentType == BoardTileContentType.TextFixed)
				{
					// Only the first character of the tile's text is compared, which is enough for
					// the single-digit values 1..9.
					char contentChar = currentTile.GetCurrentFixedTextValue () [0];

					if (contentChar != solutionString [index])
					{
						if (highlightError)
						{
							HighlightError (currentTile);
						}

						return false;
					}
				}
				else {
					// An undefined or note cell counts as wrong, so the board is solved only when
					// every cell holds a digit.
					if (highlightError)
					{
						HighlightError (currentTile);
					}

					return false;
				}
			}

			return true;
		}

		protected override void HighlightError (BoardTile tile)
		{
			// Forces the tile to the solution digit instead of just clearing it.
			TileStatus tileStatus = tile.SelectTextFixedValue (solutionString [tile.Index].ToString ());
			puzzleStatus.Add (tileStatus);

			tile.Blink (BlinkType.Opacity);
		}
	}
}
