/*
 * Builds a letter-placement board with an inner boardSize-by-boardSize grid of cycling tiles
 * inside a frame of fixed clue tiles, and checks it against a solution string. SetupBoard reads
 * the puzzle fields and derives the letter set from which of D to G occur in the solution. It then
 * lays the frame clues clockwise from initialSetup and creates the inner tiles through
 * CreateBoardTile, which offers only those letters. CheckSolution walks the inner tiles in
 * row-major order against solutionString, and HighlightError sets the expected content on the
 * first wrong tile and records the change in puzzleStatus.
 */
using Android.App;
using Android.Content.PM;
using System;

namespace RenteTo
{
    [Activity(Label = "Abcd", ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class AbcBoardPage : BaseBoardPage
    {
        /// <summary>
        /// Optional givens with one character per inner cell; a space, or an empty string for the
        /// whole field, leaves the cell playable.
        /// </summary>
        private string boardString = "";

        public AbcBoardPage() : base(GameType.Abc, " •ABCD?")
        {
        }

        protected override void SetupBoard()
        {
            // Fields 2 to 4 of puzzleDetails are the frame clues, the solution and the givens. The
            // solution must be set before the tile loops below, since CreateBoardTile reads it.
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];
            boardString = puzzleDetails[4];

            // One extra tile on each side holds the clues, so a 5x5 puzzle uses a 7x7 grid.
            int boardSizePlusFrame = boardSize + 2;

            string availableChars = " •ABC";
            string title = "Abc";

            // Each extra letter is added only if it occurs in the solution. The checks are
            // independent, so a solution with E but no D still offers E.
            if (solutionString.Contains("D"))
            {
                title += "+d";
                availableChars += "D";
            }

            if (solutionString.Contains("E"))
            {
                title += "e";
                availableChars += "E";
            }

            if (solutionString.Contains("F"))
            {
                title += "f";
                availableChars += "F";
            }

            if (solutionString.Contains("G"))
            {
                title += "g";
                availableChars += "G";
            }

            // The note panel gets the same letters the tiles offer, between the blank and dot
            // marks and the trailing '?'.
            availableChars += "?";

            noteInputPanel.AvailableNoteChars = availableChars;
            TopLabel.Text = Title = title;

            // The bar width is divided by the framed size so the clue frame and the grid together
            // fill it.
            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSizePlusFrame;

            SetupBoardGrid(boardSizePlusFrame);

            // tileIndex stays 0 through the four frame loops, so every frame tile carries index 0
            // and the inner tiles start numbering at 0.
            int tileIndex = 0;
            int initialSetupIndex = 0;
            BoardTile tile = null;

            //Top outer board
            for (int column = 1; column < boardSizePlusFrame - 1; column++)
            {
                // initialSetup is read clockwise: top left to right, right top to bottom, bottom
                // right to left, then left bottom to top. It therefore needs 4 * boardSize
                // characters, 20 for a 5x5 board.
                tile = CreateOuterBoardTile(tileIndex, initialSetup[initialSetupIndex].ToString());
                AddTileToBoardGrid(tile, 0, column);
                initialSetupIndex++;
            }

            //Right outer board
            for (int row = 1; row < boardSizePlusFrame - 1; row++)
            {
                tile = CreateOuterBoardTile(tileIndex, initialSetup[initialSetupIndex].ToString());
                AddTileToBoardGrid(tile, row, boardSizePlusFrame - 1);
                initialSetupIndex++;
            }

            //Bottom outer board
            for (int column = boardSizePlusFrame - 2; column >= 1; column--)
            {
                tile = CreateOuterBoardTile(tileIndex, initialSetup[initialSetupIndex].ToString());
                AddTileToBoardGrid(tile, boardSizePlusFrame - 1, column);
                initialSetupIndex++;
            }

            //Left outer board
            for (int row = boardSizePlusFrame - 2; row >= 1; row--)
            {
                tile = CreateOuterBoardTile(tileIndex, initialSetup[initialSetupIndex].ToString());
                AddTileToBoardGrid(tile, row, 0);
                initialSetupIndex++;
            }


            //Create BoardTiles for all tiles of Middle
            for (int row = 1; row < boardSizePlusFrame - 1; row++)
            {
                for (int column = 1; column < boardSizePlusFrame - 1; column++)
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

            // A given cell shows its letter in the subtle brush and gets no tap or hold handlers,
            // so it cannot be changed. CycleContent moves it onto that single content.
            if (!string.IsNullOrEmpty(boardString) && boardString[tileIndex] != ' ')
            {
                tile.AddPossibleContent(BoardTileContentType.TextFixed, boardString[tileIndex].ToString(), null, ContentBrush.Subtle);
                tile.CycleContent();
                tiles.Add(tile);
                return tile;
            }

            // Tap order for a playable cell is undefined, sure-empty, A, B, C, any extra letters,
            // and finally a note in the accent brush.
            tile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
            tile.AddPossibleContent(BoardTileContentType.EmptySure);


            tile.AddPossibleContent(BoardTileContentType.TextFixed, "A");
            tile.AddPossibleContent(BoardTileContentType.TextFixed, "B");
            tile.AddPossibleContent(BoardTileContentType.TextFixed, "C");

            if (solutionString.Contains("D"))
            {
                tile.AddPossibleContent(BoardTileContentType.TextFixed, "D");
            }

            if (solutionString.Contains("E"))
            {
                tile.AddPossibleContent(BoardTileContentType.TextFixed, "E");
            }

            if (solutionString.Contains("F"))
            {
                tile.AddPossibleContent(BoardTileContentType.TextFixed, "F");
            }

            if (solutionString.Contains("G"))
            {
                tile.AddPossibleContent(BoardTileContentType.TextFixed, "G");
            }

            tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent);

            tile.Tapped += tile_Tapped;
            tile.Held += tile_Held;
            tiles.Add(tile);
            return tile;
        }
        /// <summary>
        /// Frame clue tiles show one fixed character without borders and are kept out of tiles, so
        /// the checks never visit them.
        /// </summary>
        private BoardTile CreateOuterBoardTile(int tileIndex, string outerBoardFixedValue)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);

            tile.AddPossibleContent(BoardTileContentType.TextFixed, outerBoardFixedValue, null, ContentBrush.Subtle);
            tile.CycleContent();
            tile.SetBorder(TileBorders.NoTileBorders);
            tile.FadeIn();
            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // Stops at the first mismatch, so at most one tile is highlighted per call. A given
            // tile is TextFixed too and is compared like a placed letter.
            for (int i = 0; i < boardSize * boardSize; i++)
            {
                BoardTile tile = tiles[i];

                if (tile.CurrentContentType == BoardTileContentType.TextFixed)
                {
                    // Only the first character of the fixed text is compared.
                    if (tile.GetCurrentFixedTextValue()[0] != solutionString[i])
                    {
                        if (highlightError)
                        {
                            HighlightError(tile);
                        }
                        return false;
                    }
                }
                else
                {
                    // Any non-letter content, such as undefined, sure-empty or a note, is correct
                    // only where the solution has a space.
                    if (solutionString[i] != ' ')
                    {
                        if (highlightError)
                        {
                            HighlightError(tile);
                        }
                        return false;
                    }
                }
            }
            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            // tile.Index maps straight into solutionString because inner tiles were numbered from
            // 0.
            char neededTile = solutionString[tile.Index];
            TileStatus tileStatus;

            if (neededTile != ' ')
            {
                // A letter cell gets its letter and a space gets a sure-empty mark. The returned
                // TileStatus is kept in puzzleStatus before the tile blinks.
                tileStatus = tile.SelectTextFixedValue(solutionString[tile.Index].ToString());
            }
            else
            {
                tileStatus = tile.SelectEmptySure();
            }

            puzzleStatus.Add(tileStatus);
            tile.Blink(BlinkType.Opacity);
        }
    }
}
