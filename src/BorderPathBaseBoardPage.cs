/*
 * Runs the board page for a puzzle where the player marks tile borders, and keeps the two sides of
 * each shared edge in agreement. Taps, restores, hints and the fill-border button all go through
 * SetTileBorder. SetTileBorder mirrors the status onto the adjacent tile, and for user actions it
 * records a before/after snapshot in puzzleStatus and re-checks for a win. CheckSolution compares
 * each tile's marked sides with one character of solutionString. When highlighting is on,
 * HighlightError corrects the first mismatching tile by toggling only the sides that differ.
 */
using Java.Interop;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using Convert = System.Convert;
using ObraVel;
using Android.Util;
using Java.Util;

namespace RenteTo
{

    [Activity(Label = "BorderPathBoardPage", ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class BorderPathBaseBoardPage : BaseBoardPage
    {
        /// <summary>
        /// When false, taps on the outer edge of the board are ignored by tile_BorderTapped.
        /// </summary>
        protected bool allowBoardBorderTaps = true;
        public BorderPathBaseBoardPage()
        {
        }
        public BorderPathBaseBoardPage(GameType gameType, string possibleInput = null)
            : base(gameType, possibleInput)
        {
            hasQuickInputPanel = false;
            // An undo can return the board to a solved state, so the win check is repeated after
            // each undo.
            UndoFired += BorderPathBaseBoardPage_UndoFired;
        }

        void BorderPathBaseBoardPage_UndoFired(object sender, EventArgs e)
        {
            CheckWinning();
        }

        /// <summary>
        /// Reapplies the four saved statuses in GetBorderIndex order (Left, Top, Right, Bottom).
        /// History is off, so restoring adds no undo entries, though neighbors are still updated to
        /// match.
        /// </summary>
        public bool tile_RestoreBorderTriggered(BorderPathBoardTile sender, BorderStatus[] borderStatus)
        {
            SetTileBorder(sender, TileSide.Left, borderStatus[GetBorderIndex(TileSide.Left)], false);
            SetTileBorder(sender, TileSide.Right, borderStatus[GetBorderIndex(TileSide.Right)], false);
            SetTileBorder(sender, TileSide.Top, borderStatus[GetBorderIndex(TileSide.Top)], false);
            SetTileBorder(sender, TileSide.Bottom, borderStatus[GetBorderIndex(TileSide.Bottom)], false);
            return true;
        }

        protected bool tile_BorderTapped(BorderPathBoardTile sender, TileSide tapPosition)
        {
            // Outer-edge taps are filtered only when the flag is off; otherwise every side is
            // cycled to its next status.
            if (!allowBoardBorderTaps)
            {
                if (IsTapOnBoardBorder(sender, tapPosition))
                    return false;
            }
            BorderStatus newStatus = BorderPathBoardTile.GetNextStatus(sender.CurrentBorderStatus[GetBorderIndex(tapPosition)]);
            return SetTileBorder(sender, tapPosition, newStatus, true);
        }

        /// <summary>
        /// Uses the tile index to find its position on the edge. For example, with boardSize 5,
        /// index 10 gives 10 % 5 == 0, so it is in the left column and a Left tap is on the border.
        /// Index 9 gives (9 + 1) % 5 == 0, so it is in the right column.
        /// </summary>
        protected bool IsTapOnBoardBorder(BorderPathBoardTile sender, TileSide tapPosition)
        {
            if ((sender.Index % boardSize == 0) && tapPosition == TileSide.Left)
                return true;
            if (((sender.Index + 1) % boardSize == 0) && tapPosition == TileSide.Right)
                return true;
            if ((sender.Index < boardSize) && tapPosition == TileSide.Top)
                return true;
            if ((sender.Index / columnsX.Length >= rowsY.Length - 1) && tapPosition == TileSide.Bottom)
                return true;
            return false;
        }
        private bool SetTileBorder(BorderPathBoardTile tile, TileSide side, BorderStatus newStatus, bool addToHistory)
        {
            // The neighbor is updated first, so the shared edge shows the same status from both
            // tiles; only the tile itself is captured in the snapshots.
            SetNeighborTile(tile, side, newStatus);
            TileStatus tileStatus = null;
            // The snapshot is taken before the change, so the history entry built below holds both
            // the old and the new state for undo.
            if (addToHistory)
                tileStatus = new TileStatus(tile);
            tile.SetBorderSideStatus(side, newStatus, true);
            if (addToHistory)
            {
                TileStatus newTileStatus = new TileStatus(tile, tileStatus);
                puzzleStatus.Add(newTileStatus);
                CheckWinning();
            }
            // Always reports success, so callers cannot detect a rejected change here.
            return true;

        }
        /// <summary>
        /// Finds the adjacent tile by index offset: -1 for left, -boardSize for up, +1 for right,
        /// +boardSize for down. Each case is guarded by the row or column, so edge tiles have no
        /// neighbor to update. For example, index 7 on a 5-wide board with side Top sets the Bottom
        /// side of tile 2.
        /// </summary>
        private void SetNeighborTile(BorderPathBoardTile tile, TileSide side, BorderStatus newStatus)
        {
            int column = GetColumn(tile);
            int row = GetRow(tile);
            switch (side)
            {
                case TileSide.Left:
                    if (column > 0)
                    {
                        BorderPathBoardTile neighborTile = (BorderPathBoardTile)tiles[tile.Index - 1];
                        neighborTile.SetBorderSideStatus(TileSide.Right, newStatus, true);
                        
                    }

                    break;
                case TileSide.Top:
                    if (row > 0)
                    {
                        BorderPathBoardTile neighborTile = (BorderPathBoardTile)tiles[tile.Index - boardSize];
                        neighborTile.SetBorderSideStatus(TileSide.Bottom, newStatus, true);
                        
                    }
                    break;
                case TileSide.Right:
                    if (column < columnsX.Length - 1)
                    {
                        BorderPathBoardTile neighborTile = (BorderPathBoardTile)tiles[tile.Index + 1];
                        neighborTile.SetBorderSideStatus(TileSide.Left, newStatus, true);
                        
                    }
                    break;
                case TileSide.Bottom:
                    if (row < rowsY.Length - 1)
                    {
                        BorderPathBoardTile neighborTile = (BorderPathBoardTile)tiles[tile.Index + boardSize];
                        neighborTile.SetBorderSideStatus(TileSide.Top, newStatus, true);
                        
                    }
                    break;
            }
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // With no solution loaded, the puzzle can never count as solved.
            if (string.IsNullOrEmpty(solutionString))
            {
                return false;
            }

            for (int i = 0; i < (boardSize * boardSize); i++)
            {
                BorderPathBoardTile tile = (BorderPathBoardTile)tiles[i];
                // Each tile has one character of the solution string, read as a combination of
                // TileSide flags and compared with the sides the tile has marked.
                int tileSolution = ParseCharEsa(solutionString[i], 'F');
                if (tileSolution != (int)tile.MarkedBorderPath)
                {
                    if (highlightError)
                    {
                        HighlightError(tile);
                    }
                    // Returns at the first mismatch, so at most one tile is highlighted per check.
                    return false;


                }
            }
            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            TileStatus oldStatus = new TileStatus(tile);
            BorderPathBoardTile borderTile = (BorderPathBoardTile)tile;
            int correctBorderInt = ParseCharEsa(solutionString[tile.Index], 'F');
            TileSide correctBorder = (TileSide)correctBorderInt;

            TileSide currentBorder = borderTile.MarkedBorderPath;
            // XOR leaves just the sides that differ. For example, correct Left|Top against current
            // Left|Right gives Top|Right, so only those two sides are toggled and the tile ends up
            // matching the solution.
            TileSide differences = correctBorder ^ currentBorder;
            if (Convert.ToBoolean(differences & TileSide.Left))
            {
                ToggleSideBorder(borderTile, TileSide.Left);
            }
            if (Convert.ToBoolean(differences & TileSide.Top))
            {
                ToggleSideBorder(borderTile, TileSide.Top);
            }
            if (Convert.ToBoolean(differences & TileSide.Right))
            {
                ToggleSideBorder(borderTile, TileSide.Right);
            }
            if (Convert.ToBoolean(differences & TileSide.Bottom))
            {
                ToggleSideBorder(borderTile, TileSide.Bottom);
            }

            // The whole correction is saved as one history entry, because the toggles themselves
            // ran with history off.
            TileStatus newStatus = new TileStatus(tile, oldStatus);
            puzzleStatus.Add(newStatus);
            tile.Blink(BlinkType.Opacity);
        }

        void ToggleSideBorder(BorderPathBoardTile borderPathTile, TileSide tileSide)
        {
            if (borderPathTile.CurrentBorderStatus[GetBorderIndex(tileSide)] == BorderStatus.Marked)
            {
                SetTileBorder(borderPathTile, tileSide, BorderStatus.Unmarked, false);
            }
            else
            {
                SetTileBorder(borderPathTile, tileSide, BorderStatus.Marked, false);
            }
        }

        protected void ShowBorderButton()
        {
            Button button = SetInfoPanelButton("Tap to fill Border");

            button.Click += (sender, e) =>
            {
                DrawOuterBorder();

            };

        }
        /// <summary>
        /// Marks every outer side of the board through the recorded path. Each side becomes its own
        /// history entry and runs its own win check, so corner tiles add two entries.
        /// </summary>
        protected virtual void DrawOuterBorder()
        {
            foreach (BoardTile tile in tiles)
            {
                int row = GetRow(tile);
                int column = GetColumn(tile);
                BorderPathBoardTile borderPathTile = (BorderPathBoardTile)tile;
                if (row == 0) //top row
                {
                    SetTileBorder(borderPathTile, TileSide.Top, BorderStatus.Marked, true);
                }
                if (column == 0) //left column
                {
                    SetTileBorder(borderPathTile, TileSide.Left, BorderStatus.Marked, true);
                }
                if (row == rowsY.Length - 1) //bottom row
                {
                    SetTileBorder(borderPathTile, TileSide.Bottom, BorderStatus.Marked, true);
                }
                if (column == columnsX.Length - 1) //right column
                {
                    SetTileBorder(borderPathTile, TileSide.Right, BorderStatus.Marked, true);
                }
            }
        }

        /// <summary>
        /// Maps a single side to its slot in a tile's border-status array. None, or any combined
        /// flag value, gives -1, which is not a usable array index; the callers here pass only
        /// single sides.
        /// </summary>
        public static int GetBorderIndex(TileSide tileSide)
        {
            switch (tileSide)
            {
                case TileSide.None:
                    return -1;
                case TileSide.Left:
                    return 0;
                case TileSide.Top:
                    return 1;
                case TileSide.Right:
                    return 2;
                case TileSide.Bottom:
                    return 3;
                default:
                    return -1;

            }
        }

    }
}
