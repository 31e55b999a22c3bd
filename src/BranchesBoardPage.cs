/*
 * Sets up a board whose solution string both places numbered cells and names the branch piece for
 * every other cell, then checks the player's pieces. CreateBoardTile gives plain cells a cycle of
 * six branch images in the same order as branchPositionLetter, so a tile's ContentIndex maps to a
 * letter. CheckSolution and HighlightError both rely on that mapping, in opposite directions.
 */
using System;
using System.Linq;

using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Content.PM;

namespace RenteTo
{
	[Activity(Label = "Branches", ScreenOrientation = ScreenOrientation.Portrait)]
	public class BranchesBoardPage : BaseBoardPage
	{
		/// <summary>
		/// Letter for each branch image in the order CreateBoardTile adds them after the undefined
		/// state, so ContentIndex n maps to entry n - 1.
		/// </summary>
		char[] branchPositionLetter = new char[] {'V', 'H', 'L', 'R', 'U', 'D'};

		public BranchesBoardPage() : base(GameType.Branches, " │─├┤┬┴►▲▼◄←↑→↓↔↕?")
		{
		}

		protected override void SetupBoard ()
		{
			solutionString = puzzleDetails [2];

			this.tileWidth = (float)this.MiddleBarView.Frame.Width / (float)boardSize;

			this.SetupBoardGrid (this.boardSize, 0);

			int index = 0;
			BoardTile tile = null;
			for (int i = 0; i < this.boardSize; i++) 
			{
				for (int j = 0; j < this.boardSize; j++) 
				{
					tile = this.CreateBoardTile (index);
					this.AddTileToBoardGrid (tile, i, j);
					index += 1;
				}
			}
		}

		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BoardTile tile = new BoardTile (this, this.tileWidth, tileIndex);

			char content = solutionString [tileIndex];
			// Digits and 'A' to 'C' mark numbered cells; any other character is a cell the player
			// fills with a branch piece.
			if (!Char.IsDigit (content) && content != 'A' && content != 'B' && content != 'C') 
			{
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);
				tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/branch_vertical.png", ContentBrush.Normal, FillShape.Square);
				tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/branch_horizontal.png", ContentBrush.Normal, FillShape.Square);
				tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/branch_left.png", ContentBrush.Normal, FillShape.Square);
				tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/branch_right.png", ContentBrush.Normal, FillShape.Square);
				tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/branch_up.png", ContentBrush.Normal, FillShape.Square);
				tile.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/branch_down.png", ContentBrush.Normal, FillShape.Square);
				tile.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square);

				tile.Tapped += new EventHandler (tile_Tapped);
				tile.Held += new EventHandler (tile_Held);
			} 
			else 
			{
				string name = content.ToString ();
				// Letters extend the numbers past nine: 'A' shows 10, 'B' 11 and 'C' 12.
				if (content == 'A') 
				{
					name = "10";
				} 
				else if (content == 'B') 
				{
					name = "11";
				} 
				else if (content == 'C') 
				{
					name = "12";
				}
				// Numbered cells only toggle between undefined and a circle, and they answer taps
				// but not holds.
				tile.AddPossibleContent (BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);
				tile.AddPossibleContent (BoardTileContentType.FullSure, null, null, ContentBrush.Subtle, FillShape.EmptyCircle);

				tile.SetBackgroundItem (BoardTileContentType.TextFixed, name, null, ContentBrush.Subtle, FillShape.Square, 1f, true);

				tile.Tapped += new EventHandler (tile_Tapped);
			}

			this.tiles.Add (tile);
			return tile;
		}

		protected override bool CheckSolution (bool highlightError)
		{
			for (int i = 0; i < boardSize * boardSize; i++)
			{
				// A '.' or ' ' anywhere in the solution makes the check fail at once, so such a
				// puzzle can never be solved.
				if (solutionString [i] == '.' || solutionString [i] == ' ')
				{
					return false;
				}

				// Only branch cells are compared, never numbered cells. A branch cell must show an
				// image whose letter, taken at ContentIndex - 1, equals the solution letter.
				if (branchPositionLetter.Contains (solutionString [i]))
				{
					BoardTile tile = tiles [i];
					if (tile.CurrentContentType == BoardTileContentType.Image)
					{
						int value = tile.ContentIndex;
						char valueLetter = branchPositionLetter [value - 1];
						if (solutionString [i] != valueLetter)
						{
							if (highlightError)
							{
								HighlightError (tile);
							}
							return false;
						}
					}
					else
					{
						if (highlightError)
						{
							HighlightError (tile);
						}

						return false;
					}
				}
			}

			return true;
		}

		protected override void HighlightError (BoardTile tile)
		{
			TileStatus initialStatus = new TileStatus (tile);

			// Sets the correct piece directly: for 'R', IndexOf gives 3, so ContentIndex 4 selects
			// branch_right. The before and after statuses are linked so the change can be undone.
			tile.ContentIndex = Array.IndexOf (branchPositionLetter, solutionString [tile.Index]) + 1;

			TileStatus newStatus = new TileStatus (tile, initialStatus);

			this.puzzleStatus.Add (newStatus);

			tile.Blink (BlinkType.Opacity);
		}
	}
}
