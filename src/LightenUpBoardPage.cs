/*
 * Builds a LightenUp board from the solution string alone. Cells ' ' and 'L' are playable, 'X' is
 * a solid block, and any other character is fixed text on a Normal background. LightenUpBoard
 * recomputes lighting from scratch after load, after each tap on a playable tile, and on undo and
 * restart. It first resets playable backgrounds, then paints each lamp tile yellow along with the
 * cells it sees along its row and column. Each ray stops at a block or text tile. CheckSolution
 * requires lamps on exactly the 'L' cells, and HighlightError corrects one tile and relights the
 * board.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using System;

namespace RenteTo
{
	[Activity(Label = "LightenUp", ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]
	public class LightenUpBoardPage : BaseBoardPage
	{
		/// <summary>
		/// Background colour used for lamps and for every cell they light.
		/// </summary>
		private Color yellowBrush = Color.Yellow;

		public LightenUpBoardPage() : base(GameType.LightenUp, " •█?")
		{
			// Undo and restart change tile contents without a tile tap, so lighting must also be
			// recomputed on these events.
			UndoFired += LightenUpBoardPage_UndoFired;
			RestartFired += LightenUpBoardPage_RestartFired;
		}

		private void LightenUpBoardPage_RestartFired(object sender, EventArgs e)
		{
			LightenUpBoard();
		}

		private void LightenUpBoardPage_UndoFired(object sender, EventArgs e)
		{
			LightenUpBoard();
		}


		protected override void SetupBoard()
		{
			solutionString = puzzleDetails[2];

			tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize - 0.1f;
			SetupBoardGrid(boardSize);

			int tileIndex = 0;
			BoardTile tile = null;
			for (int row = 0; row < boardSize; row++)
			{
				for (int col = 0; col < boardSize; col++)
				{
					tile = CreateBoardTile(tileIndex);
					AddTileToBoardGrid(tile, row, col);
					tileIndex++;
				}
			}
		}

		protected override void OnPuzzleLoadCompleted()
		{
			base.OnPuzzleLoadCompleted();

			// Tiles only have their final contents once loading completes, so the first lighting
			// pass runs here.
			LightenUpBoard();
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			BoardTile tile = new BoardTile(this, tileWidth, tileIndex);
			if (solutionString[tileIndex] == ' ' || solutionString[tileIndex] == 'L')
			{
				tile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
				// InvertTapOrder swaps the tap order of the sure-empty mark and the lamp. The
				// lamp's ContentIndex therefore depends on the setting, which is why lamp checks
				// test CurrentContentType rather than the index.
				if (!AppDelegate.InvertTapOrder)
				{
					tile.AddPossibleContent(BoardTileContentType.EmptySure);
					tile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/lightbulb_on.png");
				}
				else
				{
					tile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/lightbulb_on.png");
					tile.AddPossibleContent(BoardTileContentType.EmptySure);
				}
				tile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

				tile.Tapped += tile_Tapped;
				tile.Held += tile_Held;
				// Registered after tile_Tapped so that a tap both changes the content and relights
				// the board.
				tile.Tapped += tile_TappedLightenUp;
			}
			else
			{
				if (solutionString[tileIndex] == 'X')
				{
					// Blocks and text tiles get no handlers and are never reset by LightenUpBoard,
					// so they also act as ray stoppers.
					tile.AddPossibleContent(BoardTileContentType.FullSure);
				}
				else
				{
					tile.AddPossibleContent(BoardTileContentType.TextFixed, solutionString[tileIndex].ToString(), brush: ContentBrush.Background);
					tile.SetBackground(ContentBrush.Normal);
				}
				tile.CycleContent();
			}

			tiles.Add(tile);
			return tile;
		}

		void tile_TappedLightenUp(object sender, EventArgs e)
		{
			LightenUpBoard();
		}

		private void LightenUpBoard()
		{
			// The first pass clears earlier lighting on playable tiles. Without it, a removed lamp
			// would leave yellow cells behind.
			foreach (var tile in tiles)
			{
				if (tile.CurrentContentType != BoardTileContentType.FullSure && tile.CurrentContentType != BoardTileContentType.TextFixed)
				{
					tile.SetBackground(ContentBrush.Background);
				}
			}

			BoardTile checkTile = null;
			for (int row = 0; row < boardSize; row++)
			{
				for (int col = 0; col < boardSize; col++)
				{
					// col+row*boardSize matches the creation order of tiles.
					checkTile = tiles[col + row * boardSize];
					if (checkTile.CurrentContentType == BoardTileContentType.Image)
					{
						checkTile.SetBackground(yellowBrush);

						// Four rays go outward (up, down, left, right). Each stops before the
						// first block or text tile, and other lamps do not stop it. For a lamp at
						// row 2, col 3, the up-ray lights rows 1 and 0 of column 3 unless a block
						// lies between.
						int i = row - 1;
						for (; i >= 0; i--)
						{
							checkTile = tiles[col + i * boardSize];
							if (checkTile.CurrentContentType == BoardTileContentType.FullSure || checkTile.CurrentContentType == BoardTileContentType.TextFixed)
							{
								break;
							}
							checkTile.SetBackground(yellowBrush);
						}

						i = row + 1;
						for (; i < boardSize; i++)
						{
							checkTile = tiles[col + i * boardSize];
							if (checkTile.CurrentContentType == BoardTileContentType.FullSure || checkTile.CurrentContentType == BoardTileContentType.TextFixed)
							{
								break;
							}
							checkTile.SetBackground(yellowBrush);
						}

						int j = col - 1;
						for (; j >= 0; j--)
						{
							checkTile = tiles[j + row * boardSize];
							if (checkTile.CurrentContentType == BoardTileContentType.FullSure || checkTile.CurrentContentType == BoardTileContentType.TextFixed)
							{
								break;
							}
							checkTile.SetBackground(yellowBrush);
						}

						j = col + 1;
						for (; j < boardSize; j++)
						{
							checkTile = tiles[j + row * boardSize];
							if (checkTile.CurrentContentType == BoardTileContentType.FullSure || checkTile.CurrentContentType == BoardTileContentType.TextFixed)
							{
								break;
							}
							checkTile.SetBackground(yellowBrush);
						}
					}
				}
			}
		}


		protected override bool CheckSolution(bool highlightError)
		{
			for (int tileIndex = 0; tileIndex < boardSize * boardSize; tileIndex++)
			{
				BoardTile tile = tiles[tileIndex];
				// A lamp on a non-'L' cell fails, as does any non-lamp on an 'L' cell. Blocks and
				// text tiles hold no lamp and are never 'L', so they pass.
				if (tile.CurrentContentType == BoardTileContentType.Image)
				{
					if (solutionString[tileIndex] != 'L')
					{
						if (highlightError)
						{
							HighlightError(tile);
						}
						return false;
					}
				}
				else 
				{
					if (solutionString[tileIndex] == 'L')
					{
						if (highlightError)
						{
							HighlightError(tile);
						}
						return false;
					}
				}
			}
			return true;
		}

		protected override void HighlightError(BoardTile tile)
		{
			TileStatus newTs;
			// Places a sure-empty mark where no lamp belongs and a lamp on an 'L' cell, then
			// relights because the lamp set changed.
			if (solutionString[tile.Index] != 'L')
			{
				newTs = tile.SelectEmptySure();
			}
			else
			{
				newTs = tile.SelectImage();
			}
			puzzleStatus.Add(newTs);
			LightenUpBoard();
			tile.Blink(BlinkType.Opacity);
		}
	}
}
