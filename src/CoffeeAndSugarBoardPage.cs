/*
 * Builds the square board for the coffee-and-sugar puzzle from the puzzle record. It reads the
 * starting layout, a variant flag and the solution string, then creates one line-path tile per
 * cell in row-major order. Each tile is wired to the base page's border-tap and restore handlers,
 * and cells marked in the layout get a cup or white-cube picture behind them.
 */
using Android.Widget;
using Android.Graphics;
using Android.Views;
using System;
using Android.App;
using Android.Content.PM;

namespace RenteTo
{
    [Activity]
    public class CoffeeAndSugarBoardPage : LinePathBaseBoardPage
    {
        public CoffeeAndSugarBoardPage() : base(GameType.CoffeeAndSugar, " •┌┐└┘│─├┬┤┴?")
        {
        }
        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            // Only the exact text "False" leaves the variant off, so any other value, including
            // "false", turns it on and shows the variant note in the info panel.
            bool hasDoubleCup = puzzleDetails[3] != "False";
            solutionString = puzzleDetails[4];

            if (hasDoubleCup)
            {
                SetInfoPanelImages("", 0, "Double Espresso Variant");
            }


            // Each tile takes an equal share of the middle bar's width. For example, 900 pixels
            // over a 6-cell board gives 150 per tile.
            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize;

            SetupBoardGrid(boardSize, 0);

            int tileIndex = 0;
            BoardTile boardTile = null;

            for (int i = 0; i < boardSize; i++)
                for (int j = 0; j < boardSize; j++)
                {
                    // tileIndex runs 0 to boardSize² - 1 across rows, so it doubles as the
                    // character position in initialSetup.
                    boardTile = CreateBoardTile(tileIndex);
                    AddTileToBoardGrid(boardTile, i, j);
                    tileIndex++;
                }
        }
        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            LinePathBoardTile boardTile = new LinePathBoardTile(this, tileWidth, tileIndex, ContentBrush.Accent, 0.6f, 6f);
            boardTile.BorderTapped += new LinePathBoardTileTapped(tile_BorderTapped);
            boardTile.RestoreStatusTriggered += new LinePathBoardTileRestoreHandler(tile_RestoreStatusTriggered);
            boardTile.SetBorder(TileBorders.MinTileBorders);

            // initialSetup holds one character per cell. 'B' puts a cup behind the tile, 'W' a
            // white cube, and any other character leaves the tile plain.
            if (initialSetup[tileIndex] == 'B')
            {
                var back = boardTile.SetBackgroundItem(BoardTileContentType.Image, null, "Images/TileContent/cup.png", ContentBrush.Normal, FillShape.Square, 1, true);
                back.ImageZoom = 0.7f;
            }
            else if (initialSetup[tileIndex] == 'W')
            {
                var back = boardTile.SetBackgroundItem(BoardTileContentType.Image, null, "Images/TileContent/cube_white.png", ContentBrush.Normal, FillShape.Square, 1, true);
                back.ImageZoom = 0.7f;
            }
            // The tile is recorded in the page's tiles list in creation order, so list position
            // matches tileIndex.
            tiles.Add(boardTile);
            return boardTile;
        }
    }
}
