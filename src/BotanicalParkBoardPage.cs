/*
 * Builds a square tree-placing board from a single solution string. Digit characters are fixed
 * arrow clue cells, and every other character is an open cell, with 'O' marking where a tree
 * belongs. SetupBoard creates tiles row by row and appends them to tiles, so tiles[i] matches
 * solutionString[i]. CheckSolution skips the digit cells and hands the first wrong open cell to
 * HighlightError. HighlightError reveals the right answer, records the status in puzzleStatus and
 * blinks the tile's background.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Widget;

using Android.Graphics;

namespace RenteTo
{
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.FullSensor)]
	public class BotanicalParkBoardPage : BaseBoardPage
	{
		public BotanicalParkBoardPage()
			: base(GameType.BotanicalPark, " •♣■1234567890?") { }

		protected override void SetupBoard()
		{
			this.solutionString = this.puzzleDetails[2];

			//Check to set the tree size
			int treeSize = this.boardSize >= 9 ? 2 : 1;

			// treeSize is 2 for boardSize 9 and up and 1 below, e.g. 8 gives 1 and 9 gives 2.
			this.SetInfoPanelImages("Images/TileContent/tree.png", treeSize);

			//Setup actual board
			this.tileWidth = this.MiddleBarView.Frame.Width / (float)this.boardSize;
			this.SetupBoardGrid(this.boardSize);
			int tileID = 0;
			BoardTile tempTile = null;

			for (int r = 0; r < this.boardSize; r++)
			{
				for (int c = 0; c < this.boardSize; c++)
				{
					tempTile = this.CreateBoardTile(tileID);
					this.AddTileToBoardGrid(tempTile, r, c);
					tileID++;
				}
			}
		}

		private BoardTile CreateBoardTile(int tileIndex)
		{
			var t = new BoardTile(this, this.tileWidth, tileIndex);

			char content = this.solutionString[tileIndex];            
			// Any non-digit is an open cell; its content list runs EmptyUndefined, then EmptySure
			// and Image (swapped when InvertTapOrder is set), then Note.
			if (!Char.IsDigit(content))
			{
				t.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);

				string _imageFilePath = "Images/TileContent/tree.png";
				if (!AppDelegate.InvertTapOrder)
				{
					//Normal order
					t.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square);
					t.AddPossibleContent(BoardTileContentType.Image, null, _imageFilePath, ContentBrush.Normal, FillShape.Square);
				}
				else
				{
					//Inverted order
					t.AddPossibleContent(BoardTileContentType.Image, null, _imageFilePath, ContentBrush.Normal, FillShape.Square);
					t.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square);
				}

				t.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square);

				//Setup tile events
                t.Tapped += tile_Tapped;
                t.Held += tile_Held;
			}
			else
			{
				// The digit picks the arrow image, e.g. '3' loads Images/TileContent/arrow3.png;
				// these cells receive no Tapped or Held handlers.
				t.AddPossibleContent(BoardTileContentType.Image, image: string.Format("Images/TileContent/arrow{0}.png", content), brush: ContentBrush.Normal);
				t.CycleContent();
			}

			this.tiles.Add(t);
			return t;
		}

		protected override bool CheckSolution(bool highlightError)
		{
			for (int i = 0; i < this.boardSize * this.boardSize; i++)
			{
				BoardTile currentTile = this.tiles[i];
				//We compare only board tiles, not original numbers
				if (!Char.IsDigit(solutionString[i]))
				{
					// An Image tile is wrong unless the solution has 'O' there, and any other
					// content is wrong where the solution has 'O'.
					if (currentTile.CurrentContentType == BoardTileContentType.Image)
					{
						if (this.solutionString[i] != 'O')
						{
							//False: highlight the error and return false
							if (highlightError)
							{
								this.HighlightError(currentTile);
							}

							return false;
						}
					}
					else if (this.solutionString[i] == 'O')
					{
						//False: highlight the error and return false
						if (highlightError)
						{
							this.HighlightError(currentTile);
						}

						return false;
					}
				}
			}

			return true;
		}

		protected override void HighlightError(BoardTile tile)
		{
			TileStatus tileStatusAux;

			// Anything but 'O' is revealed as sure-empty; this page blinks the background rather
			// than the opacity.
			if (this.solutionString[tile.Index] != 'O')
			{
				//Empty tile
				tileStatusAux = tile.SelectEmptySure();
			}
			else
			{
				//This tile was a tree  
				tileStatusAux = tile.SelectImage();
			}

			this.puzzleStatus.Add(tileStatusAux);

			tile.Blink(BlinkType.Background);
		}
	}
}
