/*
 * Builds a Hidoku board from comma-separated lists of given values and solution values. Cells with
 * a given value become fixed text, and every other cell gets an editable large-number entry with a
 * note option. The lists are split and SetupInterfaces runs before the tiles are created in
 * row-major order.
 */
using Android.App;
using Android.Widget;
using Android.Graphics;

using System;
using Android.Content.PM;

namespace RenteTo
{
    [Activity(Label = "HidokuBoardPage", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HidokuBoardPage : LargeNumbersBaseBoardPage
    {
        public HidokuBoardPage() : base(GameType.Hidoku, " ABCDEF0123456789?")
        {
        }
        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];

            // Both lists are read positionally. An empty entry between commas marks a cell the
            // player must fill, for example "1,,3" leaves the middle cell open.
            initiallySolvedTiles = initialSetup.Split(',');
            solutionPath = solutionString.Split(',');

            SetupInterfaces();

            // Each tile is a little under an equal share of the width, leaving a small margin so
            // the row fits.
            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize - 0.1f;

            SetupBoardGrid(boardSize, 0);

            int tileIndex = 0;
            BoardTile boardTile = null;

            for (int i = 0; i < boardSize; i++)
                for (int j = 0; j < boardSize; j++)
                {
                    boardTile = CreateBoardTile(tileIndex);
                    AddTileToBoardGrid(boardTile, i, j);
                    tileIndex++;
                }
        }
        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);
            
            string value = initiallySolvedTiles[tileIndex];
            if (!String.IsNullOrEmpty(value))
            {
                boardTile.AddPossibleContent(BoardTileContentType.TextFixed, value, null, ContentBrush.Subtle, FillShape.Square, 1);
                // Given cells are wired to a handler with an empty body, so tapping them leaves
                // the tile as it is.
                boardTile.Tapped += new EventHandler(fixedTile_Tapped);
                boardTile.CycleContent();
            }
            else
            {
                boardTile.AddPossibleContent(BoardTileContentType.TextEditable, " ", null, ContentBrush.Normal, FillShape.Square, 1);
                boardTile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);
                boardTile.Tapped += new EventHandler(largeNumberTile_Tapped);
                boardTile.Held += new EventHandler(tile_Held);
                // Selects the editable text content first, so an open cell starts blank rather
                // than in note mode.
                boardTile.ChangeContent(0);
            }
            tiles.Add(boardTile);
            return boardTile;
        }

        void fixedTile_Tapped(object sender, EventArgs e)
        {
        }
        protected override bool IsItOkToTap(BoardTile boardTile)
        {
            // Every tile accepts taps on this page.
            return true;
        }
    }
}
