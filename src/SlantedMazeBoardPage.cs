/*
 * Runs a diagonal-line puzzle in which each cell holds one of two diagonals, with labelled circles
 * on grid corners taken from the puzzle data. SetupBoard lays out a grid with a narrow frame strip
 * on every side, puts the tiles in its inner cells, then draws a circle for each corner character
 * that is not '.'. CheckSolution, GetSolutionString and HighlightError share one mapping:
 * ContentIndex 1 is a backslash, 2 is '/' and anything else is '.'.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;

namespace RenteTo
{
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.UserLandscape)]
    public class SlantedMazeBoardPage : BaseBoardPage
    {
        private float frameSize;

        public SlantedMazeBoardPage() : base(GameType.SlantedMaze, " /\\?") { }

        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];

            // The width holds boardSize tiles plus two frames of a quarter tile each, after 5
            // units are kept spare. A width of 555 on a 5x5 board gives tileWidth 100 and
            // frameSize 25.
            tileWidth = (MiddleBarView.Frame.Width - 5) / (boardSize + 0.5f);
            frameSize = tileWidth / 4;
            // The grid has boardSize + 2 rows and columns; the first and last are the frame strips
            // that leave room for circles on the outer corners.
            gridRowsCount = gridColumnsCount = boardSize + 2;

            columnsX = new float[gridColumnsCount];
            rowsY = new float[gridRowsCount];

            // Calculate X and Y margins
            float columnHolder = 0;
            columnsX[0] = columnHolder;
            columnHolder += frameSize;
            for (int i = 1; i < gridColumnsCount - 1; i++)
            {
                columnsX[i] = columnHolder;
                columnHolder += tileWidth;
            }
            columnsX[gridRowsCount - 1] = columnHolder;

            float rowHolder = 0;
            rowsY[0] = rowHolder;
            rowHolder += frameSize;
            for (int i = 1; i < gridRowsCount - 1; i++)
            {
                rowsY[i] = rowHolder;
                rowHolder += tileWidth;
            }
            rowsY[gridRowsCount - 1] = rowHolder;

            int index = 0;
            BoardTile tile = null;
            // Tiles fill rows and columns 1 to boardSize and skip the frame strips, while index
            // still counts row-major from 0.
            for (int r = 1; r < boardSize + 1; r++)
            {
                for (int c = 1; c < boardSize + 1; c++)
                {
                    tile = CreateBoardTile(index);

                    AddTileToBoardGrid(tile, r, c);

                    index += 1;
                }
            }

            float ellipseWidth = tileWidth / 40;
            // initialSetup lists the (boardSize + 1)^2 corner points row by row, e.g. 36
            // characters for a 5x5 board.
            int numberOfEllipsesInRow = boardSize + 1;

            index = 0;
            // The diameter is 11/30 of a tile plus a fixed extra on 6, 7 and 8 boards. Each circle
            // is centred on its corner at frameSize + c * tileWidth across and frameSize + r *
            // tileWidth down, so corner row 1, column 2 sits at x 225, y 125 in the 5x5 example.
            float ellipseSize = tileWidth * 11 / 30;
            if (boardSize == 6)
                ellipseSize += 1.5f;
            else if (boardSize == 7)
                ellipseSize += 3f;
            else if (boardSize == 8)
                ellipseSize += 4f;
            for (int r = 0; r < numberOfEllipsesInRow; r++)
            {
                for (int c = 0; c < numberOfEllipsesInRow; c++)
                {
                    char currentChar = initialSetup[index++];
                    if (currentChar != '.')
                    {
                        var view = new Ellipse(this, currentChar.ToString(), AppDelegate.ForegroundBrush, AppDelegate.BackgroundBrush, AppDelegate.ForegroundBrush);
                        view.FrameF = new System.Drawing.RectangleF(frameSize + c * tileWidth - ellipseSize / 2, frameSize + r * tileWidth - ellipseSize / 2, ellipseSize, ellipseSize);
                        MiddleBarView.AddView(view);
                    }
                }
            }
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);

            // Content order gives the indexes the class relies on: 0 empty, 1 top-left to
            // bottom-right diagonal, 2 top-right to bottom-left, 3 note.
            tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);

            tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Accent, FillShape.DiagonalTLBR);

            tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Accent, FillShape.DiagonalTRBL);

            // note tile
            tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square);

            tile.Tapped += tile_Tapped;
            tile.Held += tile_Held;

            tiles.Add(tile);
            return tile;
        }

        protected override string GetSolutionString()
        {
            string answer = "";
            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].ContentIndex == 1)
                    answer += "\\";
                else if (tiles[i].ContentIndex == 2)
                    answer += "/";
                else
                    answer += ".";
            }
            return answer;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // Every tile must hold the matching diagonal; an empty or note tile is always wrong,
            // and the first wrong tile is highlighted.
            if (string.IsNullOrEmpty(solutionString))
                return false;

            // if user gets here then the game is not solved correctly - find the first wrong tile and highlight it
            for (int ind = 0; ind < boardSize * boardSize; ind++)
            {
                var currentTile = tiles[ind];
                if (currentTile.CurrentContentType == BoardTileContentType.FullSure)
                {
                    char currentValue;
                    if (tiles[ind].ContentIndex == 1)
                        currentValue = '\\';
                    else if (tiles[ind].ContentIndex == 2)
                        currentValue = '/';
                    else
                        currentValue = '.';

                    if (currentValue != solutionString[ind])
                    {
                        if (highlightError)
                            HighlightError(currentTile);
                        return false;
                    }
                }
                else
                {
                    if (highlightError)
                        HighlightError(currentTile);
                    return false;
                }
            }

            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            TileStatus initialStatus = new TileStatus(tile);
            char correctValue = solutionString[tile.Index];
            // A character other than the two diagonals falls back to empty content.
            if (correctValue == '\\')
                tile.ContentIndex = 1;
            else if (correctValue == '/')
                tile.ContentIndex = 2;
            else
                tile.ContentIndex = 0;
            TileStatus finalStatus = new TileStatus(tile, initialStatus);
            puzzleStatus.Add(finalStatus);
            tile.Blink();
        }
    }
}
