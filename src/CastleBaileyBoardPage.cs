/*
 * Runs a wall-placing puzzle on a board inside a thin frame, with labelled markers drawn on the
 * grid corners. SetupBoard computes its own column and row offsets rather than calling
 * SetupBoardGrid, places the tiles inside the frame, then draws an Ellipse for each labelled
 * corner in initialSetup. The wall image is the only Image content a tile holds, so
 * GetSolutionString, CheckSolution and HighlightError all read Image as 'X' and anything else as
 * '.'.
 */
using System;
using System.Drawing;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.PM;
using Android.Runtime;

namespace RenteTo
{
	/***
	 * CASTLE BAYLEY GAME
	 */
	
	[Activity (ScreenOrientation=ScreenOrientation.SensorPortrait)]
	public class CastleBaileyBoardPage : BaseBoardPage
	{
		
		private float frameSize;
		
		public CastleBaileyBoardPage () : base(GameType.CastleBailey, " •■1234567890?")
		{
		}
		
		protected override void SetupBoard ()
		{
			initialSetup = puzzleDetails [2];
			solutionString = puzzleDetails [3];
			
			// Create Tiles and add them to the grid
			
			tileWidth = ((float) (MiddleBarView.Frame.Width - 5)) / ((float) (boardSize + 0.5f));
			frameSize = tileWidth / 4;
			
			// Grid indices 0 and boardSize + 1 are the frame, and tiles sit at indices 1 to
			// boardSize. The two counts are equal, which the last columnsX assignment relies on
			// because it indexes with gridRowsCount.
			gridRowsCount = gridColumnsCount = boardSize + 2;
			columnsX = new float[gridColumnsCount];
			rowsY = new float[gridRowsCount];
			
			// columnsX[i] is the left edge of grid column i: 0, then frameSize, then one tileWidth
			// per tile, ending at frameSize + boardSize * tileWidth for the closing frame.
			float x = 0;
			columnsX [0] = x;
			x += frameSize;
			for (int i = 1; i < gridColumnsCount - 1; i++) {
				columnsX [i] = x;
				x += tileWidth;
			}
			columnsX [gridRowsCount - 1] = x;
			
			float y = 0;
			rowsY [0] = y;
			y += frameSize;
			for (int i = 1; i < gridRowsCount - 1; i++) {
				rowsY [i] = y;
				y += tileWidth;
			}
			rowsY [gridRowsCount - 1] = y;
			
			int tileIndex = 0;
			
			BoardTile boardTile = null;
			
			for (int row = 1; row < boardSize + 1; row++) {
				for (int col = 1; col < boardSize + 1; col++) {
					boardTile = CreateBoardTile (tileIndex);
					AddTileToBoardGrid (boardTile, row, col);
					
					tileIndex++;
				}
			}
			
			
			float size = tileWidth / 40;
			
			// initialSetup holds one character per tile corner, (boardSize + 1) squared of them
			// read row by row; a board of 6 reads 49.
			int cornersPerSide = boardSize + 1;
			int cornerIndex = 0;
			// Marker size is 11/30 of a tile plus a fixed bump for boards of 6 or more. With
			// tileWidth 46.15 on a board of 6 that is about 16.92 + 1.5 = 18.42.
			float buildingSize = tileWidth * 11 / 30;
			if (boardSize == 6)
				buildingSize += 1.5f;
			else if (boardSize == 7)
				buildingSize += 3;
			else if (boardSize == 8)
				buildingSize += 4;
			else if (boardSize > 8)
				buildingSize += 5;
			
			for (int rows = 0; rows < cornersPerSide; rows ++) {
				for (int cols = 0; cols < cornersPerSide; cols ++) {
					char ch = initialSetup [cornerIndex ++];
					
					if (ch != '.') {					
						// Shifting the frame back by half its size centres the ellipse on the
						// corner at (frameSize + cols * tileWidth, frameSize + rows * tileWidth).
						Ellipse ellipse = new Ellipse (this, "" + ch, AppDelegate.ForegroundBrush, AppDelegate.BackgroundBrush, AppDelegate.ForegroundBrush)
						{
							Frame = new Rectangle ((int) (frameSize + cols * tileWidth - buildingSize / 2), (int) (frameSize + rows * tileWidth - buildingSize / 2), (int) buildingSize, (int) buildingSize)
						};
						MiddleBarView.AddView (ellipse);
					}
				}
			}
			
		}
		
		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile tile = new BoardTile (this, tileWidth, tileIndex);
			
			tile.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1f);
			tile.AddPossibleContent (BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1f);
			tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/tower_wall2.png", ContentBrush.Normal, FillShape.Square, 1f);
			tile.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1f);
			tile.Tapped += tile_Tapped;			
			tile.Held += tile_Held;
			
			tiles.Add (tile);
			return tile;
		}

		/// <summary>
		/// One character a tile in index order, as the solution has them: 'X' for a wall, '.' for
		/// any other mark.
		/// </summary>
		protected override string GetSolutionString ()
		{
			string s = "";
			for (int i=0; i<tiles.Count; i++)
				s += tiles[i].CurrentContentType == BoardTileContentType.Image ? 'X' : '.';

			return s;
		}
		
		protected override bool CheckSolution (bool highlightError)
		{
			// An empty or missing solution never counts as solved.
			if (string.IsNullOrEmpty (solutionString))
				return false;
				
			for (int i = 0; i < boardSize * boardSize; i++) {
				BoardTile tile = tiles [i];
				
				// An Image tile must sit on 'X' and every other tile must not; the first mismatch
				// ends the check.
				if (tile.CurrentContentType == BoardTileContentType.Image) {
					if (solutionString [i] != 'X') {
						if (highlightError)
							HighlightError (tile);
						return false;
					}
				} else if (solutionString [i] == 'X') {
					if (highlightError)
						HighlightError (tile);
					return false;
				}
			}
			return true;
		}
		
		protected override void HighlightError (BoardTile tile)
		{
			char solutionCharAtTilePosition = solutionString [tile.Index];
			
			TileStatus status;
			
			if (solutionCharAtTilePosition == 'X') {
				status = tile.SelectImage ();
			} else {
				status = tile.SelectEmptySure ();
			}
			
			puzzleStatus.Add (status);
			tile.Blink (BlinkType.Opacity);
		}
		
	}
}
