/*
 * Builds a square dune-placing board. A '.' in the setup string marks an open cell, and any other
 * setup character is a clue shown over a palm tree; the solution string marks dunes with '#'.
 * SetupBoard stores both strings before it creates tiles row by row. Each tile is appended to
 * tiles, so tiles[i] lines up with character i of both strings. CheckSolution looks only at open
 * cells and passes the first mismatch to HighlightError, which reveals the correct content, stores
 * its status in puzzleStatus and blinks the tile.
 */
using System;
using System.Diagnostics;

using Android.App;
using Android.Widget;

using Android.Graphics;

namespace RenteTo
{
	[Activity(Label = "Desert Dunes")]
	public class DesertDunesBoardPage : BaseBoardPage
	{
		public DesertDunesBoardPage()
			: base(GameType.DesertDunes, " •█?") { }

		protected override void SetupBoard()
		{
			this.initialSetup = this.puzzleDetails[2];
			this.solutionString = this.puzzleDetails[3];

			//Setup actual board
			this.tileWidth = (float)(this.MiddleBarView.Frame.Width / (float)this.boardSize - 0.1);
			// The tileWidth above is the even share of the frame width less 0.1, e.g. 600 over 6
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
				//With sand background
				t.SetBackgroundItem(BoardTileContentType.Image, null, "Images/TileContent/C1.jpg", ContentBrush.Normal, FillShape.Square, 1f, true);

				// InvertTapOrder only swaps where EmptySure and Image sit in this list;
				// EmptyUndefined stays first and Note stays last.
				t.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);

				string _imageFilePath = "Images/TileContent/dune.png";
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
				//Visible tiles (they are some hints given as part of the setup)
				t.SetBackgroundItem2(BoardTileContentType.Image, null, "Images/TileContent/palmtree.png", ContentBrush.Normal, FillShape.Square);
				// Clue tiles layer the palm tree at 0.7 over sand at 0.8 and show the setup
				// character converted by ParseCharEsa; they get no Tapped or Held handlers.
				t.BackgroundItem2Opacity = 0.7f;
				//Also add sand
				t.SetBackgroundItem(BoardTileContentType.Image, null, "Images/TileContent/C1.jpg", ContentBrush.Normal, FillShape.Square);
				t.BackgroundItemOpacity = 0.8f;

				t.AddPossibleContent(BoardTileContentType.TextFixed, BaseBoardPage.ParseCharEsa(this.initialSetup[tileIndex]).ToString(), brush: ContentBrush.White);
				t.CycleContent();
			}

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
					// Clue cells are skipped entirely, so whatever the solution holds at their
					// positions never fails the check.
					BoardTile currentTile = this.tiles[i];
					// An Image where the solution has no '#' is wrong, and so is any other content
					// where it has '#'.
					if (currentTile.CurrentContentType == BoardTileContentType.Image)
					{
						if (this.solutionString[i] != '#')
						{
							//False: highlight the error and return false
							if (highlightError)
							{
								this.HighlightError(currentTile);
							}

							// Returning on the first mismatch means only one tile is highlighted
							// per check.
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

			// '#' cells are revealed with the dune image and all others as sure-empty.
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
