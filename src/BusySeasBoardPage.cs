/*
 * Sets up a board where the player marks open cells with a lightbulb around numbered ship clues,
 * then checks the marks against a solution. CreateBoardTile turns '.' and 'X' setup cells into
 * tappable cells and every other character into a fixed clue over a ship image. CheckSolution
 * compares only the open cells and passes the first mismatch to HighlightError, which forces the
 * solution state and records it.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content.PM;

namespace RenteTo
{
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class BusySeasBoardPage : BaseBoardPage
	{
		public BusySeasBoardPage() : base(GameType.BusySeas, " •█1234567890?")
		{
		}

		protected override void SetupBoard ()
		{
			this.initialSetup = puzzleDetails [2];
			this.solutionString = puzzleDetails [3];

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
					index += 1;
				}
			}
		}

		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile tile = new BoardTile (this, this.tileWidth, tileIndex);

			char content = this.initialSetup [tileIndex];
			// An 'X' in the setup is treated exactly like '.', as an open cell.
			if (content == '.' || content == 'X') 
			{
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);
				// Open cells cycle undefined, then the lightbulb and the sure-empty state in an
				// order set by InvertTapOrder, then a note.
				if (!AppDelegate.InvertTapOrder)
				{
					tile.AddPossibleContent (BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square);
					tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/lightbulb_on.png", ContentBrush.Normal, FillShape.Square);
				} 
				else
				{
					tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/lightbulb_on.png", ContentBrush.Normal, FillShape.Square);
					tile.AddPossibleContent (BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square);
				}

				tile.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square);

				tile.Tapped += new EventHandler (tile_Tapped);
				tile.Held += new EventHandler (tile_Held);
			} 
			else 
			{
				// Clue cells get no tap or hold handlers; their text is the setup character passed
				// through ParseCharEsa with 'F'.
				tile.AddPossibleContent (BoardTileContentType.TextFixed, ParseCharEsa(content, 'F').ToString(), null, ContentBrush.Normal, FillShape.Square);
				tile.SetBackgroundItem (BoardTileContentType.Image, null, "Images/TileContent/ship.png", ContentBrush.Normal, FillShape.Circle, 0.3f, true);
				tile.CycleContent ();
			}

			this.tiles.Add (tile);
			return tile;
		}

		protected override bool CheckSolution (bool highlightError)
		{
			for (int i = 0; i < boardSize * boardSize; i++)
			{
				// Every open cell is compared, '.' and 'X' alike.
				if (initialSetup [i] == '.' || initialSetup [i] == 'X')
				{
					BoardTile tile = tiles [i];
					// A lightbulb tile needs 'X' in the solution and any other state needs '.';
					// the first mismatch ends the check.
					if (tile.CurrentContentType == BoardTileContentType.Image)
					{
						if (solutionString [i] != 'X')
						{
							if (highlightError)
							{
								HighlightError (tile);
							}

							return false;
						}
					}
					else
					{
						if (solutionString [i] != '.')
						{
							if (highlightError)
							{
								HighlightError (tile);
							}

							return false;
						}
					}
				}
			}

			return true;
		}

		protected override void HighlightError (BoardTile tile)
		{
			TileStatus newStatus;
			// Selects the lightbulb for 'X' or sure-empty for '.' and records the returned status
			// for undo; any other character throws.
			if (solutionString [tile.Index] == 'X') 
			{
				newStatus = tile.SelectImage ();

			} 
			else if (solutionString [tile.Index] == '.') 
			{
				newStatus = tile.SelectEmptySure ();

			} 
			else 
			{
				throw new Exception ("HEY !");
			}

			this.puzzleStatus.Add (newStatus);

			tile.Blink (BlinkType.Opacity);
		}
	}
}
