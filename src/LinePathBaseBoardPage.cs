/*
 * Runs a line-path puzzle board where drags across the middle bar and tile border taps toggle
 * shared edges between neighbouring tiles, and compares the result with a solution string. Drag
 * start records a tile position in tileDragPosition, and each move compares the new tile with that
 * position to pick which border was crossed. BorderTapped is the single path that changes sides;
 * it records undo history and triggers win checks. CheckSolution and HighlightError both read the
 * solution string, and HighlightError repairs a wrong tile by replaying BorderTapped for each
 * differing side.
 */
using System;
using System.Drawing;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace RenteTo
{
    [Activity(Label = "LinePathBoardBasePage", ScreenOrientation=ScreenOrientation.Landscape)]			
    public class LinePathBaseBoardPage : BaseBoardPage
    {

        /// <summary>
        /// When true, CheckSolution only checks tiles whose initialSetup character is '.' and skips
        /// the rest.
        /// </summary>
        protected bool ignoreNumbersOnSolution = false;
        public LinePathBaseBoardPage():base()
        { 
           
        }
        /// <summary>
        /// Only this overload turns off the quick input panel; the other constructors keep the base
        /// default.
        /// </summary>
        public LinePathBaseBoardPage(GameType gameType):base(gameType)
        {
            this.hasQuickInputPanel = false;
        }

        public LinePathBaseBoardPage(GameType gameType, string possibleInput = null):base(gameType, possibleInput)
        {
            
        }
        protected override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate (savedInstanceState);
            // Zoom and pan are off here, so a drag on the board draws line segments instead of
            // moving the view.
            zoomAndPanEnabled = false;
            // The handlers use MiddleBarView, so they are attached only after the base activity
            // has been created.
            SetupGestures ();
        }

        void SetupGestures()
        {
            this.UndoFired += LinePathBaseBoardPage_UndoFired;
            // With InterceptDragging on, the middle bar raises the DragStarted, DragMoved and
            // DragEnded events that the handlers below turn into border toggles.
            this.MiddleBarView.InterceptDragging = true;
            this.MiddleBarView.DragEnded += MiddleBarView_DragEnded;
            this.MiddleBarView.DragStarted += MiddleBarView_DragStarted;
            this.MiddleBarView.DragMoved += MiddleBarView_DragMoved;
        }

        void MiddleBarView_DragMoved (object sender, EventArgs e)
        {
            this.DragMoved ();
        }

        void DragMoved()
        {
            var dragPosition = this.MiddleBarView.DragPosition;
            // Pixel coordinates become tile coordinates by integer division, for example with
            // tileWidth 80 a point at (250, 170) gives x 3 and y 2, so i = 2 * boardSize + 3.
            int y = (int)(dragPosition.Y / tileWidth);
            int x = (int)(dragPosition.X / tileWidth);
            int i = (y * this.boardSize) + x;
            // A point outside the grid is ignored, and tileDragPosition keeps the last tile that
            // was inside.
            if (x < 0 || x >= this.boardSize || i < 0 || i >= this.boardSize * this.boardSize)
            {
                return;
            }
            // Vertical moves are tested before horizontal ones, so a diagonal jump toggles only
            // the top or bottom border. Moving up toggles the new tile's bottom side, which is the
            // edge shared with the previous tile. Staying on the same tile toggles nothing.
            if (y < tileDragPosition.Y)
            {
                this.BorderTapped ((LinePathBoardTile)this.tiles [i], TileSide.Bottom, true);
            } else if (y > tileDragPosition.Y) {
                this.BorderTapped ((LinePathBoardTile)this.tiles[i], TileSide.Top, true);
            } else if (x < tileDragPosition.X) {
                this.BorderTapped ((LinePathBoardTile)this.tiles[i], TileSide.Right, true);
            } else if (x > tileDragPosition.X) {
                this.BorderTapped ((LinePathBoardTile)this.tiles[i], TileSide.Left, true);
            }
            tileDragPosition.Y = y;
            tileDragPosition.X = x;

        }

        /// <summary>
        /// Last grid tile the drag passed through, in column (X) and row (Y) terms. DragStarted
        /// sets it and DragMoved updates it.
        /// </summary>
        Android.Graphics.Point tileDragPosition = new Android.Graphics.Point();

        void MiddleBarView_DragStarted (object sender, EventArgs e)
        {
            this.DragStarted ();
        }

        void DragStarted()
        {
            var dragStart = this.MiddleBarView.DragStart;
            int y = (int)(dragStart.Y / tileWidth);
            int x = (int)(dragStart.X / tileWidth);
            int i = (y * this.boardSize) + x;
            // Only the flat index is range-checked here, so a start off the grid leaves the
            // previous tileDragPosition unchanged.
            if (i < 0 || i >= this.boardSize * this.boardSize)
            {
                return;
            }
            this.tileDragPosition.Y = y;
            this.tileDragPosition.X = x;

        }

        void MiddleBarView_DragEnded (object sender, EventArgs e)
        {
            // The release point is handled like a move, so a crossing into the final tile still
            // toggles its border.
            this.DragMoved ();
        }

        void LinePathBaseBoardPage_UndoFired (object sender, EventArgs e)
        {
            // An undo changes the board, so the win state is checked again.
            this.CheckWinning ();
        }

        protected bool tile_RestoreStatusTriggered (LinePathBoardTile sender, TileStatus status)
        {
            // The side stored in ExtraValue is toggled again without adding history, which replays
            // the move when a saved status is restored.
            TileSide side = (TileSide)status.ExtraValue;
            return BorderTapped (sender, side, false);

        }



        /// <summary>
        /// Tries the first side and falls back to the second only when the first lies on the board
        /// edge, where BorderTapped returns false.
        /// </summary>
        protected bool tile_BorderTapped (LinePathBoardTile sender, TileSide tapPosition, TileSide tapPosition2)
        {
            bool result = BorderTapped (sender, tapPosition, true);

            if (!result) {
                result =BorderTapped (sender, tapPosition2, true);

            }
            return result;

        }
        protected bool BorderTapped(LinePathBoardTile sender, TileSide tapPosition, bool addToHistory)
        {
            // The neighbour index follows from row-major order: with boardSize 5, tile 7 (row 1,
            // column 2) has its right neighbour at 8 and its bottom neighbour at 12.
            int x = GetColumn (sender);
            int y = GetRow (sender);



            // The neighbour's opposite side is toggled first, so both tiles always agree on a
            // shared edge. A side on the outer border returns false before anything changes.
            if (tapPosition == TileSide.Right) {
                if (x < this.boardSize - 1) {
                    ((LinePathBoardTile)this.tiles [sender.Index + 1]).ToggleSide (TileSide.Left);
                } else {
                    return false;
                }
            } else if (tapPosition == TileSide.Left) {
                if (x > 0) {
                    ((LinePathBoardTile)this.tiles [sender.Index - 1]).ToggleSide (TileSide.Right);
                } else {
                    return false;
                }
            } else if (tapPosition == TileSide.Bottom) {
                if (y < this.boardSize - 1) {
                    ((LinePathBoardTile)this.tiles [sender.Index + this.boardSize]).ToggleSide (TileSide.Top);
                } else {
                    return false;
                }
            }else if (tapPosition == TileSide.Top) {
                if (y > 0) {
                    ((LinePathBoardTile)this.tiles [sender.Index - this.boardSize]).ToggleSide (TileSide.Bottom);
                } else {
                    return false;
                }
            }

            // The status snapshots before and after the toggle both carry the side in ExtraValue,
            // so a history entry can be replayed through tile_RestoreStatusTriggered.
            var oldValues = new TileStatus ((BoardTile)sender);
            oldValues.ExtraValue = tapPosition;
                
            sender.ToggleSide (tapPosition);
            var newValues = new TileStatus ((BoardTile)sender, oldValues);
            newValues.ExtraValue = tapPosition;
            // Toggles made without history (restores) also skip the win check.
            if (addToHistory) {
                this.puzzleStatus.Add (newValues);
                this.CheckWinning ();
            }
            return true;

        }


        protected override bool  CheckSolution (bool highlightError)
        {
            // With no solution string, the board never counts as solved.
            if (String.IsNullOrEmpty (this.solutionString)) {
                return false;
            }

            for (int i = 0; i < this.boardSize * this.boardSize; i++) {
                // Every tile that is checked must show line-path content whose side mask equals
                // the integer ParseCharEsa returns for the solution character. The first failure
                // highlights only that tile and stops.
                if (this.ignoreNumbersOnSolution == false || this.initialSetup [i] == '.') {

                    var curTile = (LinePathBoardTile)this.tiles [i];
                    if (curTile.CurrentContentType == BoardTileContentType.LinePath) {
                        int currentValue = ParseCharEsa (this.solutionString [i], 'F');
                        if (currentValue != (int)curTile.LinePathValues) {
                            if (highlightError) {
                                this.HighlightError (curTile);
                            }
                            return false;
                        }

                    } else {
                        if (highlightError) {
                            this.HighlightError (curTile);
                        }
                        return false;
                    }
                }
            }
            return true;

        }
        protected override void HighlightError (BoardTile tile)
        {
            var lpTile = (LinePathBoardTile)tile;
            // The expected mask is read at the tile's own index in the solution string.
            int value = ParseCharEsa (this.solutionString [tile.Index], 'F');

            TileSide correctValue = (TileSide)value;
            TileSide currentValue = lpTile.LinePathValues;

            // XOR keeps only the sides that differ, for example expected Left|Top against current
            // Top|Right gives Left|Right, so only those two sides are toggled.
            TileSide diff = correctValue ^ currentValue;
            if (Convert.ToBoolean (diff & TileSide.Left)) {
                // Each correction goes through BorderTapped with history, so the neighbour's side
                // changes too, the correction can be undone, and the win check runs again.
                this.BorderTapped (lpTile,TileSide.Left,true);
            }
            if (Convert.ToBoolean (diff & TileSide.Top)) {
                this.BorderTapped (lpTile,TileSide.Top,true);
            }
            if (Convert.ToBoolean (diff & TileSide.Right)) {
                this.BorderTapped (lpTile,TileSide.Right,true);
            }
            if (Convert.ToBoolean (diff & TileSide.Bottom)) {
                this.BorderTapped (lpTile,TileSide.Bottom,true);
            }
            tile.Blink (BlinkType.Opacity);

        }
    }
}
