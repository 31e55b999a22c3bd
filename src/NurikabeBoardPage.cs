/*
 * Builds a square Nurikabe board where the solution string is both layout and answer. Cells '.'
 * and 'X' are playable, and every other character is a fixed clue shown as text. CheckSolution
 * requires FullSure tiles on exactly the 'X' cells, and HighlightError forces the right content
 * into the first wrong tile and blinks it.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using System;

namespace RenteTo
{
	[Activity(Label = "Nurikabe", ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]
	class NurikabeBoardPage : BaseBoardPage
	{
		public NurikabeBoardPage() : base(GameType.Nurikabe, " •█?")
		{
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

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			BoardTile tile = new BoardTile(this, tileWidth, tileIndex);
			// Both '.' and 'X' cells are playable, so the layout reveals nothing beyond the clue
			// positions.
			if (solutionString[tileIndex] == '.' || solutionString[tileIndex] == 'X')
			{
				tile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
				// InvertTapOrder swaps whether the sure-empty mark or the fill comes first in the
				// tap cycle. CheckSolution tests content type, so it works for either order.
				if(!AppDelegate.InvertTapOrder)
				{
					tile.AddPossibleContent(BoardTileContentType.EmptySure);
					tile.AddPossibleContent(BoardTileContentType.FullSure);
				}
				else
				{
					tile.AddPossibleContent(BoardTileContentType.FullSure);
					tile.AddPossibleContent(BoardTileContentType.EmptySure);
				}
				tile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

				tile.Tapped += tile_Tapped;
				tile.Held += tile_Held;
			}
			else
			{
				tile.AddPossibleContent(BoardTileContentType.TextFixed, solutionString[tileIndex].ToString(), brush: ContentBrush.Subtle);
				tile.CycleContent();
			}

			tiles.Add(tile);
			return tile;
		}

		protected override bool CheckSolution(bool highlightError)
		{
			for (int tileIndex = 0; tileIndex < boardSize * boardSize; tileIndex++)
			{
				BoardTile tile = tiles[tileIndex];
				// A fill on a non-'X' cell fails, as does a non-fill on an 'X' cell. Clue tiles
				// hold text and are never 'X', so they pass.
				if (tile.CurrentContentType == BoardTileContentType.FullSure)
				{
					if (solutionString[tileIndex] != 'X')
					{
						if (highlightError)
							HighlightError(tile);
						return false;
					}
				}
				else 
				{
					if (solutionString[tileIndex] == 'X')
					{
						if (highlightError)
							HighlightError(tile);
						return false;
					}
				}
			}
			return true;
		}

		protected override void HighlightError(BoardTile tile)
		{
			TileStatus newTs;
			// An 'X' cell gets a square fill, and any other cell gets a sure-empty mark.
			if (solutionString[tile.Index] == 'X')
			{
				newTs = tile.SelectFullShape(FillShape.Square);
			}
			else
			{
				newTs = tile.SelectEmptySure();
			}

			puzzleStatus.Add(newTs);
			tile.Blink(BlinkType.Opacity);
		}
	}
}
