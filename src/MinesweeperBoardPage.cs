/*
 * Builds and checks a Minesweeper board from a layout in puzzleDetails[2] and an answer in
 * puzzleDetails[3]. In the layout, '*' and '.' are both open cells, so the mines stay hidden from
 * the player; any other character is a fixed tile. SetupBoard creates tiles row by row through
 * CreateBoardTile, which appends each one to tiles so indexes line up with both strings.
 * CheckSolution compares only the open cells with the answer. GetSolutionString writes the board
 * back in the layout's format.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Views;

namespace RenteTo
{
	#region MinesweeperBoardPage Class
	[Activity (ScreenOrientation = ScreenOrientation.NoSensor)]
	public class MinesweeperBoardPage : BaseBoardPage
	{
		public MinesweeperBoardPage () : base (GameType.Minesweeper, " •*?") 
		{
			
		}

		protected override void SetupBoard ()
		{
			initialSetup = puzzleDetails [2];			
			solutionString = puzzleDetails [3];

			tileWidth = (float)MiddleBarView.Frame.Width / boardSize;				
			SetupBoardGrid (boardSize, 0);
			int tileIndex = 0;						
			BoardTile tile = null;
			for (int r=0; r<boardSize; r++) 
				for (int c=0; c<boardSize; c++) 
				{
					tile = CreateBoardTile (tileIndex);				
					AddTileToBoardGrid (tile, r, c);
					tileIndex++;
				}			
		}

		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile tile = new BoardTile (this, tileWidth, tileIndex);					
			char tileChar = initialSetup [tileIndex];

			if (tileChar == '*' || tileChar == '.') 
			{
				// InvertTapOrder only changes whether EmptySure or the bomb image is added first.
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined,   null,  null,                           ContentBrush.Normal,      FillShape.Square,         1.0f);				
				if (!AppDelegate.InvertTapOrder) 
				{
					tile.AddPossibleContent (BoardTileContentType.EmptySure,    null,  null,                           ContentBrush.Normal,      FillShape.Square,         1.0f);				
					tile.AddPossibleContent (BoardTileContentType.Image,        null,  "Images/TileContent/bomb.png",  ContentBrush.Normal,      FillShape.Square,         1.0f);								
				}
				else 
				{
					tile.AddPossibleContent (BoardTileContentType.Image,        null,  "Images/TileContent/bomb.png",  ContentBrush.Normal,      FillShape.Square,         1.0f);								
					tile.AddPossibleContent (BoardTileContentType.EmptySure,    null,  null,                           ContentBrush.Normal,      FillShape.Square,         1.0f);				
				}                                                                                                                                           
				tile.AddPossibleContent (BoardTileContentType.Note,         null,  null,                           ContentBrush.Accent,      FillShape.Square,         1.0f);				

				tile.Tapped += tile_Tapped;
				tile.Held   += tile_Held;
			}
			else
			{	
				// Fixed tiles carry their character, converted with ParseCharEsa, as a background
				// item. They can hold EmptyUndefined or a subtle empty circle, and they get a
				// Tapped handler but no Held handler.
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined,  null,  null,                                                          ContentBrush.Normal,      FillShape.Square,         1.0f);

				tile.AddPossibleContent (BoardTileContentType.FullSure,        null,  null, ContentBrush.Subtle,             FillShape.EmptyCircle,    1.0f);			
				tile.SetBackgroundItem (BoardTileContentType.TextFixed,        BaseBoardPage.ParseCharEsa (tileChar, 'F').ToString (),     null,    ContentBrush.Subtle,             FillShape.Square,         1.0f, true);
				tile.Tapped += tile_Tapped;
			}
			tiles.Add (tile);
			return tile;		
		}

		protected override bool CheckSolution (bool highlightError)
		{			
			for (int i = 0; i < boardSize*boardSize; i++) 
			{
				char c = initialSetup [i];
				// Fixed tiles are skipped. A board with no open cells therefore returns true
				// without ever reading the answer.
				if (c == '*' || c == '.') 
				{
					// The empty-answer check sits inside the loop, so it only runs once an open
					// cell is reached.
					if (string.IsNullOrEmpty (solutionString)) 
						return false;
					
					var solutionChar = solutionString [i];
					var boardTile = tiles [i];
					// Only the bomb image counts as a mine. Any other content counts as no mine,
					// so the answer must not hold '*' there.
					if (boardTile.CurrentContentType == BoardTileContentType.Image) 
					{
						if (solutionChar != '*') 
						{
							if (highlightError)
								this.HighlightError (boardTile);
							return false;
						}
					}
					else
					{
						if (solutionChar == '*')
						{
							if (highlightError)
								this.HighlightError (boardTile);
							return false;
						}
					}
				}
			}
			return true;
		}

		protected override void HighlightError (BoardTile tile)
		{                                   
			char solutionChar = solutionString [tile.Index];
			TileStatus tileStatus;
			if(solutionChar == '*') 
			{
				tileStatus = tile.SelectImage ();
			}
			else 
				tileStatus = tile.SelectEmptySure ();
			
			puzzleStatus.Add (tileStatus);

			tile.Blink (BlinkType.Opacity);
		}

		protected override string GetSolutionString ()
		{			
			string solnStr = "";
			for (int r = 0; r < boardSize*boardSize; r++)
			{
				var boardTile = tiles [r];
				// A bomb image writes '*', and every other tile copies its layout character, so
				// fixed characters pass through unchanged.
				if (boardTile.CurrentContentType == BoardTileContentType.Image) 					
					solnStr += "*";				
				else				
					solnStr += initialSetup [r].ToString ();
			}
			return solnStr;
		}
	}
	#endregion // MinesweeperBoardPage Class
}
