/*
 * Builds and checks a square puzzle board where each solution character is either a player cell
 * ('.' or 'X') or a fixed number drawn over a tent background. SetupBoard reads the solution,
 * sizes tiles to the middle bar and creates them row by row, so a tile's position in tiles is row
 * * boardSize + col. GetSolutionString and CheckSolution walk tiles in that same order and read a
 * sea image as 'X'. CheckSolution stops at the first mismatch and can pass that tile to
 * HighlightError.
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
	public class HolidayIslandBoardPage : BaseBoardPage
	{
		public HolidayIslandBoardPage () : base (GameType.HolidayIsland, " •█1234567890?")
		{
		}

		protected override void SetupBoard()
		{
			solutionString = puzzleDetails [2];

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

			char solutionChar = solutionString [tileIndex];

			if (solutionChar == '.' || solutionChar == 'X') {
				newTile.AddPossibleContent (BoardTileContentType.EmptyUndefined);

				// InvertTapOrder only swaps the order of the empty mark and the sea image; the set
				// of choices is the same either way.
				if (!AppDelegate.InvertTapOrder) {
					newTile.AddPossibleContent (BoardTileContentType.EmptySure);
					newTile.AddPossibleContent (BoardTileContentType.Image, image: "Images/TileContent/sea.png");
				} else {
					newTile.AddPossibleContent (BoardTileContentType.Image, image: "Images/TileContent/sea.png");
					newTile.AddPossibleContent (BoardTileContentType.EmptySure);
				}

				newTile.AddPossibleContent (BoardTileContentType.Note, brush: ContentBrush.Accent);

				newTile.Tapped += tile_Tapped;
				newTile.Held += this.tile_Held;

			} else { // Numbers
				int fixedValue = ParseCharEsa (solutionChar, 'Z');

				newTile.AddPossibleContent (BoardTileContentType.TextFixed, fixedValue.ToString());
				newTile.SetBackgroundItem (BoardTileContentType.Image, null, "Images/128/tent.png",
					ContentBrush.Normal, FillShape.Circle, 0.3f, true);
			}

			tiles.Add (newTile);
			return newTile;
		}

		protected override string GetSolutionString ()
		{
			string result = "";

			for (int index = 0; index < boardSize * boardSize; index++)
			{
				BoardTile tile = tiles [index];
				// Only a sea image counts as 'X'; undefined, empty, noted and fixed-number tiles
				// all give '.'.
				if (tile.CurrentContentType == BoardTileContentType.Image)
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

				if (currentTile.CurrentContentType == BoardTileContentType.Image)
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
					// Number tiles reach this branch too; their solution character is a digit, not
					// 'X', so they pass.
					if (solutionString [index] == 'X')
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

			// Only 'X' and '.' can be forced back; any other solution character throws, so only
			// player cells may be passed in.
			if (solutionString [tile.Index] == 'X')
			{
				tileStatus = tile.SelectImage ();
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
