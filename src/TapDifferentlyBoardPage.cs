/*
 * Builds a square board from the puzzle details, where each cell is either open ('.') or a clue
 * written in parentheses. The player cycles open cells between marked states, and the board is
 * checked against the solution. SetupBoard parses the clues into initialSetupStrings before any
 * tile exists, because CreateBoardTile reads that array by tile index while the grid is filled row
 * by row.
 */
using System;
using Android.App;
using Android.Content.PM;

namespace RenteTo {
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class TapDifferentlyBoardPage : BaseBoardPage {

		string[] initialSetupStrings;

		public TapDifferentlyBoardPage() : base(GameType.TapDifferently, " •█░❶❷❸❹❺❻❼❽❾◘?") {

		}

		protected override void SetupBoard() {
			initialSetup = puzzleDetails[2];

			string initiallySolvedTiles = puzzleDetails[3];
			solutionString = puzzleDetails[4];

            // One entry per cell in row-major order: "." for an open cell, or the digits and '?'
            // from a parenthesised group, so "(12)." yields "12" then "."; characters in neither
            // form are skipped.
            initialSetupStrings = new string[boardSize * boardSize];
            int counter = 0;
            for (int i = 0; i < initialSetup.Length; i++) {
                if (initialSetup[i] == '.') {
                    initialSetupStrings[counter++] = ".";
                } else if (initialSetup[i] == '(') {
                    string content = "";

                    do {
                        if(char.IsDigit(initialSetup[i]) || initialSetup[i] == '?') {
							content += initialSetup[i];
                        }
                        i++;
                    } while(initialSetup[i-1] != ')');

                    initialSetupStrings[counter++] = content;
                    // The do-while has already stepped i past the ')', so stepping back one lets
                    // the for loop's own increment land on the next character instead of skipping
                    // it.
                    i -= 1;
                    
                }
            }
            

			//Compute tile width
			tileWidth = (float) MiddleBarView.Frame.Width / boardSize - 0.1f;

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
		}

		protected override BoardTile CreateBoardTile(int tileIndex) {
			BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);
			
			string tileStr = initialSetupStrings[tileIndex];
			// Open cells start undefined, then cycle through the empty and full marks in an order
			// set by InvertTapOrder, and end on a note.
			if (tileStr == ".") {
				boardTile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
				if (!AppDelegate.InvertTapOrder) {
					boardTile.AddPossibleContent(BoardTileContentType.EmptySure);
					boardTile.AddPossibleContent(BoardTileContentType.FullSure);
				} else {
					boardTile.AddPossibleContent(BoardTileContentType.FullSure);
					boardTile.AddPossibleContent(BoardTileContentType.EmptySure);
				}

				boardTile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

				boardTile.Tapped += tile_Tapped;
				boardTile.Held += tile_Held;

			} else {
				// Clues of two to four digits are spread over two padded lines, e.g. "12" puts 1
				// at the top left and 2 at the bottom right; four digits fill all four corners.
				switch(tileStr.Length) {
					case 1:
						boardTile.AddPossibleContent(BoardTileContentType.TextFixed, tileStr);
						break;
					case 2:
						tileStr = $"{tileStr[0]}     \r\n     {tileStr[1]}";
						boardTile.AddPossibleContent(BoardTileContentType.TextFixed, tileStr);
						break;
					case 3:
						tileStr = $"{tileStr[0]}     {tileStr[1]}\r\n   {tileStr[2]}   ";
						boardTile.AddPossibleContent(BoardTileContentType.TextFixed, tileStr);
						break;
					case 4:
						tileStr = $"{tileStr[0]}     {tileStr[1]}\r\n{tileStr[2]}     {tileStr[3]}";
						boardTile.AddPossibleContent(BoardTileContentType.TextFixed, tileStr);
						break;
				}

				boardTile.CycleContent();
			}

			// Tiles are added in index order, so tiles[i] lines up with solutionString[i] in
			// CheckSolution.
			tiles.Add(boardTile);

			return boardTile;
		}

		protected override bool CheckSolution(bool highlightError) {
			for (int i = 0; i < boardSize * boardSize; i++) {
				BoardTile boardTile = tiles[i];

				// Only a FullSure tile counts as filled and must match 'X'; every other state,
				// clue tiles included, must match '.'. The scan stops at the first mismatch, so at
				// most one tile is highlighted.
				if (boardTile.CurrentContentType == BoardTileContentType.FullSure) {
					if (solutionString[i] != 'X') {
						if (highlightError) {
							HighlightError(boardTile);
						}

						return false;
					}
				} else {
					if (solutionString[i] != '.') {
						if (highlightError) {
							HighlightError(boardTile);
						}

						return false;
					}
				}
			}

			return true;
		}

		protected override void HighlightError(BoardTile tile) {
			TileStatus tileStatus;

			// Sets the tile to its solution state and records the change in puzzleStatus; a
			// solution character other than 'X' or '.' throws.
			if (solutionString[tile.Index] == 'X') {
				tileStatus = tile.SelectFullShape(FillShape.Square);
			} else if (solutionString[tile.Index] == '.') {
				tileStatus = tile.SelectEmptySure();
			} else {
				throw new Exception("HEY !");
			}

			puzzleStatus.Add(tileStatus);

			tile.Blink();
		}
	}
}
