/*
 * Runs a square board of digits from 1 to boardSize, divided into two-cell bricks that are drawn
 * as bordered areas. SetupBoard builds one letter per cell describing the bricks and creates tiles
 * in row-major order. It then hands the layout to BorderUpAreas with borders a twentieth of a tile
 * wide. CheckSolution and HighlightError compare tiles with solutionString by index.
 */
using Android.App;
using Android.Content.PM;

namespace RenteTo {
	[Activity (Label = "",ScreenOrientation = ScreenOrientation.Portrait)]
	public class TheOddBrickBoardPage : BaseBoardPage {
        private string areasLayout = "";

		public TheOddBrickBoardPage () : base(GameType.TheOddBrick, " 123456789?<>+-=") {
		}

         protected override void SetupBoard() {
			initialSetup = puzzleDetails [2];
			solutionString = puzzleDetails [3];

            // Rows are split into 2-tile bricks labelled A, B, C and so on. Odd rows are offset by
            // one, so they start with a single tile. For boardSize 4, row 0 is AABB, row 1 is
            // CDDE and row 2 FFGG: a brick left open at a row's end closes there.
            char[] areasArray = new char[boardSize * boardSize];
            char startChar = 'A';
            // counter is the number of cells still to fill in the current brick; when it reaches 0
            // the letter advances and a new two-cell brick starts.
            int counter = 2;

            for (int i = 0; i < areasArray.Length; i++) {
                if (i % boardSize == 0) {
                    // A counter of 1 at a row start means the last brick got only one cell, and
                    // advancing the letter keeps it from running onto the next row. Odd rows then
                    // start with counter 1, so their first brick is a single cell.
                    if (counter == 1) {
                        startChar += (char) 1;
                    }
                    if ((i / boardSize) % 2 == 1) {
                        counter = 1;
                    } else {
                        counter = 2;
                    }
                }

                areasArray[i] = startChar;
                counter--;
                if(counter == 0) {
                    startChar += (char) 1;
                    counter = 2;
                }
            }
            areasLayout = new string(areasArray);
			
			//Compute tile width
			tileWidth = (float) MiddleBarView.Frame.Width / boardSize;

			//Add board grid to Activity
			SetupBoardGrid(boardSize);

			int tileIndex = 0;
			BoardTile boardTile = null;
			for (int i = 0; i < boardSize; i++) {
				for (int j = 0; j < boardSize; j++) {
					boardTile = CreateBoardTile(tileIndex); 
					AddTileToBoardGrid(boardTile, i, j);
					tileIndex++;
				}
			}

            if(!string.IsNullOrEmpty(areasLayout)) {
                BorderUpAreas(areasLayout, tileWidth / 20);
            }

		}

		protected override BoardTile CreateBoardTile(int tileIndex) {
			BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);
			// Open cells cycle from undefined through "1" up to boardSize, then a note; given
			// digits show in the subtle brush.
			if (initialSetup [tileIndex] == '.') {
				boardTile.AddPossibleContent (BoardTileContentType.EmptyUndefined);
				for (int i = 0; i < boardSize; i++) {
					boardTile.AddPossibleContent (BoardTileContentType.TextFixed, (i + 1).ToString ());
				}
				boardTile.AddPossibleContent (BoardTileContentType.Note, brush: ContentBrush.Accent);

				boardTile.Tapped += tile_Tapped;
				boardTile.Held += tile_Held;
			} else {
				boardTile.AddPossibleContent (BoardTileContentType.TextFixed, initialSetup [tileIndex].ToString (), brush: ContentBrush.Subtle);
				boardTile.CycleContent ();
			}
            
			tiles.Add (boardTile);

			return boardTile;
		}

		protected override bool CheckSolution(bool highlightError) {
            // Without a solution string the board never counts as solved.
            if(string.IsNullOrEmpty(solutionString)) {
                return false;
            }

			for (int i = 0; i < boardSize * boardSize; i++) {
				BoardTile boardTile = tiles [i];

				if (boardTile.CurrentContentType == BoardTileContentType.TextFixed) {
					// Only the first character of the shown text is compared with the
					// one-character solution entry; any tile not showing a number fails.
					if (boardTile.GetCurrentFixedTextValue () [0] != solutionString [i]) {
						if (highlightError) {
							HighlightError (boardTile);
						}

						return false;
					}
				} else {
					if (highlightError) {
						HighlightError (boardTile);
					}

					return false;
				}
			}

			return true;
		}

		protected override void HighlightError(BoardTile tile) {
			TileStatus tileStatus = tile.SelectTextFixedValue (solutionString [tile.Index].ToString ());

			puzzleStatus.Add (tileStatus);

			tile.Blink ();
		}
	}
}
