/*
 * Builds a square board from a layout and a solution. In the layout, characters accepted by
 * Helpers.IsCharDigitOrHex with 'F' are fixed number clues, and everything else is an open tile.
 * Open tiles cycle through empty states, a wall image and a note. CheckSolution compares only open
 * tiles with the solution's 'X' marks. A clue tile whose solution is 'X' shows a faint fixed wall
 * behind its number.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Media;

namespace RenteTo
{
	[Activity (Label = "", ScreenOrientation=ScreenOrientation.Sensor)]			
	public class WallSentinelsBoardPage : BaseBoardPage
	{
		public WallSentinelsBoardPage() : base(GameType.WallSentinels, " •█?") { }

		protected override void SetupBoard ()
		{
			initialSetup = puzzleDetails[2];
			solutionString = puzzleDetails[3];

			// Each tile is 0.1 narrower than an even split. For a 400-wide bar and boardSize 8,
			// that gives 49.9 per tile and 399.2 in total.
			tileWidth = (MiddleBarView.Frame.Width / boardSize) - 0.1f;

			SetupBoardGrid(boardSize, 0);

			int counter = 0;
			BoardTile newTile = null;

			for (int i = 0; i < boardSize; i++)
			{
				for (int j = 0; j < boardSize; j++)
				{
					newTile = CreateBoardTile(counter);
					AddTileToBoardGrid(newTile, i, j);
					counter++;
				}
			}
		}

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
			BoardTile newTile = new BoardTile(this, tileWidth, tileIndex);

			// A tile is open when its layout character fails the digit-or-hex test with 'F'. Such
			// tiles get taps, holds and the full content cycle.
			if (!Helpers.IsCharDigitOrHex(initialSetup[tileIndex], 'F'))
            {
				newTile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
                if (!AppDelegate.InvertTapOrder)
                {
					newTile.AddPossibleContent(BoardTileContentType.EmptySure);
                    newTile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/tower_wall2.png");
                }
                else
                {
                    newTile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/tower_wall2.png");
                    newTile.AddPossibleContent(BoardTileContentType.EmptySure);
                }
                newTile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

                newTile.Tapped += tile_Tapped;
                newTile.Held += tile_Held;
            }
            else //если фиксированная картинка
            {
                // ParseCharEsa turns the clue character into the number shown as fixed text, and
                // the tile is cycled once onto it.
                newTile.AddPossibleContent(BoardTileContentType.TextFixed, ParseCharEsa(initialSetup[tileIndex], 'F').ToString());
				newTile.CycleContent();

				// The clue tile's own wall status comes from the solution. It is drawn as a fixed
				// background at 0.6 opacity, so the player never sets it.
				if (solutionString[tileIndex] == 'X')
				{
					newTile.SetBackgroundItem(BoardTileContentType.Image, image: "Images/TileContent/tower_wall2.png", opacity: 0.6f, isFixed: true);
				}
            }

            tiles.Add(newTile);
			return newTile;
        }

        /// <summary>
        /// Проверка решения
        /// </summary>
        protected override bool CheckSolution(bool highlightError)
		{
            for (int i = 0; i < boardSize * boardSize; i++)
			{
				BoardTile tl = tiles[i];

                // Clue tiles are skipped, so their 'X' backgrounds are never checked.
                if (!Helpers.IsCharDigitOrHex(initialSetup[i], 'F'))
                {
					if (tl.CurrentContentType == BoardTileContentType.Image)
					{
	                    // An open tile must show the wall image exactly where the solution has
	                    // 'X'. The first tile that breaks this returns false.
	                    if (solutionString[i] != 'X')
	                    {
	                        if (highlightError)
	                        {
	                            HighlightError(tl);
	                        }
	                        return false;
	                    }
					}
	                else if (solutionString[i] == 'X')
	                {
	                    if (highlightError)
	                    {
	                        HighlightError(tl);
	                    }
	                    return false;
	                }
				}
			}

			return true;
		}

		protected override void HighlightError(BoardTile tile)
		{
			TileStatus selected;

            // 'X' sets the tile to the wall image, and anything else sets it to sure-empty. The
            // change is recorded in puzzleStatus before the blink.
            if (solutionString[tile.Index] == 'X')
            {
				selected = tile.SelectImage();
			}
            else
            {
				selected = tile.SelectEmptySure();
			}

			puzzleStatus.Add(selected);
			tile.Blink();
		}
	}

}
