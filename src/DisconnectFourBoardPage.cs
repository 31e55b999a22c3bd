/*
 * Runs a token puzzle where the player fills each empty cell with a red or yellow token. Given
 * tokens come from initialSetup, 'X' for red and '0' for yellow, and the solution uses the same
 * letters. CheckSolution needs a token on every tile that matches the solution, and HighlightError
 * switches a wrong tile to the right token through ContentIndex.
 */
using System;
using System.Drawing;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Runtime;

namespace RenteTo
{
	/***
	 * DISCONNECT FOUR GAME
	 */
	
	[Activity (ScreenOrientation=ScreenOrientation.SensorPortrait)]
	public class DisconnectFourBoardPage : BaseBoardPage
	{				
		
		public DisconnectFourBoardPage () : base(GameType.DisconnectFour, " ●○?")
		{
		}
		
		protected override void SetupBoard ()
		{
			initialSetup = puzzleDetails [2];
			solutionString = puzzleDetails [3];
			
			// Create Tiles and add them to the grid

			tileWidth = (MiddleBarView.Frame.Width) / ((float) boardSize) - 0.1f;
			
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

			char ch = initialSetup [tileIndex];
			// Playable tiles cycle EmptyUndefined, red, yellow, Note; the checks below treat
			// ContentIndex 1 as red and 2 as yellow.
			if (ch == '.') {
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1f);
				tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/token_red.png", ContentBrush.Normal, FillShape.Square, 1f);
				tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/token_yellow.png", ContentBrush.Normal, FillShape.Square, 1f);
				tile.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1f);
				tile.Tapped += tile_Tapped;			
				tile.Held += tile_Held;
			} else {
				// A given tile shows its token at 0.8 opacity over a background dot flagged as
				// notation; a character other than 'X' or '0' adds no token.
				if (ch == 'X') {
					tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/token_red.png", ContentBrush.Normal, FillShape.Square, 0.8f);
				} else if (ch == '0') {
					tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/token_yellow.png", ContentBrush.Normal, FillShape.Square, 0.8f);
				}
				tile.CycleContent ();
				tile.SetBackgroundItem (BoardTileContentType.TextFixed, "●", null, ContentBrush.Subtle, FillShape.Square, 1f, true);
				tile.BackgroundTextAsNotation = true;
			}
			
			tiles.Add (tile);
			return tile;
		}

		protected override string GetSolutionString ()
		{
			string s = "";
			
			for (int i = 0; i < boardSize * boardSize; i++) {
				// A playable tile adds a letter only while it holds a token, so empty and note
				// cells are skipped and the string can be shorter than boardSize squared. Given
				// tiles always add theirs.
				if (initialSetup[i] == '.') { 
					BoardTile tile = tiles[i];
					if (tile.CurrentContentType == BoardTileContentType.Image) {
							s += ((tile.ContentIndex == 1) ? 'X' : '0');
					}
				} else {
					s += ((initialSetup[i] == 'X') ? 'X' : '0');
				}
			}
			return s;
		}
		
		protected override bool CheckSolution (bool highlightError)
		{
			for (int i = 0; i < boardSize * boardSize; i++) {
				BoardTile tile = tiles [i];
				
				// A tile without an Image fails at once. An Image tile fails if it is at index 1
				// without 'X' or at index 2 without '0'.
				if (tile.CurrentContentType == BoardTileContentType.Image) {
					if (((tile.ContentIndex == 1) && (solutionString [i] != 'X'))
					    || ((tile.ContentIndex == 2) && (solutionString [i] != '0'))) {
						if (highlightError)
							HighlightError (tile);
						return false;
					}
				} else {
					if (highlightError)
						HighlightError (tile);
					return false;
				}
			}
			return true;
		}
		
		protected override void HighlightError (BoardTile tile)
		{
			TileStatus status; 						

			// The status before the change is captured first. The recorded status is then built
			// from the tile after ContentIndex becomes 1 for 'X' or 2 otherwise, together with
			// that earlier status.
			TileStatus initialStatus = new TileStatus (tile);            
			tile.ContentIndex = (solutionString [tile.Index] == 'X') ? 1 : 2;
			status = new TileStatus (tile, initialStatus);
			
			puzzleStatus.Add (status);
			tile.Blink (BlinkType.Opacity);
		}
	}
}
