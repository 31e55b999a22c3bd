/*
 * Builds a black-and-white shading board from puzzle text and checks the player's shading against
 * a solution. SetupBoard parses the setup into one string per cell, then creates tiles row by row
 * through CreateBoardTile, which reads those strings. CheckSolution compares tile states with the
 * solution cell by cell and passes the first mismatch to HighlightError, which forces the correct
 * state and records it in puzzleStatus.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content.PM;

namespace RenteTo
{
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class BWTapaBoardPage : BaseBoardPage
	{
		/// <summary>
		/// One entry per cell in row-major order: "." for an open cell, or a clue's digits and '?'
		/// characters joined together.
		/// </summary>
		private string[] initialSetupStrings;

		public BWTapaBoardPage() : base(GameType.BWTapa, " •█░❶❷❸❹❺❻❼❽❾◘?")
		{
		}

		protected override void SetupBoard ()
		{
			this.initialSetup = puzzleDetails [2];
			string rosettes = puzzleDetails [3];
			this.solutionString = puzzleDetails [4];

			this.initialSetupStrings = new string[boardSize * boardSize];
			int index = 0;
			// Only '.' and parenthesised groups produce entries; every other character is skipped.
			// For "(12)." the group gives "12" and the dot gives ".".
			for (int i = 0; i < this.initialSetup.Length; i++) 
			{
				if(initialSetup[i] == '.')
				{
					initialSetupStrings[index++] = ".";
				}

				if (this.initialSetup [i] == '(') 
				{
					string content = "";
					// Runs until the character just passed is ')', collecting digits and '?' on
					// the way; the i -= 1 after the loop leaves i on the ')' so the for loop's i++
					// steps past it.
					do 
					{
						if (Char.IsDigit (this.initialSetup [i]) || this.initialSetup [i] == '?') 
						{
							content += this.initialSetup [i];
						}
						i += 1;
					} while(this.initialSetup [i - 1] != ')');

					initialSetupStrings [index++] = content;
					i -= 1;
				}
			}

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
		}

		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile tile = new BoardTile (this, this.tileWidth, tileIndex);

			string content = this.initialSetupStrings [tileIndex];
			// Open cells cycle through undefined, the two sure states and a note; InvertTapOrder
			// swaps which sure state comes first.
			if (content == ".") 
			{
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);
				if (!AppDelegate.InvertTapOrder) 
				{
					tile.AddPossibleContent (BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square);
					tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square);
				} 
				else 
				{
					tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square);
					tile.AddPossibleContent (BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square);
				}
				tile.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square);

				tile.Tapped += new EventHandler (tile_Tapped);
				tile.Held += new EventHandler (tile_Held);

			} 
			else 
			{
				// Clue digits are spread by count: one sits alone, two on opposite corners, three
				// as two above one, four in the four corners; any other length adds no content.
				switch (content.Length)
				{
				case 1:
					tile.AddPossibleContent (BoardTileContentType.TextFixed, content, null, ContentBrush.Normal, FillShape.Square);
					break;

				case 2:
					content = String.Format ("{0}     \r\n     {1}", content [0], content [1]);
					tile.AddPossibleContent (BoardTileContentType.TextFixed, content, null, ContentBrush.Normal, FillShape.Square);
					break;

				case 3:
					content = String.Format ("{0}     {1}\r\n   {2}   ", content [0], content [1], content [2]);
					tile.AddPossibleContent (BoardTileContentType.TextFixed, content, null, ContentBrush.Normal, FillShape.Square);
					break;

				case 4:
					content = String.Format ("{0}     {1}\r\n{2}     {3}", content [0], content [1], content [2], content [3]);
					tile.AddPossibleContent (BoardTileContentType.TextFixed, content, null, ContentBrush.Normal, FillShape.Square);
					break;

				default:
					break;
				}

				tile.CycleContent ();
			}

			this.tiles.Add (tile);
			return tile;
		}

		protected override bool CheckSolution (bool highlightError)
		{
			for (int i = 0; i < boardSize * boardSize; i++)
			{
				BoardTile tile = tiles [i];
				// A filled tile needs 'X' in the solution, and every other state, clue tiles
				// included, needs '.'; the check stops at the first mismatch.
				if (tile.CurrentContentType == BoardTileContentType.FullSure)
				{
					if (solutionString [i] != 'X')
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
					if (solutionString [i] != '.')
					{
						if(highlightError)
						{
							HighlightError(tile);
						}

						return false;
					}
				}

			}

			return true;
		}

		protected override void HighlightError (BoardTile tile)
		{
			TileStatus newStatus;
			// Moves the tile to the state the solution asks for and records the returned status in
			// puzzleStatus so it can be undone; a solution character other than 'X' or '.' throws.
			if (solutionString [tile.Index] == 'X') 
			{
				newStatus = tile.SelectFullShape (FillShape.Square);

			} 
			else if(solutionString [tile.Index] == '.') 
			{
				newStatus = tile.SelectEmptySure ();

			}
			else
			{
				throw new Exception ("HEY !");
			}

			this.puzzleStatus.Add (newStatus);

			tile.Blink (BlinkType.Opacity);
		}
	}
}
