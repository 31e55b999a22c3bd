/*
 * Builds a square Landscaper board from two puzzle strings, one for the starting layout and one
 * for the answer. Tiles marked '.' are playable and cycle through empty, tree, flower and note
 * contents. Every other tile shows a fixed image with a dot notation behind it and gets no tap
 * handlers. CheckSolution scans tiles in index order and stops at the first wrong or unfilled
 * tile. HighlightError then writes the correct image into that tile, records the change in
 * puzzleStatus and blinks it.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using System;

namespace RenteTo
{
	[Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]
	public class LandscaperBoardPage : BaseBoardPage
	{
		public LandscaperBoardPage() : base(GameType.Landscaper, " ۞♣?")
		{
		}

		protected override void SetupBoard()
		{
			// Index 2 holds the starting layout and index 3 the answer. Both are read per tile by
			// index, so each needs at least boardSize*boardSize characters.
			initialSetup = puzzleDetails[2];
			solutionString = puzzleDetails[3];

			// The middle bar width is split evenly and then reduced by 0.1. For example, 600 wide
			// with boardSize 6 gives 99.9 per tile.
			tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize - 0.1f;
			SetupBoardGrid(boardSize);

			int tileIndex = 0;
			BoardTile tile = null;
			// Tiles are created in row-major order, so tileIndex equals row*boardSize+col (row 1,
			// col 2 on a 5-board gives 7). CheckSolution relies on the tiles list following this
			// same order.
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

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			BoardTile tile = new BoardTile(this, tileWidth, tileIndex);
			var setupChar = initialSetup[tileIndex];
			
			// The order of AddPossibleContent fixes ContentIndex: 0 empty, 1 tree, 2 flower, 3
			// note. CheckSolution and HighlightError depend on indices 1 and 2.
			if (setupChar == '.')
			{
				tile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
				tile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/tree.png");
				tile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/flower_blue.png");
				tile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

				tile.Tapped += tile_Tapped;
				tile.Held += tile_Held;
			}
			else
			{
				// A fixed tile gets a single content, and CycleContent selects it. Only '1' and
				// '0' add an image.
				if (setupChar == '1')
				{
					tile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/tree.png");
				}
				else if (setupChar == '0')
				{
					tile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/flower_blue.png");
				}
				tile.CycleContent();
				tile.SetBackgroundItem(BoardTileContentType.TextFixed, "●", brush: ContentBrush.Subtle);
				tile.BackgroundTextAsNotation = true;
			}

			tiles.Add(tile);
			return tile;
		}

		protected override bool CheckSolution(bool highlightError)
		{
			for (int tileIndex = 0; tileIndex < boardSize * boardSize; tileIndex++)
			{
				BoardTile tile = tiles[tileIndex];
				// An empty or note tile fails at once, so the board counts as solved only when
				// every tile shows an image that matches.
				if (tile.CurrentContentType == BoardTileContentType.Image)
				{
					// A tree (index 1) needs '1' in the answer, and a flower (index 2) needs '0'.
					if ((tile.ContentIndex == 1 && solutionString[tileIndex] != '1') || (tile.ContentIndex == 2 && solutionString[tileIndex] != '0'))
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
					if (highlightError)
					{
						HighlightError(tile);
					}
					return false;
				}
			}
			return true;
		}

		protected override void HighlightError(BoardTile tile)
		{
			// Snapshots the tile before the change so the recorded status pairs the old and new
			// states.
			var oldTs = new TileStatus(tile);
			// Any answer character other than '1' yields the flower.
			tile.ContentIndex = (solutionString[tile.Index] == '1' ? 1 : 2);
			var newTs = new TileStatus(tile, oldTs);
			puzzleStatus.Add(newTs);
			tile.Blink(BlinkType.Opacity);
		}
 	}
}
