/*
 * Builds a Hidden Path board in which every cell shows an arrow or star picture and either a given
 * number or an editable large-number entry. The layout, arrow and solution strings are read from
 * the puzzle record, and the comma lists are split before SetupInterfaces and tile creation run.
 * Tiles are created in row-major order, so each tile's index selects its arrow character and its
 * solution value.
 */
using Android.App;
using Android.Widget;
using Android.Graphics;
using System;
using System.Linq;
using Android.Content.PM;

namespace RenteTo
{
    [Activity(Label = "Hidden", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HiddenPathBoardPage : LargeNumbersBaseBoardPage
    {
        private string arrows;
        public HiddenPathBoardPage() : base(GameType.HiddenPath, " ABCDEF0123456789?")
        {
        }
        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            // One character per cell, in the same row-major order as the tiles.
            arrows = puzzleDetails[3];
            solutionString = puzzleDetails[4];

            // Both lists are comma-separated. The solution gives one value per cell, while
            // initialSetup gives the values shown from the start.
            initiallySolvedTiles = initialSetup.Split(',');
            solutionPath = solutionString.Split(',');

            SetupInterfaces();

            tileWidth = (float)MiddleBarView.Frame.Width / (float)boardSize - 0.1f;

            SetupBoardGrid(boardSize, 0);

            int tileIndex = 0;
            BoardTile boardTile = null;

            for (int i = 0; i < boardSize; i++)
                for (int j = 0; j < boardSize; j++)
                {
                    boardTile = CreateBoardTile(tileIndex);
                    AddTileToBoardGrid(boardTile, i, j);
                    tileIndex++;
                }
        }
        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);
            char arrow = arrows[tileIndex];
            // Any character other than '5' selects a picture named "arrow" plus that character.
            // '5' selects the star, drawn at full size instead of 0.8.
            if (arrow != '5')
            {
                boardTile.SetBackgroundItem(BoardTileContentType.Image, null, "Images/TileContent/arrow" + arrow + ".png", ContentBrush.Normal, FillShape.Circle, 0.8f, true);
            }
            else
            {
                boardTile.SetBackgroundItem(BoardTileContentType.Image, null, "Images/TileContent/star_yellow.png", ContentBrush.Normal, FillShape.Circle, 1f, true);
            }

            // A tile is fixed when its solution value appears anywhere in the given list, not at
            // its own position. For example, with givens "1,12" the tile whose solution is "12"
            // shows 12 as fixed text.
            if (!initiallySolvedTiles.Contains(solutionPath[tileIndex]))
            {
                boardTile.AddPossibleContent(BoardTileContentType.TextEditable, " ", null, ContentBrush.Normal, FillShape.Square, 1);
                boardTile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);
                boardTile.Tapped += new EventHandler(largeNumberTile_Tapped);
                boardTile.Held += new EventHandler(tile_Held);
                // Makes the editable text the current content, so the tile starts blank rather
                // than on the note.
                boardTile.ChangeContent(0);
            }
            else
            {
                boardTile.AddPossibleContent(BoardTileContentType.TextFixed, solutionPath[tileIndex], null, ContentBrush.Subtle, FillShape.Square, 1);
                boardTile.CycleContent();
            }
            boardTile.BackgroundImageAsNotation = true;

            tiles.Add(boardTile);
            return boardTile;
        }
        protected override bool IsItOkToTap(BoardTile boardTile)
        {
            // Every tile accepts taps on this page.
            return true;
        }
    }
}
