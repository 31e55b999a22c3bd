/*
 * Builds and checks a digit board with dots drawn between neighbouring cells. SetupBoard reads the
 * givens, optional area layout, dot grid and solution from puzzleDetails. It configures the note
 * panel, creates every cell as an editable 1..boardSize tile, draws area borders, and then adds
 * one Ellipse view per dot on top of the middle bar. Checking works as on the other digit boards:
 * the first cell that holds no digit or a wrong one fails and, if asked, is set to the correct
 * digit.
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
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace RenteTo
{
	[Activity (ScreenOrientation = ScreenOrientation.Landscape)]
	public class KropkiBoardPage : BaseBoardPage
	{
		string areasLayout = "";

		static Color[] areaBackgrounds = new Color [] {
			AllColoursHelper.DarkBlue, AllColoursHelper.DarkGreen, AllColoursHelper.Gray,
			AllColoursHelper.DarkMagenta, AllColoursHelper.Olive, AllColoursHelper.DarkSalmon,
			AllColoursHelper.DarkSlateGray, AllColoursHelper.SteelBlue, AllColoursHelper.DarkGoldenrod
		};

		public KropkiBoardPage () : base (GameType.Kropki, " 123456789?EO-")
		{
		}

		protected override void SetupBoard()
		{
			initialSetup = puzzleDetails [2];
			areasLayout = puzzleDetails [3];

			string kropkis = puzzleDetails [4];

			solutionString = puzzleDetails [5];

			tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize;
			SetupBoardGrid (boardSize, borderOffset: 0);

			// The note panel characters are a space, the digits 1..boardSize, then "?-"; for a 6x6
			// board that is " 123456?-".
			string availableNoteChars = " ";
			for (int num = 0; num < boardSize; num++)
			{
				availableNoteChars += (num + 1).ToString ();
			}
			availableNoteChars += "?-";

			noteInputPanel.AvailableNoteChars = availableNoteChars;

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

			if (!string.IsNullOrEmpty (areasLayout))
			{
				BorderUpAreas (areasLayout, (tileWidth / 20.0f));
			}

			// The dot string describes a (2n-1)x(2n-1) grid in which even rows and columns are
			// cells and odd ones are the gaps between them; a 4x4 board uses 7x7 = 49 characters,
			// read row by row.
			int kropkisSize = boardSize * 2 - 1;

			float borderOffset = tileWidth / 40.0f;
			float dotSize;

			// Dots grow relative to the tile as the board grows: a fifth of a tile below size 5, a
			// quarter for sizes 5 and 6, and a third from 7 up.
			if (boardSize < 5)
			{
				dotSize = tileWidth / 5.0f;
			} else if (boardSize < 7)
			{
				dotSize = tileWidth / 4.0f;
			}
			else {
				dotSize = tileWidth / 3.0f;
			}

			int kropkiIndex = 0;
			for (int kropkiRow = 0; kropkiRow < kropkisSize; kropkiRow++)
			{
				for (int kropkiCol = 0; kropkiCol < kropkisSize; kropkiCol++)
				{
					char kropkiChar = kropkis [kropkiIndex++];

					// '.' means no dot; 'B' passes the background brush as the middle argument,
					// and any other character passes the foreground brush.
					if (kropkiChar != '.')
					{
						int row = kropkiRow / 2;
						int col = kropkiCol / 2;
						int rowOffset = kropkiRow % 2;
						int colOffset = kropkiCol % 2;

						Ellipse kropkiEllipse;
						if (kropkiChar == 'B')
						{
							kropkiEllipse = new Ellipse (this, "", AppDelegate.ForegroundBrush, 
								AppDelegate.BackgroundBrush, AppDelegate.ForegroundBrush);
						} else {
							kropkiEllipse = new Ellipse (this, "", AppDelegate.ForegroundBrush, 
								AppDelegate.ForegroundBrush, AppDelegate.ForegroundBrush);
						}

						// Centres the dot on its cell, shifted half a tile right or down for an
						// odd position. Example: kropkiCol 3 gives col 1 and colOffset 1, so the x
						// centre is (0.5 + 1 + 0.5) * tileWidth = 2 * tileWidth, the line between
						// the second and third columns.
						kropkiEllipse.FrameF = new System.Drawing.RectangleF (
							(0.5f + col + colOffset * 0.5f) * tileWidth - dotSize / 2.0f,
							(0.5f + row + rowOffset * 0.5f) * tileWidth - dotSize / 2.0f,
							dotSize, dotSize);

						((ViewGroup)MiddleBarView).AddView (kropkiEllipse);
					}
				}
			}
		}

		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile newTile = new BoardTile (this, tileWidth, tileIndex);

			if (!string.IsNullOrEmpty (areasLayout))
			{
				// Area colours are applied per tile at half opacity; with no layout, the tile
				// keeps its default background.
				int backgroundIndex = ParseCharEsa (areasLayout [tileIndex]) - 1;
				newTile.SetBackground (AllColoursHelper.ColourWithOpacity(areaBackgrounds [backgroundIndex], 0.5f));
			}

			newTile.AddPossibleContent (BoardTileContentType.EmptyUndefined);

			for (int num = 0; num < boardSize; num++)
			{
				newTile.AddPossibleContent (BoardTileContentType.TextFixed, (num + 1).ToString ());
			}

			newTile.AddPossibleContent (BoardTileContentType.Note, brush: ContentBrush.Accent);

			newTile.Tapped += tile_Tapped;
			newTile.Held += this.tile_Held;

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
					// Only the first character is compared, which matches the single-digit values.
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
					// Undefined and note cells fail at once.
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
			// The tile is switched to the solution digit and blinked, so the player sees where the
			// first error was.
			TileStatus tileStatus = tile.SelectTextFixedValue (solutionString [tile.Index].ToString ());
			puzzleStatus.Add (tileStatus);

			tile.Blink (BlinkType.Opacity);
		}
	}
}
