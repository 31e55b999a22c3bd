/*
 * Runs a shading puzzle with numeric clues along the bottom row and right column. SetupBoard uses
 * a grid one larger than the board: it fills the bottom row and right column from the outer values
 * string, then the inner cells from initialSetup. Only inner tiles go into tiles, so tiles[i]
 * lines up with character i of solutionString. GetSolutionString, CheckSolution and HighlightError
 * all read FullSure as 'X' and any other content as '.'.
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
	 * CLOUDS GAME
	 */
	
	[Activity (ScreenOrientation=ScreenOrientation.SensorPortrait)]
	public class CloudsBoardPage : BaseBoardPage
	{			
		public CloudsBoardPage () : base(GameType.Clouds, " •█?")
		{
		}
		
		protected override void SetupBoard ()
		{
			// Index 2 needs 2 * boardSize outer clue characters: the bottom row left to right
			// first, then the right column top to bottom. Indices 3 and 4 hold initialSetup and
			// the solution.
			string outerBoardFixedValues = puzzleDetails [2];
			initialSetup = puzzleDetails [3];
			solutionString = puzzleDetails [4];
			
			// Create Tiles and add them to the grid

			int b = boardSize + 1; //board with outside numbers
			tileWidth = ((float) MiddleBarView.Frame.Width) / ((float) b) - 0.1f;
			
			SetupBoardGrid (b, 0);
			
			int tileIndex = 0;
			int outsideNumber = 0;
			
			BoardTile boardTile = null;
			
			// The bottom-right corner of the enlarged grid gets no tile. Every outer tile receives
			// tileIndex 0, because counting only starts in the inner loop.
			for (int col = 0; col < b - 1; col++) {
				boardTile = CreateOuterBoardTile (tileIndex, outerBoardFixedValues [outsideNumber]);
				AddTileToBoardGrid (boardTile, b - 1, col);
				outsideNumber++;
				
			}
			for (int row = 0; row < b - 1; row++) {
				boardTile = CreateOuterBoardTile (tileIndex, outerBoardFixedValues [outsideNumber]);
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
		
		/// <summary>
		/// Builds a borderless fixed clue tile showing the value ParseCharEsa returns for the
		/// character. It is never added to tiles and gets no tap handlers.
		/// </summary>
		private BoardTile CreateOuterBoardTile (int tileIndex, char outerBoardFixedValue)
		{
			BoardTile tile = new BoardTile (this, tileWidth, tileIndex);
			
			int value = ParseCharEsa (outerBoardFixedValue, 'F');

			tile.AddPossibleContent (BoardTileContentType.TextFixed, "" + value, null, ContentBrush.Subtle, FillShape.Square, 1f);
			tile.CycleContent ();
			tile.SetBorder (TileBorders.NoTileBorders);
			
			tile.FadeIn ();
			
			return tile;
		}
		
		protected override BoardTile CreateBoardTile (int tileIndex)
		{			
			BoardTile tile = new BoardTile (this, tileWidth, tileIndex);

			// With no initialSetup every inner cell is playable. Otherwise '.' is playable and any
			// other character gives a pre-shaded FullSure cell the player can't change.
			if (string.IsNullOrEmpty (initialSetup) || initialSetup[tileIndex]=='.')
			{
				// create background content
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1f);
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
			} else {
				tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.Square, 1f);
				tile.CycleContent ();
			}
			
			
			tiles.Add (tile);
			return tile;
		}
		
		
		protected override string GetSolutionString ()
		{
			// The local shares the field's name, so the loaded solutionString field is left
			// untouched.
			string solutionString = "";
			
			for (int i = 0; i < boardSize * boardSize; i++) {
				BoardTile tile = tiles [i];
				if (tile.CurrentContentType == BoardTileContentType.FullSure)
					solutionString += "X";
				else
					solutionString += ".";
			}
			return solutionString;
		}
		
		protected override bool CheckSolution (bool highlightError)
		{
			for (int i = 0; i < boardSize * boardSize; i++)
			{
				BoardTile tile = tiles [i];
				
				// Fixed tiles are checked too: FullSure passes only on 'X', and any other content
				// passes only on '.'.
				if (tile.CurrentContentType == BoardTileContentType.FullSure)
				{
					if (solutionString [i] != 'X')
					{
						if (highlightError)
							HighlightError (tile);
						return false;
					}
				} else if (solutionString [i] != '.')
				{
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
			
			if (solutionString [tile.Index] == 'X') {
				status = tile.SelectFullShape (FillShape.Square);				
			} else if (solutionString [tile.Index] == '.') {
				status = tile.SelectEmptySure ();
			} else {
				// Any solution character other than 'X' or '.' throws here.
				throw new Exception ("HEY !");
			}
			
			puzzleStatus.Add (status);
			tile.Blink (BlinkType.Opacity);
		}
	}

}
