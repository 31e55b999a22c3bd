/*
 * Builds and checks a Lighthouses board from puzzleDetails[2], which serves as both the starting
 * layout and the answer key. SetupBoard creates the tiles in row-major order through
 * CreateBoardTile, which appends each tile to tiles, so tiles[i] matches initialSetup[i]. Tiles
 * marked '.' or 'X' are playable and get tap and hold handlers. Any other character becomes a
 * fixed tile drawn over a ship image. CheckSolution compares the player's marks with the layout,
 * and HighlightError shows the expected mark on a wrong tile.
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
	#region LighthousesBoardPage Class
	[Activity (ScreenOrientation = ScreenOrientation.NoSensor)]
	public class LighthousesBoardPage : BaseBoardPage
	{
		public LighthousesBoardPage () : base (GameType.Lighthouses, " •█1234567890?") 
		{
			
		}
			
		protected override void SetupBoard ()
		{
			initialSetup = puzzleDetails [2];			
			// Tiles are square and share the bar's width equally. A bar 600 wide on a board of 10
			// gives 60 per tile.
			tileWidth = (float)MiddleBarView.Frame.Width / boardSize;				
			SetupBoardGrid (boardSize, 0);
			int tileIndex = 0;						
			BoardTile tile = null;
			// tileIndex counts up in step with r and c, so it always equals r * boardSize + c.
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
			// The player sees '.' and 'X' tiles the same way; only CheckSolution tells them apart.
			if (tileChar == '.' || tileChar == 'X') 
			{
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined,   null,  null,                                        ContentBrush.Normal,      FillShape.Square,         1.0f);
				// Both branches add the same two contents. InvertTapOrder only changes whether
				// EmptySure or the lightbulb image is added first.
				if (!AppDelegate.InvertTapOrder) 
				{
					tile.AddPossibleContent (BoardTileContentType.EmptySure,    null,  null,                                        ContentBrush.Normal,      FillShape.Square,         1.0f);
					tile.AddPossibleContent (BoardTileContentType.Image,        null,  "Images/TileContent/lightbulb_on.png",       ContentBrush.Normal,      FillShape.Square,         1.0f);
				} 
				else 
				{
					tile.AddPossibleContent (BoardTileContentType.Image,        null,  "Images/TileContent/lightbulb_on.png",       ContentBrush.Normal,      FillShape.Square,         1.0f);
					tile.AddPossibleContent (BoardTileContentType.EmptySure,    null,  null,                                        ContentBrush.Normal,      FillShape.Square,         1.0f);
				}                                                                                                                                           
				tile.AddPossibleContent (BoardTileContentType.Note,         null,  null,                                        ContentBrush.Accent,      FillShape.Square,         1.0f);

				tile.Tapped += tile_Tapped;
				tile.Held   += tile_Held;
			}
			else
			{
				// Fixed tiles get no Tapped or Held handler, so the single CycleContent call below
				// is the only change to their content.
				string fixedString = BaseBoardPage.ParseCharEsa (tileChar, 'F').ToString();
				tile.AddPossibleContent (BoardTileContentType.TextFixed,    fixedString,     null,                               ContentBrush.Normal,      FillShape.Square,         1.0f);
				tile.SetBackgroundItem  (BoardTileContentType.Image,        null,  "Images/TileContent/ship.png",               ContentBrush.Normal,      FillShape.Circle,         0.3f, true);
				tile.CycleContent ();
			}
			tiles.Add (tile);
			return tile;		
		}

		protected override bool CheckSolution (bool highlightError)
		{			
			for (int i = 0; i < boardSize*boardSize; i++) 
			{
				// Fixed tiles are skipped because they hold no mark to check.
				if (initialSetup[i] == 'X' || initialSetup[i] == '.') 
				{
					var boardTile = tiles [i];
					// Only the lightbulb image counts as a light. EmptyUndefined, EmptySure and
					// Note all count as no light, so the layout must hold '.' there.
					if (boardTile.CurrentContentType == BoardTileContentType.Image) 
					{
						if (initialSetup [i] != 'X') 
						{
							if (highlightError)
								this.HighlightError (boardTile);
							return false;
						}
					}
					else
					{
						if (initialSetup [i] != '.')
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
			TileStatus tileStatus;
			// This is only reached for '.' and 'X' tiles from CheckSolution; any other character
			// throws.
			if(initialSetup[tile.Index] == 'X')		
				tileStatus = tile.SelectImage ();			
			else if (initialSetup[tile.Index] == '.')							
				tileStatus = tile.SelectEmptySure ();			
			else
				throw new Exception ("HEY !");
			
			puzzleStatus.Add (tileStatus);

			tile.Blink (BlinkType.Opacity);
		}
			
	}
	#endregion // LighthousesBoardPage Class
}
