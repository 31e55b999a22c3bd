/*
 * Runs a pipe-loop puzzle on a square grid, drawn over fixed G, H and S cells read from the puzzle
 * data. Each cell holds one of six pipe pieces, an empty mark or a note. SetupBoard reads the
 * layout and the stored solution, then builds the tiles row by row through CreateBoardTile, whose
 * content order must line up with tilesKey. CheckSolution first walks the pipes from the H cell
 * through CheckMultipleSolution and accepts any closed loop that keeps the G/S rules. Only when
 * that fails does it compare tiles with the stored solution and pass the first mismatch to
 * HighlightError, which sets the expected piece and logs the change in puzzleStatus.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using System.Linq;

namespace RenteTo
{
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.UserLandscape)]
    public class ShopAndGasBoardPage : BaseBoardPage
    {
        /// <summary>
        /// Maps a tile's ContentIndex to its solution character, following the AddPossibleContent
        /// order in CreateBoardTile. Index 0 (empty) is '0', 1 (bottom-left bend) is '2', 2
        /// (top-left) is '4', 3 (top-right) is '3', 4 (bottom-right) is '1', 5 (vertical) is '6'
        /// and 6 (horizontal) is '5'. The note at index 7 has no entry, so only FullSure tiles may
        /// be looked up here.
        /// </summary>
        private char[] tilesKey = { '0', '2', '4', '3', '1', '6', '5' };

        /// <summary>
        /// Totals of G and S cells in the layout; a closed loop must pass through exactly this many
        /// of each to be accepted.
        /// </summary>
        private int totalGasStations;
        private int totalShops;

        public ShopAndGasBoardPage() : base(GameType.ShopAndGas, " •┌┐└┘─│?") { }

        protected override void SetupBoard()
        {
            // puzzleDetails[2] is the layout with one character per cell in row-major order, where
            // '.' means no background image; puzzleDetails[3] is the stored solution in the same
            // order, written with tilesKey characters.
            initialSetup = puzzleDetails[2];
            totalGasStations = initialSetup.Count(c => c == 'G');
            totalShops = initialSetup.Count(c => c == 'S');

            solutionString = puzzleDetails[3];

            // The loop check needs G and S to alternate and to begin and end with G, so a solvable
            // layout has one more gas station than shops, e.g. 3 G and 2 S. On a mismatch the
            // player is only warned and the board is still built.
            if (totalGasStations - 1 != totalShops)
            {
                Helpers.ShowAlert(this, "Error in layout - please contact the author", ToastLength.Long);
            }

            tileWidth = (float)MiddleBarView.Frame.Width / boardSize;
            SetupBoardGrid(boardSize);

            // index is row-major, so row r, column c is r * boardSize + c; this matches
            // initialSetup, solutionString and the order of the tiles list.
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
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);
            tile.SetBorder(TileBorders.MinTileBorders);

            // G, H and S cells only get a background image, and the pipe contents below are added
            // to every cell, so the loop can run through them.
            char currentValue = initialSetup[tileIndex];
            if (currentValue != '.')
            {
                string imageName = "";

                switch (currentValue)
                {
                    case 'G': imageName = "gauge";
                        break;
                    case 'H': imageName = "home";
                        break;
                    case 'S': imageName = "shoppingcart";
                        break;
                }

                tile.SetBackgroundItem(BoardTileContentType.Image, null, $"Images/TileContent/{imageName}.png", ContentBrush.Normal, FillShape.Square, 0.5f);
            }
            // This order sets each ContentIndex: 0 empty, 1 to 4 the four bends, 5 vertical, 6
            // horizontal, 7 note. tilesKey and HighlightError depend on it.
            tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square);

            // pipe bend bottom-left
            tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.BottomLeftAngle);

            // pipe bend top-left
            tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.TopLeftAngle);

            // pipe bend top-right
            tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.TopRightAngle);

            // pipe bend bottom-right
            tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.BottomRightAngle);

            // pipe straight vertical
            tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.VerticalLine);

            // pipe straight horizontal
            tile.AddPossibleContent(BoardTileContentType.FullSure, null, null, ContentBrush.Normal, FillShape.HorizontalLine);

            // note tile
            tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square);

            tile.Tapped += tile_Tapped;
            tile.Held += tile_Held;

            tiles.Add(tile);
            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // A loop that keeps the rules counts as solved even if it differs from the stored
            // solution. The cell-by-cell comparison below runs only after that fails, to find a
            // tile to highlight.
            if (CheckMultipleSolution())
                return true;

            // if user gets here then the game is not solved correctly - find the first wrong tile and highlight it
            for (int ind = 0; ind < boardSize * boardSize; ind++)
            {
                var currentTile = tiles[ind];
                var currentSolutionChar = solutionString[ind];
                // Pipe tiles are mapped through tilesKey and compared; an empty or note tile is
                // right only where the solution has '0'.
                if (currentTile.CurrentContentType == BoardTileContentType.FullSure)
                {
                    int tileContentIndex = currentTile.ContentIndex;
                    char tileValue = tilesKey[tileContentIndex];

                    if (currentSolutionChar != tileValue)
                    {
                        if (highlightError)
                            HighlightError(currentTile);
                        return false;
                    }
                }
                else if (currentSolutionChar != '0')
                {
                    if (highlightError)
                        HighlightError(currentTile);
                    return false;
                }
            }

            return true;
        }

        private bool CheckMultipleSolution()
        {
            // new solution checker algorithm - loop through connected pipes starting from Home

            string connectedTiles = "";
            // Starts at the first H in the layout. With no H, IndexOf gives -1, the walk stops at
            // once and the method returns false.
            int index = initialSetup.IndexOf('H');
            // tileSide is the side through which the walk entered the current tile; None marks the
            // first step at Home, where each piece takes its default exit.
            TileSide tileSide = TileSide.None;
            bool loopClosed = false;

            do
            {
                if (index == -1)
                    break;

                var tile = tiles[index];
                var tileType = tile.CurrentContentType;
                if (tileType != BoardTileContentType.FullSure)
                    break;

                FillShape tileCurrentContent = tiles[index].GetCurrentFullShape();

                char originalTileType = initialSetup[index];
                // A shop must sit on a straight piece and a gas station on a bend; any other piece
                // there ends the walk, which then fails.
                if (originalTileType == 'S' && tileCurrentContent != FillShape.HorizontalLine && tileCurrentContent != FillShape.VerticalLine)
                    break;
                else if (originalTileType == 'G' && (tileCurrentContent == FillShape.HorizontalLine || tileCurrentContent == FillShape.VerticalLine))
                    break;

                // Records each visited cell's layout character, e.g. "HG.S.GH" for a short loop,
                // with H at both ends once the loop closes.
                connectedTiles += originalTileType;

                // "side" is the side in which the pipe gets INTO the tile
                TileSide newTileSide = TileSide.None;

                // Each piece joins two sides: entering through one leaves by the other, and
                // entering through a side the piece does not open gives None, which ends the walk.
                // A BottomLeftAngle entered from the Bottom exits Left, and at Home with no entry
                // side it also exits Left.
                switch (tileCurrentContent)
                {
                    case FillShape.BottomLeftAngle:
                        if (tileSide == TileSide.Bottom || tileSide == TileSide.None)
                            newTileSide = TileSide.Left;
                        else if (tileSide == TileSide.Left)
                            newTileSide = TileSide.Bottom;
                        else
                            newTileSide = TileSide.None;
                        break;
                    case FillShape.TopLeftAngle:
                        if (tileSide == TileSide.Top || tileSide == TileSide.None)
                            newTileSide = TileSide.Left;
                        else if (tileSide == TileSide.Left)
                            newTileSide = TileSide.Top;
                        else
                            newTileSide = TileSide.None;
                        break;
                    case FillShape.TopRightAngle:
                        if (tileSide == TileSide.Top || tileSide == TileSide.None)
                            newTileSide = TileSide.Right;
                        else if (tileSide == TileSide.Right)
                            newTileSide = TileSide.Top;
                        else
                            newTileSide = TileSide.None;
                        break;
                    case FillShape.BottomRightAngle:
                        if (tileSide == TileSide.Bottom || tileSide == TileSide.None)
                            newTileSide = TileSide.Right;
                        else if (tileSide == TileSide.Right)
                            newTileSide = TileSide.Bottom;
                        else
                            newTileSide = TileSide.None;
                        break;
                    case FillShape.HorizontalLine:
                        if (tileSide == TileSide.Left || tileSide == TileSide.None)
                            newTileSide = TileSide.Right;
                        else if (tileSide == TileSide.Right)
                            newTileSide = TileSide.Left;
                        else
                            newTileSide = TileSide.None;
                        break;
                    case FillShape.VerticalLine:
                        if (tileSide == TileSide.Top || tileSide == TileSide.None)
                            newTileSide = TileSide.Bottom;
                        else if (tileSide == TileSide.Bottom)
                            newTileSide = TileSide.Top;
                        else
                            newTileSide = TileSide.None;
                        break;
                }

                if (newTileSide == TileSide.None)
                    break;

                // Home is walked twice: first with no entry side, then when the road comes back
                // into it, where its piece must lead on from the side the road comes in by.
                loopClosed = originalTileType == 'H' && tileSide != TileSide.None;

                // Steps to the neighbour on the exit side unless that side is the board edge, and
                // notes that the neighbour is entered from the opposite side. On a 5x5 board,
                // exiting Right from index 7 (row 1, column 2) gives index 8 entered from the
                // Left, while exiting Left from index 10 (column 0) finds no neighbour and ends
                // the walk.
                int newIndex = -1;
                switch (newTileSide)
                {
                    case TileSide.Left:
                        if (index % boardSize != 0)
                            newIndex = index - 1;
                        tileSide = TileSide.Right;
                        break;
                    case TileSide.Top:
                        if (index >= boardSize)
                            newIndex = index - boardSize;
                        tileSide = TileSide.Bottom;
                        break;
                    case TileSide.Right:
                        if (index % boardSize != boardSize - 1)
                            newIndex = index + 1;
                        tileSide = TileSide.Left;
                        break;
                    case TileSide.Bottom:
                        if (index < boardSize * (boardSize - 1))
                            newIndex = index + boardSize;
                        tileSide = TileSide.Top;
                        break;
                }

                if (newIndex == -1 || index == newIndex)
                    break;

                index = newIndex;
            } while (!loopClosed);

            // A walk that broke off before re-entering Home leaves loopClosed false and fails.
            if (loopClosed)
            {
                char[] connectedTilesArray = connectedTiles.ToCharArray();
                // G and S must alternate along the loop: previous keeps the last G or S seen, and
                // H and other cells are skipped, so "G.S.S" fails at the second S.
                char previous = '0';
                foreach (char c in connectedTilesArray)
                {
                    if (c == previous)
                        return false;
                    if (c == 'G' || c == 'S')
                        previous = c;
                }

                // The loop must pass every G and S on the board, and its G/S run must start and
                // end with a gas station. For "HG.S.GH" on a board with 2 G and 1 S: gas 2, shops
                // 1, firstG 1 < firstS 3 and lastG 5 > lastS 3, so it is accepted.
                int gasCount = connectedTilesArray.Count(c => c == 'G');
                int shopCount = connectedTilesArray.Count(c => c == 'S');
                int firstG = connectedTiles.IndexOf('G');
                int lastG = connectedTiles.LastIndexOf('G');
                int firstS = connectedTiles.IndexOf('S');
                int lastS = connectedTiles.LastIndexOf('S');

                if (totalGasStations == gasCount && totalShops == shopCount && firstG < firstS && lastG > lastS)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Compares every tile with the stored solution only, exactly like the fallback loop in
        /// CheckSolution, with no loop walk.
        /// </summary>
        protected bool CheckSolutionDefault(bool highlightError)
        {
            // if user gets here then the game is not solved correctly - find the first wrong tile and highlight it
            for (int ind = 0; ind < boardSize * boardSize; ind++)
            {
                var currentTile = tiles[ind];
                var currentSolutionChar = solutionString[ind];
                if (currentTile.CurrentContentType == BoardTileContentType.FullSure)
                {
                    int tileContentIndex = currentTile.ContentIndex;
                    char tileValue = tilesKey[tileContentIndex];

                    if (currentSolutionChar != tileValue)
                    {
                        if (highlightError)
                            HighlightError(currentTile);
                        return false;
                    }
                }
                else if (currentSolutionChar != '0')
                {
                    if (highlightError)
                        HighlightError(currentTile);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets the tile to the first content whose tilesKey character equals the expected one,
        /// e.g. '4' gives ContentIndex 2 (top-left bend). If nothing matches, the content stays as
        /// it was. The before and after states go into puzzleStatus as one entry, then the tile
        /// blinks.
        /// </summary>
        protected override void HighlightError(BoardTile tile)
        {
            TileStatus initialStatus = new TileStatus(tile);
            char correctValue = solutionString[tile.Index];
            for (int i = 0; i < tilesKey.Length; i++)
            {
                if (tilesKey[i] == correctValue)
                {
                    tile.ContentIndex = i;
                    break;
                }
            }
            TileStatus finalStatus = new TileStatus(tile, initialStatus);
            puzzleStatus.Add(finalStatus);
            tile.Blink();
        }
    }
}
