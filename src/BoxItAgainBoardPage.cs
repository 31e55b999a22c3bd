/*
 * Builds a square grid of border-path tiles whose borders the player taps. Clue values come from a
 * space-separated setup string and are shown as background text. The constructor turns off taps on
 * the outer board border, and each tile forwards its BorderTapped and RestoreBorderTriggered
 * events to the base page's handlers.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Widget;

using Android.Graphics;

namespace RenteTo
{
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.FullSensor)]
	public class BoxItAgainBoardPage : BorderPathBaseBoardPage
	{
		/// <summary>
		/// One token per tile in row-major order, from splitting the setup on single spaces; it
		/// must hold at least boardSize² entries.
		/// </summary>
		private string[] initialSetupNumbers;

		public BoxItAgainBoardPage()
			: base(GameType.BoxItAgain, null) => this.allowBoardBorderTaps = false;

		protected override void SetupBoard()
		{
			this.initialSetup = this.puzzleDetails[2];
			this.solutionString = this.puzzleDetails[3];

			//Split setup by white space
			this.initialSetupNumbers = this.initialSetup.Split(new char[] { ' ' });

			//Setup actual board
			this.tileWidth = (float)this.MiddleBarView.Frame.Width / this.boardSize;
			this.SetupBoardGrid(this.boardSize);
			int tileID = 0;
			BoardTile tempTile = null;

			for (int r = 0; r < this.boardSize; r++)
			{
				for (int c = 0; c < this.boardSize; c++)
				{
					tempTile = this.CreateBoardTile(tileID);
					this.AddTileToBoardGrid(tempTile, r, c);
					tileID++;
				}
			}
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			var t = new BorderPathBoardTile(this, this.tileWidth, tileIndex, fillMode: ContentBrush.Accent, background2Opacity: 0.6f);

			t.BorderTapped += this.tile_BorderTapped;
			t.RestoreBorderTriggered += this.tile_RestoreBorderTriggered;
			t.SetBorder(TileBorders.MinTileBorders);

			// Empty tokens, which adjacent spaces produce, and '.' both mean no clue; otherwise
			// only the token's first character is converted with ParseCharEsa.
			if (this.initialSetupNumbers[tileIndex] != "" && this.initialSetupNumbers[tileIndex] != ".")
			{
				string tempContent = ParseCharEsa(this.initialSetupNumbers[tileIndex][0]).ToString();
				t.SetBackgroundItem(BoardTileContentType.TextFixed, tempContent, brush: ContentBrush.Subtle);
			}

			this.tiles.Add(t);
			return t;
		}
	}
}
