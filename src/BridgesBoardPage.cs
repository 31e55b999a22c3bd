/*
 * Lets the player draw bridges between numbered islands by dragging, and checks them against a
 * solution. SetupBoard makes transparent tiles, wraps each numbered cell in an Island, links each
 * island to its nearest island in all four directions and places a BridgesView behind the tiles to
 * draw the lines. Each drag from one island to a linked neighbour cycles the bridge count on both
 * ends, pushes a TileStatus holding the start island's four-digit string before and after, and
 * redraws. Undo and restore replay those strings through SetIslandBridges, which copies the counts
 * to the neighbours.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;

namespace RenteTo
{
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class BridgesBoardPage : BaseBoardPage
	{
		/// <summary>
		/// Per-island state: bridge counts per side, the four linked neighbours (null where there
		/// is none) and the island's four solution digits.
		/// </summary>
		private class Island
		{
			public BoardTile IslandTile { get; set; }
			public int Index
			{
				get { return this.IslandTile.Index; }
			}

			public Island EastIsland { get; set; }
			public Island WestIsland { get; set; }
			public Island NorthIsland { get; set; }
			public Island SouthIsland { get; set; }

			public string SolutionString { get; set; }
			/// <summary>
			/// Four digits in Left, Top, Right, Bottom order, so "1020" means one bridge west and
			/// two east. The setter parses each of the first four characters with int.Parse, so it
			/// needs four digit characters.
			/// </summary>
			public string BridgesString 
			{ 
				get 
				{
					return String.Format("{0}{1}{2}{3}", bridges[TileSide.Left], bridges[TileSide.Top], bridges[TileSide.Right], bridges[TileSide.Bottom]);
				}
				set
				{
					bridges[TileSide.Left] = int.Parse(value[0].ToString());
					bridges[TileSide.Top] = int.Parse(value[1].ToString());
					bridges[TileSide.Right] = int.Parse(value[2].ToString());
					bridges[TileSide.Bottom] = int.Parse(value[3].ToString());
				}
			}
			public Dictionary<TileSide, int> bridges = new Dictionary<TileSide, int>();

			public Island ()
			{
				bridges.Add (TileSide.Right, 0);
				bridges.Add (TileSide.Left, 0);
				bridges.Add (TileSide.Top, 0);
				bridges.Add (TileSide.Bottom, 0);
			}
		}

		/// <summary>
		/// Draws the bridges in board coordinates, one tileWidth per cell; it holds the page's own
		/// island list, so each redraw sees the current counts.
		/// </summary>
		private class BridgesView : View
		{
			List<Island> islands;
			float tileWidth;
			int boardSize;

			public BridgesView(Context context
				, List<Island> islands
				, float tileWidth
				, int boardSize) 
				: base(context)
			{
				this.islands = islands;
				this.tileWidth = tileWidth;
				this.boardSize = boardSize;
				SetWillNotDraw (false);
			}

			protected override void OnDraw (Canvas canvas)
			{
				base.OnDraw (canvas);

				Paint paint = DrawHelpers.CreateDrawPaint (AppDelegate.AccentBrush, (int)tileWidth / 15, 1f);
				Paint paintCircle = DrawHelpers.CreateFillPaint (AppDelegate.AccentBrush, 1, false);

				// Only left and top bridges are drawn; right and bottom counts mirror the
				// neighbour's left and top, so each bridge is drawn exactly once.
				foreach (var island in islands) 
				{
					if (island.bridges [TileSide.Left] == 1) 
					{
						Island westIsland = island.WestIsland;

						// A single west bridge runs at mid-row from this cell's left edge to the
						// west island's right edge: with tileWidth 100, index 13 on a 5-wide board
						// (column 3, row 2) and the west island at index 10, the line runs from x
						// 300 to x 100 at y 250.
						canvas.DrawLine (tileWidth * (island.Index % boardSize)
							, tileWidth * (island.Index / boardSize + 0.5f)
							, tileWidth * ((westIsland.Index % boardSize) + 1)
							, tileWidth * (island.Index / boardSize + 0.5f)
							, paint);
					} 
					else if (island.bridges [TileSide.Left] == 2)
					{
						Island westIsland = island.WestIsland;

						// A double bridge is two parallel lines at 0.4 and 0.6 of the row height
						// instead of one line at mid-row.
						canvas.DrawLine (tileWidth * (island.Index % boardSize)
							, tileWidth * (island.Index / boardSize + 0.4f)
							, tileWidth * ((westIsland.Index % boardSize) + 1)
							, tileWidth * (island.Index / boardSize + 0.4f)
							, paint);
						canvas.DrawLine (tileWidth * (island.Index % boardSize)
							, tileWidth * (island.Index / boardSize + 0.6f)
							, tileWidth * ((westIsland.Index % boardSize) + 1)
							, tileWidth * (island.Index / boardSize + 0.6f)
							, paint);
					}

					if (island.bridges [TileSide.Top] == 1) 
					{
						Island northIsland = island.NorthIsland;

						canvas.DrawLine (tileWidth * (island.Index % boardSize + 0.5f)
							, tileWidth * (island.Index / boardSize)
							, tileWidth * (northIsland.Index % boardSize + 0.5f)
							, tileWidth * ((northIsland.Index / boardSize) + 1)
							, paint);
					} 
					else if (island.bridges [TileSide.Top] == 2)
					{
						Island northIsland = island.NorthIsland;

						canvas.DrawLine (tileWidth * (island.Index % boardSize + 0.4f)
							, tileWidth * (island.Index / boardSize)
							, tileWidth * (northIsland.Index % boardSize + 0.4f)
							, tileWidth * ((northIsland.Index / boardSize) + 1)
							, paint);
						canvas.DrawLine (tileWidth * (island.Index % boardSize + 0.6f)
							, tileWidth * (island.Index / boardSize)
							, tileWidth * (northIsland.Index % boardSize + 0.6f)
							, tileWidth * ((northIsland.Index / boardSize) + 1)
							, paint);
					}
				}

				paint.Dispose ();
				paintCircle.Dispose ();
			}

		}

		/// <summary>
		/// Islands in row-major order of their cells; each island tile's Tag holds its position
		/// here, and both the solution string and GetSolutionString use this order.
		/// </summary>
		List<Island> islands = new List<Island>();

		BridgesView bridgesView;

		/// <summary>
		/// island1 is where the drag began, island2 the island under the finger, and draggingIsland
		/// the last island hovered, so the click plays once per island.
		/// </summary>
		Island island1;
		Island island2;
		Island draggingIsland;

		public BridgesBoardPage() : base(GameType.Bridges, " ?")
		{
			// Input is by dragging only, with no quick input panel and no zoom or pan.
			this.hasQuickInputPanel = false;
			this.zoomAndPanEnabled = false;
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// The middle bar handles drags itself and reports their start, moves and end, which
			// drive all bridge input.
			this.MiddleBarView.InterceptDragging = true;
			this.MiddleBarView.DragStarted += new EventHandler (MiddleBarView_DragStarted);
			this.MiddleBarView.DragMoved += new EventHandler (MiddleBarView_DragMoved);
			this.MiddleBarView.DragEnded += new EventHandler (MiddleBarView_DragEnded);
		}

		protected override void SetupBoard ()
		{
			initialSetup = puzzleDetails [2];
			solutionString = puzzleDetails [3];
			// An empty solution still loads the board; the info panel says so, and CheckSolution
			// then returns false.
			if (solutionString.Length == 0) 
			{
				SetInfoPanelImages (null, 0, "Work in progress (no solution)");
			}

			this.tileWidth = (float)this.MiddleBarView.Frame.Width / (float)boardSize;

			this.SetupBoardGrid (this.boardSize, 0);

			int index = 0;
			BoardTile tile = null;
			for (int i = 0; i < this.boardSize; i++)
			{
				for (int j = 0; j < this.boardSize; j++)
				{
					tile = this.CreateBoardTile (index);
					this.AddTileToBoardGrid (tile, i, j);

					// Tiles are made transparent and borderless so the bridge lines drawn behind
					// them show through.
					tile.BorderThickness = TileBorders.NoTileBorders;
					tile.SetBackground(Color.Transparent);
					tile.BackgroundColor = Color.Transparent;
					tile.SetBorder(TileBorders.NoTileBorders);

					index += 1;
				}
			}

			for (int i = 0; i < boardSize * boardSize; i++) 
			{
				if(initialSetup[i] != '.')
				{
					Island island = this.CreateIsland (i);
					// Islands take four solution characters each, in the row-major order they
					// appear in the setup, so the solution string must be 4 × island count long,
					// or empty for a puzzle without a solution.
					if (solutionString.Length > 0)
						island.SolutionString = solutionString.Substring(this.islands.Count * 4, 4);
					this.islands.Add (island);

					// Tag is set after Add so it holds the island's list position; LinkIsland and
					// RestoreBoardTileStatusFromHistory find islands through it, which is why
					// linking waits until every island exists.
					tiles[i].Tag = islands.IndexOf (island);
				}
			}

			foreach(Island island in this.islands)
			{
				LinkIsland (island);
			}

			// The view is sized to the middle bar and sent behind the tiles, so it serves as the
			// board's background.
			bridgesView = new BridgesView (this, islands, tileWidth, boardSize);
			RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams (MiddleBarView.Width, MiddleBarView.Height);
			bridgesView.LayoutParameters = layoutParams;
			bridgesView.SetBackgroundColor (AppDelegate.BackgroundBrush);
			MiddleBarView.AddView (bridgesView);
			MiddleBarView.SendToBack (bridgesView);
		}

		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile tile = new BoardTile (this, tileWidth, tileIndex);

			if (initialSetup [tileIndex] != '.') 
			{
				tile.AddPossibleContent (BoardTileContentType.TextFixed, initialSetup [tileIndex].ToString (), null, ContentBrush.Subtle, FillShape.Square);

				tile.SetBackgroundItem (BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.EmptyCircle, 1f, true);
				tile.CycleContent ();
			}
			else
			{
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);
				tile.CycleContent ();
			}

			this.tiles.Add (tile);
			return tile;
		}

		protected override bool CheckSolution (bool highlightError)
		{
			if (string.IsNullOrEmpty (solutionString)) 
			{
				return false;			
			}

			foreach (Island island in islands)
			{
				// Islands are compared in list order, and the first whose bridge string differs is
				// highlighted.
				if (island.BridgesString != island.SolutionString) 
				{
					if (highlightError)
					{
						HighlightError (island);
					}
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Sets the island's bridges to its solution digits, mirrors them onto its neighbours, and
		/// pushes a status whose PreviousStatus holds the old string so Undo can put it back.
		/// </summary>
		private void HighlightError(Island island)
		{
			TileStatus initialStatus = new TileStatus (island.IslandTile);
			initialStatus.ExtraValue = island.BridgesString;

			SetIslandBridges (island, island.SolutionString);

			TileStatus newStatus = new TileStatus (island.IslandTile);
			newStatus.PreviousStatus = initialStatus;
			newStatus.ExtraValue = island.BridgesString;

			this.puzzleStatus.Add (newStatus);

			this.bridgesView.Invalidate ();

			island.IslandTile.Blink (BlinkType.Opacity);
		}

		protected override void RestoreBoardTileStatusFromHistory (TileStatus status)
		{
			try
			{
				BoardTile tile = tiles [status.TileIndex];
				// Tag gives the island's list position and ExtraValue its four-digit string; any
				// exception is counted in errorsInRestore instead of being passed on.
				Island island = islands[(int)tile.Tag];
				SetIslandBridges(island, status.ExtraValue as string);
			}
			catch(Exception) 
			{
				errorsInRestore += 1;
			}
		}

		protected override void OnPuzzleLoadCompleted ()
		{
			base.OnPuzzleLoadCompleted ();

			this.bridgesView.Invalidate ();
		}

		protected override void Undo (bool increaseUndoCount)
		{
			if (this.puzzleStatus.Count == 0) return;

			// Only the newest status is undone: its PreviousStatus, when present, is replayed to
			// restore the island's old bridge string, then the status is removed and the view
			// redrawn.
			TileStatus status = this.puzzleStatus [this.puzzleStatus.Count - 1];
			if (status.PreviousStatus != null)
			{
				this.RestoreBoardTileStatusFromHistory (status.PreviousStatus);
			}

			if (increaseUndoCount)
			{
				this.puzzleStatus.UndoCount += 1;
			}
			this.puzzleStatus.Remove (status);

			this.bridgesView.Invalidate ();
		}

		void MiddleBarView_DragEnded (object sender, EventArgs e)
		{
			if (island1 == null) return;
			// Bridge input is ignored while zoomed in.
			if (zoomRatio > 1f) return;

			Island lastIsland = this.GetIslandFromPosition ();
			if (lastIsland == null) return;

			this.island2 = lastIsland;
			if (island2 == null) return;

			TileStatus lastStatus = new TileStatus (island1.IslandTile);
			lastStatus.ExtraValue = island1.BridgesString;

			// Only an island linked as the start island's nearest neighbour in some direction
			// counts; dropping anywhere else changes nothing and records no status.
			if (island1.WestIsland == island2)
			{
				// Each drag adds one bridge and wraps after two: 0 to 1, 1 to 2, 2 back to 0. The
				// facing side of the other island gets the same count.
				island1.bridges [TileSide.Left] += 1;

				if (island1.bridges [TileSide.Left] > 2)
				{
					island1.bridges [TileSide.Left] = 0;
				}

				island2.bridges [TileSide.Right] = island1.bridges [TileSide.Left];
			} 
			else if (island1.NorthIsland == island2)
			{
				island1.bridges [TileSide.Top] += 1;

				if (island1.bridges [TileSide.Top] > 2) 
				{
					island1.bridges [TileSide.Top] = 0;
				}
				
				island2.bridges [TileSide.Bottom] = island1.bridges [TileSide.Top];
			} 
			else if (island1.EastIsland == island2)
			{
				island1.bridges [TileSide.Right] += 1;

				if (island1.bridges [TileSide.Right] > 2) 
				{
					island1.bridges [TileSide.Right] = 0;
				}
				
				island2.bridges [TileSide.Left] = island1.bridges [TileSide.Right];
			} 
			else if (island1.SouthIsland == island2)
			{
				island1.bridges [TileSide.Bottom] += 1;

				if (island1.bridges [TileSide.Bottom] > 2) 
				{
					island1.bridges [TileSide.Bottom] = 0;
				}
				
				island2.bridges [TileSide.Top] = island1.bridges [TileSide.Bottom];
			} 
			else
			{
				return;
			}

			// The status is keyed to the start island; because SetIslandBridges mirrors counts
			// onto the neighbours, restoring its old string also resets the other end.
			TileStatus newStatus = new TileStatus(island1.IslandTile);
			newStatus.PreviousStatus = lastStatus;
			newStatus.ExtraValue = island1.BridgesString;

			this.puzzleStatus.Add (newStatus);

			bridgesView.Invalidate();

			CheckWinning ();
		}

		void MiddleBarView_DragMoved (object sender, EventArgs e)
		{
			if (island1 == null) return;
			if (zoomRatio > 1f) return;

			Island island = this.GetIslandFromPosition ();
			if (island == null) return;

			this.island2 = island;

			// The click plays only when the finger moves onto a different island.
			if (this.draggingIsland == this.island2) return;

			this.draggingIsland = this.island2;

			if (AppDelegate.SoundOnTap) SoundHelpers.PlaySound (SoundType.Click);
		}

		void MiddleBarView_DragStarted (object sender, EventArgs e)
		{
			this.island1 = null;
			this.island2 = null;
			this.draggingIsland = null;

			// This is null when the drag starts off an island, and the move and end handlers then
			// do nothing.
			island1 = this.GetIslandFromPosition ();

			if (AppDelegate.SoundOnTap) SoundHelpers.PlaySound (SoundType.Click);
		}

		Island GetIslandFromPosition ()
		{
			Island island = null;

			PointF position = this.MiddleBarView.DragPosition;
			// Converts the drag point to a cell: with tileWidth 100 and point (250, 130), row 1
			// and column 2 give index 7 on a 5-wide board. An index outside the board, or a cell
			// without an island, gives null.
			int iRow = (int)(position.Y / tileWidth);
			int iColumn = (int)(position.X / tileWidth);

			int tileIndex = iRow * boardSize + iColumn;
			if (tileIndex < 0 || tileIndex >= boardSize * boardSize)
			{
				return null;
			}

			foreach (var island2 in islands)
			{
				if (island2.Index == tileIndex)
				{
					island = island2;
					break;
				}
			}

			return island;
		}

		Island CreateIsland (int tileIndex)
		{
			Island island = new Island ();
			island.IslandTile = tiles [tileIndex];
			tiles [tileIndex].Tag = islands.IndexOf (island);
			return island;
		}

		/// <summary>
		/// For each direction, walks outward from the island and links the first non-'.' cell it
		/// meets; the link stays null when the board edge comes first.
		/// </summary>
		void LinkIsland (Island island)
		{
			int index = island.Index;
			// column is index % boardSize, the x position, so decreasing it searches west.
			int column = index % boardSize;
			int row = index / boardSize;

			int i = column - 1;
			int j = row;
			for (; i >= 0; i--)
			{
				int idx = i + j * boardSize;
				if (initialSetup [idx] != '.')
				{
					island.WestIsland = islands[(int)(tiles[idx].Tag)];
					break;
				}
			}

			i = column + 1;
			j = row;
			for (; i < boardSize; i++)
			{
				int idx = i + j * boardSize;
				if (initialSetup [idx] != '.')
				{
					island.EastIsland = islands[(int)(tiles[idx].Tag)];
					break;
				}
			}

			i = column;
			j = row - 1;
			for (; j >= 0; j--)
			{
				int idx = i + j * boardSize;
				if (initialSetup [idx] != '.')
				{
					island.NorthIsland = islands[(int)(tiles[idx].Tag)];
					break;
				}
			}

			i = column;
			j = row + 1;
			for (; j < boardSize; j++)
			{
				int idx = i + j * boardSize;
				if (initialSetup [idx] != '.')
				{
					island.SouthIsland = islands[(int)(tiles[idx].Tag)];
					break;
				}
			}
		}

		void SetIslandBridges(Island island, string bridges)
		{
			// Applies the four digits to this island, then mirrors each side onto the linked
			// neighbour so both ends of every bridge agree.
			island.BridgesString = bridges;

			if(island.EastIsland != null)
			{
				island.EastIsland.bridges [TileSide.Left] = island.bridges [TileSide.Right];
			}

			if(island.WestIsland != null)
			{
				island.WestIsland.bridges [TileSide.Right] = island.bridges [TileSide.Left];
			}

			if(island.NorthIsland != null)
			{
				island.NorthIsland.bridges [TileSide.Bottom] = island.bridges [TileSide.Top];
			}

			if(island.SouthIsland != null)
			{
				island.SouthIsland.bridges [TileSide.Top] = island.bridges [TileSide.Bottom];
			}
		}

		/// <summary>
		/// Joins every island's four-digit string in list order, the same layout the solution
		/// string uses.
		/// </summary>
		protected override string GetSolutionString()
		{
			string result = "";
			foreach(Island island in islands)
			{
				result += island.BridgesString;
			}
			return result;
		}
	}

}
