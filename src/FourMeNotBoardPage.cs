/*
 * Runs a board where each tile is a fixed block ('#'), a given flower ('X') or an open tile. An
 * open tile cycles through unknown, sure empty, flower and note, with the order of the middle two
 * set by AppDelegate.InvertTapOrder. The solution check looks only at solution positions marked
 * 'X' or '.' and compares flower images with them. Error highlighting sets the expected state on
 * the tile and records it in puzzleStatus.
 */
namespace RenteTo
{
    using System;
    using System.Diagnostics;
    using Android.App;
    using Android.Content.PM;

    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class FourMeNotBoardPage : BaseBoardPage
    {
        public FourMeNotBoardPage()
        : base(GameType.FourMeNot, " •○❶❷❸❹❺❻❼❽❾?")
        {
        }

        protected override void SetupBoard()
        {
            this.initialSetup = this.puzzleDetails[2];
            this.solutionString = this.puzzleDetails[3];

            this.tileWidth = (float)this.MiddleBarView.Frame.Width / this.boardSize;

            this.SetupBoardGrid(this.boardSize, 0);

            int tileIndex = 0;
            BoardTile tile = null;

            for (int row = 0; row < this.boardSize; row++)
            {
                for (int column = 0; column < this.boardSize; column++)
                {
                    tile = this.CreateBoardTile(tileIndex);
                    this.AddTileToBoardGrid(tile, row, column);

                    tileIndex++;
                }
            }
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, this.tileWidth, tileIndex);

            char initValue = this.initialSetup[tileIndex];

            // A block tile is fixed, subtle and full, and gets no tap handlers.
            if (initValue == '#')
            {
                tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Subtle);
                tile.CycleContent();
            }
            else if (initValue == 'X')
            {
                // A given flower shows its image over a subtle background dot that is marked as
                // notation. It gets no tap handlers.
                tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/flower_blue.png");
                tile.CycleContent();

                tile.SetBackgroundItem(BoardTileContentType.TextFixed, "●", null, ContentBrush.Subtle);
                tile.BackgroundTextAsNotation = true;
            }
            else
            {
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null);
                // This setting only swaps whether a tap reaches sure-empty or the flower first.
                // Both always come before the note.
                if (!AppDelegate.InvertTapOrder)
                {
                    tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null);
                    tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/flower_light_blue.png");
                }
                else
                {
                    tile.AddPossibleContent(BoardTileContentType.Image, null, "Images/TileContent/flower_light_blue.png");
                    tile.AddPossibleContent(BoardTileContentType.EmptySure, null, null);
                }

                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent);

                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;
            }

            this.tiles.Add(tile);

            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            int tileCount = this.boardSize * this.boardSize;
            for (int i = 0; i < tileCount; i++)
            {
                // Solution characters other than 'X' and '.' are skipped, so those tiles are never
                // checked.
                if (this.solutionString[i] == 'X' || this.solutionString[i] == '.')
                {
                    BoardTile tile = this.tiles[i];
                    // Only an image counts as a flower. Any other content, including unknown,
                    // sure-empty or a note, is treated as empty.
                    if (tile.CurrentContentType == BoardTileContentType.Image)
                    {
                        if (this.solutionString[i] != 'X')
                        {
                            if (highlightError)
                            {
                                this.HighlightError(tile);
                            }

                            return false;
                        }
                    }
                    else
                    {
                        if (this.solutionString[i] != '.')
                        {
                            if (highlightError)
                            {
                                this.HighlightError(tile);
                            }

                            return false;
                        }
                    }
                }
            }

            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            TileStatus tileStatus;
            // The tile is set to the expected state. For any other solution character the method
            // returns without recording a status or blinking.
            if (this.solutionString[tile.Index] == 'X')
            {
                tileStatus = tile.SelectImage();
            }
            else if (this.solutionString[tile.Index] == '.')
            {
                tileStatus = tile.SelectEmptySure();
            }
            else
            {
                return;
            }

            this.puzzleStatus.Add(tileStatus);
            tile.Blink(BlinkType.Opacity, null);
        }
    }
}
