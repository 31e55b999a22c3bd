/*
 * Runs a sea-marking puzzle on a boardSize-by-boardSize board with no frame. SetupBoard reads the
 * clues and solution and creates every tile in row-major order. Clue cells show a number over a
 * palm image and stay fixed, while other cells cycle through marks that include a sea image.
 * GetSolutionString and CheckSolution both reduce the board to one character per cell, 'X' for sea
 * and '.' for anything else, and HighlightError puts the expected mark on the first wrong cell.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;

namespace RenteTo
{
    [Activity(Label = "Archipelago", ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class ArchipelagoBoardPage : BaseBoardPage
    {
        public ArchipelagoBoardPage() : base(GameType.Archipelago, " •█1234567890?")
        {
        }

        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];

            // There is no frame, so the bar width is split evenly over boardSize tiles.
            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize;

            SetupBoardGrid(boardSize);

            int tileIndex = 0;
            BoardTile tile = null;


            //Create BoardTiles for all tiles of Middle
            for (int row = 0; row < boardSize; row++)
            {
                for (int column = 0; column < boardSize; column++)
                {
                    tile = CreateBoardTile(tileIndex);
                    AddTileToBoardGrid(tile, row, column);
                    tileIndex++;
                }
            }
        }
        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);
            // initialSetup has one character per cell; '.' marks a playable cell and anything else
            // a clue.
            char currentFixedValue = initialSetup[tileIndex];

            if(currentFixedValue == '.')
            {

                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
                // InvertTapOrder swaps whether sure-empty or sea comes second in the tap cycle.
                // The note content is always last.
                if (!AppDelegate.InvertTapOrder)
                {
                    tile.AddPossibleContent(BoardTileContentType.EmptySure);
                    tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/sea.png");
                }
                else
                {
                    tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/sea.png");
                    tile.AddPossibleContent(BoardTileContentType.EmptySure);
                }


                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent);
            
                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;
            }
            else
            {
                // Clue cells get no tap or hold handlers. The character is turned into a number by
                // ParseCharEsa with 'F'.
                int fixedValue = ParseCharEsa(currentFixedValue, 'F');
                tile.AddPossibleContent(BoardTileContentType.TextFixed, fixedValue.ToString());
                tile.SetBackgroundItem(BoardTileContentType.Image, null, "Images/128/palm.png", ContentBrush.Normal, FillShape.Circle, 0.3f, true);
            }
            tiles.Add(tile);
            return tile;
        }
        protected override string GetSolutionString()
        {
            // Only the sea image counts as 'X'. Undefined, sure-empty, notes and clue cells all
            // give '.', so a 3x3 board with sea only in the centre gives "....X....".
            string solutionString = "";
            for (int i = 0; i < boardSize * boardSize; i++)
            {
                BoardTile tile = tiles[i];

                if(tile.CurrentContentType == BoardTileContentType.Image)
                {
                    solutionString += 'X';
                }
                else
                {
                    solutionString += '.';
                }
            }
            return solutionString;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // A null or empty solution never counts as solved.
            if(string.IsNullOrEmpty(solutionString))
            {
                return false;
            }

            for (int i = 0; i < boardSize * boardSize; i++)
            {
                BoardTile tile = tiles[i];

                // Clue cells are never Image, so the solution must hold '.' at their positions for
                // the board to pass.
                if (tile.CurrentContentType == BoardTileContentType.Image)
                {
                    if (solutionString[i] != 'X')
                    {
                        if (highlightError)
                        {
                            HighlightError(tile);
                        }
                        return false;
                    }
                }
                else if (solutionString[i] != '.')
                {
                    if (highlightError)
                    {
                        HighlightError(tile);
                    }
                    return false;
                }
            }
            return true;
        }
        protected override void HighlightError(BoardTile tile)
        {
            TileStatus tileStatus;

            if (solutionString[tile.Index] == 'X')
            {
                tileStatus = tile.SelectImage();
            }
            else if (solutionString[tile.Index] == '.')
            {
                tileStatus = tile.SelectEmptySure();
            }
            else
            {
                // Any solution character other than 'X' or '.' throws here.
                throw new System.Exception("HEY !");
            }

            puzzleStatus.Add(tileStatus);
            tile.Blink(BlinkType.Opacity);
        }
    }
}
