/*
 * Runs a ship-placement puzzle whose cells show a fixed character beneath the player's marks, with
 * text hints along the bottom row and right column. SetupBoard splits the hints on '|', places
 * them in a grid one larger than the board, then creates the inner tiles row by row; only inner
 * tiles enter tiles. CheckSolution and HighlightError both use BattleShipHelper to relate solution
 * letters to tile shapes.
 */
using System;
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
	 * DIGITAL BATTLE SHIPS GAME
	 */
	
	[Activity (ScreenOrientation=ScreenOrientation.SensorPortrait)]
	public class DigitalBattleShipsBoardPage : BaseBoardPage
	{		
		
		public DigitalBattleShipsBoardPage () : base(GameType.DigitalBattleShips, " •█?")
		{
		}
		
		protected override void SetupBoard ()
		{
			initialSetup = puzzleDetails [2];
			string outerBoardFixedValues = puzzleDetails [3];
			// Hints are separated by '|', so a hint can be longer than one character. 2 *
			// boardSize are needed: the bottom row first, then the right column.
			string[] outerHints = outerBoardFixedValues.Split(new char[] { '|' });
			solutionString = puzzleDetails [4];
			
			// A sixth details entry only switches on the extra info panel image; its content isn't
			// read.
			if (puzzleDetails.Length > 5)
				SetInfoPanelImages("Images/TileContent/add.png", 1, "+ SuperTanker");
			
			// Create Tiles and add them to the grid
			
			int b = boardSize + 1; //board with outside numbers
			tileWidth = ((float) MiddleBarView.Frame.Width) / ((float) b);
			
			SetupBoardGrid (b, 0);
			
			int tileIndex = 0;
			int outsideNumber = 0;
			
			BoardTile boardTile = null;
			
			// Outer tiles are not added to tiles and all get tileIndex 0, so tiles[i] matches
			// character i of initialSetup and of the solution.
			for (int col = 0; col < b - 1; col++) {
				boardTile = CreateOuterBoardTile (tileIndex, outerHints[outsideNumber]);
                AddTileToBoardGrid(boardTile, b - 1, col);
				outsideNumber++;
				
			}
			for (int row = 0; row < b - 1; row++) {
                boardTile = CreateOuterBoardTile(tileIndex, outerHints[outsideNumber]);
				AddTileToBoardGrid (boardTile, row, b - 1);
				outsideNumber++;
			}
			
			for (int row = 0; row < b - 1; row++) {
				for (int col = 0; col < b - 1; col++) {
					boardTile = CreateBoardTile (tileIndex);					
					AddTileToBoardGrid (boardTile, row, col);
					
					tileIndex++;
				}
			}
		}
		
		private BoardTile CreateOuterBoardTile (int tileIndex, string outerBoardFixedValue)
		{
			BoardTile tile = new BoardTile (this, tileWidth, tileIndex);
			
			tile.AddPossibleContent (BoardTileContentType.TextFixed, outerBoardFixedValue, null, ContentBrush.Subtle, FillShape.Square, 1f);
			tile.CycleContent ();
			tile.SetBorder (TileBorders.NoTileBorders);
			tile.FadeIn ();
			return tile;
		}
		
		protected override BoardTile CreateBoardTile (int tileIndex)
		{			
			BoardTile tile = new BoardTile (this, tileWidth, tileIndex);
			float opacity = 0.7f;
			
			// Tap order is EmptyUndefined, EmptySure with the sea image, circle, square, the left,
			// up, right and down endings, then Note. Every inner tile is playable; the
			// initialSetup character is only background text.
			tile.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1f);
			tile.AddPossibleContent (BoardTileContentType.EmptySure, null, "Images/TileContent/sea.png", ContentBrush.Normal, FillShape.Square, opacity);
			tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Circle, opacity);
			tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square, opacity);
			tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.LeftEnding, opacity);
			tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.UpEnding, opacity);
			tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.RightEnding, opacity);
			tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.DownEnding, opacity);
			tile.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Circle, opacity);
			tile.Tapped += tile_Tapped;			
                        tile.Held += tile_Held;
			char ch = initialSetup [tileIndex];
			tile.SetBackgroundItem (BoardTileContentType.TextFixed, "" + ch, null, ContentBrush.Subtle, FillShape.Square, 1f, true);
			
			tiles.Add (tile);
			return tile;
		}
		
		protected override bool CheckSolution (bool highlightError)
		{
			// An empty solution never counts as solved.
			if (solutionString.Length==0)
				return false;
			for (int i = 0; i < boardSize * boardSize; i++) {
				BoardTile tile = tiles [i];
				// Every tile must match its solution letter, and BattleShipHelper decides whether
				// the tile's content matches.
				bool result = BattleShipHelper.CompareLetterAndShipPiece (tile, solutionString [i]);
				
				if (!result) {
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
			char desiredChar = solutionString [tile.Index];
			// '.' is corrected to EmptySure; any other letter becomes the shape
			// GetFillShapeFromLetter gives for it.
			if (desiredChar == '.') {
				status = tile.SelectEmptySure ();
			} else {
				FillShape fillShape = BattleShipHelper.GetFillShapeFromLetter (desiredChar);
				status = tile.SelectFullShape (fillShape);
			}			

			puzzleStatus.Add (status);
			tile.Blink (BlinkType.Opacity);			
		}
	}
}
