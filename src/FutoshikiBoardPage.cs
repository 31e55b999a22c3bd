/*
 * Lays out a Futoshiki board as a (2n-1)-square grid in which even rows and columns hold the n×n
 * number cells and odd ones hold the narrow gaps carrying the inequality signs. SetupBoard
 * computes uneven column and row positions so cells and gaps fill the width. It builds every tile
 * through CreateBoardTile, keeping the real cells in their own list. CheckSolution and
 * HighlightError then compare only those cells, in row-major order, against the solution string.
 */
using Android.Widget;
using Android.Graphics;

using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Views;

namespace RenteTo
{
    [Activity(Label = "Futoshiki", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FutoshikiBoardPage : BaseBoardPage
    {
        /// <summary>
        /// Holds n, the puzzle's side in number cells. The inherited boardSize is overwritten with
        /// 2n-1 during setup.
        /// </summary>
        private int realBoardSize;
        /// <summary>
        /// Only the n² number cells, in row-major order. Its positions line up with the solution
        /// string's characters.
        /// </summary>
        private List<BoardTile> realBoardTiles = new List<BoardTile>();

        public FutoshikiBoardPage() : base(GameType.Futoshiki, " 123456789?")
        {
        }
        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];

            realBoardSize = boardSize;
            // Cleared before refilling because SetupBoard appends to the list, so running setup
            // again would otherwise pile up stale tiles.
            realBoardTiles.Clear();
            boardSize = boardSize * 2 - 1;

            tileWidth = (float)MiddleBarView.Frame.Width / (float)(boardSize) - 0.1f;

            SetupBoardGrid(boardSize, 0);

            // Two thirds of the width is shared by the n cells and one third by the n-1 gaps. The
            // 0.2 trimmed from each keeps the sum just under the width. For example, a 900-pixel
            // width with n=5 gives cellWidth 600/5 - 0.2 = 119.8 and gapWidth 300/4 - 0.2 = 74.8,
            // totalling 5×119.8 + 4×74.8 = 898.2.
            float centerSquareSize = MiddleBarView.Frame.Width / 3f;

            float cellWidth = (centerSquareSize * 2f / realBoardSize) - 0.2f;
            float gapWidth = (centerSquareSize / (realBoardSize - 1)) - 0.2f;

            float leftMargin = 0;
            float topMargin = 0;

            for (int i = 0; i < boardSize; i++)
            {
                // Each entry is the running left edge. An even index is a cell and advances by
                // cellWidth, an odd index is a gap and advances by gapWidth, so with the numbers
                // above columnsX starts 0, 119.8, 194.6, 314.4.
                columnsX[i] = leftMargin;
                if ((i % 2) != 0)
                    leftMargin += gapWidth;
                else
                    leftMargin += cellWidth;
            }
            for (int i = 0; i < boardSize; i++)
            {
                rowsY[i] = topMargin;
                if ((i % 2) != 0)
                    topMargin += gapWidth;
                else
                    topMargin += cellWidth;
            }
            TileBorders realBorders = new TileBorders(TileBorders.ThickThickness);
            TileBorders invisibleBorders = new TileBorders(0);

            int tileIndex = 0;
            BoardTile boardTile = null;

            for (int i = 0; i < boardSize; i++)
                for (int j = 0; j < boardSize; j++)
                {
                    // A tile is a gap tile if either its row or its column is odd. Gap tiles get
                    // invisible borders and take the cell or gap width in each direction according
                    // to the parity of j and i.
                    bool intraTile = (i % 2 != 0) || (j % 2 != 0);
                    // tileIndex counts every position of the full (2n-1)² grid, so initialSetup
                    // must carry one character for each cell and each gap.
                    boardTile = CreateBoardTile(tileIndex, intraTile);
                    if (intraTile)
                    {
                        boardTile.SetBorder(invisibleBorders);
                        if ((j % 2) == 0)
                            boardTile.SetSize(cellWidth, (i % 2) == 0 ? cellWidth: gapWidth, 0);
                        else
                            boardTile.SetSize(gapWidth, (i % 2) == 0 ? cellWidth : gapWidth, 0);
                    }
                    else
                    {
                        boardTile.SetBorder(realBorders);
                        boardTile.SetSize(cellWidth, cellWidth, 0);
                        realBoardTiles.Add(boardTile);
                    }
                    AddTileToBoardGrid(boardTile, i, j);
                    tileIndex++;
                }
        }
        protected BoardTile CreateBoardTile(int tileIndex, bool intraTile)
        {
            BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);

            // A number cell without a digit becomes playable. It cycles through empty, the numbers
            // 1 to n and a note.
            if (!intraTile && !Char.IsDigit(initialSetup[tileIndex]))
            {
                boardTile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);

                for (int i = 0; i < this.realBoardSize; i++)
                    boardTile.AddPossibleContent(BoardTileContentType.TextFixed, (i + 1).ToString(), null, ContentBrush.Normal, FillShape.Square, 1);

                boardTile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);
                boardTile.Tapped += new EventHandler(tile_Tapped);
                boardTile.Held += new EventHandler(tile_Held);

            }
            else if (initialSetup[tileIndex] == '.')
            {                                                       //tile locked with an empty value
                boardTile.AddPossibleContent(BoardTileContentType.TextFixed, "", null, ContentBrush.Subtle, FillShape.Square, 1);
                boardTile.CycleContent();
            }
            else if (intraTile)
            {
                String direction = "up";
                // Maps the sign character to a picture name. An unlisted character keeps the "up"
                // picture.
                switch (initialSetup[tileIndex])
                {
                    case '>':
                        direction = "right"; break;
                    case '<':
                        direction = "left"; break;
                    case '|':
                        direction = "pipe"; break;
                    case '―':
                        direction = "minus"; break;
                    case '˄':
                        direction = "up"; break;
                    case '˅':
                        direction = "down"; break;
                }
                boardTile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/navigate_" + direction + ".png", ContentBrush.Normal, FillShape.Square, 1);
                boardTile.CycleContent();
            }
            else
            {                                                   //tile holding a pre-defined number
                boardTile.AddPossibleContent(BoardTileContentType.TextFixed, initialSetup[tileIndex].ToString(), null, ContentBrush.Subtle, FillShape.Square, 1);
                boardTile.CycleContent();
            }
            tiles.Add(boardTile);
            return boardTile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // Walks the real cells in row-major order. The first cell that is not showing the
            // expected fixed digit, including a cell that is empty or holds a note, ends the check
            // with false.
            for (int i = 0; i < realBoardSize * realBoardSize; i++)
            {
                BoardTile boardTile = realBoardTiles[i];

                if (boardTile.CurrentContentType == BoardTileContentType.TextFixed)
                {
                    if (boardTile.GetCurrentFixedTextValue()[0] != solutionString[i])
                    {
                        if (highlightError)
                            HighlightError(boardTile);
                        return false;
                    }
                }
                else
                {
                    if (highlightError)
                        HighlightError(boardTile);
                    return false;
                }
            }
            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            // The tile's position in realBoardTiles gives the index of its expected digit. The
            // tile is switched to that digit, the change is recorded in puzzleStatus, and the tile
            // blinks.
            int i = realBoardTiles.IndexOf(tile);
            TileStatus status = null;
            status = tile.SelectTextFixedValue(solutionString[i].ToString());
            puzzleStatus.Add(status);
            tile.Blink(BlinkType.Opacity);
        }
    }
}
