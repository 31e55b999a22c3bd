/*
 * Builds a Slitherlink board as a boardSize square of border-path tiles wired for border taps and
 * border restores. Number clues come from puzzleDetails[2] and the solution string from
 * puzzleDetails[3].
 */
using Android.App;
using Android.Content;
using Android.Graphics;


namespace RenteTo
{
	[Activity (Label = "Slitherlink", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]	
	public class SlitherLinkBoardPage : BorderPathBaseBoardPage
	{
		public SlitherLinkBoardPage () : base (GameType.SlitherLink)
		{
		}

		protected override void SetupBoard ()
		{
			initialSetup = puzzleDetails [2];
			solutionString = puzzleDetails [3];

			tileWidth = ((float)MiddleBarView.Frame.Width / (float)boardSize);

			SetupBoardGrid (boardSize, 0);

			// Tiles are numbered row-major, matching positions in initialSetup.
			int tileIndex = 0;
			BoardTile b = null;
			for (int x = 0; x < boardSize; x++) {
				for (int y = 0; y < boardSize; y++) {

					b = CreateBoardTile (tileIndex); 
					AddTileToBoardGrid (b, x, y);

					tileIndex++;
				}
			}
		}


		protected override BoardTile CreateBoardTile (int tileIndex)
		{
			BorderPathBoardTile b = new BorderPathBoardTile (this, tileWidth, tileIndex, ContentBrush.Accent, 0.6f);
			b.BorderTapped += tile_BorderTapped;
			b.RestoreBorderTriggered += tile_RestoreBorderTriggered;

			b.SetBorder (TileBorders.MinTileBorders);

			// '.' leaves a cell without a clue; any other character is decoded by ParseCharEsa and
			// shown as fixed background text.
			if (initialSetup[tileIndex] != '.') {
				int newValue = BaseBoardPage.ParseCharEsa (initialSetup[tileIndex], 'F');
				b.SetBackgroundItem (BoardTileContentType.TextFixed, newValue.ToString (),
					null, ContentBrush.Subtle, FillShape.Square, 1f, true);
			}

			tiles.Add (b);

			return b;
		}
	}
}
