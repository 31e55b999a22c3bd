/*
 * Builds a Sumscrapers board in which clue tiles on all four edges surround a square of inner
 * cells. Each inner cell is either a given digit or a playable tile that cycles through 1 to
 * boardSize. SetupBoard splits the inner givens on spaces and the edge clues on '|', fills the
 * note panel's characters and then creates the tiles. Inner tiles are appended to tiles in
 * creation order, so tiles[i] lines up with solutionString[i], and both CheckSolution and
 * GetSolutionString read that list.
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
	public class SumscrapersBoardPage : BaseBoardPage
	{
		string[] outerBoardSetup, innerBoardSetup;

		public SumscrapersBoardPage() : base(GameType.Sumscrapers, " 123456?")
		{

		}

		protected override void SetupBoard()
		{
			// Inner givens are space-separated with one token per cell, so boardSize * boardSize
			// tokens are needed. An empty token, such as one between two adjacent spaces, marks a
			// playable cell.
			string innerBoardFixedValue = puzzleDetails[2];
			string outerBoardFixedValue = puzzleDetails[3];
			solutionString = puzzleDetails[4];

			outerBoardSetup = outerBoardFixedValue.Split('|');
			innerBoardSetup = innerBoardFixedValue.Split(' ');

			// Two extra lines hold clues on opposite sides, and the four corners get no tile.
			int totalSquaresInRow = boardSize + 2;

			// Replaces the constructor's note characters; for boardSize 4 this builds " 1234?".
			string availNoteChars = " ";
			for (int i = 0; i < boardSize; i++)
				availNoteChars += (i + 1);

			availNoteChars += "?";
			noteInputPanel.AvailableNoteChars = availNoteChars;

			tileWidth = (float)this.MiddleBarView.Frame.Width / (float)(totalSquaresInRow);

			this.SetupBoardGrid(totalSquaresInRow, 0);
			int tileIndex = 0, xOuterIndex = 0;
			BoardTile boardTile = null;

			// Clue tokens are consumed in order over four edges of boardSize each, so 4 *
			// boardSize tokens are needed.
			for (int x = 1; x < totalSquaresInRow - 1; x++)
			{
				boardTile = this.CreateOuterBoardTile(tileIndex, outerBoardSetup[xOuterIndex]);
				AddTileToBoardGrid(boardTile, 0, x);
				xOuterIndex++;
			}

			for (int x = 1; x < totalSquaresInRow - 1; x++)
			{
				boardTile = this.CreateOuterBoardTile(tileIndex, outerBoardSetup[xOuterIndex]);
				AddTileToBoardGrid(boardTile, totalSquaresInRow - 1, x);
				xOuterIndex++;
			}

			for (int y = 1; y < totalSquaresInRow - 1; y++)
			{
				boardTile = this.CreateOuterBoardTile(tileIndex, outerBoardSetup[xOuterIndex]);
				AddTileToBoardGrid(boardTile, y, 0);
				xOuterIndex++;
			}

			for (int y = 1; y < totalSquaresInRow - 1; y++)
			{
				boardTile = this.CreateOuterBoardTile(tileIndex, outerBoardSetup[xOuterIndex]);
				AddTileToBoardGrid(boardTile, y, totalSquaresInRow - 1);
				xOuterIndex++;
			}

			// Inner cells sit one step in from every edge, and tileIndex equals (y - 1) *
			// boardSize + (x - 1).
			for (int y = 1; y < totalSquaresInRow - 1; y++)
			{
				for (int x = 1; x < totalSquaresInRow - 1; x++)
				{
					boardTile = this.CreateBoardTile(tileIndex);
					AddTileToBoardGrid(boardTile, y, x);
					tileIndex++;
				}
			}
		}

		BoardTile CreateOuterBoardTile(int tileIndex, string outerBoardFixedValue)
		{
			BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);

			// A clue of "0" is shown blank; any other token is shown exactly as given.
			if (outerBoardFixedValue == "0")
				outerBoardFixedValue = " ";

			boardTile.AddPossibleContent(
				BoardTileContentType.TextFixed,
				outerBoardFixedValue,
				brush: ContentBrush.Subtle,
				shape: FillShape.Square);

			boardTile.CycleContent();
			boardTile.SetBorder(TileBorders.NoTileBorders);
			boardTile.FadeIn();

			return boardTile;
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);

			if (string.IsNullOrEmpty(innerBoardSetup[tileIndex]))
			{
				boardTile.AddPossibleContent(
					BoardTileContentType.EmptyUndefined);

				// A tap cycles from undefined through the digits 1 up to boardSize and then to a
				// note.
				for (int i = 0; i < boardSize; i++)
				{
					boardTile.AddPossibleContent(
						BoardTileContentType.TextFixed,
						(i + 1).ToString(),
						shape: FillShape.Square);
				}

				boardTile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

				boardTile.Tapped += tile_Tapped;
				boardTile.Held += tile_Held;
			}
			else
			{
				boardTile.AddPossibleContent(
					BoardTileContentType.TextFixed,
					innerBoardSetup[tileIndex],
					brush: ContentBrush.Subtle);

				boardTile.CycleContent();
			}

			tiles.Add(boardTile);

			return boardTile;
		}

		protected override bool CheckSolution(bool highlightError)
		{
			if (string.IsNullOrEmpty(solutionString))
				return false;

			// Each tile must show a digit whose first character equals the solution character at
			// its index. A tile showing any other content fails at once.
			for (int i = 0; i < boardSize * boardSize; i++)
			{
				BoardTile boardTile = tiles[i];
				if (boardTile.CurrentContentType == BoardTileContentType.TextFixed)
				{
					if (boardTile.GetCurrentFixedTextValue()[0] != solutionString[i])
					{
						if(highlightError)
							HighlightError(boardTile);

						return false;
					}
				}
				else
				{
					if (highlightError)
						HighlightError(boardTile);
						
					return false;
				}
			}

			return true;
		}

		protected override void HighlightError(BoardTile tile)
		{
			// Selects the solution digit on the tile, records the returned status in puzzleStatus
			// and blinks the tile.
			TileStatus tileStatus = tile.SelectTextFixedValue(solutionString[tile.Index].ToString());
			puzzleStatus.Add(tileStatus);

			tile.Blink(BlinkType.Opacity);
		}

		protected override string GetSolutionString()
		{
			string solution = "";
			// Concatenates the current text of every tile in tiles in index order; the list holds
			// only inner tiles.
			for (int i = 0; i < tiles.Count; i++) 
			{
				solution += tiles[i].GetCurrentFixedTextValue();
			}

			return solution;
		}
	}
}
