/*
 * Builds a square treasure-hunt board from the puzzle details. The setup string marks each cell as
 * open ('.') or as a clue, and the solution string holds 'X' where the answer image belongs, plus
 * the value each clue cell displays. SetupBoard must store both strings before it creates tiles,
 * because CreateBoardTile reads them by index. Tiles are created and appended to the tiles list in
 * row-major order, so a tile's index, its list position and its position in both strings agree.
 * CheckSolution compares tiles in that order and hands the first mismatch to HighlightError, which
 * reveals the correct content, records it in puzzleStatus and blinks the tile.
 */
using System;
using System.Diagnostics;
using Android.App;
using Android.Widget;

using Android.Graphics;

namespace RenteTo
{
	[Activity(Label = "", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.FullSensor)]
	public class BootyIslandBoardPage : BaseBoardPage
	{
		public BootyIslandBoardPage()
			: base(GameType.BootyIsland, " •█?") { }

		protected override void SetupBoard()
		{
			this.initialSetup = this.puzzleDetails[2];
			this.solutionString = this.puzzleDetails[3];

			//Check to set the chest size
			int chestSize;

			// Boards smaller than 9 get a chest value of 1 and boards of 9 or more get 2, e.g.
			// boardSize 8 gives 1 and boardSize 10 gives 2; the value goes to the info panel with
			// the chest image.
			if (this.boardSize < 9)
			{
				chestSize = 1;
			}
			else
			{
				//Larger board
				chestSize = 2;
			}

			this.SetInfoPanelImages("Images/128/chest_treasure.png", chestSize);

			//Setup actual board
			this.tileWidth = (float)(this.MiddleBarView.Frame.Width / (float)this.boardSize - 0.1);
			// The tileWidth above is the even share of the frame width less 0.1, e.g. 800 over 8
			// tiles gives 99.9, so a full row totals 799.2, just under the frame.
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

			//Open tiles are sand, the others hold a note
			if (this.initialSetup[tileIndex] == '.')
			{
				//With sand background
				t.SetBackgroundItem(BoardTileContentType.Image, null, "Images/TileContent/sand3.png", ContentBrush.Normal, FillShape.Square, 1f, true);
				t.BackgroundItemOpacity = 0.5f;

				// InvertTapOrder only swaps where EmptySure and Image sit in this content list;
				// EmptyUndefined stays first and Note stays last either way.
				t.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);

				string _imageFilePath = "Images/TileContent/delete2.png";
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
				//Paper message with a number
				t.SetBackgroundItem(BoardTileContentType.Image, null, "Images/TileContent/note_plain_sand3.png", ContentBrush.Normal, FillShape.Square, 1f, true);
				t.BackgroundItemOpacity = 0.9f;                
				// Clue text is taken from solutionString, not initialSetup, and converted with
				// ParseCharEsa; clue tiles get no Tapped or Held handlers here.
				t.AddPossibleContent(BoardTileContentType.TextFixed, BaseBoardPage.ParseCharEsa(this.solutionString[tileIndex]).ToString(), brush: ContentBrush.Black);
				t.CycleContent();
			}

			// Appending in creation order is what keeps tiles[i] aligned with character i of both
			// strings.
			this.tiles.Add(t);
			return t;
		}

		protected override bool CheckSolution(bool highlightError)
		{
			for (int i = 0; i < this.boardSize * this.boardSize; i++)
			{
				BoardTile currentTile = this.tiles[i];
				// Clue tiles hold TextFixed content, so they pass unless the solution puts 'X' on
				// them; an Image tile where the solution has '.' is a mismatch, and so is a
				// non-Image tile where it has 'X'.
				if (currentTile.CurrentContentType == BoardTileContentType.Image)
				{
					if (this.solutionString[i] != 'X')
					{
						//False: highlight the error and return false
						if (highlightError)
						{
							this.HighlightError(currentTile);
						}

						// Returning on the first mismatch means at most one tile is highlighted
						// per check.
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

			// 'X' cells are revealed with the image and every other cell as sure-empty; the
			// returned status is kept in puzzleStatus before the blink.
			if (solutionChar == 'X')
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
