/*
 * Builds a square NumberLink board of line-path tiles whose border taps and status restores go to
 * the shared handlers of LinePathBaseBoardPage. Numbered endpoints from the starting layout are
 * shown as fixed background text. An optional fifth puzzle field can add an info panel note.
 */
using Android.App;
using Android.Content;
using Android.Graphics;

namespace RenteTo
{
	[Activity(Label = "NumberLink", ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]
	public class NumberLinkBoardPage : LinePathBaseBoardPage
	{
		public NumberLinkBoardPage() : base(GameType.NumberLink, " •┌┐└┘│─├┬┤┴?")
		{
			ignoreNumbersOnSolution = true;
		}

		protected override void SetupBoard()
		{
			initialSetup = puzzleDetails[2];
			solutionString = puzzleDetails[3];

			// Only a fifth field equal to "NO" adds the note, so four-field puzzle details skip
			// it.
			if (puzzleDetails.Length == 5 && puzzleDetails[4] == "NO")
			{
				SetInfoPanelImages("Images/information.png", 1, "• No Board Fill Rule •");
			}

			tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize;
			SetupBoardGrid(boardSize);

			int tileIndex = 0;
			BoardTile tile = null;
			for (int row = 0; row < boardSize; row++)
			{
				for (int col = 0; col < boardSize; col++)
				{
					tile = CreateBoardTile(tileIndex);
					AddTileToBoardGrid(tile, row, col);
					tileIndex++;
				}
			}
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			LinePathBoardTile tile = new LinePathBoardTile(this, tileWidth, tileIndex, ContentBrush.Accent, 0.6f, 6);
			tile.BorderTapped += tile_BorderTapped;
			tile.RestoreStatusTriggered += tile_RestoreStatusTriggered;

			tile.SetBorder(TileBorders.MinTileBorders);
			// '.' cells get no text. Others are converted by ParseCharEsa, here with 'Z' where
			// LineSweeper passes 'F'.
			if (initialSetup[tileIndex] != '.')
			{
				int fixedElement = ParseCharEsa(initialSetup[tileIndex], 'Z');
				tile.SetBackgroundItem(BoardTileContentType.TextFixed, fixedElement.ToString(), brush: ContentBrush.Subtle);
			}

			tiles.Add(tile);
			return tile;
		}
	}
}
