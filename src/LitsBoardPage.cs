/*
 * Builds and checks a LITS board whose regions are coloured from puzzleDetails[2] and whose answer
 * is puzzleDetails[3]. SetupBoard builds every tile itself in row-major order and colours it by
 * its region letter. It gives every tile the same contents and tap handlers, then appends it to
 * tiles, so tiles[i] lines up with index i in both strings. CheckSolution walks every tile and
 * stops at the first mismatch. HighlightError then sets the expected mark on that tile.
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
	#region LitsBoardPage Class
	[Activity (ScreenOrientation = ScreenOrientation.NoSensor)]
	public class LitsBoardPage : BaseBoardPage
	{
		/// <summary>
		/// Region colours are indexed by letter, with 'A' as entry 0. Region letters must therefore
		/// run from 'A' to 'V' to stay within these 22 colours.
		/// </summary>
		private static Color[] areaBackgrounds = {AllColoursHelper.DarkBlue, AllColoursHelper.DarkGreen, AllColoursHelper.Gray, AllColoursHelper.DarkMagenta, AllColoursHelper.Olive, AllColoursHelper.DarkSalmon, AllColoursHelper.DarkSlateGray, AllColoursHelper.SteelBlue, AllColoursHelper.DarkGoldenrod, AllColoursHelper.DarkOrange, AllColoursHelper.DarkOrchid,
			                                      AllColoursHelper.DarkTurquoise, AllColoursHelper.LightBlue, AllColoursHelper.LightGreen, AllColoursHelper.Magenta, AllColoursHelper.LimeGreen, AllColoursHelper.LightSalmon, AllColoursHelper.LightSteelBlue, AllColoursHelper.PaleGoldenrod, AllColoursHelper.Orange, AllColoursHelper.Orchid, AllColoursHelper.Turquoise};

		public LitsBoardPage () : base (GameType.Lits, " •■1234567890?") 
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
					// For example, 'C' - 'A' gives 2, which is the third colour.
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
					int tileIndex = boardSize * r + c;

					BoardTile tile = tiles [tileIndex];
					// In solutionString, '.' marks an unshaded tile and any other character marks
					// a shaded one. Only FullSure counts as shaded here, so undefined, EmptySure
					// and Note tiles must all match '.'.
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
			// The mark chosen mirrors CheckSolution: EmptySure for '.', and the cross for anything
			// else.
			if(solutionString [tile.Index] == '.') 			
				tileStatus = tile.SelectEmptySure ();						
			else 			
				tileStatus = tile.SelectFullShape (FillShape.Cross);

         puzzleStatus.Add (tileStatus);

         tile.Blink (BlinkType.Opacity);
		}
	}
	#endregion // LitsBoardPage Class
}
