/*
 * Builds a square board where '.' setup cells are open for the player to mark with a forest image
 * and every other setup cell is a fixed clue tile. The solution string marks the cells that should
 * hold the image with '#'. SetupBoard stores both strings before it creates tiles row by row. It
 * appends each tile to tiles, so tiles[i] lines up with character i of both strings. CheckSolution
 * compares only the open cells and sends the first mismatch to HighlightError, which reveals the
 * right content, records its status in puzzleStatus and blinks the tile.
 */
using System;
using System.Diagnostics;
using Android.App;
using Android.Content.PM;
using Android.Widget;

using Android.Graphics;

namespace RenteTo
{
	[Activity(Label = "Nooks", ScreenOrientation = ScreenOrientation.FullSensor)]
	public class NooksBoardPage : BaseBoardPage
	{
		public NooksBoardPage()
			: base(GameType.Nooks, " •█?") { }

		protected override void SetupBoard()
		{
			this.initialSetup = this.puzzleDetails[2];
			this.solutionString = this.puzzleDetails[3];

			//Setup actual board
			this.tileWidth = (float)(this.MiddleBarView.Frame.Width / (float)this.boardSize - 0.1);
			// The tileWidth above is the even share of the frame width less 0.1, e.g. 700 over 7
			// tiles gives 99.9, keeping a full row just under the frame width.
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

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			var t = new BoardTile(this, this.tileWidth, tileIndex);

			//Normal tiles, open to user clicks
			if (this.initialSetup[tileIndex] == '.')
			{
				// InvertTapOrder only swaps where EmptySure and Image sit in this list;
				// EmptyUndefined stays first and Note stays last.
				t.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);

				string _imageFilePath = "Images/TileContent/forest_lighter.png";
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
				t.Tapped += this.tile_Tapped;
				t.Held += this.tile_Held;
			}
			else
			{
				//Visible Empty tiles (they are some hints given as part of the setup)
				t.SetBackgroundItem2(BoardTileContentType.Image, null, "Images/Icons/hide.png", ContentBrush.Normal, FillShape.Square);
				// Clue tiles show the hide icon at half opacity behind white text and get no
				// Tapped or Held handlers.
				t.BackgroundItem2Opacity = 0.5f;
				string content = "?";
				// A '?' clue is displayed as the literal "?", while any other clue character goes
				// through ParseCharEsa first.
				if (this.initialSetup[tileIndex] != '?')
				{
					content = ParseCharEsa(this.initialSetup[tileIndex]).ToString();
				}
				t.AddPossibleContent(BoardTileContentType.TextFixed, content, brush: ContentBrush.White);
				t.CycleContent();
			}

			// Appending in creation order keeps tiles[i] aligned with character i of both strings,
			// which CheckSolution and HighlightError rely on.
			this.tiles.Add(t);
			return t;
		}

		protected override bool CheckSolution(bool highlightError)
		{
			for (int i = 0; i < this.boardSize * this.boardSize; i++)
			{
				//We're only concerned with the tiles open to the user (setup .)               
				if (this.initialSetup[i] == '.')
				{
					// Only open cells are compared, so clue cells can never fail the check; the
					// first wrong open cell ends it.
					BoardTile currentTile = this.tiles[i];
					if (currentTile.CurrentContentType == BoardTileContentType.Image)
					{
						if (this.solutionString[i] != '#')
						{
							//False: highlight the error and return false
							if (highlightError)
							{
								this.HighlightError(currentTile);
							}

							return false;
						}
					}
					else if (this.solutionString[i] == '#')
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

			// '#' cells are revealed with the forest image and all others as sure-empty, and the
			// status is recorded before the blink.
			if (this.solutionString[tile.Index] == '#')
			{
				//There is an image on this tile, we missed it
				tileStatusAux = tile.SelectImage();
			}
			else
			{
				//Empty tile
				tileStatusAux = tile.SelectEmptySure();
			}

			this.puzzleStatus.Add(tileStatusAux);

			tile.Blink(BlinkType.Opacity);
		}
	}
}
