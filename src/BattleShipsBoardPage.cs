using System;
using Android.App;
using Android.Content.PM;
using Android.Widget;

using Android.Graphics;

namespace RenteTo
{
	/// <summary>
	/// Battleships screen. The number strip goes along the right and bottom edges, so the grid is
	/// one tile wider than the board.
	/// </summary>
	[Activity(Label = "Battleships", ScreenOrientation = ScreenOrientation.FullSensor)]
	internal class BattleShipsBoardPage : BaseBoardPage
	{
		/// <summary>
		/// The string passed to the base constructor is the symbol set handed to BaseBoardPage for
		/// this game.
		/// </summary>
		public BattleShipsBoardPage()
			: base(GameType.BattleShips, " •█?") { }

		protected override void SetupBoard()
		{
			// Field 2 holds one clue character per edge tile: first the right column, top to
			// bottom, then the bottom row, right to left.
			string tempTopBottomRowNumbers = this.puzzleDetails[2];
			this.initialSetup = this.puzzleDetails[3];
			this.solutionString = this.puzzleDetails[4];

			//Check if super tanker is available 
			if (this.puzzleDetails.Length > 5)
			{
				// A sixth puzzle field means the puzzle includes a super tanker, so the info panel
				// shows it.
				this.SetInfoPanelImages("Images/TileContent/add.png", 1, "+ SuperTanker");
			}

			//Setup actual board with border around it 
			int boardSizeWithBorder = this.boardSize + 1;

			//All the borderTiles on this game are not boardTiles.Each one is a single button
			this.tileWidth = (float)this.MiddleBarView.Frame.Width / boardSizeWithBorder;

			// Example: a 10x10 board gives an 11x11 grid, with the clue strip in the last row and
			// the last column.
			this.SetupBoardGrid(boardSizeWithBorder);
			// tileID only advances for playable tiles, so outer tiles all get index 0. Playable
			// tiles still start at 0 and line up with initialSetup and solutionString.
			int tileID = 0;
			int numberIndex = 0;
			BoardTile tempTile = null;

			for (int r = 0; r < boardSizeWithBorder - 1; r++)
			{
				// The right column is filled top to bottom. numberIndex runs on into the next
				// loop, so together the loops read 2 * boardSize clue characters.
				tempTile = this.CreateOuterBoardTile(tileID, tempTopBottomRowNumbers[numberIndex].ToString());
				this.AddTileToBoardGrid(tempTile, r, boardSizeWithBorder - 1);
				numberIndex += 1;
			}

			// The bottom row is filled right to left, from boardSize - 1 down to 0. The corner
			// tile is left empty.
			for (int c = boardSizeWithBorder - 2; c >= 0; c += -1)
			{
				tempTile = this.CreateOuterBoardTile(tileID, tempTopBottomRowNumbers[numberIndex].ToString());
				this.AddTileToBoardGrid(tempTile, boardSizeWithBorder - 1, c);
				numberIndex += 1;
			}

			// Playable tiles are created row by row, so tileID equals r * boardSize + c. This is
			// the index used for initialSetup and solutionString.
			for (int r = 0; r < boardSizeWithBorder - 1; r++)
			{
				for (int c = 0; c < boardSizeWithBorder - 1; c++)
				{
					tempTile = this.CreateBoardTile(tileID);
					this.AddTileToBoardGrid(tempTile, r, c);
					tileID++;
				}
			}
		}

		/// <summary>
		/// Outer tiles are not added to this.tiles, so tiles[i] stays aligned with
		/// solutionString[i] in CheckSolution.
		/// </summary>
		private BoardTile CreateOuterBoardTile(int tileIndex, string outerBoardFixedValue)
		{
			var t = new BoardTile(this, this.tileWidth, tileIndex);

			t.AddPossibleContent(BoardTileContentType.TextFixed, outerBoardFixedValue, brush: ContentBrush.Subtle);
			// This cycles the tile onto its only content, so the number shows at once. The tile
			// gets no tap handler, so it stays fixed.
			t.CycleContent();

			//Setup tile appearances(borders can change, etc.)
			t.SetBorder(TileBorders.NoTileBorders);
			t.FadeIn();

			return t;
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			var t = new BoardTile(this, this.tileWidth, tileIndex);

			//Show sea as background image for all tiles
			t.SetBackgroundItem(BoardTileContentType.Image, null, "TileContent_sea", ContentBrush.Normal, FillShape.Circle, 0.3f, true);

			//Each place can contain three different types of things: empty, sea or fixed ship piece
			switch (this.initialSetup[tileIndex])
			{
				//Empty
				case '.':
					// A tap steps through the contents in the order they are added. The first one
					// is the starting state.
					t.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);
					t.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square);

					// Each ship shape is its own state, so the player picks the shape by tapping
					// repeatedly.
					t.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Circle);
					t.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square);
					t.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.LeftEnding);
					t.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.UpEnding);
					t.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.RightEnding);
					t.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.DownEnding);

					t.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square);

					t.Tapped += this.tile_Tapped;
					t.Held += this.tile_Held;
					break;
				case 'W':
					//Sea         
					t.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Subtle, FillShape.Square);
					t.CycleContent();
					break;
				default:
					//We got some fixed piece setup in place, either part of a ship or a super tanker
					FillShape fillShapeFromSetup = BattleShipHelper.GetFillShapeFromLetter(this.initialSetup[tileIndex]);
					t.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, fillShapeFromSetup);
					t.CycleContent();
					break;
			}

			this.tiles.Add(t);
			return t;
		}

		/// <summary>
		/// Stops at the first tile that does not match the solution, so at most one tile is
		/// highlighted per check.
		/// </summary>
		protected override bool CheckSolution(bool highlightError)
		{
			//Solution not available
			if (this.solutionString.Length == 0)
			{
				return false;
			}

			//Iterate through both strings (solution and current game tiles), 
			//as they have the same structure, they match each tile one by one
			for (int i = 0; i < this.boardSize * this.boardSize; i++)
			{
				BoardTile t = this.tiles[i];
				bool completedCorrectly = BattleShipHelper.CompareLetterAndShipPiece(t, this.solutionString[i]);
				if (!completedCorrectly)
				{
					if (highlightError)
					{
						this.HighlightError(t);
					}

					return false;
				}
			}

			return true;
		}

		protected override void HighlightError(BoardTile tile)
		{
			TileStatus tileStatusAux;

			// tile.Index is the playable tileID, which points at the same character in
			// solutionString.
			char solutionPiece = this.solutionString[tile.Index];
			if (solutionPiece == '.')
			{
				tileStatusAux = tile.SelectEmptySure();
			}
			else
			{
				FillShape fillShapeFromSolution = BattleShipHelper.GetFillShapeFromLetter(solutionPiece);
				tileStatusAux = tile.SelectFullShape(fillShapeFromSolution);
			}

			this.puzzleStatus.Add(tileStatusAux);

			tile.Blink(BlinkType.Opacity);
		}
	}
}
