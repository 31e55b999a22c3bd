using System;
using Android.App;
using Android.Content.PM;
using Android.Widget;

using Android.Graphics;

namespace RenteTo
{
	/// <summary>
	/// Atom-finding screen. The ring of ray clues goes around the whole board, so the grid is two
	/// tiles wider than the board.
	/// </summary>
	[Activity(Label = "BlackBox", ScreenOrientation = ScreenOrientation.FullSensor)]
	public class BlackBoxBoardPage : BaseBoardPage
	{
		public BlackBoxBoardPage()
			: base(GameType.BlackBox, " •۞@┌┐└┘─│┼?") { }

		protected override void SetupBoard()
		{
			// Field 2 is the atom count. It can also be "?" or a value containing '-', which is
			// shown as text rather than parsed.
			string atomCount = this.puzzleDetails[2];
			this.initialSetup = this.puzzleDetails[3];
			this.solutionString = this.puzzleDetails[4];

			//Check if the number of atoms is known
			if (atomCount != "?" && !atomCount.Contains('-'))
			{
				this.SetInfoPanelImages("Images/TileContent/atom.png", int.Parse(atomCount));
			}
			else
			{
				this.SetInfoPanelImages("Images/TileContent/atom.png", 1, atomCount);
			}

			//Setup actual board with border around it 
			int boardSizeWithBorder = this.boardSize + 2;
			// Subtracting 0.1 keeps the total tile width just under the frame. For example, a
			// width of 360 on a 10-wide grid gives 35.9.
			this.tileWidth = (float)(this.MiddleBarView.Frame.Width / (float)boardSizeWithBorder - 0.1);
			this.SetupBoardGrid(boardSizeWithBorder);
			int tileID = 0;
			// Border clues run clockwise: top row left to right, right column down, bottom row
			// right to left, left column up. That is 4 * boardSize characters from initialSetup.
			int outerBorderIndex = 0;
			BoardTile tempTile = null;

			for (int c = 1; c < boardSizeWithBorder - 1; c++)
			{
				tempTile = this.CreateOuterBorderTile(outerBorderIndex);
				this.AddTileToBoardGrid(tempTile, 0, c);
				outerBorderIndex++;
			}

			for (int r = 1; r < boardSizeWithBorder - 1; r++)
			{
				tempTile = this.CreateOuterBorderTile(outerBorderIndex);
				this.AddTileToBoardGrid(tempTile, r, boardSizeWithBorder - 1);
				outerBorderIndex++;
			}

			for (int c = boardSizeWithBorder - 2; c >= 1; c += -1)
			{
				tempTile = this.CreateOuterBorderTile(outerBorderIndex);
				this.AddTileToBoardGrid(tempTile, boardSizeWithBorder - 1, c);
				outerBorderIndex++;
			}

			for (int r = boardSizeWithBorder - 2; r >= 1; r += -1)
			{
				tempTile = this.CreateOuterBorderTile(outerBorderIndex);
				this.AddTileToBoardGrid(tempTile, r, 0);
				outerBorderIndex++;
			}

			for (int r = 1; r < boardSizeWithBorder - 1; r++)
			{
				for (int c = 1; c < boardSizeWithBorder - 1; c++)
				{
					tempTile = this.CreateBoardTile(tileID);
					this.AddTileToBoardGrid(tempTile, r, c);
					tileID++;
				}
			}
		}

		private BoardTile CreateOuterBorderTile(int outerBorderIndex)
		{
			var t = new BoardTile(this, this.tileWidth, outerBorderIndex);

			// Outer tiles use their border index, so initialSetup is indexed from 0 along the
			// ring.
			char tempNumber = this.initialSetup[outerBorderIndex];
			//Normal numbrs from 0-9 are printed this way, but must also check ESA characters (A,B,...)
			string tempContent;
			if (char.IsDigit(tempNumber))
			{
				tempContent = tempNumber.ToString();
			}
			else
			{
				//The option char is not a number from 0-9, but a character like A,B,...
				//Are we set to ESA characters? if so, parse the character
				int theNumber = ParseCharEsa(tempNumber);
				// When ParseCharEsa returns -1, the raw character is shown unchanged.
				tempContent = theNumber == -1 ? tempNumber.ToString() : theNumber.ToString();   //The ternary check is there just for case of empty border (without atom)
			}

			t.AddPossibleContent(BoardTileContentType.TextFixed, tempContent, brush: ContentBrush.Subtle);
			t.CycleContent();

			t.FadeIn();

			return t;
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			var t = new BoardTile(this, this.tileWidth, tileIndex);

			t.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);

			// InvertTapOrder swaps whether the first tap gives the atom or the empty mark.
			if (!AppDelegate.InvertTapOrder)
			{
				t.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square);
				t.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/atom.png", ContentBrush.Normal, FillShape.Square);
			}
			else
			{
				t.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/atom.png", ContentBrush.Normal, FillShape.Square);
				t.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square);
			}

			t.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square);

			//Setup tile events
			t.Tapped += this.tile_Tapped;
			t.Held += this.tile_Held;

			this.tiles.Add(t);
			return t;
		}

		/// <summary>
		/// An atom image must match 'X' in the solution, and every other state must match a non-'X'
		/// character. Only the first mismatch is reported.
		/// </summary>
		protected override bool CheckSolution(bool highlightError)
		{
			for (int i = 0; i < this.boardSize * this.boardSize; i++)
			{
				BoardTile currentTile = this.tiles[i];
				if (currentTile.CurrentContentType == BoardTileContentType.Image)
				{
					if (this.solutionString[i] != 'X')
					{
						//False: highlight the error and return false
						if (highlightError)
						{
							this.HighlightError(currentTile);
						}

						return false;
					}
				}
				else if (this.solutionString[i] == 'X')
				{
					//False: highlight the error and return false
					if (highlightError)
					{
						this.HighlightError(currentTile);
					}

					return false;
				}
			}

			return true;
		}

		protected override void HighlightError(BoardTile tile)
		{
			char solutionChar = this.solutionString[tile.Index];
			TileStatus tileStatusAux;

			if (solutionChar == '.')
			{
				//Empty tile, there is no atom here
				tileStatusAux = tile.SelectEmptySure();
			}
			else
			{
				//There is an atom on this tile, we missed it
				tileStatusAux = tile.SelectImage();
			}

			this.puzzleStatus.Add(tileStatusAux);

			tile.Blink(BlinkType.Opacity);
		}
	}
}
