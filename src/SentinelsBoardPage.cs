/*
 * Builds and checks a Sentinels board from one string, puzzleDetails[2], which serves as both clue
 * layout and solution. '.' and 'X' cells are playable, with 'X' marking where a tower belongs, and
 * every other character is a fixed clue number. CheckSolution compares the tower image in each
 * tile with the 'X' positions, and HighlightError sets the expected content.
 */
using System;

using Android.App;
using Android.Content;


namespace RenteTo
{
	[Activity (Label = "Sentinels", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]			
	public class SentinelsBoardPage : BaseBoardPage
	{
		public SentinelsBoardPage () : base (GameType.Sentinels, " •█?")
		{
		}

		protected override void SetupBoard ()
		{
			solutionString = puzzleDetails [2];

			// Each tile is 0.1 narrower than an exact share of the bar width, so the row of tiles
			// ends slightly short of the edge.
			tileWidth = ((float)MiddleBarView.Frame.Width / (float)boardSize - 0.1F);

			SetupBoardGrid (boardSize, 0);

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
			BoardTile b = new BoardTile (this, tileWidth, tileIndex);

			// Clue tiles never get the tower image, and their character is never 'X', so
			// CheckSolution always accepts them.
			if (solutionString[tileIndex] == '.' || solutionString[tileIndex] == 'X') {
				b.AddPossibleContent (BoardTileContentType.EmptyUndefined);

				if (!AppDelegate.InvertTapOrder) {
					b.AddPossibleContent (BoardTileContentType.EmptySure);
					b.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/tower.png");
				} else {
					b.AddPossibleContent (BoardTileContentType.Image, null, "Images/TileContent/tower.png");
					b.AddPossibleContent (BoardTileContentType.EmptySure);
				}

				b.AddPossibleContent (BoardTileContentType.Note, null, null, ContentBrush.Accent);

				b.Tapped += tile_Tapped;
				b.Held += tile_Held;
			} else {				
				b.AddPossibleContent (BoardTileContentType.TextFixed,
					                BaseBoardPage.ParseCharEsa(solutionString[tileIndex], 'F').ToString(),
					                null, ContentBrush.Subtle);
				b.CycleContent ();
			}

			tiles.Add (b);

			return b;
		}

		protected override bool CheckSolution (bool highlightError)
		{
			for (int i = 0; i < (boardSize*boardSize); i++) {
				BoardTile t = tiles [i];
				// Only the tower image counts; marked-empty, undecided and note states are all
				// treated as no tower.
				if (t.CurrentContentType == BoardTileContentType.Image) {
					if (solutionString [i] != 'X') {
						if (highlightError) {
							HighlightError (t);
						}
						return false;
					}
				} else {
					if (solutionString [i] == 'X') {
						if (highlightError) {
							HighlightError (t);
						}
						return false;
					}
				}
			}
			return true;
		}

		protected override void HighlightError (BoardTile tile)
		{
			TileStatus ts = null;
			if (solutionString[tile.Index] == 'X') {
				ts = tile.SelectImage ();
			} else {
				ts = tile.SelectEmptySure ();
			}
			puzzleStatus.Add (ts);

			tile.Blink (BlinkType.Opacity, null);
		}
	}
}
