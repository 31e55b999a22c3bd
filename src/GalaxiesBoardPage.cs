/*
 * Builds a Galaxies board of n×n border-path tiles and then places small dots over the grid
 * wherever the starting layout marks a galaxy centre. The layout string is read on a (2n-1)² grid
 * of half-tile steps, so a dot can sit on a cell centre, on an edge between two cells or on a
 * corner. Border taps and restores go to the base page's handlers.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using System.Drawing;
namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class GalaxiesBoardPage :BorderPathBaseBoardPage
    {
        public GalaxiesBoardPage() : base(GameType.Galaxies,null)
        {
        }
        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];
            ShowBorderButton();

            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize;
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

            // The doubled grid has a point at every cell centre plus every edge and corner between
            // cells. initialSetup needs one character per point, read row by row.
            int realSize = boardSize * 2 - 1;
            int charIndex = 0;
            float margin = tileWidth / 3f;
            for (int i = 0; i < realSize; i++)
            {
                for (int j = 0; j < realSize; j++)
                {
                    char ch = initialSetup[charIndex++];
                    // '0' means no dot at this point. Any other character places one.
                    if (ch != '0')
                    {
                        // x and y are the cell row and column. m and n add half a tile when the
                        // point lies between cells.
                        int x = i / 2;
                        int y = j / 2;
                        int m = i % 2;
                        int n = j % 2;
                        Ellipse ellipse = new Ellipse(this, "", AppDelegate.ForegroundBrush, AppDelegate.SubtleBrush, AppDelegate.ForegroundBrush);
                        // For example, i=1 and j=2 give x=0, m=1, y=1, n=0. The dot centre is then
                        // at (1.5, 1.0) tile widths across and down, which is the edge below cell
                        // (0,1). Subtracting half the dot size (tileWidth/3) centres it, and
                        // Rectangle.Round snaps the frame to whole pixels.
                        ellipse.Frame =  System.Drawing.Rectangle.Round(new System.Drawing.RectangleF((0.5f + y + (n * 0.5f)) * tileWidth - margin / 2, (0.5f + x + (m * 0.5f)) * tileWidth - margin / 2, margin, margin));
                        MiddleBarView.AddView(ellipse);
                    }
                }
            }
        }
        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BorderPathBoardTile boardTile = new BorderPathBoardTile(this, tileWidth, tileIndex, ContentBrush.Accent, 0.6f);
            boardTile.BorderTapped += new BorderPathBoardTileTapped(tile_BorderTapped);
            boardTile.RestoreBorderTriggered += new BorderPathBoardTileRestoreHandler(tile_RestoreBorderTriggered);
            boardTile.SetBorder(TileBorders.MinTileBorders);
            tiles.Add(boardTile);
            return boardTile;
        }
    }
}
