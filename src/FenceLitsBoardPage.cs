/*
 * Builds a square board that draws fixed borders in the accent colour and refuses taps on the
 * board's outer edge. Clues come from one character per tile, with '.' meaning no clue. The page
 * overrides only board setup and tile creation.
 */
namespace RenteTo
{
    using Android.App;
    using Android.Content.PM;

    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class FenceLitsBoardPage : BorderPathBaseBoardPage
    {
        public FenceLitsBoardPage()
        : base(GameType.FenceLits)
        {
            this.allowBoardBorderTaps = false;
            // This is the only page in these files that sets the flag for drawing fixed borders in
            // the accent colour.
            this.drawFixedBorderInAccent = true;
        }

        protected override void SetupBoard()
        {
            // Field [2] holds one setup character per tile and field [3] holds the solution.
            this.initialSetup = this.puzzleDetails[2];
            this.solutionString = this.puzzleDetails[3];

            this.tileWidth = (float)this.MiddleBarView.Frame.Width / this.boardSize;

            this.SetupBoardGrid(this.boardSize, 0);

            int tileIndex = 0;
            BoardTile tile = null;

            // The fill is row-major, so each tileIndex matches the character at that position in
            // the setup string.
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
            BorderPathBoardTile tile = new BorderPathBoardTile(this, this.tileWidth, tileIndex, ContentBrush.Accent);

            tile.BorderTapped += tile_BorderTapped;
            tile.RestoreBorderTriggered += tile_RestoreBorderTriggered;
            tile.SetBorder(TileBorders.MinTileBorders);

            // A '.' leaves the tile without a label. Any other character is parsed and shown as a
            // subtle, fixed number.
            if (this.initialSetup[tileIndex] != '.')
            {
                int initValue = ParseCharEsa(this.initialSetup[tileIndex]);
                tile.SetBackgroundItem(BoardTileContentType.TextFixed, initValue.ToString(), null, ContentBrush.Subtle, FillShape.Square);
            }

            this.tiles.Add(tile);

            return tile;
        }
    }
}
