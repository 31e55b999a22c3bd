/*
 * Builds and checks a Skydoku board: a number grid framed by skyscraper hints on all four sides,
 * with cells coloured and outlined by area. SetupBoard reads setup, areas, hints and solution from
 * puzzleDetails and uses a grid two cells larger than the puzzle. It fills the outer ring from the
 * hint list, then creates the inner tiles. Only inner tiles go into tiles, so CheckSolution can
 * compare tiles[i] with solutionString[i] directly.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape, Label = "")]  
    public class SkydokuBoardPage : BaseBoardPage
    {
        string[] skyscraperHints;
        string areasLayout = "";
        /// <summary>
        /// Shared by every instance of the page, with one colour per area number. There are nine
        /// entries, so area numbers run from 1 to 9.
        /// </summary>
        static Android.Graphics.Color[] tileBackgrounds = { AllColoursHelper.DarkBlue, AllColoursHelper.DarkGreen, AllColoursHelper.Gray, AllColoursHelper.DarkMagenta, AllColoursHelper.Olive, AllColoursHelper.DarkSalmon, AllColoursHelper.DarkSlateGray, AllColoursHelper.SteelBlue, AllColoursHelper.DarkGoldenrod };

        /// <summary>
        /// Each constructor call replaces the shared colours with the result of ColourWithOpacity
        /// at 0.7.
        /// </summary>
        public SkydokuBoardPage() : base(GameType.Skydoku, " 123456789?")
        {
            // lighten up tile colours
            for (int i = 0; i < tileBackgrounds.Length; ++i)
            {
                tileBackgrounds[i] = AllColoursHelper.ColourWithOpacity(tileBackgrounds[i], 0.7f);                
            }            
        }

        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            areasLayout = puzzleDetails[3];
            string skyscraperHintsString = puzzleDetails[4];
            // The hints are split on '|', and entries are consumed in order: boardSize for the
            // top, then the bottom, left and right sides. For boardSize 6, entries 0-5 go to the
            // top, 6-11 to the bottom, 12-17 to the left and 18-23 to the right.
            skyscraperHints = skyscraperHintsString.Split('|');
            string spiralZonesString = puzzleDetails[5];
            solutionString = puzzleDetails[6];
            // The extra ring holds the hints. For example, boardSize 6 gives an 8x8 grid and tiles
            // 600/8 = 75 wide. The four corners stay empty.
            int biggerSize = boardSize + 2;
            tileWidth = MiddleBarView.Frame.Width / biggerSize;
            SetupBoardGrid(biggerSize);
            int index = 0;
            BoardTile tile = null;
            // create top row outer tiles
            for (int column = 1; column < biggerSize - 1; column++)
            {
                tile = CreateOuterBoardTile(skyscraperHints[index]);
                AddTileToBoardGrid(tile, 0, column);
                index += 1;
            }
            // create bottom row outer tiles
            for (int column = 1; column < biggerSize - 1; column++)
            {
                tile = CreateOuterBoardTile(skyscraperHints[index]);
                AddTileToBoardGrid(tile, biggerSize - 1, column);
                index += 1;
            }
            // create left column outer tiles
            for (int row = 1; row < biggerSize - 1; row++)
            {
                tile = CreateOuterBoardTile(skyscraperHints[index]);
                AddTileToBoardGrid(tile, row, 0);
                index += 1;
            }
            // create right column outer tiles
            for (int row = 1; row < biggerSize - 1; row++)
            {
                tile = CreateOuterBoardTile(skyscraperHints[index]);
                AddTileToBoardGrid(tile, row, biggerSize - 1);
                index += 1;
            }
            // create inner tiles
            index = 0;
            for (int row = 1; row < boardSize + 1; row++)
            {
                for (int column = 1; column < boardSize + 1; column++)
                {
                    tile = CreateBoardTile(index);
                    AddTileToBoardGrid(tile, row, column);
                    index += 1;
                }
            }
            // Area borders are drawn only when an areas layout exists, using tileWidth/20, which
            // is 3.75 for a 75-wide tile.
            if (string.IsNullOrEmpty(areasLayout) == false)
            {
                // create borders
                BorderUpAreas(areasLayout, tileWidth/20);
            }
        }

        /// <summary>
        /// Builds a hint tile with index 0. It is not added to tiles, so it plays no part in
        /// checking.
        /// </summary>
        private BoardTile CreateOuterBoardTile(string outerBoardFixedValue)
        {
            BoardTile tile = new BoardTile(this, tileWidth, 0);
            // 0 is shown as an empty character
            if (outerBoardFixedValue == "0") 
            {
                outerBoardFixedValue = " ";
            }
            tile.AddPossibleContent(BoardTileContentType.TextFixed, outerBoardFixedValue, null, ContentBrush.Subtle, FillShape.Square, 1);
            tile.CycleContent();
            tile.SetBorder(TileBorders.NoTileBorders);
            tile.FadeIn();
            return tile;
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);
            if (string.IsNullOrEmpty(areasLayout) == false)
            {
                // Area 1 maps to tileBackgrounds[0]. An area value outside 1 to 9 would fall
                // outside the array.
                int backgroundIndex = ParseCharEsa(areasLayout[tileIndex]) - 1;
                tile.SetBackground(tileBackgrounds[backgroundIndex]);
            }
            else
            {
                // Without an areas layout, every inner tile gets the first colour.
                tile.SetBackground(tileBackgrounds[0]);
            }
            // '.' cells are playable with 1 to boardSize. Given cells show the setup character
            // as-is.
            if (initialSetup[tileIndex] == '.')
            {
                tile.AddPossibleContent(BoardTileContentType.EmptyUndefined, null, null, ContentBrush.Normal, FillShape.Square, 1);
                for (int i = 0; i < boardSize; ++i)
                {
                    tile.AddPossibleContent(BoardTileContentType.TextFixed, (i + 1).ToString(), null, ContentBrush.Normal, FillShape.Square, 1);
                }
                tile.AddPossibleContent(BoardTileContentType.Note, null, null, ContentBrush.Accent, FillShape.Square, 1);
                tile.Tapped += tile_Tapped;
                tile.Held += tile_Held;
            }
            else
            {
                tile.AddPossibleContent(BoardTileContentType.TextFixed, initialSetup[tileIndex].ToString(), null, ContentBrush.Subtle, FillShape.Square, 1);
                tile.CycleContent();
            }
            tiles.Add(tile);
            return tile;
        }

        protected override bool CheckSolution(bool highlightError)
        {
            // An empty or missing solution can never be matched.
            if (string.IsNullOrEmpty(solutionString)) { return false; }
            for (int tileIndex = 0; tileIndex < (boardSize * boardSize); ++tileIndex)
            {
                BoardTile tile = tiles[tileIndex];
                if (tile.CurrentContentType == BoardTileContentType.TextFixed)
                {
                    // Only the first character of the tile text is compared, so each value must be
                    // a single character, as the digits 1 to 9 are.
                    char tileValue = tile.GetCurrentFixedTextValue()[0];
                    if (tileValue != solutionString[tileIndex])
                    {
                        // if we want to show user the mistake. Otherwise we would just return false without side effects.
                        if (highlightError) { HighlightError(tile); }
                        return false;
                    }
                }
                else
                {
                    // Tiles with no number, such as undecided or noted ones, fail.
                    if (highlightError) { HighlightError(tile); }
                    return false;
                }
            }
            return true;
        }
        
        protected override void HighlightError(BoardTile tile)
        {
            TileStatus redTile = tile.SelectTextFixedValue(solutionString[tile.Index].ToString());
            puzzleStatus.Add(redTile);
            tile.Blink(BlinkType.Opacity);
        }
    }
}
