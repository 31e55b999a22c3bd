/*
 * Builds a square board from one solution string. In it, '.' and 'X' are open tiles and every
 * other character is a fixed clue shown over a palm background. An open tile is counted as 'X'
 * exactly when it shows the sea image. GetSolutionString and CheckSolution both read the board
 * that way. When the check fails, HighlightError sets the failing tile to its correct state and
 * records the change.
 */
using System;

using Android.App;
using Android.Content.PM;

namespace RenteTo
{
	[Activity (Label = "", ScreenOrientation=ScreenOrientation.Sensor)]			
	public class TierraDelFuegoBoardPage : BaseBoardPage
	{
		public TierraDelFuegoBoardPage() : base(GameType.TierraDelFuego, " •█1234567890?") { }

		protected override void SetupBoard ()
		{
			// This game has no separate layout, so the solution string also decides which tiles
			// are clues.
			solutionString = puzzleDetails[2];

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

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
			BoardTile newTile = new BoardTile(this, tileWidth, tileIndex);

			char c = solutionString[tileIndex];

            // Open tiles cycle through undefined, sure-empty, sea image and note. InvertTapOrder
            // swaps the middle two so the image comes one tap earlier.
            if (c == '.' || c == 'X')
            {
				newTile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
                if (!AppDelegate.InvertTapOrder)
                {
					newTile.AddPossibleContent(BoardTileContentType.EmptySure);
                    newTile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/sea.png");
                }
                else
                {
                    newTile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/sea.png");
                    newTile.AddPossibleContent(BoardTileContentType.EmptySure);
                }
                newTile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

                newTile.Tapped += tile_Tapped;
                newTile.Held += tile_Held;
            }
            else //если фиксированная картинка
            {
                // A clue tile gets no Tapped or Held handler, and its only content is the fixed
                // text of its character, so it never shows an image.
                newTile.AddPossibleContent(BoardTileContentType.TextFixed, c.ToString());
                newTile.SetBackgroundItem(BoardTileContentType.Image, null, "Images/128/palm.png", ContentBrush.Normal, FillShape.Circle, 0.3f, true);
            }

            tiles.Add(newTile);
			return newTile;
        }

        protected override string GetSolutionString()
        {
			string result = "";

            for (int i = 0; i < boardSize * boardSize; i++)
            {
				BoardTile tl = tiles[i];

				// Any tile not showing an image, clue tiles included, writes '.'. A 2×2 board
				// showing image, empty, clue, image gives "X..X".
				if (tl.CurrentContentType == BoardTileContentType.Image)
				{
					result += "X";
				}
				else
				{
					result += ".";
				}
            }

            return result;
        }

        /// <summary>
        /// Проверка решения
        /// </summary>
        protected override bool CheckSolution(bool highlightError)
		{
			if (String.IsNullOrEmpty(solutionString))
				return false;

            for (int i = 0; i < boardSize * boardSize; i++)
			{
				BoardTile tl = tiles[i];

				// An image tile must sit on an 'X', and a non-image tile must not. The first tile
				// that breaks this rule ends the check.
				if (tl.CurrentContentType == BoardTileContentType.Image)
				{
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

			return true;
		}

		protected override void HighlightError(BoardTile tile)
		{
			TileStatus selected;

            if (solutionString[tile.Index] == 'X')
            {
				selected = tile.SelectImage();
			}
            else if (solutionString[tile.Index] == '.')
            {
				selected = tile.SelectEmptySure();
			}
            else
            {
				// Only '.' and 'X' tiles are passed here from CheckSolution, because clue tiles
				// never show an image and are never 'X'.
				throw new Exception("HEY !");
            }

			// The tile's change of state is added to puzzleStatus before the tile blinks.
			puzzleStatus.Add(selected);
			tile.Blink();
		}

	}

}
