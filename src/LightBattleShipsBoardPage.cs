/*
 * Builds and checks a ship-placement board with lighthouse clues. SetupBoard overlays the given
 * ship parts onto the clue string to form initialSetup, then creates one tile per cell in
 * row-major order. Blank cells cycle through undefined, water and six ship shapes; letters become
 * fixed ship parts or water; any other character becomes a lighthouse number. CheckSolution maps
 * each filled shape back to its letter, treats every other state as '.', and on the first mismatch
 * can let HighlightError force the correct shape.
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

namespace RenteTo
{
	[Activity (ScreenOrientation = ScreenOrientation.Landscape)]
	public class LightBattleShipsBoardPage : BaseBoardPage
	{
		public LightBattleShipsBoardPage () : base (GameType.LightBattleShips, " •█1234567890?")
		{
		}

		protected override void SetupBoard()
		{
			string initialSetupString = puzzleDetails [2];
			string initialSetupShipsString = puzzleDetails [3];

			// Ship characters other than '.' overwrite the clue character at the same index.
			// Example: clues "..2.." and ships ".O..." give ".O2..", so the tile at index 1 starts
			// as a fixed round ship part.
			char[] partialString = initialSetupString.ToCharArray ();

			for (int i = 0; i < initialSetupShipsString.Length; i++)
			{
				char ch = initialSetupShipsString [i];

				if (ch != '.')
				{
					partialString [i] = ch;
				}
			}

			initialSetup = new string (partialString);

			solutionString = puzzleDetails [4];

			// A sixth puzzle detail, whatever it contains, adds the "+ SuperTanker" info image.
			if (puzzleDetails.Length > 5)
			{
				SetInfoPanelImages ("Images/TileContent/add.png", 1, "+ SuperTanker");
			}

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
		}

		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile newTile = new BoardTile (this, tileWidth, tileIndex);

			char initialChar = initialSetup [tileIndex];

			switch (initialChar)
			{
			case '.':
				// Editable cell: undefined, water, then round, square and four end pieces, then a
				// note.
				newTile.AddPossibleContent (BoardTileContentType.EmptyUndefined);
				newTile.AddPossibleContent (BoardTileContentType.EmptySure);
				newTile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Circle);
				newTile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square);
				newTile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.LeftEnding);
				newTile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.UpEnding);
				newTile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.RightEnding);
				newTile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.DownEnding);
				newTile.AddPossibleContent (BoardTileContentType.Note, brush: ContentBrush.Accent);

				newTile.Tapped += this.tile_Tapped;
				newTile.Held += this.tile_Held;

				break;
			// 'W' is given water; the letters below are given ship parts drawn in the subtle
			// brush, with no tap or hold handlers.
			case 'W':
				newTile.AddPossibleContent (BoardTileContentType.EmptySure, brush: ContentBrush.Subtle);
				newTile.CycleContent ();
				break;
			case 'O':
				newTile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.Circle);
				newTile.CycleContent ();
				break;
			case 'X':
				newTile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.Square);
				newTile.CycleContent ();
				break;

			case 'L':
				newTile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.LeftEnding);
				newTile.CycleContent ();
				break;

			case 'R':
				newTile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.RightEnding);
				newTile.CycleContent ();
				break;

			case 'U':
				newTile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.UpEnding);
				newTile.CycleContent ();
				break;

			case 'D':
				newTile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.DownEnding);
				newTile.CycleContent ();
				break;

			default:
				// Any other character becomes a lighthouse clue that shows ParseCharEsa's value
				// over the lighthouse image.
				int value = ParseCharEsa (initialChar);
				newTile.AddPossibleContent (BoardTileContentType.TextFixed, value.ToString(), brush: ContentBrush.Subtle);
				newTile.SetBackgroundItem (BoardTileContentType.Image, null, "Images/TileContent/lighthouse.png", ContentBrush.Normal, FillShape.Circle, 0.5f, true);
				newTile.CycleContent ();
				break;
			}

			tiles.Add (newTile);
			return newTile;
		}

		protected override bool CheckSolution (bool highlightError)
		{
			if (solutionString.Length == 0) return false;

			for (int index = 0; index < boardSize * boardSize; index++)
			{
				BoardTile currentTile = tiles [index];

				if (currentTile.CurrentContentType == BoardTileContentType.FullSure)
				{
					bool isOK = true;

					// Square maps to 'X', Circle to 'O', and each ending to its direction letter
					// L, U, R or D; a shape not listed leaves isOK true.
					switch (currentTile.GetCurrentFullShape ())
					{
					case FillShape.Square:
						if (solutionString [index] != 'X') isOK = false;
						break;
					case FillShape.Circle:
						if (solutionString [index] != 'O') isOK = false;
						break;
					case FillShape.LeftEnding:
						if (solutionString [index] != 'L') isOK = false;
						break;
					case FillShape.UpEnding:
						if (solutionString [index] != 'U') isOK = false;
						break;
					case FillShape.RightEnding:
						if (solutionString [index] != 'R') isOK = false;
						break;
					case FillShape.DownEnding:
						if (solutionString [index] != 'D') isOK = false;
						break;
					}

					if (!isOK)
					{
						if (highlightError)
						{
							HighlightError (currentTile);
						}

						return false;
					}
				}
				else {
					// Water, undefined, notes and fixed lighthouse tiles all need '.' at this
					// index.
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

			// Reverses CheckSolution's mapping from letter to shape; '.' sets water, and any other
			// character throws.
			if (solutionString [tile.Index] == 'X')
			{
				tileStatus = tile.SelectFullShape (FillShape.Square);
			} else if (solutionString [tile.Index] == 'O')
			{
				tileStatus = tile.SelectFullShape (FillShape.Circle);
			} else if (solutionString [tile.Index] == 'L')
			{
				tileStatus = tile.SelectFullShape (FillShape.LeftEnding);
			} else if (solutionString [tile.Index] == 'U')
			{
				tileStatus = tile.SelectFullShape (FillShape.UpEnding);
			} else if (solutionString [tile.Index] == 'R')
			{
				tileStatus = tile.SelectFullShape (FillShape.RightEnding);
			} else if (solutionString [tile.Index] == 'D')
			{
				tileStatus = tile.SelectFullShape (FillShape.DownEnding);
			} else if (solutionString [tile.Index] == '.')
			{
				tileStatus = tile.SelectEmptySure ();
			} else {
				throw new Exception ("HEY !");
			}

			puzzleStatus.Add (tileStatus);

			tile.Blink (BlinkType.Opacity);
		}
	}
}
