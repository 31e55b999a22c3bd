/*
 * Builds a square Masyu board of line-path tiles whose border taps and status restores go to the
 * shared handlers of LinePathBaseBoardPage. The starting layout puts a circle behind a tile: 'O'
 * gives a light circle and 'X' a black circle. Any other character leaves the tile plain.
 */
using Android.App;
using Android.Content;
using Android.Graphics;

namespace RenteTo
{
	[Activity(Label = "Masyu", ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]
	public class MasyuBoardPage : LinePathBaseBoardPage
	{
		public MasyuBoardPage() : base(GameType.Masyu)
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
			LinePathBoardTile tile = new LinePathBoardTile(this, tileWidth, tileIndex, ContentBrush.Accent, 0.8f, 6);
			tile.BorderTapped += tile_BorderTapped;
			tile.RestoreStatusTriggered += tile_RestoreStatusTriggered;

			tile.SetBorder(TileBorders.MinTileBorders);
			if (initialSetup[tileIndex] == 'O')
			{
				// The 'O' circle uses Subtle in the light theme and White otherwise, while the 'X'
				// circle is always Black.
				tile.SetBackgroundItem(BoardTileContentType.FullSure, brush: BaseBoardPage.LightTheme ? ContentBrush.Subtle : ContentBrush.White, shape: FillShape.Circle);
			}
			else if (initialSetup[tileIndex] == 'X')
			{
				tile.SetBackgroundItem(BoardTileContentType.FullSure, brush: ContentBrush.Black, shape: FillShape.Circle);
			}

			tiles.Add(tile);
			return tile;
		}
	}
}
