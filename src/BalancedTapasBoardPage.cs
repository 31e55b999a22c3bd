/*
 * Runs a shade-the-cells puzzle whose clue cells hold up to four numbers, with a vertical line
 * drawn at a position given by the puzzle. SetupBoard splits the clue string into one token per
 * cell. CreateBoardTile then turns '.' tokens into playable cells and other tokens into fixed
 * multi-number text. CheckSolution and HighlightError require 'X' in solutionString for filled
 * cells and '.' for everything else.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System;

namespace RenteTo
{
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class BalancedTapasBoardPage : BaseBoardPage
    {
        public BalancedTapasBoardPage() : base(GameType.BalancedTapas, " •█░❶❷❸❹❺❻❼❽❾◘?")
        {
        }

        /// <summary>
        /// One token per cell, filled by SetupBoard before any tile is created: "." for a playable
        /// cell, or the digits and '?' of one clue group.
        /// </summary>
        private string[] initialSetupStrings;
        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            // int.Parse throws if field 3 is not a whole number.
            int splitIndex = int.Parse(puzzleDetails[3]);
            solutionString = puzzleDetails[4];

            initialSetupStrings = new string[boardSize * boardSize];

            int index = 0;
            // For example, "(12)." gives "12" and then ".". Inside a group only digits and '?' are
            // kept, and characters outside groups other than '.' are skipped without using a cell.
            for (int i = 0; i < initialSetup.Length; i++)
            {
                if(initialSetup[i] == '.')
                {
                    initialSetupStrings[index++] = ".";
                }
                else if (initialSetup[i] == '(')
                {
                    string tileValueString = "";

                    do
                    {
                        if (char.IsDigit(initialSetup[i]) || initialSetup[i] == '?')
                        {
                            tileValueString += initialSetup[i].ToString();
                        }
                        // Reads on until the character just consumed is ')', so every group must
                        // be closed.
                        i++;
                    } while (initialSetup[i - 1] != ')');

                    initialSetupStrings[index++] = tileValueString;
                    // i now points past ')'; stepping back lets the for loop's increment land on
                    // the next character.
                    i--;
                }
            }



            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize - 0.1f;
            SetupBoardGrid(boardSize);

            //Create BoardTiles for all tiles of Middle
            int tileIndex = 0;
            BoardTile tile = null;

            for (int row = 0; row < boardSize; row++)
            {
                for (int column = 0; column < boardSize; column++)
                {
                    tile = CreateBoardTile(tileIndex);
                    AddTileToBoardGrid(tile, row, column);
                    tileIndex++;
                }
            }

            View verticalLineView = new Android.Views.View(this);
            verticalLineView.SetBackgroundColor(AppDelegate.AccentBrush);
            // The distance is splitIndex half-tiles in float, so an odd splitIndex lands mid-tile.
            // With tileWidth 60 and splitIndex 10 the distance is 300, and the 2-pixel line starts
            // at 299 so it is centred there.
            float leftMarginDistance = tileWidth * splitIndex / 2;
            RelativeLayout.LayoutParams verticalLineParameters = new RelativeLayout.LayoutParams(2, MiddleBarView.Frame.Height);
            verticalLineParameters.TopMargin = 0;
            verticalLineParameters.LeftMargin = (int)(leftMarginDistance - 1);
            verticalLineView.LayoutParameters = verticalLineParameters;

            MiddleBarView.AddView(verticalLineView);
        }
        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);

            // Needs a token at this index; if the clue string gave fewer than boardSize*boardSize
            // tokens, the entry is null.
            string sumString = initialSetupStrings[tileIndex];

            if(sumString == ".")
            {
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
                // InvertTapOrder swaps whether sure-empty or filled comes second in the cycle; the
                // note is always last.
                if (!AppDelegate.InvertTapOrder)
                {
                    tile.AddPossibleContent(BoardTileContentType.EmptySure);
                    tile.AddPossibleContent(BoardTileContentType.FullSure);
                }
                else
                {
                    tile.AddPossibleContent(BoardTileContentType.FullSure);
                    tile.AddPossibleContent(BoardTileContentType.EmptySure);
                }


                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent);
            
                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;
            }
            else
            {
                // One to four numbers are spread over two text lines, padded with spaces; four,
                // for example, sit as two on top and two below. Other lengths add no content.
                switch (sumString.Length)
                {
                    case 1:
                        tile.AddPossibleContent(BoardTileContentType.TextFixed, sumString);
                        break;
                    case 2:
                        sumString = $"{sumString[0]}     \r\n     {sumString[1]}";
                        tile.AddPossibleContent(BoardTileContentType.TextFixed, sumString);
                        break;
                    case 3:
                        sumString = $"{sumString[0]}     {sumString[1]}\r\n   {sumString[2]}   ";
                        tile.AddPossibleContent(BoardTileContentType.TextFixed, sumString);
                        break;
                    case 4:
                        sumString = $"{sumString[0]}     {sumString[1]}\r\n{sumString[2]}     {sumString[3]}";
                        tile.AddPossibleContent(BoardTileContentType.TextFixed, sumString);
                        break;
                    default:
                        break;
                }
                // Clue tiles get no tap or hold handlers, so they stay fixed.
                tile.CycleContent();
            }
            tiles.Add(tile);
            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            for (int i = 0; i < boardSize * boardSize; i++)
            {
                BoardTile tile = tiles[i];

                // Only FullSure counts as shaded, so clue, note and empty tiles all need '.' in
                // the solution. The loop stops at the first mismatch.
                if (tile.CurrentContentType == BoardTileContentType.FullSure)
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
                // A wrong cell is set to its expected state, a filled square for 'X' or sure-empty
                // for '.', and the change is recorded in puzzleStatus before the tile blinks.
                tileStatus = tile.SelectFullShape(FillShape.Square);
            }
            else if (solutionString[tile.Index] == '.')
            {
                tileStatus = tile.SelectEmptySure();
            }
            else
            {
                // Any solution character other than 'X' or '.' throws here.
                throw new Exception("HEY !");
            }

            puzzleStatus.Add(tileStatus);
            tile.Blink(BlinkType.Opacity);
        }
    }
}
