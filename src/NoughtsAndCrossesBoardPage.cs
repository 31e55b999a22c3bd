/*
 * Sets up a grid of crosses, fixed number clues and editable tiles that take numbers up to the
 * largest digit in the solution. SetupBoard must derive maxNumber before creating tiles, because
 * CreateBoardTile uses it for the number choices. CheckSolution compares every non-cross tile with
 * the solution string, and HighlightError writes the expected value back into the tile.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace RenteTo
{
	[Activity (ScreenOrientation = ScreenOrientation.Portrait)]			
	public class NoughtsAndCrossesBoardPage : BaseBoardPage
	{
		public NoughtsAndCrossesBoardPage() 
			: base(GameType.NoughtsAndCrosses, " •█1234567890?"){}

		/// <summary>
		/// Never below 2, even if the solution's digits are smaller.
		/// </summary>
		int maxNumber = 2;

		protected override void SetupBoard ()
		{
			this.initialSetup = this.puzzleDetails[2];
			this.solutionString = this.puzzleDetails[3];

			// Raised to the largest single digit in the solution; for example, "..3.1" gives 3 and
			// the info text "1-3".
			for (int i = 0; i < this.solutionString.Length; i++) 
			{
				int n = 0;
				if (int.TryParse(this.solutionString[i].ToString(), out n) && n > this.maxNumber)
				{
					this.maxNumber = n;
				}
			}

			this.SetInfoPanelImages("Images/information.png", 1, "1-" + this.maxNumber.ToString() );

			this.tileWidth = ((float)this.MiddleBarView.Frame.Width / (float)this.boardSize) - 0.1f;

			this.SetupBoardGrid(this.boardSize, 0);

			int tileIndex = 0;
			BoardTile tile = null;
			for (int i = 0; i < this.boardSize; i++) 
			{
				for (int j = 0; j < this.boardSize; j++) 
				{
					tile = this.CreateBoardTile(tileIndex);
					this.AddTileToBoardGrid(tile, i, j);

					tileIndex++;
				}
			}
		}
		
		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			BoardTile tile = new BoardTile(this, tileWidth, tileIndex);

			// 'X' is a fixed cross with no tap or hold handlers.
			if (this.initialSetup[tileIndex] == 'X')
			{
				tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
				                        ContentBrush.Normal, FillShape.Cross, 1.0f);
				
				tile.CycleContent();
			}
			else if (this.initialSetup[tileIndex] == '.' || this.initialSetup[tileIndex] == '0')
			{
				tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, 
				                        ContentBrush.Normal, FillShape.Square, 1.0f);

				// Only '.' tiles offer EmptySure. '0' tiles also draw a circle behind their
				// content.
				if (this.initialSetup[tileIndex] == '.')
				{
					tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, 
					                        ContentBrush.Normal, FillShape.Square, 1.0f);
				}

				for (int i = 1; i <= this.maxNumber; i++) 
				{
					tile.AddPossibleContent(BoardTileContentType.TextFixed, i.ToString(), null, 
					                        ContentBrush.Normal, FillShape.Square, 1.0f);
				}

				tile.AddPossibleContent(BoardTileContentType.Note, null, null, 
				                        ContentBrush.Accent, FillShape.Square, 1.0f);

				if (this.initialSetup[tileIndex] == '0')
				{
					tile.SetBackgroundItem(BoardTileContentType.FullSure, null, null, 
					                        ContentBrush.Normal, FillShape.EmptyCircle, 1.0f, true);
				}

				tile.Tapped += tile_Tapped;
				tile.Held += tile_Held;
			}
			else
			{
				// Any other character is a fixed clue showing that character.
				tile.AddPossibleContent(BoardTileContentType.TextFixed, 
				                        this.initialSetup[tileIndex].ToString(), null, 
				                        ContentBrush.Subtle, FillShape.Square, 1.0f);

				tile.CycleContent();
			}

			this.tiles.Add(tile);

			return tile;
		}

		protected override bool CheckSolution(bool highlightError)
		{
			for (int i = 0; i < (this.boardSize * this.boardSize); i++) 
			{
				BoardTile tile = this.tiles[i];

				// Crosses are skipped. Fixed clues are TextFixed too, so they must also match the
				// solution.
				if (tile.CurrentContentType != BoardTileContentType.FullSure)
				{
					if (tile.CurrentContentType == BoardTileContentType.TextFixed)
					{
						if (this.solutionString[i].ToString() != 
						    tile.GetCurrentFixedTextValue())
						{
							if (highlightError)
							{
								this.HighlightError(tile);
							}
							
							return false;
						}
					}
					else if (this.solutionString[i] != '.')
					{
						// Empty or note content is accepted only where the solution has '.'.
						if (highlightError)
						{
							this.HighlightError(tile);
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

			// Shows the solution digit, or EmptySure where the solution has '.'.
			if (this.solutionString[tile.Index] != '.')
			{
				newStatus = tile.SelectTextFixedValue(
					this.solutionString[tile.Index].ToString());
			}
			else
			{
				newStatus = tile.SelectContentType(BoardTileContentType.EmptySure);
			}

			this.puzzleStatus.Add(newStatus);
			
			tile.Blink(BlinkType.Opacity);
		}
	}
}
