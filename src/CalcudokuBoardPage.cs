/*
 * Sets up a number grid with labelled cages and checks that each cell shows its solution digit.
 * SetupBoard splits the setup into one label token per cell, builds tiles that cycle through the
 * digits 1 to boardSize, draws cage borders and fills the note panel. CheckSolution requires every
 * cell to hold the right digit, and HighlightError fills in the first wrong one.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content.PM;

namespace RenteTo
{
	[Activity(ScreenOrientation = ScreenOrientation.Portrait)]
	public class CalcudokuBoardPage : BaseBoardPage
	{
		public CalcudokuBoardPage() : base(GameType.Calcudoku, " 123456789?-")
		{
		}

		private char[] splitter = new char[] {' '};
		private string [] initialSetupSplitted;

		protected override void SetupBoard ()
		{
			this.initialSetup = puzzleDetails [2];
			string borders = puzzleDetails [3];
			this.solutionString = puzzleDetails [4];

			// Space-separated tokens, one per cell in row-major order, where "." means the cell
			// has no label.
			this.initialSetupSplitted = this.initialSetup.Split (splitter);

			this.tileWidth = (float)this.MiddleBarView.Frame.Width / (float)boardSize - 0.1f;

			this.SetupBoardGrid (this.boardSize, 0);

			int tileIndex = 0;
			BoardTile boardTile = null;
			for (int i = 0; i < this.boardSize; i++) 
			{
				for (int j = 0; j < this.boardSize; j++) 
				{
					boardTile = this.CreateBoardTile (tileIndex);
					this.AddTileToBoardGrid (boardTile, i, j);
					tileIndex += 1;
				}
			}

			this.BorderUpAreas (borders, 5);

			// The note characters are a space, the digits 1 to boardSize and "?-"; for boardSize 6
			// that gives " 123456?-".
			string noteChars = " ";
			for (int i = 0; i < boardSize; i++)
			{
				noteChars += (i + 1);
			}
			noteChars += "?-";
			this.noteInputPanel.AvailableNoteChars = noteChars;
		}

		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile tile = new BoardTile (this, this.tileWidth, tileIndex);

			tile.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);

			for (int i = 0; i < this.boardSize; i++) 
			{
				tile.AddPossibleContent (BoardTileContentType.TextFixed, (i+1).ToString(), null, ContentBrush.Normal, FillShape.Square);
			}

			tile.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square);

			tile.Tapped += new EventHandler (tile_Tapped);
			tile.Held += new EventHandler (tile_Held);

			// The label is drawn in the background with the subtle brush as notation, and the cell
			// still takes digits like any other.
			if (this.initialSetupSplitted [tileIndex] != ".")
			{
				tile.SetBackgroundItem (BoardTileContentType.TextFixed, this.initialSetupSplitted [tileIndex], null, ContentBrush.Subtle, FillShape.Square, 0.7f, true);
				tile.BackgroundTextAsNotation = true;
			}

			this.tiles.Add (tile);
			return tile;
		}

		protected override bool CheckSolution (bool highlightError)
		{
			for (int i = 0; i < boardSize * boardSize; i++)
			{
				BoardTile tile = tiles [i];
				if (tile.CurrentContentType == BoardTileContentType.TextFixed)
				{
					// Only the first character of the shown text is compared; an empty or noted
					// cell fails at once.
					if (tile.GetCurrentFixedTextValue()[0] != solutionString [i])
					{
						if(highlightError)
						{
							HighlightError(tile);
						}

						return false;
					}
				}
				else
				{
					if(highlightError)
					{
						HighlightError(tile);
					}

					return false;
				}

			}

			return true;
		}

		protected override void HighlightError (BoardTile tile)
		{
			// Selects the solution digit and records the returned status so the change can be
			// undone.
			TileStatus newStatus = tile.SelectTextFixedValue (solutionString [tile.Index].ToString ());

			this.puzzleStatus.Add (newStatus);

			tile.Blink (BlinkType.Opacity);
		}
	}
}
