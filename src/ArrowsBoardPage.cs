/*
 * Runs an arrow puzzle where the player sets arrows on a frame of tiles around a grid of fixed
 * numbers. SetupBoard creates the frame tiles clockwise, each tagged with its side and offered
 * three arrow images chosen for that side, then fills the middle with fixed number tiles from
 * initialSetup. Only frame tiles go into tiles, so CheckSolution, HighlightError and
 * GetSolutionString each work on one digit per frame tile, the arrow image number, compared with
 * solutionString. CreateQuickInputPanel lays out the same images for quick input.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Widget;
using System;
using System.Linq;

namespace RenteTo
{
    [Activity(Label = "Arrows", ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class ArrowsBoardPage : BaseBoardPage
    {
        #region Instance Members
        /// <summary>
        /// Arrow image numbers in groups of three per side: Left uses entries 0 to 2, Top 3 to 5,
        /// Right 6 to 8 and Bottom 9 to 11. Each number serves both as the image file suffix and as
        /// the digit written in the solution.
        /// </summary>
        int[] arrowIndexes = new int[12] { 9, 6, 3, 1, 2, 3, 7, 4, 1, 7, 8, 9 };
        #endregion

        #region Constructors
        public ArrowsBoardPage() : base(GameType.Arrows, " ←↑→↓?")
        {
        }
        #endregion

        #region Base Members
        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];

            //leave one tile width from the left and from the right
            int boardSizePlusFrame = boardSize + 2;

            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSizePlusFrame;

            SetupBoardGrid(boardSizePlusFrame);

            // tileIndex numbers frame tiles clockwise from the top-left: top left to right, right
            // top to bottom, bottom right to left, then left bottom to top. A 4x4 board thus gives
            // indexes 0 to 15, and solutionString needs 16 digits.
            int tileIndex = 0;
            BoardTile tile = null;
            int currentColumn = 0;
            int currentRow = 0;

            //Top outer board
            for (int column = 1; column < boardSizePlusFrame - 1; column++)
            {
                tile = CreateBoardTile(tileIndex, TileSide.Top);
                currentColumn = column;
                currentRow = 0;
                AddTileToBoardGrid(tile, currentRow, currentColumn);
                tileIndex++;
            }

            //Right outer board
            for (int row = 1; row < boardSizePlusFrame - 1; row++)
            {
                tile = CreateBoardTile(tileIndex, TileSide.Right);
                currentColumn = boardSizePlusFrame - 1; 
                currentRow = row;
                AddTileToBoardGrid(tile, currentRow, currentColumn);
                tileIndex++;
            }

            //Bottom outer board
            for (int column = boardSizePlusFrame - 2; column >= 1; column--)
            {
                tile = CreateBoardTile(tileIndex, TileSide.Bottom);
                currentColumn = column;
                currentRow = boardSizePlusFrame - 1;
                AddTileToBoardGrid(tile, currentRow, currentColumn);
                tileIndex++;
            }

            //Left outer board
            for (int row = boardSizePlusFrame - 2; row >= 1; row--)
            {
                tile = CreateBoardTile(tileIndex, TileSide.Left);
                currentColumn = 0;
                currentRow = row;
                AddTileToBoardGrid(tile, currentRow, currentColumn);
                tileIndex++;
            }


            // Inner number tiles use their own row-major index from 0 and are not added to tiles,
            // so they are outside every check.
            int initialSetupIndex = 0;
            //Create BoardTiles for all tiles of Middle
            for (currentRow = 1; currentRow < boardSizePlusFrame - 1; currentRow++)
            {
                for (currentColumn = 1; currentColumn < boardSizePlusFrame - 1; currentColumn++)
                {
                    tile = CreateInnerBoardTile(initialSetupIndex, initialSetup[initialSetupIndex].ToString());
                    AddTileToBoardGrid(tile, currentRow, currentColumn);
                    initialSetupIndex++;
                }
            }
        }

        protected BoardTile CreateBoardTile(int tileIndex, TileSide boardSide)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);

            tile.AddPossibleContent(BoardTileContentType.EmptyUndefined);

            // The side is stored as an int in Tag and read back by the check, highlight and
            // solution methods to pick the arrow group.
            tile.Tag = (int)boardSide;

            // Content order is fixed: 0 is undefined, 1 to 3 are the side's arrows and 4 is the
            // note. The other methods map ContentIndex 1 to 3 back to arrow numbers by subtracting
            // 1.
            for (int i = 0; i < 3; i++)
            {
                tile.AddPossibleContent(BoardTileContentType.Image, null, $"Images/TileContent/arrow{GetArrowImageIndexes(boardSide, i)}.png");
            }

            tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent);

            tile.Tapped += tile_Tapped;
            tile.Held += tile_Held;
            tiles.Add(tile);
            return tile;
        }
        private int GetArrowImageIndexes(TileSide boardSide, int index)
        {
            // For example, Right with index 1 returns arrowIndexes[7], which is 4. An unknown side
            // returns 0.
            switch (boardSide)
            {
                case TileSide.Left:
                    return arrowIndexes[index];
                case TileSide.Top:
                    return arrowIndexes[index + 3];
                case TileSide.Right:
                    return arrowIndexes[index + 6];
                case TileSide.Bottom:
                    return arrowIndexes[index + 9];
                default:
                    return 0;
            }
        }

        protected BoardTile CreateInnerBoardTile(int tileIndex, string innerBoardFixedValue)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);
            tile.AddPossibleContent(BoardTileContentType.TextFixed, innerBoardFixedValue, null, ContentBrush.Subtle);
            tile.CycleContent();
            tile.FadeIn();
            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            if (string.IsNullOrEmpty(solutionString))
            {
                return false;
            }

            // Runs over solutionString.Length tiles, so it expects one digit per frame tile.
            for (int i = 0; i < solutionString.Length; i++)
            {
                BoardTile tile = tiles[i];

                TileSide tileSide = (TileSide)(int)tile.Tag;

                int arrowImageIndex = -1;
                // Undefined, note and any index outside 1 to 3 leave -1 and fail.
                if(tile.ContentIndex > 0 && tile.ContentIndex < 4)
                {
                    arrowImageIndex = GetArrowImageIndexes(tileSide, tile.ContentIndex - 1);
                }

                if (arrowImageIndex != -1)
                {
                    // The comparison is done as text: a Top tile on ContentIndex 2 gives 2 and
                    // passes only if the solution digit is '2'.
                    if (arrowImageIndex.ToString() == solutionString[i].ToString())
                    {
                        continue;
                    }
                }

                if (highlightError)
                {
                    HighlightError(tile);
                }
                return false;
            }

            return true;
        }
        protected override void HighlightError(BoardTile tile)
        {
            // The old status is captured before ContentIndex changes, so the recorded TileStatus
            // holds both states.
            TileStatus oldTileStatus = new TileStatus(tile);
            TileSide tileSide = (TileSide)(int)tile.Tag;

            // Looks for the solution digit among this side's three arrows. If none matches,
            // ContentIndex is left unchanged, but a status is still recorded and the tile blinks.
            for(int i = 0; i < 3; i++)
            {
                if (GetArrowImageIndexes(tileSide, i).ToString() == solutionString[tile.Index].ToString())
                {
                    tile.ContentIndex = (i + 1);
                    break;
                }
            }

            TileStatus tileStatus = new TileStatus(tile, oldTileStatus);
            puzzleStatus.Add(tileStatus);
            tile.Blink(BlinkType.Opacity);
        }

        protected override string GetSolutionString()
        {
            string solutionString = "";

            for (int i = 0; i < tiles.Count; i++)
            {
                BoardTile tile = tiles[i];

                TileSide tileSide = (TileSide)(int)tile.Tag;
                // Content 1 to 3 are the side's arrows; an empty or noted tile gives 0, no arrow.
                int imageNumber = tile.ContentIndex > 0 && tile.ContentIndex < 4 ? GetArrowImageIndexes(tileSide, tile.ContentIndex - 1) : 0;

                solutionString += imageNumber.ToString();
            }
            return solutionString;
        }
        #endregion

        #region QuickInputPanel
        protected override void CreateQuickInputPanel()
        {
            bottomPanelInitialized = true;
            // The panel is created in AdViewContainer, and the flag is set before it is filled.
            quickInputPanel = new QuickInputPanel(this, AdViewContainer);

            TileSide boardSide = TileSide.Top;
            // Panel order is empty first, then the three arrows of Top, Right, Bottom and Left, 13
            // tiles in all. Some image numbers appear under two sides, such as 3 for Top and Left.
            quickInputPanel.AddQuickInputTile(BoardTileContentType.EmptyUndefined);
            for (int i = 0; i < 3; i++)
            {
                quickInputPanel.AddQuickInputTile(BoardTileContentType.Image, null, $"Images/TileContent/arrow{GetArrowImageIndexes(boardSide, i)}.png");
            }

            boardSide = TileSide.Right;
            for (int i = 0; i < 3; i++)
            {
                quickInputPanel.AddQuickInputTile(BoardTileContentType.Image, null, $"Images/TileContent/arrow{GetArrowImageIndexes(boardSide, i)}.png");
            }

            boardSide = TileSide.Bottom;
            for (int i = 0; i < 3; i++)
            {
                quickInputPanel.AddQuickInputTile(BoardTileContentType.Image, null, $"Images/TileContent/arrow{GetArrowImageIndexes(boardSide, i)}.png");
            }

            boardSide = TileSide.Left;
            for (int i = 0; i < 3; i++)
            {
                quickInputPanel.AddQuickInputTile(BoardTileContentType.Image, null, $"Images/TileContent/arrow{GetArrowImageIndexes(boardSide, i)}.png");
            }
        }
        #endregion
    }
}
