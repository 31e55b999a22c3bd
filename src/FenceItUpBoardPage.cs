/*
 * Builds a square board whose outer edge can be tapped, labelling tiles with clue numbers taken
 * from a space-separated setup string. The page overrides only board setup and tile creation, and
 * it shows the border button during setup.
 */
namespace RenteTo
{
    using Android.App;
    using Android.Content.PM;

    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class FenceItUpBoardPage : BorderPathBaseBoardPage
    {
        /// <summary>
        /// Holds one entry per tile in row-major order. An empty entry means the tile has no clue.
        /// </summary>
        private string[] initialSetupNumbers;

        public FenceItUpBoardPage()
        : base(GameType.FenceItUp)
        {
            this.allowBoardBorderTaps = true;
        }

        protected override void SetupBoard()
        {
            // Field [2] is the clue string and field [3] is the solution string.
            this.initialSetup = this.puzzleDetails[2];
            this.solutionString = this.puzzleDetails[3];

            // Splitting on single spaces keeps empty entries. For example, "3  2" splits into "3",
            // "" and "2", so the middle tile gets no clue.
            this.initialSetupNumbers = initialSetup.Split(' ');

            ShowBorderButton();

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
            BorderPathBoardTile tile = new BorderPathBoardTile(this, this.tileWidth, tileIndex, ContentBrush.Accent);

            tile.BorderTapped += tile_BorderTapped;
            tile.RestoreBorderTriggered += tile_RestoreBorderTriggered;
            tile.SetBorder(TileBorders.MinTileBorders);

            // A tile whose entry is empty gets no background text.
            if (this.initialSetupNumbers[tileIndex] != "")
            {
                tile.SetBackgroundItem(BoardTileContentType.TextFixed, this.initialSetupNumbers[tileIndex], null, ContentBrush.Subtle, FillShape.Square);
            }

            this.tiles.Add(tile);

            return tile;
        }
    }
}
