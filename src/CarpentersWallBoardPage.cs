/*
 * Runs a puzzle whose board is built from the solution string alone: '.' and 'X' cells become
 * tappable tiles and every other character becomes a fixed clue. SetupBoard lays the tiles out row
 * by row, and CreateBoardTile fills each one and registers it in tiles. CheckSolution walks the
 * tappable cells against the solution and, when asked, calls HighlightError on the first mismatch,
 * which records a tile status in puzzleStatus and blinks the tile.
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
	 * CARPENTERS WALL GAME
	 */
	[Activity (ScreenOrientation=ScreenOrientation.SensorPortrait)]
	public class CarpentersWallBoardPage : BaseBoardPage
	{			
		public CarpentersWallBoardPage () : base(GameType.CarpentersWall, " •█?")
		{
		}
		
		protected override void SetupBoard ()
		{
			solutionString = puzzleDetails [2];
			
			// Create Tiles and add them to the grid
			tileWidth = ((float) MiddleBarView.Frame.Width) / ((float) boardSize) - .1f;

			SetupBoardGrid (boardSize, 0);

			int tileIndex = 0;

			BoardTile boardTile = null;

			for (int row = 0; row < boardSize; row++) {
				for (int col = 0; col < boardSize; col++) {
					boardTile = CreateBoardTile (tileIndex);
					AddTileToBoardGrid (boardTile, row, col);
					tileIndex++;
				}
			}
		}
		
		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile tile = new BoardTile (this, tileWidth, tileIndex);
			
			// The solution string doubles as the layout, so each character both picks the tile
			// kind here and is checked in CheckSolution.
			char ch = solutionString [tileIndex];
			
			// create background content
			if (ch == '.' || ch == 'X') {
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1f);
				// The tap cycle always starts at EmptyUndefined and ends with Note; InvertTapOrder
				// only swaps whether EmptySure or FullSure comes second.
				if (!AppDelegate.InvertTapOrder) {
					tile.AddPossibleContent (BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1f);
					tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square, 1f);
				} else {
					tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square, 1f);
					tile.AddPossibleContent (BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1f);
				}
				tile.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1f);
				tile.Tapped += tile_Tapped;
				tile.Held += tile_Held;
			} else if (char.IsDigit (ch) || (ch >= 'A' && ch <= 'D')) {
				tile.SetBackgroundItem (BoardTileContentType.TextFixed, ParseCharEsa (ch, 'F').ToString (), null, ContentBrush.Subtle, FillShape.Square, 1f, true);
				tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.EmptyCircle, 1f);
				tile.CycleContent ();
			} else if (ch == 'O') {
				tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.EmptyCircle, 1f);
				tile.CycleContent ();
			} else if (ch == '^') {
				tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/navigate_up.png", ContentBrush.Normal, FillShape.Square, 1f);
				tile.CycleContent ();
			} else if (ch == 'v') {
				tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/navigate_down.png", ContentBrush.Normal, FillShape.Square, 1f);
				tile.CycleContent ();
			} else if (ch == '<') {
				tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/navigate_left.png", ContentBrush.Normal, FillShape.Square, 1f);
				tile.CycleContent ();
			} else if (ch == '>') {
				tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/navigate_right.png", ContentBrush.Normal, FillShape.Square, 1f);
				tile.CycleContent ();
			} else {
				tile.AddPossibleContent (BoardTileContentType.TextFixed, ch.ToString (), null, ContentBrush.Subtle, FillShape.EmptyCircle, 1f);
				tile.CycleContent ();
			}
			
			tiles.Add (tile);
			return tile;
		}
		
		protected override bool CheckSolution (bool highlightError)
		{
			// Verifico che non ci siano dos punt in celle che siano X
			for (int i = 0; i < boardSize * boardSize; i++) {
				if (solutionString [i] == '.' || solutionString [i] == 'X') {
					BoardTile tile = tiles [i];
					if (tile.CurrentContentType == BoardTileContentType.FullSure) {
						if (solutionString[i] != 'X') {
							if (highlightError)
							    HighlightError (tile);
							return false;
						}
					}
					else if (solutionString[i] == 'X') {
						if (highlightError)
						    HighlightError (tile);
						return false;
					}
				}
			}

			return true;
		}
		
		protected override void HighlightError (BoardTile tile)
		{
			TileStatus tileStatus;
			// The correction depends on what the cell should hold: a square fill for 'X',
			// EmptySure for anything else.
			if (solutionString [tile.Index] == 'X') {
				tileStatus = tile.SelectFullShape (FillShape.Square);
			} else {
				tileStatus = tile.SelectEmptySure ();
			}
			
			puzzleStatus.Add (tileStatus);
			tile.Blink (BlinkType.Opacity);
		}
	}
}
