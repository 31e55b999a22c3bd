/*
 * Sets up a border-marking board whose tiles can show a number clue behind them. It reads the
 * clues and a solution string from puzzleDetails, then creates tiles row by row that report border
 * taps and border restores.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace RenteTo
{
	[Activity (ScreenOrientation = ScreenOrientation.Portrait)]			
	public class NeighboursBoardPage : BorderPathBaseBoardPage
	{
		public NeighboursBoardPage() 
			: base(GameType.Neighbours, null){
			// Taps on the outer board border are ignored.
			this.allowBoardBorderTaps = false;
		}

		private string[] initialSetupNumbers;

		protected override void SetupBoard ()
		{
			this.initialSetup = this.puzzleDetails[2];

			this.solutionString = this.puzzleDetails[3];

			// One entry per tile, separated by dots; for example, "3..2" gives "3", "", "2". The
			// layout needs boardSize squared entries.
			this.initialSetupNumbers = this.initialSetup.Split(new char[] { '.' });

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
			BorderPathBoardTile tile =
				new BorderPathBoardTile(this, tileWidth, tileIndex, 
				                        ContentBrush.Accent, 0.6f);

			tile.BorderTapped += tile_BorderTapped;
			tile.RestoreBorderTriggered += tile_RestoreBorderTriggered;

			tile.SetBorder(TileBorders.MinTileBorders);

			// An empty entry leaves the tile without a clue.
			if (this.initialSetupNumbers[tileIndex] != "")
			{
				tile.SetBackgroundItem(BoardTileContentType.TextFixed, 
				                       this.initialSetupNumbers[tileIndex], 
				                       null, ContentBrush.Subtle, FillShape.Square, 1.0f, true);
			}

			this.tiles.Add(tile);

			return tile;
		}
	}
}
