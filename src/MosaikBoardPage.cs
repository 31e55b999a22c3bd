/*
 * Builds a square Mosaik board laid over a picture chosen by theme and by the puzzle's internal
 * index. Every tile is playable and cycles through empty, a filled square and a top-left spot.
 * CheckSolution treats only square-filled tiles as filled and compares them with 'X' cells.
 * HighlightError sets the correct shape and blinks the tile.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using System;

namespace RenteTo
{
	[Activity(Label = "Mosaik", ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]
	public class MosaikBoardPage : BaseBoardPage
	{
		public MosaikBoardPage() : base(GameType.Mosaik, " OX█?")
		{
			maxZoomRatio = 2f;
		}

		/// <summary>
		/// Indexed by gamePuzzle.InternalPuzzleIndex, so that index must lie between 0 and 7.
		/// </summary>
		string[] puzzleNames = new [] { "flag", "man_running", "a", "note", "pound", "dancing", "face", "hello" };

		protected override void SetupBoard()
		{
			solutionString = puzzleDetails[2];

			tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize;
			SetupBoardGrid(boardSize);

			// For example, the light theme with index 1 gives
			// "Puzzles_Mosaik_white_man_running.png".
			string imageName = string.Format("Puzzles_Mosaik_{0}_{1}.png", AppDelegate.LightTheme ? "white" : "black", GetPuzzleImageName(gamePuzzle.InternalPuzzleIndex));
			SetBackgroundImage(imageName);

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

		protected string GetPuzzleImageName(int internalNumber)
		{
			return puzzleNames[internalNumber];
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			BoardTile tile = new BoardTile(this, tileWidth, tileIndex);
			tile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
			// The two FullSure contents differ only in shape. CheckSolution tells them apart with
			// GetCurrentFullShape, and only Square counts as filled.
			tile.AddPossibleContent(BoardTileContentType.FullSure, brush: ContentBrush.Accent, sizeRatio: 0.6f);
			tile.AddPossibleContent(BoardTileContentType.FullSure, brush: ContentBrush.Accent, shape: FillShape.TopLeftSpot, sizeRatio: 0.6f);
			tile.Tapped += tile_Tapped;
			// Tiles are transparent so the background picture shows through.
			tile.BackgroundColor = AllColoursHelper.Transparent;

			tiles.Add(tile);
			return tile;
		}

		protected override bool CheckSolution(bool highlightError)
		{
			// An empty solution string is never reported as solved.
			if (solutionString.Length == 0)
			{
				return false;
			}

			for (int tileIndex = 0; tileIndex < boardSize * boardSize; tileIndex++)
			{
				BoardTile tile = tiles[tileIndex];
				if (tile.CurrentContentType == BoardTileContentType.FullSure && tile.GetCurrentFullShape() == FillShape.Square)
				{
					if (solutionString[tileIndex] != 'X')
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
					// On an 'X' cell, empty or a spot fails. On other cells, empty or a spot
					// passes.
					if (solutionString[tileIndex] == 'X')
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
			if (solutionString[tile.Index] == 'X')
			{
				newTs = tile.SelectFullShape(FillShape.Square);
			}
			else
			{
				// Cells that should be clear get the spot shape rather than being emptied.
				newTs = tile.SelectFullShape(FillShape.TopLeftSpot);
			}
			puzzleStatus.Add(newTs);
			tile.Blink(BlinkType.Opacity);
		}
	}
}
