/*
 * Sets up a line-drawing board whose tiles report border taps and status restores. Tiles whose
 * layout character is not '.' show a number clue behind them. The solution string is read from
 * puzzleDetails.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace RenteTo
{
	[Activity (ScreenOrientation = ScreenOrientation.Portrait)]			
	public class NumberPathBoardPage : LinePathBaseBoardPage
	{
		public NumberPathBoardPage() 
			: base(GameType.NumberPath){}

		protected override void SetupBoard ()
		{
			this.initialSetup = this.puzzleDetails[2];

			this.solutionString = this.puzzleDetails[3];

			this.tileWidth = (float)this.MiddleBarView.Frame.Width / (float)this.boardSize;

			this.SetupBoardGrid(this.boardSize, 0);

			int tileIndex = 0;
			BoardTile tile = null;
			for (int i = 0; i < this.boardSize; i++) 
			{
				for (int j = 0; j < this.boardSize; j++) 
				{
					tile = this.CreateBoardTile(tileIndex);
					this.AddTileToBoardGrid(tile, i, j);

					tileIndex++;
				}
			}
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			// The accent brush, 0.8f and 6 are passed to each line tile's constructor.
			LinePathBoardTile tile =
				new LinePathBoardTile(this, tileWidth, tileIndex, 
				                      ContentBrush.Accent, 0.8f, 6);

			tile.BorderTapped += tile_BorderTapped;
			tile.RestoreStatusTriggered += tile_RestoreStatusTriggered;

			tile.SetBorder(TileBorders.MinTileBorders);
			
			if (this.initialSetup[tileIndex] != '.')
			{
				// The clue number comes from ParseCharEsa with '<' and is drawn in the subtle
				// brush.
				int clueNumber = Helpers.ParseCharEsa(this.initialSetup[tileIndex], '<');
				
				tile.SetBackgroundItem(BoardTileContentType.TextFixed, clueNumber.ToString(), null, 
				                        ContentBrush.Subtle, FillShape.Square, 1.0f, true);
			}

			this.tiles.Add(tile);

			return tile;
		}
	}
}
