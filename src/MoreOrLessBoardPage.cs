/*
 * Builds a grid of number-entry tiles, optionally coloured by area, and draws a chevron sign
 * between chosen pairs of neighbouring tiles. SetupBoard reads the layout, areas, signs and
 * solution from puzzleDetails. It creates tiles through CreateBoardTile, then lays one
 * MoreOrLessView per sign over the grid. CheckSolution and HighlightError both look up
 * solutionString by tile index.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace RenteTo
{
	[Activity (ScreenOrientation = ScreenOrientation.Portrait)]			
	public class MoreOrLessBoardPage : BaseBoardPage
	{
		public MoreOrLessBoardPage() 
			: base(GameType.MoreOrLess, " 123456789?<>-")
		{
		}

		/// <summary>
		/// Must be set before the tiles are created, because CreateBoardTile reads it; empty means
		/// the areas are not coloured.
		/// </summary>
		private string areasLayout = "";

		protected override void SetupBoard ()
		{
			this.initialSetup = this.puzzleDetails[2];

			this.areasLayout = this.puzzleDetails[3];

			string signs = this.puzzleDetails[4];

			string signsAbove = this.puzzleDetails[5];

			this.solutionString = this.puzzleDetails[6];

			this.tileWidth = (float)this.MiddleBarView.Frame.Width / (float)this.boardSize;

			this.SetupBoardGrid(this.boardSize, 0);

			// Note choices are a space, the digits 1 to boardSize, then "?-"; for example, size 4
			// gives " 1234?-".
			string availableNoteChars = " ";

			for (int i = 0; i < this.boardSize; i++) 
			{
				availableNoteChars += (i + 1).ToString();
			}
			availableNoteChars += "?-";
			
			this.noteInputPanel.AvailableNoteChars = availableNoteChars;

			int tileIndex = 0;
			BoardTile tile = null;
			for (int i = 0; i < this.boardSize; i++) 
			{
				for (int j = 0; j < this.boardSize; j++) 
				{
					tile = this.CreateBoardTile(tileIndex);
					this.AddTileToBoardGrid(tile, i, j);

					tileIndex++;
				}
			}

			if (!string.IsNullOrEmpty(this.areasLayout))
			{
				this.BorderUpAreas(this.areasLayout, this.tileWidth / 20.0f);
			}
			
			// The signs string is a grid with side 2n-1, read row by row. Even rows and columns
			// fall on tiles and odd ones between them, and '.' means no sign. For example, n = 4
			// needs 7 * 7 = 49 characters.
			int arraySize = (this.boardSize * 2) - 1;
			int arrayIndex = 0;
			float signSize = this.tileWidth / 3.0f;
			float signThickness = this.tileWidth / 6.0f;
			
			for (int i = 0; i < arraySize; i++)
			{
				for (int j = 0; j < arraySize; j++)
				{
					char sign = signs[arrayIndex++];
					
					if (sign == '.') continue;
					
					// Cell (i, j) is anchored to tile (i/2, j/2). For example, i = 0, j = 1 gives
					// tile (0, 0) with columnIsBetween 1, a sign between columns 0 and 1.
					int tileRow = i / 2;
					int tileColumn = j / 2;
					
					int rowIsBetween = i % 2;
					int columnIsBetween = j % 2;
					
					MoreOrLessView view = new MoreOrLessView(this, 
					                                         this.tileWidth, rowIsBetween == 0, sign);
					
					System.Drawing.RectangleF viewFrame = new System.Drawing.RectangleF(this.columnsX[tileColumn], 
					                                      this.rowsY[tileRow], 2 * this.tileWidth, 2 * this.tileWidth);
					
					// Even rows hold signs between side-by-side tiles, so the chevron is centred
					// on the shared border. With tileWidth 90 and signThickness 15, x shifts 45 -
					// 7.5 + 45 = 82.5 and y shifts 45 - 15 = 30, centring the 30-tall sign at 45.
					if (rowIsBetween == 0)
					{
						viewFrame.Offset(
							(this.tileWidth / 2.0f) - (signThickness / 2.0f) + columnIsBetween * this.tileWidth / 2.0f, 
								(this.tileWidth / 2.0f) - signThickness + rowIsBetween * this.tileWidth / 2.0f);
					}
					else
					{
						// Odd rows hold signs between a tile and the one below. The chevron is
						// signSize wide and signThickness tall, so the two offsets swap roles.
						viewFrame.Offset(
							(this.tileWidth / 2.0f) - (signThickness) + columnIsBetween * this.tileWidth / 2.0f, 
								(this.tileWidth / 2.0f) - signThickness / 2.0f + rowIsBetween * this.tileWidth / 2.0f);
					}

					view.FrameF = viewFrame;

					this.MiddleBarView.AddView(view);
				}
			}
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			BoardTile tile = new BoardTile(this, tileWidth, tileIndex); 

			if (!string.IsNullOrEmpty(areasLayout))
			{
				// ParseCharEsa with 'F', minus one, selects one of the nine colours in
				// areaBackgrounds.
				int areaIndex = BaseBoardPage.ParseCharEsa(this.areasLayout[tileIndex], 'F') - 1;
				
				tile.SetBackground(
					AllColoursHelper.ColourWithOpacity(areaBackgrounds[areaIndex], 0.5f));
			}

			// Content 0 is empty, then the numbers 1 to boardSize as text, then a note.
			tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, 
			         ContentBrush.Normal, FillShape.Square, 1.0f);

			for (int i = 0; i < this.boardSize; i++) 
			{
				tile.AddPossibleContent(BoardTileContentType.TextFixed, (i + 1).ToString(), null, 
				         ContentBrush.Normal, FillShape.Square, 1.0f);
			}

			tile.AddPossibleContent(BoardTileContentType.Note, null, null, 
			         ContentBrush.Accent, FillShape.Square, 1.0f);

			tile.Tapped += tile_Tapped;
			tile.Held += tile_Held;

			this.tiles.Add(tile);

			return tile;
		}

		/// <summary>
		/// Every tile must show a number whose first character equals the solution character at its
		/// index. The first tile that fails is highlighted.
		/// </summary>
		protected override bool CheckSolution(bool highlightError)
		{
			if (string.IsNullOrEmpty(this.solutionString))
			{
				return false;
			}

			for (int i = 0; i < (this.boardSize * this.boardSize); i++) 
			{
				BoardTile tile = this.tiles[i];

				if (tile.CurrentContentType == BoardTileContentType.TextFixed)
				{
					string ftText = tile.GetCurrentFixedTextValue();

					if (ftText[0] != this.solutionString[i])
					{
						if (highlightError)
						{
							this.HighlightError(tile);
						}

						return false;
					}
				}
				else
				{
					if (highlightError)
					{
						this.HighlightError(tile);
					}

					return false;
				}
			}

			return true;
		}

		static Color[] areaBackgrounds = 
			{
				AllColoursHelper.DarkBlue, AllColoursHelper.DarkGreen, 
					AllColoursHelper.Gray, AllColoursHelper.DarkMagenta, AllColoursHelper.Olive, 
					AllColoursHelper.DarkSalmon, AllColoursHelper.DarkSlateGray, AllColoursHelper.SteelBlue, 
					AllColoursHelper.DarkGoldenrod
			};

		/// <summary>
		/// Selects the tile's solution digit and records the returned status before blinking.
		/// </summary>
		protected override void HighlightError (BoardTile tile)
		{
			TileStatus newStatus = tile.SelectTextFixedValue(
				this.solutionString[tile.Index].ToString());

			this.puzzleStatus.Add(newStatus);
			
			tile.Blink(BlinkType.Opacity);
		}
	}

	/// <summary>
	/// Draws one chevron. When leftOrRight is true it is vertical, signThickness wide and signSize
	/// tall, pointing right for '&gt;' and left otherwise. When false it is flat, pointing down for
	/// '&gt;' and up otherwise.
	/// </summary>
	class MoreOrLessView : CustomView
	{
		private char signChar;
		private bool leftOrRight;
		private float tileWidth;

		public MoreOrLessView(Context context, 
		                      float tileWidth, bool leftOrRight, char signChar) 
			: base(context)
		{
			this.signChar = signChar;
			this.leftOrRight = leftOrRight;
			this.tileWidth = tileWidth;
			this.SetBackgroundColor(Color.Transparent);
		}

		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);
			
			// Same proportions as SetupBoard uses, so the drawing matches the frame offsets there.
			float signSize = this.tileWidth / 3.0f;
			float signThickness = this.tileWidth / 6.0f;

			CustomPath path = new CustomPath();

			if (this.leftOrRight)
			{
				if (this.signChar == '>')
				{
					path.MoveTo(0, 0);
					path.LineTo(signThickness, signThickness);
					path.LineTo(0, signSize);
				}
				else
				{
					path.MoveTo(signThickness, 0);
					path.LineTo(0, signThickness);
					path.LineTo(signThickness, signSize);
				}
			}
			else
			{
				if (this.signChar == '>')
				{
					path.MoveTo(0, 0);
					path.LineTo(signThickness, signThickness);
					path.LineTo(signSize, 0);
				}
				else
				{
					path.MoveTo(0, signThickness);
					path.LineTo(signThickness, 0);
					path.LineTo(signSize, signThickness);
				}
			}

			Paint paint = DrawHelpers.CreateDrawPaint(AppDelegate.SubtleBrush, 2.0f, 1.0f);
			canvas.DrawPath(path, paint);

			// A new paint is created on every draw and disposed afterwards.
			paint.Dispose();
		}
	}
}
