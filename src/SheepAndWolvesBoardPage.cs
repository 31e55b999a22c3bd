/*
 * Builds a SheepAndWolves board on the border-path base page. Each cell is a BorderPathBoardTile
 * whose borders the player toggles through the inherited BorderTapped and RestoreBorderTriggered
 * handlers. Sheep, wolves and numeric clues from the setup string are drawn only as background
 * items, so cells themselves have no tap cycle. No checking is overridden here, so solutionString
 * is stored for the base page.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape, Label = "")]  
    public class SheepAndWolvesBoardPage : BorderPathBaseBoardPage
    {
        /// <summary>
        /// No input characters are passed because the player only draws borders.
        /// </summary>
        public SheepAndWolvesBoardPage() : base(GameType.SheepAndWolves, possibleInput: null) { }

        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];
            tileWidth = MiddleBarView.Frame.Width / boardSize;
            SetupBoardGrid(boardSize);
            int index = 0;
            BoardTile tile = null;
            for (int row = 0; row < boardSize; row++)
            {
                for (int column = 0; column < boardSize; column++)
                {
                    tile = CreateBoardTile(index);
                    AddTileToBoardGrid(tile, row, column);
                    index += 1;
                }
            }
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            // Each tile is given the accent brush and 0.6f, and starts with minimal borders before
            // any are toggled.
            BorderPathBoardTile tile = new BorderPathBoardTile(this, tileWidth, tileIndex, ContentBrush.Accent, 0.6f);
            tile.BorderTapped += tile_BorderTapped;
            tile.RestoreBorderTriggered += tile_RestoreBorderTriggered;
            tile.SetBorder(TileBorders.MinTileBorders);
            // 'S' and 'W' place the sheep and wolf images. Any other character except '.' is
            // decoded with ParseCharEsa and shown as a number. A '.' cell stays blank.
            if (initialSetup[tileIndex] == 'S')
            {
                tile.SetBackgroundItem(BoardTileContentType.Image, null, "Images/128/sheep.png", ContentBrush.Normal, FillShape.Square, 1, true);
            }
            else if (initialSetup[tileIndex] == 'W')
            {
                tile.SetBackgroundItem(BoardTileContentType.Image, null, "Images/TileContent/wolf.png", ContentBrush.Normal, FillShape.Square, 1, true);
            }
            else if (initialSetup[tileIndex] != '.')
            {
                int initialSetupValue = ParseCharEsa(initialSetup[tileIndex]);
                tile.SetBackgroundItem(BoardTileContentType.TextFixed, initialSetupValue.ToString(), null, ContentBrush.Subtle, FillShape.Square, 1, true);
            }
            tiles.Add(tile);
            return tile;
        }
    }
}
