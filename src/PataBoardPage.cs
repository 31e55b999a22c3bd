/*
 * Builds and checks a paint-or-leave board whose clue tiles can carry up to four numbers.
 * SetupBoard first parses initialSetup into one string per tile in initialSetupStrings, then
 * creates tiles in row-major order. CreateBoardTile reads that array, so parsing must come first.
 * Playable tiles cycle through blank, sure-empty, painted and note, with the middle two swapped
 * under AppDelegate.InvertTapOrder, while clue tiles lay out their numbers in a set text pattern.
 * CheckSolution requires painted tiles where the solution has 'X' and every other tile, clues
 * included, where it has '.'.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using System;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class PataBoardPage : BaseBoardPage
    {
        /// <summary>
        /// One entry per tile: '.' for a playable tile, otherwise the digits and '?' of its clue
        /// group.
        /// </summary>
        string[] initialSetupStrings;

        public PataBoardPage()
            : base(GameType.Pata, " •█░❶❷❸❹❺❻❼❽❾◘?")
        { 
        }

        protected override void SetupBoard()													
        {
            initialSetup = puzzleDetails[2];													
            string regionsLayout = puzzleDetails[3];											
            solutionString = puzzleDetails[4];													

            // Sized by boardSize rather than by the input length, because one clue group spans
            // several characters.
            initialSetupStrings = new string[(boardSize * boardSize)];							

            int initialSetupStringsIndex = 0;
            // Only '.' and groups starting with '(' fill an entry; any other character between
            // them is skipped.
            for (int i = 0; i < initialSetup.Length; i++)
            {
                if (initialSetup[i] == '.')
                {
                    initialSetupStrings[initialSetupStringsIndex++] = ".";
                }
                else if (initialSetup[i] == '(')
                {
                    string numbersString = "";
                    // Collects digits and '?' up to and including the closing ')'. For '(12).',
                    // the group yields '12' and i ends one past the ')'.
                    do
                    {
                        if (Char.IsDigit(initialSetup[i]) || initialSetup[i] == '?')
                        {
                            numbersString = numbersString + initialSetup[i];
                        }
                        ++i;
                    } while (initialSetup[i - 1] != ')');

                    initialSetupStrings[initialSetupStringsIndex++] = numbersString;

                    // Steps back onto the ')' so the for loop's increment lands on the next
                    // character; in the '(12).' example, i goes from 4 back to 3 and then on to
                    // the '.' at 4.
                    --i;
                }
            }

            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize - 0.1f;							

            SetupBoardGrid(boardSize);																	

            int tileIndex = 0;																			
            BoardTile boardTile = null;																	

            for (int rowCount = 0; rowCount < boardSize; rowCount++)									
            {
                for (int colCount = 0; colCount < boardSize; colCount++)
                {
                    boardTile = CreateBoardTile(tileIndex);												
                    AddTileToBoardGrid(boardTile, rowCount, colCount);									
                    tileIndex++;
                }
            }	
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);									

            string value = initialSetupStrings[tileIndex];												
            if (value == ".")
            {
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);

                if (!AppDelegate.InvertTapOrder)
                {
                    tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                    tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                }
                else
                {
                    tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                    tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null, ContentBrush.Normal, FillShape.Square, 1);
                }

                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);

                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;
            }
            else
            {
                // Spreads the numbers over the tile: two sit at opposite corners, three as a pair
                // above a centred one, and four as two rows of two.
                switch (value.Length)
                {
                    case 1:
                        tile.AddPossibleContent(BoardTileContentType.TextFixed, value, null, ContentBrush.Normal, FillShape.Square, 1);
                        break;
                    case 2:
                        value = string.Format("{0}     \r\n     {1}", value[0], value[1]);
                        tile.AddPossibleContent(BoardTileContentType.TextFixed, value, null, ContentBrush.Normal, FillShape.Square, 1);
                        break;
                    case 3:
                        value = String.Format("{0}     {1}\r\n   {2}   ", value[0], value[1], value[2]);
                        tile.AddPossibleContent(BoardTileContentType.TextFixed, value, null, ContentBrush.Normal, FillShape.Square, 1);
                        break;
                    case 4:
                        value = String.Format("{0}     {1}\r\n{2}     {3}", value[0], value[1], value[2], value[3]);
                        tile.AddPossibleContent(BoardTileContentType.TextFixed, value, null, ContentBrush.Normal, FillShape.Square, 1);
                        break;
                    // A clue with more than four characters adds no content.
                    default:
                        break;
                }

                tile.CycleContent();
            }

            tiles.Add(tile);																			
            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            for (int index = 0; index < boardSize * boardSize; index++)
            {
                BoardTile tile = tiles[index];														

                // Painted tiles need 'X' and every other tile needs '.', so clue tiles are correct
                // only where the solution has '.'.
                if (tile.CurrentContentType == BoardTileContentType.FullSure)
                {
                    if (solutionString[index] != 'X')
                    {
                        if (highlightError) HighlightError(tile);
                        return false;
                    }
                }
                else
                {
                    if (solutionString[index] != '.')
                    {
                        if (highlightError) HighlightError(tile);
                        return false;
                    }
                }
            }
            return true;																				
        }

        protected override void HighlightError(BoardTile tile)
        {
            TileStatus status;

            // Expects only 'X' or '.' in solutionString, and any other character throws.
            if (solutionString[tile.Index] == 'X')
            {
                status = tile.SelectFullShape(FillShape.Square);
            }
            else if (solutionString[tile.Index] == '.')
            {
                status = tile.SelectEmptySure();
            }
            else
            {
                throw new Exception("HEY !");
            }

            puzzleStatus.Add(status);
            tile.Blink(BlinkType.Opacity);
        }
    }
}
