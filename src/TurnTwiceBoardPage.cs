/*
 * Builds a square board from a layout and a solution. In the layout, '.' marks an open tile, '*' a
 * fixed signpost, and any other character a fixed "E" tile. Only open tiles react to taps and
 * holds, cycling through empty states, a wall image and a note. CheckSolution looks only at open
 * tiles and expects a wall image exactly where the solution has '#'.
 */
using System;

using Android.App;
using Android.Content.PM;

namespace RenteTo
{
	[Activity (Label = "", ScreenOrientation=ScreenOrientation.Sensor)]			
	public class TurnTwiceBoardPage : BaseBoardPage
	{
		public TurnTwiceBoardPage() : base(GameType.TurnTwice, " •■1234567890?") { }

		protected override void SetupBoard ()
		{
			// Index 2 is the layout that decides tile kinds, and index 3 is the solution that
			// CheckSolution and HighlightError read by tile index.
			initialSetup = puzzleDetails[2];
			solutionString = puzzleDetails[3];

			tileWidth = MiddleBarView.Frame.Width / boardSize;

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

       private BoardTile CreateBoardTile(int tileIndex)
        {
			BoardTile newTile = new BoardTile(this, tileWidth, tileIndex);

			char c = initialSetup[tileIndex];

            if (c == '.') //стена или пустота
            {
				newTile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
                // InvertTapOrder puts the wall image before sure-empty in the tap cycle.
                if (!AppDelegate.InvertTapOrder)
                {
					newTile.AddPossibleContent(BoardTileContentType.EmptySure);
                    newTile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/tower_wall.png");
                }
                else
                {
                    newTile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/tower_wall.png");
                    newTile.AddPossibleContent(BoardTileContentType.EmptySure);
                }

                newTile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

                newTile.Tapped += tile_Tapped;
                newTile.Held += tile_Held;
            }
            else if (c == '*') //свободная плитка со знаком
            {
                // A signpost or "E" tile gets a single content and is cycled once, with no Tapped
                // or Held handler attached.
                newTile.AddPossibleContent(BoardTileContentType.Image, image: "Images/128/signpost.png");
				newTile.CycleContent();
            }
            else
            {
                newTile.AddPossibleContent(BoardTileContentType.TextFixed, "E");
				newTile.CycleContent();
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

                // Non-'.' tiles are skipped, so the solution character at a signpost or "E" tile
                // is never read.
                if (initialSetup[i] == '.')
                {
					if (tl.CurrentContentType == BoardTileContentType.Image)
					{
	                    // A wall image on a tile whose solution is not '#' fails. So does a
	                    // missing wall where the solution is '#'.
	                    if (solutionString[i] != '#')
	                    {
	                        if (highlightError)
	                        {
	                            HighlightError(tl);
	                        }
	                        return false;
	                    }
					}
	                else if (solutionString[i] == '#')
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

            // Any solution character other than '#' counts as empty, so the tile is set to
            // sure-empty. Otherwise it is set to show the wall.
            if (solutionString[tile.Index] != '#')
            {
				selected = tile.SelectEmptySure();
			}
            else
            {
				selected = tile.SelectImage();
			}

			puzzleStatus.Add(selected);
			// Unlike the other boards, this one blinks only the tile's background.
			tile.Blink(BlinkType.Background);
		}
	}

}
