/*
 * Runs a number-placement puzzle on a board split into coloured areas, with accent lines marked
 * between some neighbouring cells. SetupBoard reads the puzzle strings and creates tiles row by
 * row; CreateBoardTile colours each from areasLayout, so that field must already be set.
 * SetupBoard then borders the areas and adds a ConsecutivesView for each marked slot in the lines
 * string. CheckSolution needs every tile to show its solution digit, and HighlightError sets a
 * tile to that digit.
 */
using System;
using System.Drawing;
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
	 * CONSECUTIVES GAME
	 */
	
	[Activity (ScreenOrientation=ScreenOrientation.SensorPortrait)]
	public class ConsecutivesBoardPage : BaseBoardPage
	{		
		
		/// <summary>
		/// Kept as a field so CreateBoardTile can colour tiles by area; when it is empty, tiles get
		/// no area colour and no area borders are drawn.
		/// </summary>
		private string areasLayout = "";
		
		public ConsecutivesBoardPage () : base(GameType.Consecutives, " 123456789?<>-")
		{
		}
		
		protected override void SetupBoard ()
		{
			initialSetup = puzzleDetails [2];
			areasLayout = puzzleDetails [3];
			// linesSetup holds (2 * boardSize - 1) squared characters, read row by row below.
			string linesSetup = puzzleDetails [4];
			string linesInitialSetup = puzzleDetails [5];
			solutionString = puzzleDetails [6];
			
			// Create Tiles and add them to the grid

			tileWidth = ((float) MiddleBarView.Frame.Width) / ((float) boardSize);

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
			
			// border	up the areas
			if (!string.IsNullOrEmpty (areasLayout))
				BorderUpAreas(areasLayout, tileWidth / 20);
			
			// create the lines between consecutive tiles
			
			int rows = boardSize * 2 - 1;
            char ch;
            int i = 0;
            int row2, col2;
			ConsecutivesView consecutiveLineView;
            // Even rows of the lines string mark slots between side-by-side tiles, and odd rows
            // mark slots between stacked tiles; halving row and col gives the tile. With boardSize
            // 5, row 2 col 3 gives tile (1, 1) and a vertical 3-wide line at the left edge of
            // column 2. Row 3 col 4 gives a horizontal line at the top of tile row 2 in column 2.
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < rows; col++)
                {
                    ch = linesSetup[i++];

                    if (ch == '.')
                        continue;

                    row2 = row / 2;
                    col2 = col / 2;

                    if (row % 2 == 0) // vertical line
                    {
                        consecutiveLineView = new ConsecutivesView (this, tileWidth, true)
                        {
                            Frame = new RectangleF (columnsX [col2 + 1], rowsY [row2], 3f, tileWidth)
                        };
                    }
                    else // horizontal line
                    {
                        consecutiveLineView = new ConsecutivesView (this, tileWidth, false)
                        {
                            Frame = new RectangleF (columnsX [col2], rowsY [row2 + 1], tileWidth, 3f)
                        };
                    }
                    MiddleBarView.AddView (consecutiveLineView);
                }
            }
		}
		
		protected override BoardTile CreateBoardTile (int tileIndex)
		{			
			
			BoardTile tile = new BoardTile (this, tileWidth, tileIndex);

			if (!string.IsNullOrEmpty (areasLayout)) {
				// ParseCharEsa minus one turns the area character into an index into
				// areaBackgrounds, so it must fall in 0 to 8; the colour is shown at half opacity.
				int index = ParseCharEsa (areasLayout [tileIndex], 'F')-1;
				tile.SetBackground (AllColoursHelper.ColourWithOpacity (areaBackgrounds [index], 0.5f));
			}

			if (initialSetup [tileIndex] == '.') {
				// create background content
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1f);
				
				// Playable tiles cycle EmptyUndefined, then the digits 1 to boardSize in order,
				// then Note.
				for (int i = 0; i < boardSize; i++) {
					tile.AddPossibleContent (BoardTileContentType.TextFixed, "" + (i + 1), null, ContentBrush.Normal, FillShape.Square, 1f);
				}
				tile.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1f);
				tile.Tapped += tile_Tapped;			
                                tile.Held += tile_Held;
			} else {
				// A given is shown as its own character, not passed through ParseCharEsa.
				tile.AddPossibleContent (BoardTileContentType.TextFixed, initialSetup [tileIndex].ToString(), null, ContentBrush.Subtle, FillShape.Square, 1f);
				tile.CycleContent ();
			}
												
			
			tiles.Add (tile);
			return tile;
		}
		
		protected override bool CheckSolution (bool highlightError)
		{
			if (string.IsNullOrEmpty(solutionString))
				return false;
				
			// Check if the user finished the board and solved errors
			for (int tileIndex = 0; tileIndex < boardSize * boardSize; tileIndex++) {				
				BoardTile tile = tiles [tileIndex];
				
				// Only the first character of the tile text is compared, which matches the
				// solution's one character per tile. Any tile without text, empty or note, fails.
				if (tile.CurrentContentType == BoardTileContentType.TextFixed) {
					if (tile.GetCurrentFixedTextValue () [0] != solutionString [tileIndex]) {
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
			// Puts the solution character on the tile and stores the returned status in
			// puzzleStatus.
			TileStatus status = tile.SelectTextFixedValue (solutionString [tile.Index].ToString());
			puzzleStatus.Add (status);
			
			tile.Blink (BlinkType.Opacity);
		}
		
		/// <summary>
		/// Nine colours, one for each area number 1 to 9.
		/// </summary>
		private static Android.Graphics.Color[] areaBackgrounds = new Android.Graphics.Color[] {
			AllColoursHelper.DarkBlue,
			AllColoursHelper.DarkGreen,
			AllColoursHelper.Gray,
			AllColoursHelper.DarkMagenta,
			AllColoursHelper.Olive,
			AllColoursHelper.DarkSalmon,
			AllColoursHelper.DarkSlateGray, 
			AllColoursHelper.SteelBlue,
			AllColoursHelper.DarkGoldenrod,
		};
	}

	/// <summary>
	/// A transparent, non-clickable view that draws one accent line of tileWidth length through its
	/// middle, either vertical or horizontal.
	/// </summary>
	[Activity (ScreenOrientation=ScreenOrientation.SensorPortrait)]
	internal class ConsecutivesView : View
	{
		private bool vertical;
		private float tileWidth;

		public ConsecutivesView (Context context, float tileWidth, bool vertical) : base (context)
		{
			this.vertical = vertical;
			this.tileWidth = tileWidth;
			SetBackgroundColor (Android.Graphics.Color.Transparent);
			Clickable = Focusable = Enabled = false;
		}

		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);

			// The paint is created and disposed on every draw, and its stroke width scales with
			// SizeHelper.AverageUnit.
			Paint paint = DrawHelpers.CreateDrawPaint (AppDelegate.AccentBrush, 3f * SizeHelper.AverageUnit, 1f);
			if (vertical) {
				canvas.DrawLine (Width / 2, 0f, Width / 2, tileWidth, paint);
			} else {
				canvas.DrawLine (0f, Height / 2, tileWidth, Height / 2, paint);
			}
			paint.Dispose ();
		}

		/// <summary>
		/// Write-only: it rounds the frame to whole pixels and applies it as RelativeLayout width,
		/// height and top and left margins.
		/// </summary>
		public RectangleF Frame {
			set {
				Rectangle frame = Rectangle.Round (value);
				RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams (frame.Width, frame.Height);
				layoutParams.TopMargin = frame.Top;
				layoutParams.LeftMargin = frame.Left;
				LayoutParameters = layoutParams;
			}
		}
	}
}
