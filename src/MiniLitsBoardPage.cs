/*
 * Builds and checks a board of coloured regions on which the player shades tiles. puzzleDetails[2]
 * gives each tile's region letter and puzzleDetails[3] gives the answer. SetupBoard creates each
 * tile itself in row-major order, colours it, and gives every tile the same contents and handlers.
 * It then appends the tile to tiles, so tiles[i] lines up with index i of both strings.
 * CheckSolution stops at the first wrong tile; when asked, it calls HighlightError to set the
 * expected mark and blink it.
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
	#region MiniLitsBoardPage Class
	[Activity (ScreenOrientation = ScreenOrientation.NoSensor)]
	public class MiniLitsBoardPage : BaseBoardPage
	{
		/// <summary>
		/// There are 25 colours, indexed by letter from 'A', so region letters must lie between 'A'
		/// and 'Y'.
		/// </summary>
		private static Color[] areaBackgrounds = {AllColoursHelper.DarkBlue, AllColoursHelper.DarkGreen, AllColoursHelper.Gray, AllColoursHelper.DarkMagenta, AllColoursHelper.Olive, AllColoursHelper.DarkSalmon, AllColoursHelper.DarkSlateGray, AllColoursHelper.SteelBlue, AllColoursHelper.DarkGoldenrod, AllColoursHelper.DarkOrange, AllColoursHelper.DarkOrchid,
			                                      AllColoursHelper.DarkTurquoise, AllColoursHelper.LightBlue, AllColoursHelper.LightGreen, AllColoursHelper.Magenta, AllColoursHelper.LimeGreen, AllColoursHelper.LightSalmon, AllColoursHelper.LightSteelBlue, AllColoursHelper.PaleGoldenrod, AllColoursHelper.Orange, AllColoursHelper.Orchid, AllColoursHelper.Turquoise,
			                                      AllColoursHelper.Blue, AllColoursHelper.LightCoral, AllColoursHelper.PaleGreen};

		public MiniLitsBoardPage () : base (GameType.MiniLits, " •■1234567890?") 
		{
			
		}

		protected override void SetupBoard ()
		{
			string puzzleString = puzzleDetails [2];
			solutionString =  puzzleDetails [3];

			tileWidth = (float)MiddleBarView.Frame.Width / boardSize;				
			SetupBoardGrid (boardSize, 0);		

			for(int r=0; r < boardSize; r++) 
			{	for(int c=0; c < boardSize; c++) 
				{	int tileIndex = c + r*boardSize;
					BoardTile tile = new BoardTile (this, tileWidth, tileIndex);				

					char tileChar = puzzleString [tileIndex];
					// For example, 'E' - 'A' gives 4, which is the fifth colour.
					int colorIndex = tileChar - 'A';
					tile.SetBackground (areaBackgrounds [colorIndex]);

					tile.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null,   ContentBrush.Normal, FillShape.Square, 1.0f);					
					// InvertTapOrder only changes whether EmptySure or the FullSure cross is added
					// first.
					if (!AppDelegate.InvertTapOrder) 
					{
						tile.AddPossibleContent (BoardTileContentType.EmptySure, null, null,   ContentBrush.White, FillShape.Square, 1.0f);					
						tile.AddPossibleContent (BoardTileContentType.FullSure, null, null,    ContentBrush.White, FillShape.Cross, 0.5f);					
					} 
					else 
					{
						tile.AddPossibleContent (BoardTileContentType.FullSure, null, null,    ContentBrush.White, FillShape.Cross, 0.5f);					
						tile.AddPossibleContent (BoardTileContentType.EmptySure, null, null,   ContentBrush.White, FillShape.Square, 1.0f);					
					}					
					tile.AddPossibleContent (BoardTileContentType.Note, null, null,              ContentBrush.Accent, FillShape.Square, 1.0f);					
					tile.Tapped += tile_Tapped;
					tile.Held   += tile_Held;

					AddTileToBoardGrid (tile, r, c);					
					tiles.Add (tile);
				}
			}
		}

		protected override bool CheckSolution (bool highlightError)
		{
			for (int r=0; r<boardSize; r++)
				for (int c=0; c<boardSize; c++) 
				{
					// This is the same index SetupBoard used, c + r * boardSize.
					int tileIndex = boardSize * r + c;

					var tile = tiles [tileIndex];
					// Only the FullSure cross counts as shaded and needs a non-'.' answer
					// character. EmptyUndefined, EmptySure and Note tiles all need '.'.
					if (tile.CurrentContentType == BoardTileContentType.FullSure) 
					{
						if (solutionString [tileIndex] == '.') 
						{
							if (highlightError)
								this.HighlightError (tile);
							return false;
						}
					}
					else 
					{
						if (solutionString [tileIndex] != '.') 
						{
							if (highlightError)
								this.HighlightError (tile);
							return false;
						}
					}
				}
			return true;
		}


		protected override void HighlightError (BoardTile tile)
		{
			TileStatus tileStatus;
			// Picks the mark CheckSolution expects, EmptySure for '.' and the cross otherwise, and
			// records the resulting status in puzzleStatus.
			if(solutionString [tile.Index] == '.') 			
				tileStatus = tile.SelectEmptySure ();						
			else 			
				tileStatus = tile.SelectFullShape (FillShape.Cross);
			
			puzzleStatus.Add (tileStatus);
			tile.Blink (BlinkType.Opacity);
		}
	}
	#endregion // MiniLitsBoardPage Class
}
