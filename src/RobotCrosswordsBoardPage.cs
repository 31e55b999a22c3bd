/*
 * Builds and checks a RobotCrosswords board, where the player writes digits 1 to 9 into open cells
 * between black cells. SetupBoard reads the setup and solution strings and creates boardSize *
 * boardSize tiles in row-major order. CreateBoardTile uses both strings: '.' in the setup is
 * playable, 'X' in the solution is black, and anything else is a given digit. CheckSolution skips
 * black tiles and compares every other tile's text with the solution character.
 */
using Android.App;
using Android.Content.PM;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape, Label = "")]  
    public class RobotCrosswordsBoardPage : BaseBoardPage
    {
        public RobotCrosswordsBoardPage() : base(GameType.RobotCrosswords, " •█1234567890?") { }

        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];
            tileWidth = (MiddleBarView.Frame.Width / boardSize) - 0.1f;
            SetupBoardGrid(boardSize);
            int index = 0;
            BoardTile tile = null;
            for (int row = 0; row < boardSize; row++)
            {
                for (int column = 0; column < boardSize; column++)
                {
                    tile = CreateBoardTile(index);
                    AddTileToBoardGrid(tile, row, column);
                    index += 1;
                }
            }
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);
            // A '.' is checked first, so a cell is playable whatever the solution holds.
            if (initialSetup[tileIndex] == '.')
            {
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);
                // Playable tiles cycle undecided, 1 to 9, then note, regardless of boardSize.
                for (int i = 1; i <= 9; i++)
                {
                    tile.AddPossibleContent(BoardTileContentType.TextFixed, i.ToString(), null, ContentBrush.Normal, FillShape.Square, 1);
                }
                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);
                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;
            }
            else if (solutionString[tileIndex] == 'X')
            {
                tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                tile.CycleContent();
            }
            else
            {
                tile.AddPossibleContent(BoardTileContentType.TextFixed, initialSetup[tileIndex].ToString(), null, ContentBrush.Subtle, FillShape.Square, 1);
                tile.CycleContent();
            }
            tiles.Add(tile);            
            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            for (int i = 0; i < (boardSize * boardSize); ++i)
            {
                BoardTile tile = tiles[i];
                // Black cells are skipped. Every other tile, fixed or entered, must show text
                // equal to its solution character.
                if (tile.CurrentContentType != BoardTileContentType.FullSure)
                {
                    if (tile.CurrentContentType == BoardTileContentType.TextFixed)
                    {
                        if (solutionString[i].ToString() != tile.GetCurrentFixedTextValue())
                        {
                            // if we want to show user the mistake. Otherwise we would just return false without side effects.
                            if (highlightError) { HighlightError(tile); }
                            return false;
                        }
                    }
                    else
                    {
                        // if we want to show user the mistake. Otherwise we would just return false without side effects.
                        if (highlightError) { HighlightError(tile); }
                        return false;
                    }
                }
            }
            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            // The solution character is selected as the tile's text, so the digit must match one
            // of the tile's 1 to 9 contents.
            TileStatus redTile = tile.SelectTextFixedValue(solutionString[tile.Index].ToString());
            puzzleStatus.Add(redTile);
            tile.Blink(BlinkType.Opacity);
        }
    }
}
