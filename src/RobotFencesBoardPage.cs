/*
 * Builds and checks a RobotFences board: a number grid split into regions by a border layout,
 * where each playable cell takes a value from 1 to boardSize. SetupBoard reads the setup, border
 * layout and solution, sets the note characters, creates the tiles row by row, and then draws the
 * borders. CheckSolution encodes each shown number with Helpers.GetCharEsa and compares it with
 * the solution character. HighlightError goes the other way with ParseCharEsa.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape, Label = "")]
    public class RobotFencesBoardPage : BaseBoardPage
    {
        string bordersLayout = "";


        public RobotFencesBoardPage() : base(GameType.RobotFences, " 123456789?") { }

        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            bordersLayout = puzzleDetails[3];
            solutionString = puzzleDetails[4];            
            // input panel chars
            string noteChars = " ";
            // Note characters are a space, then 1 to boardSize, then '?'. For example, boardSize 5
            // gives " 12345?".
            for (int maxi = 0; maxi < boardSize; ++maxi)
            {
                noteChars += (maxi + 1).ToString();
            }
            noteChars += "?";
            noteInputPanel.AvailableNoteChars = noteChars;
            // Subtracting 0.1 keeps the row of tiles just under the frame width. For example,
            // 500/5 - 0.1 = 99.9.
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
            // create borders
            BorderUp(bordersLayout, TileBorders.Thickness.ThickThickness, TileBorders.Thickness.MinThickness);
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);            
            // '.' marks a playable cell. Any other setup character is decoded with ParseCharEsa
            // and shown as a fixed number.
            if (initialSetup[tileIndex] == '.')
            {
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);
                // Playable tiles cycle undecided, then 1 to boardSize, then note.
                for (int i = 0; i < boardSize; ++i)
                {
                    tile.AddPossibleContent(BoardTileContentType.TextFixed, (i + 1).ToString(), null, ContentBrush.Normal, FillShape.Square, 1);
                }
                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);
                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;
                tiles.Add(tile);
            }
            else
            {
                tile.AddPossibleContent(BoardTileContentType.TextFixed, ParseCharEsa(initialSetup[tileIndex]).ToString(), null, ContentBrush.Subtle, FillShape.Square, 1);
                tile.CycleContent();
                tiles.Add(tile);
            }
            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // Fixed tiles are TextFixed too, so they are checked with the same round trip from
            // text to int to encoded character.
            for (int i = 0; i < (boardSize * boardSize); ++i)
            {                
                BoardTile tile = tiles[i];
                if (tile.CurrentContentType == BoardTileContentType.TextFixed)
                {
                    string tileString = tile.GetCurrentFixedTextValue();
                    char tileChar = Helpers.GetCharEsa(int.Parse(tileString));
                    // wrongly placed value                        
                    if (tileChar != solutionString[i])
                    {
                        // if we want to show user the mistake. Otherwise we would just return false without side effects.
                        if (highlightError) { HighlightError(tile); }
                        return false;
                    }
                }
                else
                {
                    // A tile that shows no number fails.
                    if (highlightError) { HighlightError(tile); }
                    return false;
                }
            }
            return true;
        }
        
        protected override void HighlightError(BoardTile tile)
        {
            char solutionChar = solutionString[tile.Index];
            // Decoding the solution character gives the number text that the tile offers as one of
            // its contents.
            int solutionValue = ParseCharEsa(solutionChar);
            TileStatus redTile = tile.SelectTextFixedValue(solutionValue.ToString());
            puzzleStatus.Add(redTile);
            tile.Blink(BlinkType.Opacity);
        }
    }
}
