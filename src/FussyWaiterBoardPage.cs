/*
 * Runs a board where each tile holds a letter and a number shown as two images. Tapping a tile's
 * left side cycles its letter and tapping its right side cycles its number. Each cycle runs
 * through '.' and then the first boardSize letters or digits. OnCreate loads every image once into
 * cachedImages, keyed by character, which every tile shares and OnDestroy disposes. Setup and
 * solution are space-separated tokens, one per tile, and the solution check compares each tile's
 * two-character text with its token.
 */
namespace RenteTo
{
    using System.Collections.Generic;
    using Android.App;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.OS;
    using Java.Lang;

    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class FussyWaiterBoardPage : BaseBoardPage
    {
        /// <summary>
        /// Holds one solution token per tile, compared exactly with the tile's editable text.
        /// </summary>
        private string[] solutionStrings;

        /// <summary>
        /// Holds the starting letter and number for each tile, with '.' where the setup gives none.
        /// </summary>
        private char[] initLetters;
        private char[] initNumbers;

        /// <summary>
        /// Hold the cycle orders, each with boardSize + 1 entries and '.' at index 0. For example,
        /// with boardSize 4 the letters are '.', 'A' to 'D' and the numbers are '.', '1' to '4'.
        /// </summary>
        private char[] letters;
        private char[] numbers;

        // Cached images
        private Dictionary<char, Bitmap> cachedImages = new Dictionary<char, Bitmap>();

        /// <summary>
        /// Maps each character to an image path, with '.' mapped to null for no image. It covers
        /// '.', 'A' to 'G' and '1' to '7'.
        /// </summary>
        Dictionary<char, string> tilesDictionary;

        public FussyWaiterBoardPage()
        : base(GameType.FussyWaiter, " •█1234567890?")
        {
            // This page turns off the quick input panel.
            this.hasQuickInputPanel = false;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.tilesDictionary = new Dictionary<char, string>();
            this.tilesDictionary.Add('.', null);
            this.tilesDictionary.Add('A', "Images/TileContent/hamburger.png");
            this.tilesDictionary.Add('B', "Images/TileContent/pizza.png");
            this.tilesDictionary.Add('C', "Images/TileContent/fries.png");
            this.tilesDictionary.Add('D', "Images/TileContent/donut.png");
            this.tilesDictionary.Add('E', "Images/TileContent/fish.png");
            this.tilesDictionary.Add('F', "Images/TileContent/icecream.png");
            this.tilesDictionary.Add('G', "Images/TileContent/pig.png");
            // The drink images depend on a DownloadHelper flag. Only the entries for '3' to '6'
            // differ between the two branches.
            if (DownloadHelper.Reviewed)
            {
                this.tilesDictionary.Add('1', "Images/TileContent/drink_blue.png");
                this.tilesDictionary.Add('2', "Images/TileContent/cup.png");
                this.tilesDictionary.Add('3', "Images/TileContent/wine_red_glass.png");
                this.tilesDictionary.Add('4', "Images/TileContent/beer_glass.png");
                this.tilesDictionary.Add('5', "Images/TileContent/cocktail.png");
                this.tilesDictionary.Add('6', "Images/TileContent/wine_white_glass.png");
                this.tilesDictionary.Add('7', "Images/TileContent/lemonade_bottle.png");
            }
            else
            {
                this.tilesDictionary.Add('1', "Images/TileContent/drink_blue.png");
                this.tilesDictionary.Add('2', "Images/TileContent/cup.png");
                this.tilesDictionary.Add('3', "Images/TileContent/drink_yellow.png");
                this.tilesDictionary.Add('4', "Images/TileContent/drink_red.png");
                this.tilesDictionary.Add('5', "Images/TileContent/drink_green.png");
                this.tilesDictionary.Add('6', "Images/TileContent/drink_brown.png");
                this.tilesDictionary.Add('7', "Images/TileContent/lemonade_bottle.png");
            }

            // Each image is loaded once here. The '.' key stores null, so every key of the path
            // table also exists in the cache.
            foreach (var pair in tilesDictionary)
            {
                string path = pair.Value;
                if (path == null)
                {
                    this.cachedImages.Add(pair.Key, null);
                }
                else
                {
                    var bitmap = ImageHelper.GetBitmapFromDrawable(this, path);
                    this.cachedImages.Add(pair.Key, bitmap);
                }
            }
        }

        protected override void SetupBoard()
        {
            this.letters = new char[this.boardSize + 1];
            this.numbers = new char[this.boardSize + 1];
            this.letters[0] = this.numbers[0] = '.';
            for (int i = 0; i < this.boardSize; i++)
            {
                this.letters[i + 1] = (char)('A' + i);
                this.numbers[i + 1] = (char)('1' + i);
            }

            this.initialSetup = this.puzzleDetails[2];
            // The setup holds one token per tile, in row-major order.
            string[] initial = this.initialSetup.Split(Helpers.SpaceSeparator);

            this.initLetters = new char[this.boardSize * this.boardSize];
            this.initNumbers = new char[this.boardSize * this.boardSize];

            // A "." sets both parts to '.', a single letter sets only the letter, a single digit
            // sets only the number, and two characters give the letter then the number. For
            // example, "B3" gives 'B' and '3'. Any other single character leaves both entries at
            // the char default '\0'.
            for (int i = 0; i < initial.Length; i++)
            {
                string val = initial[i];
                if (val.Length == 1)
                {
                    if (val == ".")
                    {
                        this.initLetters[i] = '.';
                        this.initNumbers[i] = '.';
                    }
                    else if (char.IsLetter(val[0]))
                    {
                        this.initLetters[i] = val[0];
                        this.initNumbers[i] = '.';
                    }
                    else if (char.IsDigit(val[0]))
                    {
                        this.initLetters[i] = '.';
                        this.initNumbers[i] = val[0];
                    }
                }
                else
                {
                    this.initLetters[i] = val[0];
                    this.initNumbers[i] = val[1];
                }
            }

            this.solutionString = this.puzzleDetails[3];
            this.solutionStrings = this.solutionString.Split(Helpers.SpaceSeparator);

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
            char initLetter = this.initLetters[tileIndex];
            char initNumber = this.initNumbers[tileIndex];

            // The tile starts with a two-character text, such as "C.", and receives the shared
            // image cache.
            FussyWaiterBoardTile tile = new FussyWaiterBoardTile(this, this.tileWidth, tileIndex, this.cachedImages, initLetter.ToString() + initNumber.ToString());
            tile.SideTapped += pairingTile_Tapped;

            this.tiles.Add(tile);

            return tile;
        }

        /// <summary>
        /// A tap on the left side advances the first character through letters, and a tap on the
        /// right side advances the second through numbers. Other sides are ignored. The editable
        /// text must hold exactly two characters.
        /// </summary>
        protected void pairingTile_Tapped(BoardTile boardTile, TileSide tileSide)
        {
            char[] pairs = boardTile.GetCurrentEditableTextValue().ToCharArray();

            int newSymbolIndex;
            if (tileSide == TileSide.Left)
            {
                newSymbolIndex = System.Array.IndexOf(this.letters, pairs[0]);
            }
            else if (tileSide == TileSide.Right)
            {
                newSymbolIndex = System.Array.IndexOf(this.numbers, pairs[1]);
            }
            else
            {
                return;
            }

            // With boardSize 4, 'D' is at index 4, so 5 wraps to 0 and gives '.'. A character not
            // in the array gives -1, which becomes 0, then 1, so it steps to 'A' or '1'.
            newSymbolIndex++;
            if (newSymbolIndex >= this.boardSize + 1)
            {
                newSymbolIndex = 0;
            }

            if (tileSide == TileSide.Left)
            {
                pairs[0] = this.letters[newSymbolIndex];
            }
            else if (tileSide == TileSide.Right)
            {
                pairs[1] = this.numbers[newSymbolIndex];
            }
            else
            {
                return;
            }
            if (AppDelegate.SoundOnTap)
            {
                SoundHelpers.PlaySound(SoundType.Click);
            }

            // The new pair is stored through the tile, its status is recorded, and every change
            // then triggers a win check.
            TileStatus tileStatus = boardTile.SetTextEditableValue(new string(pairs));

            this.puzzleStatus.Add(tileStatus);

            this.CheckWinning();
        }

        protected override bool CheckSolution(bool highlightError)
        {
            int tileCount = this.boardSize * this.boardSize;
            for (int i = 0; i < tileCount; i++)
            {
                BoardTile tile = this.tiles[i];
                string currentValue = tile.GetCurrentEditableTextValue();

                // An exact string match is required, including '.' placeholders, so "A." only
                // matches "A.".
                if (this.solutionStrings[i] != currentValue)
                {
                    if (highlightError)
                    {
                        this.HighlightError(tile);
                    }

                    return false;
                }
            }

            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            TileStatus tileStatus;
            string value = this.solutionStrings[tile.Index];
            // Both halves of the pair are replaced with the solution token.
            tileStatus = tile.SetTextEditableValue(value);

            this.puzzleStatus.Add(tileStatus);
            tile.Blink(BlinkType.Opacity, null);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Each cached bitmap is disposed after the base teardown. The null entry for '.' is
            // skipped.
            foreach (var image in this.cachedImages.Values)
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }
        }
    }
}
