/*
 * Sets up a border-marking board with ice cubes ('X') and holes ('O') drawn as images, then checks
 * the player's marked borders. CheckSolution skips cube tiles. For each other tile it builds a
 * four-bit mask from the marked borders plus any sides facing a cube, and compares it with the
 * value parsed from that tile's solution character.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace RenteTo
{
	[Activity (ScreenOrientation = ScreenOrientation.Portrait)]			
	public class NorthPoleFishingBoardPage : BorderPathBaseBoardPage
	{
		public NorthPoleFishingBoardPage() 
			: base(GameType.NorthPoleFishing, null)
		{
			// Outer board border taps are ignored, and fixed borders are drawn in the accent
			// colour.
			this.allowBoardBorderTaps = false;
			this.drawFixedBorderInAccent = true;
		}

		protected override void SetupBoard ()
		{
			this.initialSetup = this.puzzleDetails[2];

			this.solutionString = this.puzzleDetails[3];

			this.tileWidth = (float)this.MiddleBarView.Frame.Width / (float)this.boardSize;

			this.SetupBoardGrid(this.boardSize, 0);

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
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			BorderPathBoardTile tile =
				new BorderPathBoardTile(this, tileWidth, tileIndex, 
				                        ContentBrush.Accent, 0.6f);
			tile.BorderTapped += tile_BorderTapped;
			tile.RestoreBorderTriggered += tile_RestoreBorderTriggered;
			tile.SetBorder(TileBorders.MinTileBorders);
			
			// Characters other than 'X' and 'O' leave the tile plain.
			if (this.initialSetup[tileIndex] == 'X')
			{
				tile.SetBackgroundItem(BoardTileContentType.Image, null, "Images/128/icecube.png", 
				                        ContentBrush.Normal, FillShape.Square, 1.0f, true);
			}
			else if (this.initialSetup[tileIndex] == 'O')
			{
				tile.SetBackgroundItem(BoardTileContentType.Image, null, 
				                        "Images/TileContent/ice_hole.png", 
				                        ContentBrush.Normal, FillShape.Square, 1.0f, true);
			}

			this.tiles.Add(tile);

			return tile;
		}

		/// <summary>
		/// Returns true only if every non-cube tile matches; the first mismatch is highlighted.
		/// </summary>
		protected override bool CheckSolution(bool highlightError)
		{
			for (int i = 0; i < (this.boardSize * this.boardSize); i++) 
			{
				if (this.initialSetup[i] != 'X')
				{
					BorderPathBoardTile tile = (BorderPathBoardTile)this.tiles[i];
					
					int refInt = BaseBoardPage.ParseCharEsa(this.solutionString[i], 'F');
					// Bits as set below: 0 left, 1 top, 2 right, 3 bottom. For example, with cubes
					// above and to the right and only the bottom marked, userInt is 8 | 2 | 4 =
					// 14, which must equal refInt.
					int userInt = (int)tile.MarkedBorderPath;

					int row = i / this.boardSize;
					int column = i % this.boardSize;

					// Borders facing an ice cube are set in the reference mask, so they are added
					// here because the player cannot mark them, on every side that has one.
					if (row > 0 && this.initialSetup[i - this.boardSize] == 'X')
					{
						userInt |= 0x0001 << 1;
					}
					if (row < this.boardSize - 1 && this.initialSetup[i + this.boardSize] == 'X')
					{
						userInt |= 0x0001 << 3;
					}
					if (column > 0 && this.initialSetup[i - 1] == 'X')
					{
						userInt |= 0x0001 << 0;
					}
					if (column < this.boardSize - 1 && this.initialSetup[i + 1] == 'X')
					{
						userInt |= 0x0001 << 2;
					}

					if (userInt != refInt)
					{
						if (highlightError)
						{
							this.HighlightError(tile);
						}

						return false;
					}
				}
			}

			return true;
		}
	}
}
