/*
 * Builds a square Loopy board of border-path tiles, each drawn over the loopy background image.
 * Border taps and restores go to the shared handlers of BorderPathBaseBoardPage. Every cell's
 * starting-layout character becomes a TileSide value, which serves both as the tile's fixed
 * borders and as its initial marked path.
 */
using Android.App;
using Android.Content;
using Android.Graphics;

namespace RenteTo
{
	[Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]
	public class LoopyBoardPage : BorderPathBaseBoardPage
	{
		public LoopyBoardPage() : base(GameType.Loopy, null)
		{
		}

		protected override void SetupBoard()
		{
			initialSetup = puzzleDetails[2];
			solutionString = puzzleDetails[3];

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
			BorderPathBoardTile tile = new BorderPathBoardTile(this, tileWidth, tileIndex, ContentBrush.Accent, 0.6f);
			tile.BorderTapped += tile_BorderTapped;
			tile.RestoreBorderTriggered += tile_RestoreBorderTriggered;

			tile.SetBackgroundItem(BoardTileContentType.Image, "", "Images/TileContent/loopy_background.png");
			tile.SetBorder(TileBorders.MinTileBorders);
			// Every cell goes through ParseCharEsa, with no '.' check as on the line-path pages.
			int fixedBorder = ParseCharEsa(initialSetup[tileIndex], 'F');
			tile.FixedBorders = (TileSide)fixedBorder;
			// The same value goes into the marked path, so the fixed borders begin as part of the
			// drawn loop.
			tile.MarkedBorderPath = (TileSide)fixedBorder;

			tiles.Add(tile);
			return tile;
		}
	}
}
