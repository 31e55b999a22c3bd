/*
 * Builds and checks a Mathrax board, where each open cell takes a number from 1 to the board size.
 * SetupBoard reads the given digits from puzzleDetails[2], the '|'-separated dot list from [3] and
 * the answer from [4]. It creates the tiles through CreateBoardTile and then places the dots at
 * the interior grid corners. GetSolutionString and CheckSolution both read each tile's current
 * number. CheckSolution requires every tile, given ones included, to show the number the answer
 * expects.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using System.Drawing;

namespace RenteTo
{
	#region MathraxBoardPage Class
	[Activity (ScreenOrientation = ScreenOrientation.NoSensor)]
	public class MathraxBoardPage : BaseBoardPage
	{
		public MathraxBoardPage () : base (GameType.Mathrax, " 123456789?") 
		{
			
		}

		protected override void SetupBoard ()
		{
			initialSetup      = puzzleDetails [2];
			string dotInfo    = puzzleDetails [3];
			solutionString    = puzzleDetails [4];

			string[] dotColoursStr = dotInfo.Split ('|');						

			// Update the note key			
			string noteKey = " ";
			// With boardSize 4, the note key becomes " 1234?".
			for (int i = 0; i < boardSize; i++) 
				noteKey += (i + 1).ToString ();
			noteKey += "?";
			noteInputPanel.AvailableNoteChars = noteKey;

			tileWidth = (float)MiddleBarView.Frame.Width / boardSize;

			SetupBoardGrid (boardSize, 0);

			// Create all the tiles and put them in their initial locations
			int tileIndex = 0;						
			BoardTile tile = null;
			for (int r=0; r<boardSize; r++) 
				for (int c=0; c<boardSize; c++) 
				{	
					tile = CreateBoardTile (tileIndex);				
					AddTileToBoardGrid (tile, r, c);
					tileIndex++;
				}

			// The dots
			int numRows = boardSize - 1;
			int numCols = numRows;

			// dotIndex runs over the (boardSize - 1)² corners in row-major order. dotInfo must
			// therefore hold at least that many '|'-separated entries, and an empty entry means no
			// dot.
			int dotIndex = 0;

			// For a tileWidth of 60 this gives 22, and boards of 6 or more add 1.5.
			float ellipseSize = tileWidth * 11 / 30;
			if (boardSize >= 6)
				ellipseSize += 1.5f;

			for (int r=0; r<numRows; r++) 
			{
				for (int c=0; c<numCols; c++) 
				{
					string colorStr = dotColoursStr [dotIndex++];

					if (!string.IsNullOrEmpty (colorStr)) 
					{
						Ellipse dot = new Ellipse (this, colorStr.ToString (), AppDelegate.ForegroundBrush, AppDelegate.BackgroundBrush, AppDelegate.ForegroundBrush);
						// Centres the dot at ((c + 1) * tileWidth, (r + 1) * tileWidth), the
						// corner shared by tiles (r, c) and (r + 1, c + 1). With tileWidth 60 and
						// ellipseSize 22, the first dot's frame starts at 49, 49.
						dot.FrameF = new RectangleF (tileWidth + c * tileWidth - ellipseSize / 2, tileWidth + r * tileWidth - ellipseSize / 2, ellipseSize, ellipseSize);

						MiddleBarView.AddView (dot);
					}
				}
			}		
		}


		protected override BoardTile CreateBoardTile (int tileIndex)
		{		
			BoardTile tile = new BoardTile (this, tileWidth, tileIndex);					
			// Open tiles offer EmptyUndefined, then the numbers 1 to boardSize, then Note. Given
			// tiles show their own character in the subtle brush and get no handlers.
			if (initialSetup [tileIndex] == '.') 
			{				
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined,   null,  null,  ContentBrush.Normal,      FillShape.Square, 1.0f);
				for (int i = 0; i < boardSize; i++) 
				{							
					tile.AddPossibleContent (BoardTileContentType.TextFixed,    (i+1).ToString (),  null,   ContentBrush.Normal,      FillShape.Square, 1.0f);
				}      
				tile.AddPossibleContent (BoardTileContentType.Note,         null,  null,          ContentBrush.Accent,      FillShape.Square, 1.0f);
				tile.Tapped += tile_Tapped;
				tile.Held   += tile_Held;
			}
			else
			{		
				tile.AddPossibleContent (BoardTileContentType.TextFixed,    initialSetup [tileIndex].ToString (),   null,   ContentBrush.Subtle,      FillShape.Square, 1.0f);
				tile.CycleContent ();       
			}

			tiles.Add (tile);
			return tile;		
		}

		protected override string GetSolutionString ()
		{
			string s = "";
			for (int i = 0; i < tiles.Count; i++) 
				s += tiles [i].GetCurrentFixedTextValue ();			
			return s;
		}
			

		protected override bool CheckSolution (bool highlightError)
		{
			if (string.IsNullOrEmpty (solutionString)) 
				return false;			
			
			for (int i = 0; i < boardSize*boardSize; i++) 
			{
				var boardTile = tiles [i];
				if (boardTile.CurrentContentType == BoardTileContentType.TextFixed) 
				{
					string valStr = boardTile.GetCurrentFixedTextValue ();
					// The tile's number goes through GetCharEsa so it can be compared with the
					// answer's character. HighlightError reverses this with ParseCharEsa.
					char valChar = Helpers.GetCharEsa (int.Parse (valStr));

					if (valChar != solutionString [i]) 
					{	
						if (highlightError)
							this.HighlightError (boardTile);
						return false;
					}
				}
				else
				{
					// Any tile that does not show a number, whether empty or holding a note, fails
					// the check.
					if (highlightError)
						this.HighlightError (boardTile);
					return false;
				}
			}
			return true;
		}

		protected override void HighlightError (BoardTile tile)
		{                                   
			char valChar = solutionString [tile.Index];
			int valInt = BaseBoardPage.ParseCharEsa (valChar, 'F');
			TileStatus tileStatus = tile.SelectTextFixedValue (valInt.ToString ());			            			
			puzzleStatus.Add (tileStatus);
			tile.Blink (BlinkType.Opacity);
		}
	}
	#endregion // MathraxBoardPage Class
}
