/*
 * Builds a TapAlike board with no clue border. SetupBoard parses the initial setup into one hint
 * string per cell, then creates boardSize by boardSize tiles and appends them to tiles in order,
 * so tiles[i] matches solutionString[i]. Hint cells show their numbers as fixed text, while the
 * rest cycle through empty, filled and note states. CheckSolution compares each tile's filled
 * state with the solution, and HighlightError reveals the first wrong one.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Widget;

namespace RenteTo
{
	[Activity(Label = "",
	ScreenOrientation = ScreenOrientation.SensorPortrait
	)]
	public class TapAlikeBoardPage : BaseBoardPage
	{
		string[] initialSetupStrings;

		public TapAlikeBoardPage() : base(GameType.TapAlike, " •█░❶❷❸❹❺❻❼❽❾◘?")
		{

		}

		protected override void SetupBoard()
		{
			initialSetup = puzzleDetails[2];
			string extraNote = puzzleDetails[3];
			solutionString = puzzleDetails[4];

			initialSetupStrings = new string[boardSize * boardSize];

			// setup inner board
			int tileIndex = 0;
			// Each '.' is one empty cell and each parenthesised group is one hint cell; any other
			// character outside a group is skipped.
			for (int i = 0; i < initialSetup.Length; i++)
			{
				if (initialSetup[i] == '.')
				{
					// that's an empty tile
					initialSetupStrings[tileIndex++] = ".";
				}
				else if (initialSetup[i] == '(')
				{
					// Keeps only digits and '?' inside the group, so "(2,?)" becomes "2?" and "()"
					// becomes an empty string.
					string s = "";
					do
					{
						if (char.IsDigit(initialSetup[i]) || initialSetup[i] == '?')
							s += initialSetup[i];

						i++;
					} while (initialSetup[i - 1] != ')');

					initialSetupStrings[tileIndex++] = s;
					// The loop leaves i just past ')'. Stepping back lets the for loop's increment
					// land there instead of skipping a character.
					i--;
				}
			}

			tileWidth = (float)this.MiddleBarView.Frame.Width / (float)(boardSize) - 0.1f;

			this.SetupBoardGrid(boardSize, 0);
			tileIndex = 0;
			BoardTile boardTile = null;

			// With x outer and y inner, tileIndex equals x * boardSize + y.
			for (int x = 0; x < boardSize; x++)
			{
				for (int y = 0; y < boardSize; y++)
				{
					boardTile = this.CreateBoardTile(tileIndex);
					AddTileToBoardGrid(boardTile, x, y);
					tileIndex++;
				}
			}
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);

			string tileInitialHint = initialSetupStrings[tileIndex];

			if (tileInitialHint == ".")
			{
				boardTile.AddPossibleContent(BoardTileContentType.EmptyUndefined);

				if (!AppDelegate.InvertTapOrder)
				{
					boardTile.AddPossibleContent(BoardTileContentType.EmptySure);
					boardTile.AddPossibleContent(BoardTileContentType.FullSure);
				}
				else
				{
					boardTile.AddPossibleContent(BoardTileContentType.FullSure);
					boardTile.AddPossibleContent(BoardTileContentType.EmptySure);
				}

				boardTile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

				boardTile.Tapped += tile_Tapped;
				boardTile.Held += tile_Held;
			}
			else
			{
				// Hints are laid out by count: two sit on a diagonal, three form two above one,
				// and four form a 2 by 2 block.
				switch (tileInitialHint.Length)
				{
					case 1:
						boardTile.AddPossibleContent(
							BoardTileContentType.TextFixed,
							tileInitialHint);

						break;
					case 2:
						tileInitialHint = string.Format(
							"{0}     \r\n     {1}",
							tileInitialHint[0],
							tileInitialHint[1]);
						boardTile.AddPossibleContent(
							BoardTileContentType.TextFixed,
							tileInitialHint);

						break;
					case 3:
						tileInitialHint = string.Format(
							"{0}     {1}\r\n   {2}   ",
							tileInitialHint[0],
							tileInitialHint[1],
							tileInitialHint[2]);
						boardTile.AddPossibleContent(
							BoardTileContentType.TextFixed,
							tileInitialHint);

						break;
					case 4:
						tileInitialHint = string.Format(
							"{0}     {1}\r\n{2}     {3}",
							tileInitialHint[0],
							tileInitialHint[1],
							tileInitialHint[2],
							tileInitialHint[3]);
						boardTile.AddPossibleContent(
							BoardTileContentType.TextFixed,
							tileInitialHint);
						break;
					// An empty or over-long hint adds no content, but the tile is still cycled and
					// gets no tap handlers.
					case 0:
						// do nothing
						break;
				}

				boardTile.CycleContent();
			}



			tiles.Add(boardTile);
			return boardTile;
		}

		protected override bool CheckSolution(bool highlightError)
		{
			for (int i = 0; i < boardSize * boardSize; i++)
			{
				BoardTile boardTile = tiles[i];
				// Hint tiles are never full, so the solution must hold '.' at every hint cell; 'X'
				// marks filled cells.
				if (boardTile.CurrentContentType == BoardTileContentType.FullSure)
				{
					if (solutionString[i] != 'X')
					{
						if(highlightError)
							HighlightError(boardTile);

						return false;
					}
				}
				else
				{
					if (solutionString[i] != '.')
					{
						if(highlightError)
							HighlightError(boardTile);

						return false;
					}
				}
			}

			return true;
		}

		protected override void HighlightError(BoardTile tile)
		{
			TileStatus tileStatus;
			// Any solution character other than 'X' or '.' throws.
			if (solutionString[tile.Index] == 'X')
			{
				tileStatus = tile.SelectFullShape(FillShape.Square);
			}
			else if (solutionString[tile.Index] == '.')
			{
				tileStatus = tile.SelectEmptySure();
			}
			else
			{
				throw new Exception("HEY !");
			}

			puzzleStatus.Add(tileStatus);
			tile.Blink(BlinkType.Opacity);
		}
	}
}
