/*
 * Builds and checks a board of coloured areas where the player marks each tile as holding an apple
 * tree or as surely empty. SetupBoard reads the area layout and the solution from puzzleDetails
 * and builds each tile inline. It colours every tile by its area letter and gives all tiles the
 * same contents: blank, sure-empty, tree and note, with the middle two swapped when
 * AppDelegate.InvertTapOrder is set. CheckSolution accepts a tree tile only where the solution is
 * not '.' and any other tile only where it is '.'. HighlightError sets the expected content and
 * records it in puzzleStatus.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using System;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class OrchardsBoardPage : BaseBoardPage
    {
        /// <summary>
        /// Twenty-five area colours indexed from the area letter 'A', so layouts can use the
        /// letters 'A' to 'Y'.
        /// </summary>
        private static Color[] areaBackgrounds = { AllColoursHelper.DarkBlue, AllColoursHelper.DarkGreen, AllColoursHelper.Gray, AllColoursHelper.DarkMagenta, AllColoursHelper.Olive, AllColoursHelper.DarkSalmon, AllColoursHelper.DarkSlateGray, AllColoursHelper.SteelBlue, AllColoursHelper.DarkGoldenrod, AllColoursHelper.DarkOrange, AllColoursHelper.DarkOrchid, AllColoursHelper.DarkTurquoise, AllColoursHelper.LightBlue, AllColoursHelper.LightGreen, AllColoursHelper.Magenta, AllColoursHelper.LimeGreen, AllColoursHelper.LightSalmon, AllColoursHelper.LightSteelBlue, AllColoursHelper.PaleGoldenrod, AllColoursHelper.Orange, AllColoursHelper.Orchid, AllColoursHelper.Turquoise, AllColoursHelper.Blue, AllColoursHelper.LightCoral, AllColoursHelper.PaleGreen };

        public OrchardsBoardPage()
            : base(GameType.Orchards, " •♣■1234567890?")
        {

        }

        protected override void SetupBoard()
        {
            string areasLayout = puzzleDetails[2];
            solutionString = puzzleDetails[3];		

            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize;

            SetupBoardGrid(boardSize);

            for (int rowCount = 0; rowCount < boardSize; rowCount++)
            {
                for (int colCount = 0; colCount < boardSize; colCount++)
                {
                    // This is the same row-major index that CheckSolution rebuilds as boardSize *
                    // rowCount + colCount, so tiles[tileIndex] lines up with both strings.
                    int tileIndex = colCount + rowCount * boardSize;

                    BoardTile tile = new BoardTile(this, tileWidth, tileIndex);

                    char tileAreaChar = areasLayout[tileIndex];
                    // Subtracting 65, the character code of 'A', turns area letters into indices:
                    // 'A' gives 0 and 'C' gives 2.
                    int tileAreaInt = (int)tileAreaChar - 65;				
                    tile.SetBackground(areaBackgrounds[tileAreaInt]);

                    tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);

                    // The setting changes only the order of the sure-empty and tree contents,
                    // deciding which one follows blank in the content list.
                    if (!AppDelegate.InvertTapOrder)
                    {
                        tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.White, FillShape.Square, 1);
                        tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/128/tree_apple.png", ContentBrush.Normal, FillShape.Square, 1);
                    }
                    else
                    {
                        tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/128/tree_apple.png", ContentBrush.Normal, FillShape.Square, 1);
                        tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.White, FillShape.Square, 1);
                    }

                    tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);

                    tile.Tapped += tile_Tapped;
                    tile.Held += tile_Held;

                    AddTileToBoardGrid(tile, rowCount, colCount);

                    // Every tile is playable here, since the board has no given clues.
                    tiles.Add(tile);
                }
            }
        }

        protected override bool CheckSolution(bool highlightError)
        {
            for (int rowCount = 0; rowCount < boardSize; rowCount++)
            {
                for (int colCount = 0; colCount < boardSize; colCount++)
                {
                    int tileIndex = boardSize * rowCount + colCount;
                    BoardTile tile = tiles[tileIndex];

                    // Blank, sure-empty and note all count as no tree, so only an Image tile
                    // counts as planted.
                    if (tile.CurrentContentType == BoardTileContentType.Image)
                    {
                        if (solutionString[tileIndex] == '.')
                        {
                            if (highlightError) HighlightError(tile);
                            return false;
                        }
                    }
                    else
                    {
                        if (solutionString[tileIndex] != '.')
                        {
                            if (highlightError) HighlightError(tile);
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            TileStatus status;

            // '.' in the solution means no tree, so the tile is set to sure-empty; any other
            // character means a tree.
            if (solutionString[tile.Index] == '.')
            {
                status = tile.SelectEmptySure();
            }
            else
            {
                status = tile.SelectImage();
            }

            puzzleStatus.Add(status);
            tile.Blink(BlinkType.Opacity);
        }
    }
}
