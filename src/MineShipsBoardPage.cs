/*
 * Builds and checks a ship-placement board in which each cell is empty or holds one of six ship
 * shapes: a circle, a square, or an end facing left, up, right or down. SetupBoard reads the
 * layout and answer from puzzleDetails[2] and [3]. It shows an extra info panel image when
 * puzzleDetails[4] is "T", and creates tiles in row-major order through CreateBoardTile. The
 * letters O, X, L, U, R and D stand for circle, square and the four ends in the given tiles, the
 * answer and GetSolutionString alike. In the answer, '.' stands for a cell with no ship.
 * CheckSolution and HighlightError use this mapping in both directions.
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
	#region MineShipsBoardPage Class
	[Activity (ScreenOrientation = ScreenOrientation.NoSensor)]
	public class MineShipsBoardPage : BaseBoardPage
	{
		public MineShipsBoardPage () : base (GameType.MineShips,  " •█?") 
		{
			
		}

		protected override void SetupBoard ()
		{
			initialSetup   = puzzleDetails [2];								
			solutionString = puzzleDetails [3];

			// The fifth detail is optional, and the length check lets shorter puzzle records pass
			// this point.
			if (puzzleDetails.Length > 4 && puzzleDetails[4] == "T") 
				SetInfoPanelImages ("Images/TileContent/add.png", 1, "+ SuperTanker");		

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
		}
			
		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile tile = new BoardTile (this, tileWidth, tileIndex);								

			string tileString;
			char c = initialSetup [tileIndex];
			tileString = c.ToString ();
			// Open '.' tiles offer EmptyUndefined and EmptySure first. They then offer the six
			// FullSure shapes in the order circle, square, left, up, right, down, followed by
			// Note. Unlike the other boards, there is no InvertTapOrder variant here.
			if (string.IsNullOrEmpty (tileString) || tileString == ".") 
			{				
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined,   null,  null,       ContentBrush.Normal,   FillShape.Square,     1.0f);								
				tile.AddPossibleContent (BoardTileContentType.EmptySure,        null,  null,       ContentBrush.Normal,   FillShape.Square,     1.0f);								
				tile.AddPossibleContent (BoardTileContentType.FullSure,         null,  null,       ContentBrush.Normal,   FillShape.Circle,     1.0f);								
				tile.AddPossibleContent (BoardTileContentType.FullSure,         null,  null,       ContentBrush.Normal,   FillShape.Square,     1.0f);								
				tile.AddPossibleContent (BoardTileContentType.FullSure,         null,  null,       ContentBrush.Normal,   FillShape.LeftEnding, 1.0f);								
				tile.AddPossibleContent (BoardTileContentType.FullSure,         null,  null,       ContentBrush.Normal,   FillShape.UpEnding,   1.0f);								
				tile.AddPossibleContent (BoardTileContentType.FullSure,         null,  null,       ContentBrush.Normal,   FillShape.RightEnding, 1.0f);								
				tile.AddPossibleContent (BoardTileContentType.FullSure,         null,  null,       ContentBrush.Normal,   FillShape.DownEnding, 1.0f);								
				tile.AddPossibleContent (BoardTileContentType.Note,             null,  null,       ContentBrush.Accent,   FillShape.Square,     1.0f);								
				tile.Tapped += tile_Tapped;
				tile.Held   += tile_Held;
			}
			else
			{				
				// W, O, X, L, R, U and D are given ship and water sections; anything else is shown as fixed text
				switch (initialSetup [tileIndex]) 
				{
				// A given 'W' shows a subtle EmptySure tile. It is checked like any other non-ship
				// tile, so the answer must hold '.' there.
				case 'W':
					tile.AddPossibleContent (BoardTileContentType.EmptySure,    null,  null,       ContentBrush.Subtle,   FillShape.Square,     1.0f);								
					tile.CycleContent ();              
					break;
				case 'O':
					tile.AddPossibleContent (BoardTileContentType.FullSure,    null,  null,       ContentBrush.Subtle,   FillShape.Circle,     1.0f);								
					tile.CycleContent ();              
					break;
				case 'X':
					tile.AddPossibleContent (BoardTileContentType.FullSure,    null,  null,       ContentBrush.Subtle,   FillShape.Square,     1.0f);								
					tile.CycleContent ();              
					break;
				case 'L':
					tile.AddPossibleContent (BoardTileContentType.FullSure,    null,  null,       ContentBrush.Subtle,   FillShape.LeftEnding,  1.0f);								
					tile.CycleContent ();              
					break;
				case 'R':
					tile.AddPossibleContent (BoardTileContentType.FullSure,    null,  null,       ContentBrush.Subtle,   FillShape.RightEnding, 1.0f);								
					tile.CycleContent ();              
					break;
				case 'U':
					tile.AddPossibleContent (BoardTileContentType.FullSure,    null,  null,       ContentBrush.Subtle,   FillShape.UpEnding,    1.0f);								
					tile.CycleContent ();              
					break;
				case 'D':
					tile.AddPossibleContent (BoardTileContentType.FullSure,    null,  null,       ContentBrush.Subtle,   FillShape.DownEnding, 1.0f);								
					tile.CycleContent ();              
					break;
				// Other given characters are shown as plain fixed text. Because they are not
				// FullSure, the answer must also hold '.' at their positions.
				default:
					tile.AddPossibleContent (BoardTileContentType.TextFixed,    tileString,  null,       ContentBrush.Subtle,   FillShape.Square, 1.0f);								
					tile.CycleContent ();              
					break;
				}												
			}
			tiles.Add (tile);
			return tile;		
		}


		protected override bool CheckSolution (bool highlightError)
		{
			// An empty answer string can never be matched, so the board is reported as unsolved.
			if (solutionString.Length == 0)
				return false;
			
			// Every tile is checked, given ones included, so given ship pieces must also agree
			// with the answer.
			for (int i = 0; i < boardSize*boardSize; i++) 
			{
				var boardTile = tiles [i];
				if (boardTile.CurrentContentType == BoardTileContentType.FullSure) 
				{
					bool isAnswerCorrect = true;
					FillShape shape = boardTile.GetCurrentFullShape ();
					// Maps the shown shape to its letter and compares it with the answer. For
					// example, a circle where the answer holds 'L' fails. Any shape not listed
					// leaves isAnswerCorrect true.
					switch (shape) 
					{
					case FillShape.Square:
						if (solutionString [i] != 'X') isAnswerCorrect = false;
						break;
					case FillShape.Circle:
						if (solutionString [i] != 'O') isAnswerCorrect = false;
						break;
					case FillShape.LeftEnding:
						if (solutionString [i] != 'L') isAnswerCorrect = false;
						break;
					case FillShape.UpEnding:
						if (solutionString [i] != 'U') isAnswerCorrect = false;
						break;
					case FillShape.RightEnding:
						if (solutionString [i] != 'R') isAnswerCorrect = false;
						break;
					case FillShape.DownEnding:
						if (solutionString [i] != 'D') isAnswerCorrect = false;
						break;
					}		

					if (!isAnswerCorrect) 
					{
						if (highlightError)
							this.HighlightError (boardTile);
						return false;
					}
				}
				else 
				{
					// A tile without a FullSure shape (undefined, EmptySure, Note or given text)
					// counts as empty and needs '.' in the answer.
					if (solutionString [i] != '.') 
					{
						if (highlightError)
							this.HighlightError (boardTile);
						return false;
					}
				}
			}
			return true;
		}
			
		/// <summary>
		/// Highlights the error that was made, by adding the correct symbol to the TileStatus list
		/// and has the tile blink.
		/// </summary>
		/// <param name="tile">Tile.</param>
		protected override void HighlightError (BoardTile tile)
		{	
			TileStatus tileStatus;
			// Reverses the letter mapping to pick the expected shape. Any answer character outside
			// X, O, L, U, R, D and '.' throws.
			if(solutionString [tile.Index] == 'X') 			
				tileStatus = tile.SelectFullShape (FillShape.Square);										
			else if (solutionString [tile.Index] == 'O') 			
				tileStatus = tile.SelectFullShape (FillShape.Circle);							
			else if (solutionString [tile.Index] == 'L') 			
				tileStatus = tile.SelectFullShape (FillShape.LeftEnding);							
			else if (solutionString [tile.Index] == 'U') 			
				tileStatus = tile.SelectFullShape (FillShape.UpEnding);							
			else if (solutionString [tile.Index] == 'R') 			
				tileStatus = tile.SelectFullShape (FillShape.RightEnding);							
			else if (solutionString [tile.Index] == 'D') 			
				tileStatus = tile.SelectFullShape (FillShape.DownEnding);							
			else if (solutionString [tile.Index] == '.')  
				tileStatus = tile.SelectEmptySure ();									
			else
				throw new Exception ("HEY !");


			// The status returned by the selection is kept in puzzleStatus before the tile blinks.
			puzzleStatus.Add (tileStatus);

			tile.Blink (BlinkType.Opacity);
		}

		protected override string GetSolutionString ()
		{
			// Encodes the board in the answer's format, one character per tile in tiles order. A
			// FullSure tile gives its shape's letter, and every other tile gives '.'. For example,
			// a row showing an empty cell, a left end, a square and a right end becomes ".LXR".
			string s = "";
			for (int r = 0; r < boardSize*boardSize; r++) 
			{
				if (tiles [r].CurrentContentType == BoardTileContentType.FullSure) 
				{
					switch (tiles [r].GetCurrentFullShape ()) 
					{
					case FillShape.Square: 
						s += "X";						
						break;
					case FillShape.Circle: 
						s += "O";
						break;
					case FillShape.LeftEnding: 
						s += "L";
						break;
					case FillShape.UpEnding: 
						s += "U";
						break;
					case FillShape.RightEnding: 
						s += "R";
						break;
					case FillShape.DownEnding: 
						s += "D";
						break;
					default:
						// A FullSure tile with a shape outside the six ship shapes throws rather
						// than produce a character.
						throw new Exception ("HEY !");					
					}
				} 
				else 
				{
					s += ".";
				}
			}
			return s;
		}


	}
	#endregion // MineShipsBoardPage Class
}
