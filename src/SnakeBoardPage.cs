/*
 * Builds a Snake puzzle board. SetupBoard reads the start and end points, an edge clue string and
 * the solution. It places clue tiles along two edges and then the inner tiles. Only inner tiles
 * are appended to the shared tiles list, in creation order, so tiles[i], tile index i and
 * solutionString[i] describe the same cell. CheckSolution compares each inner tile with the
 * solution, and HighlightError reveals the correct state of the first wrong tile.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Widget;
using System.Drawing;

namespace RenteTo
{
	[Activity(Label = "",
	ScreenOrientation = ScreenOrientation.SensorPortrait
	)]
	public class SnakeBoardPage : BaseBoardPage
	{
		/// <summary>
		/// Parsed from the third puzzle detail; CreateBoardTile turns each point into an index as X
		/// + Y * boardSize.
		/// </summary>
		System.Drawing.Point start, end;

		public SnakeBoardPage() : base(GameType.Snake, " •█?")
		{
			
		}

		protected override void SetupBoard()
		{
			// The third detail holds two space-separated points, and ParsePoint parses each one.
			string startEnd = puzzleDetails[2];
			string[] se = startEnd.Split(' ');
			start = Helpers.ParsePoint(se[0]);
			end = Helpers.ParsePoint(se[1]);

			string xOuterBorder = puzzleDetails[3];
			solutionString = puzzleDetails[4];

			// One extra line on each axis holds the clues, so a board of size 5 uses a 6 by 6 grid
			// and leaves the shared corner cell without a tile.
			int totalSquaresInRow = boardSize + 1;
			tileWidth = (float)this.MiddleBarView.Frame.Width / (float)(totalSquaresInRow) - 0.1f;

			this.SetupBoardGrid(totalSquaresInRow, 0);
			// Clue tiles all share tileIndex 0 and are never added to tiles, so they play no part
			// in checking.
			int tileIndex = 0, xOuterIndex = 0;
			BoardTile boardTile = null;

			// The clue string is read in order. Its first boardSize characters go along the last
			// line of the first grid coordinate, and the next boardSize go along the last line of
			// the second, so it needs at least 2 * boardSize characters.
			for (int y = 0; y < totalSquaresInRow - 1; y++)
			{
				boardTile = this.CreateOuterBoardTile(tileIndex, xOuterBorder[xOuterIndex]);
				AddTileToBoardGrid(boardTile, totalSquaresInRow - 1, y);
				xOuterIndex++;
			}

			for (int x = 0; x < totalSquaresInRow - 1; x++)
			{
				boardTile = this.CreateOuterBoardTile(tileIndex, xOuterBorder[xOuterIndex]);
				AddTileToBoardGrid(boardTile, x, totalSquaresInRow - 1);
				xOuterIndex++;
			}

			// With x outer and y inner, tileIndex equals x * boardSize + y.
			for (int x = 0; x < totalSquaresInRow - 1; x++)
			{
				for (int y = 0; y < totalSquaresInRow - 1; y++)
				{
					boardTile = this.CreateBoardTile(tileIndex);
					AddTileToBoardGrid(boardTile, x, y);
					tileIndex++;
				}
			}
		}

		BoardTile CreateOuterBoardTile(int tileIndex, char outerBoardFixedValue)
		{
			BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);

			// A '.' means no clue and shows as blank fixed text; any other character is converted
			// by ParseCharEsa and shown as a number.
			if (outerBoardFixedValue != '.')
			{
				int clueValue = ParseCharEsa(outerBoardFixedValue, 'F');
				boardTile.AddPossibleContent(
					BoardTileContentType.TextFixed,
					clueValue.ToString(),
					brush: ContentBrush.Subtle,
					shape: FillShape.Square);
			}
			else
			{
				boardTile.AddPossibleContent(
					BoardTileContentType.TextFixed,
					"",
					brush: ContentBrush.Subtle,
					shape: FillShape.Square);
			}

			boardTile.CycleContent();
			boardTile.SetBorder(TileBorders.NoTileBorders);
			boardTile.FadeIn();

			return boardTile;
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);

			// assign background to start and end points
			if (tileIndex == start.X + start.Y * boardSize || tileIndex == end.X + end.Y * boardSize)
			{
				// For example, with boardSize 5, a point with X 2 and Y 1 gives index 7, which the
				// loop reaches at x 1, y 2.
				boardTile.AddPossibleContent(
					BoardTileContentType.FullSure,
					shape: FillShape.Square
				);

				boardTile.CycleContent();
			}
			else
			{
				// When initialSetup is empty, every tile except the two endpoints is playable.
				if (string.IsNullOrEmpty(this.initialSetup) || this.initialSetup[tileIndex] == '.')
				{
					boardTile.AddPossibleContent(BoardTileContentType.EmptyUndefined);

					// InvertTapOrder only swaps whether the first tap after undefined reaches
					// empty-sure or full-sure.
					if (!AppDelegate.InvertTapOrder)
					{
						boardTile.AddPossibleContent(BoardTileContentType.EmptySure);
						boardTile.AddPossibleContent(BoardTileContentType.FullSure);
					}
					else
					{
						boardTile.AddPossibleContent(BoardTileContentType.FullSure);
						boardTile.AddPossibleContent(BoardTileContentType.EmptySure);
					}

					boardTile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

					boardTile.Tapped += tile_Tapped;
					boardTile.Held += tile_Held;
				}
				else
				{
					// Pre-filled cells get no tap handlers, so they stay full.
					boardTile.AddPossibleContent(
						BoardTileContentType.FullSure,
						shape: FillShape.Square,
						brush: ContentBrush.Subtle);

					boardTile.CycleContent();
				}
			}

			tiles.Add(boardTile);

			return boardTile;
		}

		protected override bool CheckSolution(bool highlightError)
		{
			for (int i = 0; i < boardSize * boardSize; i++)
			{
				BoardTile boardTile = tiles[i];
				// Start and end tiles are full, so the solution must hold '#' at both. Any
				// non-full content, including a note, counts as empty and must match '.'.
				if (boardTile.CurrentContentType == BoardTileContentType.FullSure)
				{
					if (solutionString[i] != '#')
					{
						if(highlightError)
							HighlightError(boardTile);

						// Checking stops at the first mismatch, so at most one tile is highlighted
						// per call.
						return false;
					}
				}
				else
				{
					if (solutionString[i] != '.')
					{
						if (highlightError)
							HighlightError(boardTile);

						return false;
					}
				}
			}

			return true;
		}

		protected override void HighlightError(BoardTile tile)
		{
			TileStatus tileStatus;
			// Puts the tile into its correct state, records the returned status in puzzleStatus
			// and blinks the tile. A solution character other than '#' or '.' throws.
			if (solutionString[tile.Index] == '#')
			{
				tileStatus = tile.SelectFullShape(FillShape.Square);
			}
			else if (solutionString[tile.Index] == '.')
			{
				tileStatus = tile.SelectEmptySure();
			}
			else
			{
				throw new Exception("HEY !");
			}

			puzzleStatus.Add(tileStatus);
			tile.Blink(BlinkType.Opacity);
		}
	}
}
