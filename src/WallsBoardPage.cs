/*
 * Builds a square board from a single solution string. In it, 'H', 'V' and '.' are open tiles that
 * cycle through empty, vertical wall, horizontal wall and note, and any other character is a fixed
 * number clue. The chosen wall is read back from the tile's ContentIndex through
 * wallPositionLetter. CheckSolution and GetSolutionString use that same reading, and
 * HighlightError uses it in reverse.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Media;
using System.Linq;

namespace RenteTo
{
	[Activity (Label = "", ScreenOrientation=ScreenOrientation.Sensor)]			
	internal class WallsBoardPage : BaseBoardPage
	{
		public WallsBoardPage() : base(GameType.Walls, " │─↔↕?") { }

		/// <summary>
		/// The order must follow the wall images added in CreateBoardTile. ContentIndex 1 maps to
		/// 'V' and ContentIndex 2 maps to 'H'.
		/// </summary>
		char[] wallPositionLetter = new[] { 'V', 'H' };

		protected override void SetupBoard ()
		{
			solutionString = puzzleDetails[2];

			// As on the other wall boards, each tile is 0.1 narrower than an even split of the bar
			// width.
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

			char c = solutionString[tileIndex];

            if (c == 'H' || c == 'V' || c == '.')
			{
	            newTile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
	            newTile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/wall_vertical.png");
	            newTile.AddPossibleContent(BoardTileContentType.Image, image: "Images/TileContent/wall_horizontal.png");
	            newTile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

	            newTile.Tapped += tile_Tapped;
	            newTile.Held += tile_Held;
			}
            else
            {
                //если буква, то цифра
	            newTile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
	            // A clue tile toggles between undefined and an empty-circle mark. It has a Tapped
	            // handler but no Held handler, and its number sits in a fixed background.
	            newTile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.EmptyCircle);
				newTile.SetBackgroundItem(BoardTileContentType.TextFixed, ParseCharEsa(c, 'F').ToString(), null, ContentBrush.Subtle, isFixed: true);

	            newTile.Tapped += tile_Tapped;
            }

            tiles.Add(newTile);
			return newTile;
        }

        protected override bool CheckSolution(bool highlightError)
		{
            for (int i = 0; i < boardSize * boardSize; i++)
			{
                // A '.' anywhere in solutionString ends the check with false, without highlighting
                // any tile.
                if (solutionString[i] == '.')
                {
                    return false;
                }
                else if (wallPositionLetter.Contains(solutionString[i]))
				{
					BoardTile tl = tiles[i];

					if (tl.CurrentContentType == BoardTileContentType.Image)
					{
						// With ContentIndex 1 the wall is 'V', and with 2 it is 'H'. A tile
						// showing the vertical wall over an 'H' fails.
						int index = tl.ContentIndex; //1 или 2
						char posLetter = wallPositionLetter[index - 1]; //H или V							

						if (solutionString[i] != posLetter)
						{
	                        if (highlightError)
	                        {
	                            HighlightError(tl);
	                        }
							return false;
						}
					}
					else
					{
                        // An open wall tile that shows no image fails as well.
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
			TileStatus old = new TileStatus(tile);

			// This sets the tile straight to the correct wall: 'V' gives index 1 and 'H' gives
			// index 2. The TileStatus records the state before and after.
			tile.ContentIndex = 1 + Array.IndexOf(wallPositionLetter, solutionString[tile.Index]);

			TileStatus selected = new TileStatus(tile, old);

			puzzleStatus.Add(selected);
			tile.Blink();
		}

		protected override string GetSolutionString()
        {
			string result = "";

            for (int i = 0; i < boardSize * boardSize; i++)
            {
				BoardTile tl = tiles[i];

				// Image tiles emit the letter of the wall they show. All other tiles, clues
				// included, copy their character from solutionString.
				if (tl.CurrentContentType == BoardTileContentType.Image)
				{
					int wallPositionIndex = tl.ContentIndex; //1 или 2
					char posLetter = wallPositionLetter[wallPositionIndex - 1]; //H или V
					result += posLetter.ToString();
				}
				else
				{
					result += solutionString[i].ToString();
				}
            }

            return result;
        }
	}

}
