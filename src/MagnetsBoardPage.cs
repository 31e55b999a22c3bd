/*
 * Lays out a (boardSize+2)-square grid. The inner boardSize square is the play area, and the two
 * extra columns and rows hold clue tiles read from puzzleDetails[2]. The two diagonal corner cells
 * show the plus and minus icons. tilesLayout marks each inner cell as blocked ('*') or picks a
 * border shape that leaves one side open toward its partner cell. CheckSolution compares plus,
 * minus and empty choices with the answer, skipping blocked cells. HighlightError forces the right
 * content and blinks the background.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using System;

namespace RenteTo
{
	[Activity(Label = "Magnets", ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]
	public class MagnetsBoardPage : BaseBoardPage
	{
        /// <summary>
        /// Per-cell layout string: '*' marks a blocked cell, and U/L/D/R pick which border set is
        /// drawn.
        /// </summary>
        private string tilesLayout;
		private TileBorders upThickness;
		private TileBorders leftThickness;
		private TileBorders downThickness;
		private TileBorders rightThickness;
		private string plusImage = "Icons_navigate_plus_red.png";
		private string minusImage = "Icons_navigate_minus.png";
		/// <summary>
		/// These indices match the order contents are added in CreateBoardTile: 0 empty, 1
		/// sure-empty, 2 plus, 3 minus, 4 note.
		/// </summary>
		private int plusIndex = 2;
		private int minusIndex = 3;

		public MagnetsBoardPage() : base(GameType.Magnets, " •+-?")
		{
			// Each border set has one side at zero thickness, so two halves of a piece appear
			// joined.
			float thickness = TileBorders.MidThickness;
			upThickness = new TileBorders(thickness, thickness, thickness, 0f);
			leftThickness = new TileBorders(thickness, thickness, 0f, thickness);
			rightThickness = new TileBorders(0f, thickness, thickness, thickness);
			downThickness = new TileBorders(thickness, 0f, thickness, thickness);
		}

		protected override void SetupBoard()
		{
			string outerBoardFill = puzzleDetails[2];
			tilesLayout = puzzleDetails[3];
			solutionString = puzzleDetails[4];

			// For example, boardSize 6 gives an 8x8 grid with each tile Width/8 - 0.1 wide.
			int fullBoardSize = boardSize + 2;
			tileWidth = (float)MiddleBarView.Frame.Width / (float)fullBoardSize - 0.1f;
			SetupBoardGrid(fullBoardSize);

			int tileIndex = 0;
			int borderIndex = 0;
			BoardTile tile = null;
			// outerBoardFill is read in order. First come two characters per row for columns
			// boardSize and boardSize+1, then two per column for rows boardSize and boardSize+1,
			// so it needs 4*boardSize characters. With boardSize 6, row 0 uses characters 0 and 1,
			// and column 0 uses characters 12 and 13.
			for (int row = 0; row < boardSize; row++)
			{
				tile = CreateOuterBoardTile(outerBoardFill[borderIndex].ToString());
				AddTileToBoardGrid(tile, row, boardSize);
				borderIndex++;

				tile = CreateOuterBoardTile(outerBoardFill[borderIndex].ToString());
				AddTileToBoardGrid(tile, row, boardSize+1);
				borderIndex++;
			}

			for (int col = 0; col < boardSize; col++)
			{
				tile = CreateOuterBoardTile(outerBoardFill[borderIndex].ToString());
				AddTileToBoardGrid(tile, boardSize, col);
				borderIndex++;

				tile = CreateOuterBoardTile(outerBoardFill[borderIndex].ToString());
				AddTileToBoardGrid(tile, boardSize + 1, col);
				borderIndex++;
			}

			//corner symbols
			tile = CreateOuterBoardTile("┼");
			// CreateOuterBoardTile maps these two symbols to the plus and minus icons. The other
			// two corner cells get no tile.
			AddTileToBoardGrid(tile, boardSize, boardSize);

			tile = CreateOuterBoardTile("─");
			AddTileToBoardGrid(tile, boardSize + 1, boardSize + 1);


			//actual inner boardSize x boardSize board
			for (int row = 0; row < boardSize; row++)
			{
				for (int col = 0; col < boardSize; col++)
				{
					// Only inner tiles are added to tiles, so tiles[i] is the inner cell at row
					// i/boardSize and column i%boardSize even though outer tiles were created
					// first.
					tile = CreateBoardTile(tileIndex);
					AddTileToBoardGrid(tile, row, col);
					tileIndex++;
				}
			}
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			BoardTile tile = new BoardTile(this, tileWidth, tileIndex);
            // A blocked cell gets one diagonal fill and no handlers, and CheckSolution skips it.
            if (tilesLayout[tileIndex] == '*')
            {
                tile.AddPossibleContent(BoardTileContentType.FullSure, brush: ContentBrush.Subtle, shape: FillShape.DiagonalTRBL);
                tile.CycleContent();
                tiles.Add(tile);
                return tile;
            }

			tile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
			tile.AddPossibleContent(BoardTileContentType.EmptySure);
			tile.AddPossibleContent(BoardTileContentType.Image, image: plusImage);
			tile.AddPossibleContent(BoardTileContentType.Image, image: minusImage);
			tile.AddPossibleContent(BoardTileContentType.Note, brush: ContentBrush.Accent);

			tile.Tapped += tile_Tapped;
			tile.Held += tile_Held;

			// Characters other than U, L, D and R keep the default border.
			switch (tilesLayout[tileIndex])
			{
				case 'U': tile.SetBorder(upThickness); break;
				case 'L': tile.SetBorder(leftThickness); break;
				case 'D': tile.SetBorder(downThickness); break;
				case 'R': tile.SetBorder(rightThickness); break;
			}

			tiles.Add(tile);
			return tile;
		}

		private BoardTile CreateOuterBoardTile(string outerBoardFixedValue)
		{
			// Outer tiles all share index 0, are never added to tiles, and take no input.
			BoardTile tile = new BoardTile(this, tileWidth, 0);
			// "." gives empty text, the two corner symbols give circular icons at 0.6 size, and
			// anything else is shown as the clue text.
			if (outerBoardFixedValue == ".")
			{
				tile.AddPossibleContent(BoardTileContentType.TextFixed, "", brush: ContentBrush.Subtle);
			}
			else if (outerBoardFixedValue == "┼")
			{
				tile.AddPossibleContent(BoardTileContentType.Image, image: plusImage, shape: FillShape.Circle, sizeRatio: 0.6f);
			}
			else if (outerBoardFixedValue == "─")
			{
				tile.AddPossibleContent(BoardTileContentType.Image, image: minusImage, shape: FillShape.Circle, sizeRatio: 0.6f);
			}
			else
			{
				tile.AddPossibleContent(BoardTileContentType.TextFixed, outerBoardFixedValue, brush: ContentBrush.Subtle);
			}

			tile.CycleContent();
			tile.SetBorder(TileBorders.NoTileBorders);
			tile.FadeIn();
			return tile;
		}

		protected override bool CheckSolution(bool highlightError)
		{
			for (int tileIndex = 0; tileIndex < boardSize * boardSize; tileIndex++)
			{
				BoardTile tile = tiles[tileIndex];
				if (tilesLayout[tileIndex] != '*')
				{
					// A plus (index 2) needs '+' and a minus (index 3) needs '-'. Any non-image
					// content (empty, sure-empty or note) needs '.' in the answer.
					if (tile.CurrentContentType == BoardTileContentType.Image)
					{
						if ((tile.ContentIndex == plusIndex && solutionString[tileIndex] != '+') || (tile.ContentIndex == minusIndex && solutionString[tileIndex] != '-'))
						{
							if (highlightError)
							{
								HighlightError(tile);
							}
							return false;
						}
					}
					else
					{
                        if (solutionString[tileIndex] != '.')
						{
							if (highlightError)
							{
								HighlightError(tile);
							}
							return false;
						}
					}
				}
			}
			return true;
		}

		protected override void HighlightError(BoardTile tile)
		{
			TileStatus newTs = null;
			// The answer character decides the forced content. '+' and '-' pick the icons, '.'
			// picks sure-empty, and any other character throws.
			if (solutionString[tile.Index] == '+')
			{
				newTs = tile.ChangeContent(plusIndex);
			}
			else if (solutionString[tile.Index] == '-')
			{
				newTs = tile.ChangeContent(minusIndex);
			}
			else if(solutionString[tile.Index] == '.')
			{
				newTs = tile.SelectEmptySure();
			}
			else
			{
				throw new Exception("Magnet solution Content Index");
			}

			puzzleStatus.Add(newTs);
			// Unlike the other pages, this blinks the background rather than the opacity.
			tile.Blink(BlinkType.Background);
		}
	}
}
