/*
 * Builds a Hidden Stars board: an n×n playing area plus one extra row below it and one extra
 * column to its right that hold the fixed clue values. Cells whose solution character is a digit
 * show that arrow picture, and the rest cycle through empty, sure-empty and star. CheckSolution
 * walks the inner cells in row-major order and compares star placements against '*' in the
 * solution. HighlightError sets the expected content on a wrong cell and makes it blink.
 */
using Android.App;
using Android.Graphics;
using System;
using Android.Content.PM;
using Android.OS;

namespace RenteTo
{
    [Activity(Label = "Hidden Stars", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HiddenStarsBoardPage : BaseBoardPage
    {
        public HiddenStarsBoardPage() : base(GameType.HiddenStars, " •*?")
        {
        }
        protected override void SetupBoard()
        {
            string outerBoard = puzzleDetails[2];
            solutionString = puzzleDetails[3];
            // An optional fifth field only switches on the info-panel picture and caption for the
            // one-arrow variant.
            if (puzzleDetails.Length > 4)
            {
                string stars = puzzleDetails[4];

                SetInfoPanelImages("Images/TileContent/arrow2.png", 1, "Stars pointed by only one arrow");
            }

            // The grid is one cell larger in each direction to make room for the clue row and clue
            // column. The bottom-right corner of that extra space gets no tile.
            int fullBoardSize = boardSize + 1;
            tileWidth = (float)MiddleBarView.Frame.Width / (float)fullBoardSize;

            SetupBoardGrid(fullBoardSize, 0);

            int tileIndex = 0, outerIndex = 0;
            BoardTile boardTile = null;
            // outerBoard needs 2n characters: the first n fill the bottom row from left to right,
            // the next n fill the right column from top to bottom.
            for (int i = 0; i < fullBoardSize - 1; i++)
            {
                boardTile = CreateBoardTile(0, outerBoard[outerIndex].ToString());
                AddTileToBoardGrid(boardTile, fullBoardSize - 1, i);
                outerIndex++;
            }
            for (int i = 0; i < fullBoardSize - 1; i++)
            {
                boardTile = CreateBoardTile(0, outerBoard[outerIndex].ToString());
                AddTileToBoardGrid(boardTile, i, fullBoardSize - 1);
                outerIndex++;
            }

            for (int i = 0; i < fullBoardSize - 1; i++)
                for (int j = 0; j < fullBoardSize - 1; j++)
                {
                    // Only these inner tiles are added to tiles, because outer tiles skip that
                    // step. tiles[i] therefore lines up with solutionString[i] for the n² cells.
                    boardTile = CreateBoardTile(tileIndex, null);
                    AddTileToBoardGrid(boardTile, i, j);
                    tileIndex++;
                }
        }
        private BoardTile CreateBoardTile(int tileIndex, string outerBoardFixedValue)
        {
            BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);
            // A null or empty clue value marks an inner cell. A non-empty value builds a fixed
            // outer clue tile.
            if (String.IsNullOrEmpty(outerBoardFixedValue))
            {
                char arrowLetter = solutionString[tileIndex];
                if (!Char.IsDigit(arrowLetter))
                {
                    boardTile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);
                    // The tap order only swaps whether the star or the sure-empty state comes
                    // second, so a star is always one or two taps from empty.
                    if (!AppDelegate.InvertTapOrder)
                    {
                        boardTile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                        boardTile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/star_yellow.png", ContentBrush.Normal, FillShape.Square, 1);
                    }
                    else
                    {
                        boardTile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/star_yellow.png", ContentBrush.Normal, FillShape.Square, 1);
                        boardTile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                    }
                    boardTile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);
                    boardTile.Tapped += new EventHandler(tile_Tapped);
                    boardTile.Held += new EventHandler(tile_Held);
                }
                else
                {
                    boardTile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/arrow" + arrowLetter + ".png", ContentBrush.Normal, FillShape.Square, 1);
                    boardTile.CycleContent();
                }
                tiles.Add(boardTile);
            }
            else
            {
                boardTile.AddPossibleContent(BoardTileContentType.TextFixed, outerBoardFixedValue, null, ContentBrush.Subtle, FillShape.Square, 1);
                boardTile.CycleContent();
                boardTile.SetBorder(TileBorders.NoTileBorders);
                boardTile.FadeIn();
            }
            return boardTile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // Arrow cells, whose solution character is a digit, are skipped. For the rest, a star
            // picture on a cell not marked '*', or no star on a cell marked '*', fails the check
            // at the first such cell.
            for (int i = 0; i < boardSize * boardSize; i++)
            {
                BoardTile boardTile = tiles[i];

                if (!Char.IsDigit(solutionString[i]))
                {
                    if (boardTile.CurrentContentType == BoardTileContentType.Image)
                    {
                        if (solutionString[i] != '*')
                        {
                            if (highlightError)
                                HighlightError(boardTile);
                            return false;
                        }
                    }
                    else if (solutionString[i] == '*')
                    {
                        if (highlightError)
                            HighlightError(boardTile);
                        return false;
                    }
                }
            }
            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            TileStatus status = null;
            // tile.Index is the inner tile's row-major index, so it points at the same solution
            // character that CheckSolution read. The tile is set to a star or to sure-empty to
            // match it.
            if (solutionString[tile.Index] != '*')
            {
                status = tile.SelectEmptySure();
            }
            else
            {
                status = tile.SelectImage();
            }
            puzzleStatus.Add(status);
            tile.Blink(BlinkType.Background);
        }
    }
}
