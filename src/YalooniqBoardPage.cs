/*
 * Runs a line-drawing puzzle on LinePathBoardTile cells. Clue cells show fixed text with L, R, U
 * and D turned into arrow glyphs; every other cell either carries path sides set by tapping its
 * borders or is filled by holding it. CheckSolution expects ContentIndex 1 where the solution has
 * 'X' and otherwise compares the side flags with the character decoded by ParseCharEsa.
 * GetSolutionString writes the board back with GetCharEsa, and HighlightError repairs one cell by
 * cycling it or by tapping the sides that differ.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;

namespace RenteTo
{
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.UserLandscape)]
    public class YalooniqBoardPage : LinePathBaseBoardPage
    {
        private string[] initialSetupSplitted;

        public YalooniqBoardPage() : base(GameType.Yalooniq) { }

        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            // The glyph replacement runs over the whole string before the split, so every L, R, U
            // or D in a clue is changed; the split then gives one token per cell, row-major.
            initialSetup = initialSetup.Replace('L', '◄').Replace('R', '►').Replace('U', '▲').Replace('D', '▼');
            solutionString = puzzleDetails[3];
            initialSetupSplitted = initialSetup.Split(' ');

            tileWidth = (float)MiddleBarView.Frame.Width / boardSize;
            SetupBoardGrid(boardSize);

            int index = 0;
            BoardTile tile = null;
            for (int r = 0; r < boardSize; r++)
            {
                for (int c = 0; c < boardSize; c++)
                {
                    tile = CreateBoardTile(index);

                    AddTileToBoardGrid(tile, r, c);

                    index += 1;
                }
            }
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            LinePathBoardTile tile = new LinePathBoardTile(this, tileWidth, tileIndex, ContentBrush.Accent, 0.8f, 6);
            tile.BorderTapped += tile_BorderTapped;
            tile.RestoreStatusTriggered += YalooniqTile_RestoreStatusTriggered;
            tile.SetBorder(TileBorders.MinTileBorders);

            // A "." token gives an open cell with a filled square as extra content, switched by
            // holding. Any other token becomes fixed clue text and gets no hold handler, though
            // border taps are still wired up.
            string currentValue = initialSetupSplitted[tileIndex];
            if (currentValue == ".")
            {
                tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.Square);
                tile.Held += YalooniqTile_Held;
            }
            else
                tile.SetBackgroundItem(BoardTileContentType.TextFixed, currentValue, null, ContentBrush.Subtle, FillShape.Square);

            tiles.Add(tile);
            return tile;
        }

        protected bool YalooniqTile_RestoreStatusTriggered(LinePathBoardTile sender, TileStatus status)
        {
            // A differing content index is restored directly; otherwise the side stored in
            // ExtraValue is passed back to BorderTapped, with false as the last argument where
            // HighlightError passes true.
            if (status.ContentIndex != sender.ContentIndex)
            {
                BoardTile tile = (BoardTile)sender;
                tile.ChangeContent(status.ContentIndex);
                return true;
            }

            return BorderTapped(sender, (TileSide)status.ExtraValue, false);
        }

        protected void YalooniqTile_Held(object sender, EventArgs e)
        {
            BoardTile tile = (BoardTile)sender;

            TileStatus currentTileStatus = tile.CycleContent();
            puzzleStatus.Add(currentTileStatus);

            CheckWinning();
        }

        protected override bool CheckSolution(bool highlightError)
        {
            if (string.IsNullOrEmpty(solutionString))
                return false;

            // if user gets here then the game is not solved correctly - find the first wrong tile and highlight it
            for (int ind = 0; ind < boardSize * boardSize; ind++)
            {
                LinePathBoardTile tile = (LinePathBoardTile)tiles[ind];

                // An 'X' cell must hold the filled square; every other cell, clue cells included,
                // must have side flags equal to the decoded solution character.
                if (solutionString[ind] == 'X')
                {
                    if (tiles[ind].ContentIndex != 1)
                    {
                        if (highlightError)
                            HighlightError(tile);
                        return false;
                    }
                }
                else
                {
                    var correctValue = ParseCharEsa(solutionString[ind]);
                    if (correctValue != (int)tile.LinePathValues)
                    {
                        if (highlightError)
                            HighlightError(tile);
                        return false;
                    }
                }
            }

            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            if (solutionString[tile.Index] == 'X')
            {
                // It's just cycling the tile contents forward
                TileStatus status = tile.CycleContent();
                puzzleStatus.Add(status);
            }
            else
            {
                LinePathBoardTile linePathTile = (LinePathBoardTile)tile;
                var correctValue = ParseCharEsa(solutionString[tile.Index]);
                TileSide correctValueTileSide = (TileSide)correctValue;
                TileSide actualTileSide = linePathTile.LinePathValues;
                // XOR to determine all the sides that need to be tapped
                TileSide changedSides = (correctValueTileSide ^ actualTileSide);

                if (Convert.ToBoolean((changedSides & TileSide.Left)))
                    BorderTapped(linePathTile, TileSide.Left, true);
                if (Convert.ToBoolean((changedSides & TileSide.Top)))
                    BorderTapped(linePathTile, TileSide.Top, true);
                if (Convert.ToBoolean((changedSides & TileSide.Right)))
                    BorderTapped(linePathTile, TileSide.Right, true);
                if (Convert.ToBoolean((changedSides & TileSide.Bottom)))
                    BorderTapped(linePathTile, TileSide.Bottom, true);
            }

            tile.Blink();
        }

        protected override string GetSolutionString()
        {
            // A cell at ContentIndex 0 is written as its side flags encoded by GetCharEsa, and any
            // other content as 'X'. The local variable hides the solutionString field.
            string solutionString = "";
            for (int i = 0; i < boardSize * boardSize; i++)
            {
                if (tiles[i].ContentIndex == 0)
                {
                    TileSide currentTileValues = ((LinePathBoardTile)tiles[i]).LinePathValues;
                    int currentValue = (int)currentTileValues;
                    solutionString += Helpers.GetCharEsa(currentValue);
                }
                else
                    solutionString += "X";
            }
            return solutionString;
        }
    }
}
