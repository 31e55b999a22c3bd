/*
 * Builds a square board whose clues come from one character per tile, with '.' meaning no clue.
 * The constructor leaves the border-tap setting at the base default. An extra mode field in the
 * puzzle details can add an instruction panel for an inside/outside variant. The page overrides
 * only board setup and tile creation.
 */
namespace RenteTo
{
    using Android.App;
    using Android.Content.PM;

    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class FenceSentinelsBoardPage : BorderPathBaseBoardPage
    {
        public FenceSentinelsBoardPage()
        : base(GameType.FenceSentinels)
        {
        }

        protected override void SetupBoard()
        {
            this.initialSetup = this.puzzleDetails[2];

            // The mode sits between the setup and the solution, so the solution is read from index
            // 4 rather than 3.
            string mode = this.puzzleDetails[3];

            this.solutionString = this.puzzleDetails[4];

            this.tileWidth = (float)this.MiddleBarView.Frame.Width / this.boardSize;

            this.SetupBoardGrid(this.boardSize, 0);

            // Only the mode "I" adds the extra instruction panel. Any other value leaves the panel
            // unchanged.
            if (mode == "I")
            {
                this.SetInfoPanelImages("Images/Instructions/info.png", 1, "Inside Outside");
            }

            int tileIndex = 0;
            BoardTile tile = null;

            for (int row = 0; row < boardSize; row++)
            {
                for (int column = 0; column < boardSize; column++)
                {
                    tile = this.CreateBoardTile(tileIndex);
                    this.AddTileToBoardGrid(tile, row, column);

                    tileIndex++;
                }
            }
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BorderPathBoardTile tile = new BorderPathBoardTile(this, this.tileWidth, tileIndex, ContentBrush.Accent);

            tile.BorderTapped += tile_BorderTapped;
            tile.RestoreBorderTriggered += tile_RestoreBorderTriggered;
            tile.SetBorder(TileBorders.MinTileBorders);

            if (this.initialSetup[tileIndex] != '.')
            {
                // The parse passes 'L' as an extra argument, unlike the other pages, and the
                // parsed result is shown as text.
                int initValue = ParseCharEsa(this.initialSetup[tileIndex], 'L');
                tile.SetBackgroundItem(BoardTileContentType.TextFixed, initValue.ToString(), null, ContentBrush.Subtle, FillShape.Square);
            }

            this.tiles.Add(tile);

            return tile;
        }
    }
}
