/*
 * Builds a square board of border-path tiles from two puzzle strings: one holds the per-tile clues
 * and one is kept as the solution. SetupBoard sizes the tiles to fit the middle bar and creates
 * them row by row through CreateBoardTile, which hooks each tile's border events and appends it to
 * the shared tiles list. The outer border is drawn only once every tile exists.
 */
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
	 * CARPENTERS SQUARE GAME
	 */
	[Activity (ScreenOrientation=ScreenOrientation.SensorPortrait)]
	public class CarpentersSquareBoardPage : BorderPathBaseBoardPage
	{			
		public CarpentersSquareBoardPage () : base(GameType.CarpentersSquare, null)
		{
			allowBoardBorderTaps = false;
		}
		
		protected override void SetupBoard ()
		{
			// puzzleDetails index 2 holds one clue character per tile and index 3 the solution;
			// both are indexed by tile, so each needs at least boardSize * boardSize characters.
			initialSetup = puzzleDetails [2];
			solutionString = puzzleDetails [3];

			// Create Tiles and add them to the grid

			tileWidth = ((float) MiddleBarView.Frame.Width) / ((float) boardSize);

			SetupBoardGrid (boardSize, 0);

			// tileIndex counts in row-major order, so tile (row, col) gets row * boardSize + col.
			// With boardSize 5, tile (2, 3) is index 13, which is also its position in
			// initialSetup and in tiles.
			int tileIndex = 0;
			BoardTile boardTile = null;
			for (int row = 0; row < boardSize; row++) {
				for (int col = 0; col < boardSize; col++) {
					boardTile = CreateBoardTile (tileIndex);
					AddTileToBoardGrid (boardTile, row, col);
					tileIndex++;
				}
			}
			
			// draw borders after tiles have been created, otherwise it's just ignored to save screen space
			DrawOuterBorder ();
		}
		
		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BorderPathBoardTile tile = new BorderPathBoardTile (this, tileWidth, tileIndex, ContentBrush.Accent, 0.6f);
			tile.BorderTapped += tile_BorderTapped;
			tile.RestoreBorderTriggered += tile_RestoreBorderTriggered;
			// Every tile starts with the minimal border set before any clue content is placed on
			// it.
			tile.SetBorder (TileBorders.MinTileBorders);
			
			// create background content
			char ch = initialSetup [tileIndex];
			// '.' leaves the tile with no background content. A digit or 'A' to 'D' shows the
			// number ParseCharEsa returns for it, over an empty circle. Arrows show a direction
			// image, 'O' shows an empty circle, and any other character shows itself. Only the
			// non-number branch calls CycleContent.
			if (ch != '.') {
				if (char.IsDigit (ch) || (ch >= 'A' && ch <= 'D')) {
					tile.SetBackgroundItem (BoardTileContentType.TextFixed, ParseCharEsa (ch, 'F').ToString (), null, ContentBrush.Subtle, FillShape.Square, 1f, true);
					tile.SetBackgroundItem2 (BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.EmptyCircle, 1f);
				} else {
					if (ch == '^') {
						tile.SetBackgroundItem (BoardTileContentType.Image, null, "Images/TileContent/navigate_up.png", ContentBrush.Normal, FillShape.Square, 1f, true);
					} else if (ch == 'v') {
						tile.SetBackgroundItem (BoardTileContentType.Image, null, "Images/TileContent/navigate_down.png", ContentBrush.Normal, FillShape.Square, 1f, true);
					} else if (ch == '<') {
						tile.SetBackgroundItem (BoardTileContentType.Image, null, "Images/TileContent/navigate_left.png", ContentBrush.Normal, FillShape.Square, 1f, true);
					} else if (ch == '>') {
						tile.SetBackgroundItem (BoardTileContentType.Image, null, "Images/TileContent/navigate_right.png", ContentBrush.Normal, FillShape.Square, 1f, true);
					} else if (ch == 'O') {
						tile.SetBackgroundItem (BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.EmptyCircle, 1f, true);
					} else {
						tile.SetBackgroundItem (BoardTileContentType.TextFixed, ch.ToString (), null, ContentBrush.Subtle, FillShape.EmptyCircle, 1f, true);
					}
					tile.CycleContent ();
				}
			}
			
			tiles.Add (tile);
			return tile;
		}
		
	}
}
