/*
 * Builds a square grid of border-path tiles whose borders the player taps. Clue text comes from a
 * space-separated setup string and is shown as background text. The constructor turns off taps on
 * the outer board border, and each tile forwards its border events to the base page's handlers.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Widget;

using Android.Graphics;

namespace RenteTo
{
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.FullSensor)]
	public class BoxItUpBoardPage : BorderPathBaseBoardPage
	{
		/// <summary>
		/// One token per tile in row-major order, from splitting the setup on single spaces; it
		/// must hold at least boardSize² entries.
		/// </summary>
		private string[] initialSetupNumbers;

		public BoxItUpBoardPage()
			: base(GameType.BoxItUp, null) => this.allowBoardBorderTaps = false;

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

			// Non-empty tokens are shown verbatim, so a multi-character clue such as "12" appears
			// whole, with no ParseCharEsa conversion.
			if (this.initialSetupNumbers[tileIndex] != "")
			{
				t.SetBackgroundItem(BoardTileContentType.TextFixed, this.initialSetupNumbers[tileIndex], brush: ContentBrush.Subtle);
			}

			this.tiles.Add(t);
			return t;
		}
	}
}
