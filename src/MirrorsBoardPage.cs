/*
 * Sets up and checks a mirror-path puzzle on a square grid. A layout string gives one character
 * per tile, read row by row. CreateBoardTile turns each character into one of four things: a fixed
 * path piece, a block, a circled endpoint, or a tile the player cycles through six path shapes.
 * While doing so it fills the counters and indices the checker reads, so SetupBoard must run
 * before any check. CheckSolution first walks the player's path with CheckMultipleSolution, which
 * calls GetNextTileDirection at every step. If that walk fails, it compares editable tiles with
 * the letters in the layout and highlights the first difference.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace RenteTo
{
	[Activity (ScreenOrientation = ScreenOrientation.Portrait)]			
	public class MirrorsBoardPage : BaseBoardPage
	{
		public MirrorsBoardPage() 
			: base(GameType.Mirrors, " •┌┐└┘─│?")
		{
		}

		/// <summary>
		/// Number of tiles a complete path must pass through. CreateBoardTile adds one for each
		/// digit tile and each editable tile, and never counts blocks or endpoints.
		/// </summary>
		private int pathLength;
		/// <summary>
		/// Expected layout letter for each editable shape. ContentIndex 1 to 6 maps to entries 0 to
		/// 5 in the order CreateBoardTile adds the shapes after the empty content, so 'a' is
		/// BottomLeftAngle and 'f' is HorizontalLine.
		/// </summary>
		private char[] tilesKey = new char[] { 'a', 'b', 'c', 'd', 'e', 'f' };
		/// <summary>
		/// Index of the first uppercase tile in the layout, or -1. When the path is closed,
		/// CheckMultipleSolution overwrites it with firstPathTileIndex.
		/// </summary>
		private int pathStartIndex = -1;
		/// <summary>
		/// Index of the last uppercase tile after the first; each further uppercase tile replaces
		/// it.
		/// </summary>
		private int pathEndIndex = -1;
		/// <summary>
		/// Index of the first editable tile, used as both start and end of the walk when the layout
		/// has no endpoints.
		/// </summary>
		private int firstPathTileIndex = -1;
		/// <summary>
		/// Stays true unless the layout contains an uppercase character, in which case the path is
		/// traced as open between two endpoints.
		/// </summary>
		private bool closedPath = true;

		protected override void SetupBoard ()
		{
			this.initialSetup = this.puzzleDetails[2];

			// Tiles split the middle bar width exactly; for example, 600 wide and 6 tiles gives
			// 100 each.
			this.tileWidth = (float)this.MiddleBarView.Frame.Width / (float)this.boardSize;

			this.SetupBoardGrid(this.boardSize, 0);

			int tileIndex = 0;
			BoardTile tile = null;
			// Row-major order: the tile at row i, column j gets index i * boardSize + j. Every
			// neighbour calculation in this class assumes that index, and this.tiles is filled in
			// the same order.
			for (int i=0; i < this.boardSize; i++) 
			{
				for (int j=0; j < this.boardSize; j++) 
				{
					tile = this.CreateBoardTile(tileIndex);
					this.AddTileToBoardGrid(tile, i, j);

					tileIndex++;
				}
			}
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			BoardTile tile = new BoardTile(this, tileWidth, tileIndex);
			tile.SetBorder(TileBorders.MinTileBorders);

			char c = this.initialSetup[tileIndex];

			// Digit tiles are fixed pieces of the path. They count towards pathLength because the
			// walk passes through them.
			if (char.IsDigit(c))
            {
                this.pathLength++;

				switch (c)
				{
					// '1' to '4' show a half-tile background plus a corner the walk can turn
					// through; for example, '1' links top and right.
					case '1':
						tile.SetBackgroundItem(BoardTileContentType.FullSure, null, null, 
						                       ContentBrush.Subtle, FillShape.BottomLeftHalf, 1.0f, true);
						tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
						                        ContentBrush.Subtle, FillShape.TopRightAngle, 1.0f);
						break;
					case '2':
						tile.SetBackgroundItem(BoardTileContentType.FullSure, null, null, 
						                       ContentBrush.Subtle, FillShape.TopLeftHalf, 1.0f, true);
						tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
						                        ContentBrush.Subtle, FillShape.BottomRightAngle, 1.0f);
						break;
					case '3':
						tile.SetBackgroundItem(BoardTileContentType.FullSure, null, null, 
						                       ContentBrush.Subtle, FillShape.TopRightHalf, 1.0f, true);
						tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
						                        ContentBrush.Subtle, FillShape.BottomLeftAngle, 1.0f);
						break;
					case '4':
						tile.SetBackgroundItem(BoardTileContentType.FullSure, null, null, 
						                       ContentBrush.Subtle, FillShape.BottomRightHalf, 1.0f, true);
						tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
						                        ContentBrush.Subtle, FillShape.TopLeftAngle, 1.0f);
						break;
					// '5' and '6' are fixed straight pieces with no half-tile background.
					case '5':
						tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
						                        ContentBrush.Subtle, FillShape.HorizontalLine, 1.0f);
						break;
					case '6':
						tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
						                        ContentBrush.Subtle, FillShape.VerticalLine, 1.0f);
						break;
				}

				// Shows the content just added, which the walk needs to read as FullSure.
				tile.CycleContent();
			}
            else if (c == 'X')
			{
				// Blocks get a square, which has no exit in GetNextTileDirection, so a walk that
				// reaches one fails.
				tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
				                        ContentBrush.Subtle, FillShape.Square, 1.0f);

				tile.CycleContent();
			}
            else if (char.IsUpper(c))
			{
				this.closedPath = false;

				// The first uppercase tile in row-major order becomes the start. With more than
				// two such tiles, only the last one is kept as the end.
				if (this.pathStartIndex == -1)
				{
					this.pathStartIndex = tile.Index;
				}
				else
				{
					this.pathEndIndex = tile.Index;
				}

				tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
				                        ContentBrush.Accent, FillShape.Circle, 1.0f);
				
				tile.CycleContent();
			}
			else
			{
				// Every remaining character, lowercase letters included, makes an editable tile.
				if (this.firstPathTileIndex == -1)
				{
					this.firstPathTileIndex = tile.Index;
				}

                this.pathLength++;

				// Order matters: content 0 is empty, contents 1 to 6 are the shapes matched
				// against tilesKey, and the note comes last. Any change here must be mirrored in
				// tilesKey and HighlightError.
				tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, 
				                        ContentBrush.Normal, FillShape.Square, 1.0f);
				
				tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
				                        ContentBrush.Normal, FillShape.BottomLeftAngle, 1.0f);
				
				tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
				                        ContentBrush.Normal, FillShape.TopLeftAngle, 1.0f);
				
				tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
				                        ContentBrush.Normal, FillShape.TopRightAngle, 1.0f);
				
				tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
				                        ContentBrush.Normal, FillShape.BottomRightAngle, 1.0f);
				
				tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
				                        ContentBrush.Normal, FillShape.VerticalLine, 1.0f);
				
				tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, 
				                        ContentBrush.Normal, FillShape.HorizontalLine, 1.0f);

				tile.AddPossibleContent(BoardTileContentType.Note, null, null, 
				                        ContentBrush.Accent, FillShape.Square, 1.0f);

				// Only editable tiles get tap and hold handlers.
				tile.Tapped += tile_Tapped;
				tile.Held += tile_Held;
			}

			this.tiles.Add(tile);

			return tile;
		}

		/// <summary>
		/// Follows the player's path tile by tile until it reaches pathEndIndex. It returns true
		/// only when three things hold: every tile on the way is a FullSure shape, each shape
		/// connects to the next tile, and the number of tiles walked equals pathLength. It returns
		/// false as soon as the path breaks, runs off the board or reaches a tile with no exit.
		/// </summary>
		private bool CheckMultipleSolution()
		{
            // Collects the layout character of each tile walked; only its length is used.
            string resultPath = "";

			int startTileIndex = -1;
			TileSide enterSide = TileSide.None;

			// A closed loop starts and ends on the first editable tile, entered from no side, so
			// GetNextTileDirection picks the shape's default exit. The do-while takes at least one
			// step before testing for the end.
			if (this.closedPath)
			{
				this.pathStartIndex = this.pathEndIndex = this.firstPathTileIndex;
				startTileIndex = this.pathStartIndex;
			}
			else
			{
				// Look for available start point.
				if (this.pathStartIndex % this.boardSize != 0)
				{
					// Neighbours of the start endpoint are tried in the order left, above, right,
					// below. The first whose shape accepts entry from the side facing the endpoint
					// becomes the start. For example, on a 5-wide board with the endpoint at 7,
					// tile 6 is tried first, entered from its right.
					startTileIndex = this.pathStartIndex - 1;
					enterSide = TileSide.Right;

					if (this.GetNextTileDirection(this.tiles[startTileIndex], enterSide) == TileSide.None)
					{
						startTileIndex = -1;
					}
				}
				// Each later neighbour is tried only if the earlier ones failed. The range tests
				// keep it on the board; for example, 7 >= 5, so tile 2 above can be tried.
				if (startTileIndex == -1 && this.pathStartIndex >= this.boardSize)
				{
					startTileIndex = this.pathStartIndex - this.boardSize;
					enterSide = TileSide.Bottom;

					if (this.GetNextTileDirection(this.tiles[startTileIndex], enterSide) == TileSide.None)
					{
						startTileIndex = -1;
					}
				}
				if (startTileIndex == -1 && this.pathStartIndex % this.boardSize != this.boardSize - 1)
				{
					startTileIndex = this.pathStartIndex + 1;
					enterSide = TileSide.Left;
					
					if (this.GetNextTileDirection(this.tiles[startTileIndex], enterSide) == TileSide.None)
					{
						startTileIndex = -1;
					}
				}
				if (startTileIndex == -1 && this.pathStartIndex < boardSize * (boardSize - 1))
				{
					startTileIndex = this.pathStartIndex + this.boardSize;
					enterSide = TileSide.Top;
					
					if (this.GetNextTileDirection(this.tiles[startTileIndex], enterSide) == TileSide.None)
					{
						startTileIndex = -1;
					}
				}
				if (startTileIndex == -1)
				{
					return false;
				}
			}

			bool foundEnd = false;
			int currentTileIndex = startTileIndex;
			do
			{
				if (currentTileIndex == -1)
				{
					return false;
				}

				// Empty or note content anywhere on the walk ends the check.
				BoardTileContentType type = this.tiles[currentTileIndex].CurrentContentType;

				if (type != BoardTileContentType.FullSure)
				{
					return false;
				}
				else
				{
					// The start endpoint is never visited, and the loop stops on reaching the end
					// tile without appending it. For an open path, resultPath therefore holds only
					// the tiles between the endpoints.
					char initChar = this.initialSetup[currentTileIndex];
					resultPath += initChar.ToString();
				}

				TileSide nextTileSide = GetNextTileDirection(
					this.tiles[currentTileIndex], enterSide);

				if (nextTileSide == TileSide.None)
				{
					return false;
				}

				int nextTileIndex = -1;

				// Steps to the neighbour on the exit side and records the opposite side as the
				// next entry. For example, leaving 12 to the right on a 5-wide board enters 13
				// from its left. nextTileIndex stays -1 when the exit side is a board edge.
				switch (nextTileSide)
				{
					case TileSide.Left:
						if (currentTileIndex % this.boardSize != 0)
						{
							nextTileIndex = currentTileIndex - 1;
						}
						enterSide = TileSide.Right;
						break;
					case TileSide.Top:
						if (currentTileIndex >= this.boardSize)
						{
							nextTileIndex = currentTileIndex - this.boardSize;
						}
						enterSide = TileSide.Bottom;
						break;
					case TileSide.Right:
						if (currentTileIndex % this.boardSize != this.boardSize - 1)
						{
							nextTileIndex = currentTileIndex + 1;
						}
						enterSide = TileSide.Left;
						break;
					case TileSide.Bottom:
						if (currentTileIndex < this.boardSize * (this.boardSize - 1))
						{
							nextTileIndex = currentTileIndex + this.boardSize;
						}
						enterSide = TileSide.Top;
						break;
				}

				if (nextTileIndex == -1 || currentTileIndex == nextTileIndex)
				{
					return false;
				}

				currentTileIndex = nextTileIndex;
			}
			while (currentTileIndex != this.pathEndIndex);

			if (currentTileIndex == this.pathEndIndex)
			{
				foundEnd = true;
			}

            if (foundEnd)
			{
                // A path that reaches the end but skips tiles collects fewer characters than
                // pathLength.
                if (this.pathLength != resultPath.Length)
				{
					return false;
				}
				else
				{
					// This is a potential solution!
					return true;
				}		
			}

			return false;
		}

		/// <summary>
		/// Returns the side a path leaves a tile by, given the side it entered through. It returns
		/// None when the tile is not FullSure, when the shape has no case here (circles and
		/// squares), or when the shape does not touch the entry side. Each shape links two sides in
		/// both directions. Entering from None happens only at the start of a closed loop and picks
		/// the exit listed first.
		/// </summary>
		private TileSide GetNextTileDirection(BoardTile tile, TileSide enteringFrom)
		{
			if (tile.CurrentContentType != BoardTileContentType.FullSure)
			{
				return TileSide.None;
			}

			FillShape fullShape = tile.GetCurrentFullShape();
			TileSide exit = TileSide.None;

			switch (fullShape)
			{
				case FillShape.BottomLeftAngle:
					if (enteringFrom == TileSide.Bottom || enteringFrom == TileSide.None)
					{
						exit = TileSide.Left;
					}
					else if (enteringFrom == TileSide.Left)
					{
						exit = TileSide.Bottom;
					}
					else
					{
						exit = TileSide.None;
					}
					break;
				case FillShape.TopLeftAngle:
					if (enteringFrom == TileSide.Top || enteringFrom == TileSide.None)
					{
						exit = TileSide.Left;
					}
					else if (enteringFrom == TileSide.Left)
					{
						exit = TileSide.Top;
					}
					else
					{
						exit = TileSide.None;
					}
					break;
				case FillShape.TopRightAngle:
					if (enteringFrom == TileSide.Top || enteringFrom == TileSide.None)
					{
						exit = TileSide.Right;
					}
					else if (enteringFrom == TileSide.Right)
					{
						exit = TileSide.Top;
					}
					else
					{
						exit = TileSide.None;
					}
					break;
				case FillShape.BottomRightAngle:
					if (enteringFrom == TileSide.Bottom || enteringFrom == TileSide.None)
					{
						exit = TileSide.Right;
					}
					else if (enteringFrom == TileSide.Right)
					{
						exit = TileSide.Bottom;
					}
					else
					{
						exit = TileSide.None;
					}
					break;
				case FillShape.HorizontalLine:
					if (enteringFrom == TileSide.Left || enteringFrom == TileSide.None)
					{
						exit = TileSide.Right;
					}
					else if (enteringFrom == TileSide.Right)
					{
						exit = TileSide.Left;
					}
					else
					{
						exit = TileSide.None;
					}
					break;
				case FillShape.VerticalLine:
					if (enteringFrom == TileSide.Top || enteringFrom == TileSide.None)
					{
						exit = TileSide.Bottom;
					}
					else if (enteringFrom == TileSide.Bottom)
					{
						exit = TileSide.Top;
					}
					else
					{
						exit = TileSide.None;
					}
					break;			
			}
			
			return exit;
		}

		/// <summary>
		/// Only the traced path can return true; the loop below returns false whether or not it
		/// finds a tile to highlight.
		/// </summary>
		protected override bool CheckSolution(bool highlightError)
		{
			if (this.CheckMultipleSolution())
			{
				return true;
			}

			for (int i = 0; i < (this.boardSize * this.boardSize); i++) 
			{
				BoardTile tile = this.tiles[i];

				char c = this.initialSetup[i];

				// Digits and uppercase tiles, blocks included, have no expected letter and are
				// skipped.
				if (!char.IsDigit(c) && !char.IsUpper(c))
				{
					if (tile.CurrentContentType == BoardTileContentType.FullSure)
					{
						// ContentIndex 1 to 6 is a shape; for example, 3 is TopRightAngle and must
						// match 'c'. Notes are not FullSure, so they never reach this lookup.
						int index = tile.ContentIndex;

						char tc = this.tilesKey[index - 1];
						if (c != tc)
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

			}

			return false;
		}

		/// <summary>
		/// Switches the tile to the shape its layout letter names: 'c' gives 1 + 2 = 3,
		/// TopRightAngle. Old and new state are recorded together in puzzleStatus before the tile
		/// blinks.
		/// </summary>
		protected override void HighlightError (BoardTile tile)
		{
			TileStatus oldStatus = new TileStatus(tile);

			tile.ContentIndex = 1 + (this.initialSetup[tile.Index] - 'a');

			TileStatus newStatus = new TileStatus(tile, oldStatus);
			this.puzzleStatus.Add(newStatus);
			
			tile.Blink(BlinkType.Opacity);
		}
	}
}
