using System;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Views.InputMethods;
using Android.Gms.Ads;
using Android.Gms.Ads.Interstitial;

namespace RenteTo
{
	[Activity (ScreenOrientation = ScreenOrientation.Landscape)]
	public class KakurasuBoardPage : BaseBoardPage
	{
		/// <summary>
		/// Clue strings from the '|'-split setup: the first boardSize entries go along the top, the
		/// next boardSize down the left side.
		/// </summary>
		string[] outerBoardSetup;

		public KakurasuBoardPage () : base (GameType.Kakurasu, " •█?")
		{
		}

		protected override void SetupBoard()
		{
			string initialSetupString = puzzleDetails [2];

			outerBoardSetup = initialSetupString.Split (new char[]{ '|' });

			solutionString = puzzleDetails [3];

		
			// "Fake" a board of +2, row and column, to avoid standard borders...
			int boardPlusSize = boardSize + 2;
			// Example: a 5x5 board builds a 7x7 grid, so each tile is a seventh of the bar width
			// and the inner cells fill rows and columns 1 to 5.
			tileWidth = (float)MiddleBarView.Frame.Width / (float)boardPlusSize;
			SetupBoardGrid (boardPlusSize, borderOffset: 0);

			int tileIndex = 0;
			int outerBoardIndex = 0;
			BoardTile currentTile = null;

			for (int col = 1; col < boardPlusSize - 1; col++)
			{
				currentTile = CreateOuterBoardTile (tileIndex, outerBoardSetup[outerBoardIndex], isTileValue: false);

				AddTileToBoardGrid (currentTile, 0, col);

				outerBoardIndex++;
			}

			for (int row = 1; row < boardPlusSize - 1; row++)
			{
				currentTile = CreateOuterBoardTile (tileIndex, outerBoardSetup [outerBoardIndex], isTileValue: false);

				AddTileToBoardGrid (currentTile, row, 0);

				outerBoardIndex++;
			}

			// The bottom row and right column show the position numbers 1..boardSize with a circle
			// background; outerBoardIndex still advances here, but these tiles don't read
			// outerBoardSetup.
			for (int col = 1; col < boardPlusSize - 1; col++)
			{
				currentTile = CreateOuterBoardTile (tileIndex, col.ToString (), isTileValue: true);

				AddTileToBoardGrid (currentTile, boardPlusSize - 1, col);

				outerBoardIndex++;
			}

			for (int row = 1; row < boardPlusSize - 1; row++)
			{
				currentTile = CreateOuterBoardTile (tileIndex, row.ToString (), isTileValue: true);

				AddTileToBoardGrid (currentTile, row, boardPlusSize - 1);

				outerBoardIndex++;
			}

			// Inner cells are created last, and tileIndex only advances in this loop, so it runs
			// from 0 to boardSize*boardSize - 1 in row-major order.
			for (int row = 1; row < boardPlusSize - 1; row++)
			{
				for (int col = 1; col < boardPlusSize - 1; col++)
				{
					currentTile = CreateBoardTile (tileIndex);

					AddTileToBoardGrid (currentTile, row, col);

					tileIndex++;
				}
			}
		}

		BoardTile CreateOuterBoardTile (int tileIndex, string outerBoardFixedValue, bool isTileValue = false)
		{
			BoardTile newTile = new BoardTile (this, tileWidth, tileIndex);

			// A clue of "0" is shown as a blank tile.
			if (outerBoardFixedValue == "0")
			{
				outerBoardFixedValue = " ";
			}

			newTile.AddPossibleContent (BoardTileContentType.TextFixed, outerBoardFixedValue, null, ContentBrush.Subtle, FillShape.Circle, 0.7f);

			// Only the position-number tiles get the empty-circle background; clue tiles show
			// their text alone.
			if (isTileValue)
			{
				newTile.SetBackgroundItem (BoardTileContentType.FullSure, "", "", ContentBrush.Subtle, FillShape.EmptyCircle, 0.5f, true);
			}

			newTile.CycleContent ();
			// Frame tiles get no borders and no tap or hold handlers, so they act as labels around
			// the board.
			newTile.SetBorder (TileBorders.NoTileBorders);
			newTile.FadeIn ();

			return newTile;
		}

		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile newTile = new BoardTile (this, tileWidth, tileIndex);

			newTile.AddPossibleContent (BoardTileContentType.EmptyUndefined);

			// InvertTapOrder puts the empty mark before or after the filled square; the choices
			// themselves don't change.
			if (!AppDelegate.InvertTapOrder) {
				newTile.AddPossibleContent (BoardTileContentType.EmptySure);
			}

			newTile.AddPossibleContent (BoardTileContentType.FullSure);

			if (AppDelegate.InvertTapOrder) {
				newTile.AddPossibleContent (BoardTileContentType.EmptySure);
			}

			newTile.AddPossibleContent (BoardTileContentType.Note, brush: ContentBrush.Accent);

			newTile.Tapped += tile_Tapped;
			newTile.Held += this.tile_Held;

			tiles.Add (newTile);
			return newTile;
		}

		protected override string GetSolutionString ()
		{
			string result = "";

			for (int index = 0; index < boardSize * boardSize; index++)
			{
				BoardTile tile = tiles [index];
				if (tile.CurrentContentType == BoardTileContentType.FullSure)
				{
					result += "X";
				} else
				{
					result += ".";
				}
			}

			return result;
		}

		protected override bool CheckSolution (bool highlightError)
		{
			if (string.IsNullOrEmpty (solutionString))
			{
				return false;
			}

			for (int index = 0; index < boardSize * boardSize; index++)
			{
				BoardTile currentTile = tiles [index];

				if (currentTile.CurrentContentType == BoardTileContentType.FullSure)
				{
					if (solutionString [index] != 'X')
					{
						if (highlightError)
						{
							HighlightError (currentTile);
						}

						return false;
					}
				}
				else 
				{
					// Any state other than filled, including a note or the undefined start, must
					// match '.' in the solution.
					if (solutionString [index] != '.')
					{
						if (highlightError)
						{
							HighlightError (currentTile);
						}

						return false;
					}
				}
			}

			return true;
		}

		protected override void HighlightError (BoardTile tile)
		{
			TileStatus tileStatus;

			if (solutionString [tile.Index] == 'X')
			{
				tileStatus = tile.SelectFullShape (FillShape.Square);
			} else if (solutionString [tile.Index] == '.')
			{
				tileStatus = tile.SelectEmptySure ();
			} else {
				// Only 'X' and '.' are valid here; any other solution character throws.
				throw new Exception ("HEY !");
			}

			puzzleStatus.Add (tileStatus);

			tile.Blink (BlinkType.Opacity);
		}
	}
}
