/*
 * Builds a square LineSweeper board of line-path tiles whose border taps and status restores go to
 * the shared handlers of LinePathBaseBoardPage. The starting layout marks clue cells, which show a
 * number as fixed background text. This page has no solution check or highlight override of its
 * own.
 */
using Android.App;
using Android.Content;
using Android.Graphics;

namespace RenteTo
{
	[Activity(Label = "Linesweeper", ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]
	public class LineSweeperBoardPage : LinePathBaseBoardPage
	{
		public LineSweeperBoardPage() : base(GameType.LineSweeper)
		{
		}

		protected override void SetupBoard()
		{
			initialSetup = puzzleDetails[2];
			solutionString = puzzleDetails[3];

			// No 0.1 is subtracted here, so the tiles fill the middle bar width exactly.
			tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize;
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
			LinePathBoardTile tile = new LinePathBoardTile(this, tileWidth, tileIndex, ContentBrush.Accent, 0.8f, 6);
			tile.BorderTapped += tile_BorderTapped;
			tile.RestoreStatusTriggered += tile_RestoreStatusTriggered;

			tile.SetBorder(TileBorders.MinTileBorders);
			// '.' means no clue. Any other character is converted by ParseCharEsa, and the
			// resulting integer is shown as text.
			if (initialSetup[tileIndex] != '.')
			{
				int fixedElement = ParseCharEsa(initialSetup[tileIndex], 'F');
				tile.SetBackgroundItem(BoardTileContentType.TextFixed, fixedElement.ToString(), brush: ContentBrush.Subtle);
			}

			tiles.Add(tile);
			return tile;
		}
	}
}
