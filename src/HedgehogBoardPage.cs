/*
 * Builds the Hedgehog number board in one of five variants, chosen by the last puzzleDetails
 * entry. The variant sets the arrow colour folder, the background image, the border colour and the
 * fruit images, and decides whether the board splits into four sub-gardens (2x2) or nine (3x3).
 * SetupBoard parses the comma-separated clue and solution lists and sizes the tiles and arrow
 * strips. It writes the column and row offsets, leaving gaps for the strips, then creates the
 * tiles row-major and finally places arrow images in the gaps, which needs those offsets. A tile
 * is either a fixed clue, a fixed empty circle where the solution is "0", or an editable number
 * showing its sub-garden's fruit.
 */
using System;
using System.Drawing;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace RenteTo
{
    [Activity(Label = "Hedgehog",
        ScreenOrientation = ScreenOrientation.SensorPortrait)]
	public class HedgehogBoardPage : LargeNumbersBaseBoardPage
    {
        #region Constants

        /// <summary>
        /// Variant codes read in SetupBoard: CW, BF, MZ, SH and MS map to these values.
        /// </summary>
        public enum HedgehogGameType
        {
            BackGarden = 0,
            Orchard = 1,
            Forest = 2,
            City = 3,
            EnchantedForest = 4
        }

        #endregion

        #region Fields

        private static bool tempDebug = false;

        /// <summary>
        /// Border thickness on the board's outer edge and along every sub-garden boundary;
        /// normalThickness is used on all other tile edges.
        /// </summary>
        private static float arrowThickness = 1.4f;

        private static float normalThickness = 0.5f;

        /// <summary>
        /// Tile size left after the arrow strips are taken from the board width; it is used for the
        /// tiles and for centring the arrows.
        /// </summary>
        float actualTileWidth = 0;

        /// <summary>
        /// One third of the rough tile width; this is both the width of each gap strip and the
        /// short side of every arrow image.
        /// </summary>
        private float arrowsSize = 0;

        HedgehogGameType hedgehogGameType;

        /// <summary>
        /// Folder prefix for arrow images; SetupBoard appends the variant's colour subfolder.
        /// </summary>
        string baseArrowImageString;

        string backgroundImage;

        /// <summary>
        /// The four-entry arrays are indexed by quadrant in GetFruitName: 0 top-left, 1
        /// bottom-left, 2 top-right, 3 bottom-right.
        /// </summary>
        string[] backgardenFruit_1 = new string[] { "turnips", "tomato", "cabbage", "carrot" };
        string[] backgardenFruit_2 = new string[] { "watermelon", "pepper", "sweetcorn", "cauliflower"};
        string[] orchardFruit_1 = new string[] { "apple", "apricot", "plum", "cherries" };
        string[] orchardFruit_2 = new string[] { "pear", "peach", "kiwi", "pomegranate" };
        string[] cityFruit_1 = new string[] { "hamburger", "pizza", "fries", "donut" };
        /// <summary>
        /// The nine-entry forest arrays are indexed by column third first, then row third: 0 to 2
        /// are the left third from top to bottom, 3 to 5 the middle third, 6 to 8 the right third.
        /// </summary>
        string[] forestFruit = new string[] { "strawberry", "blackberry", "currant", "raspberry", "acorn", "blueberry", "cranberries", "someberry", "blackberry" };
        string[] enchantedForestFruit = new string[] { "acorn", "strawberry", "blackberry", "currant", "mushroom3", "raspberry", "blueberry", "cranberries", "someberry" };
        #endregion

        #region Constructors

        public HedgehogBoardPage()
            : base(GameType.Hedgehog, " ABCDEF0123456789?")
        {
            this.tapSound = SoundType.Chomp;
        }
        #endregion

        #region BoardMethods

        protected override void SetupBoard()
        {
            // puzzleDetails entry 2 is the clue list, entry 3 the solution list, and the last
            // entry the variant code.
            initialSetup = this.puzzleDetails[2];
            solutionString = this.puzzleDetails[3];
            string puzzleType = this.puzzleDetails[puzzleDetails.Length - 1];
            this.baseArrowImageString = "Images/Arrows/";
            // Stays null for BackGarden, so that variant gets no info panel image. An unrecognised
            // code leaves hedgehogGameType as it was, which on a new page is BackGarden, the
            // enum's zero value.
            string variantName = null;
            //decoding the game puzzle type
            switch (puzzleType)
            {
                case "CW":
                    this.hedgehogGameType = HedgehogGameType.BackGarden;
                    break;
                case "BF":
                    this.hedgehogGameType = HedgehogGameType.Orchard;
                    variantName = "Orchard";
                    break;
                case "SH":
                    this.hedgehogGameType = HedgehogGameType.City;
                    variantName = "City";
                    break;
                case "MZ":
                    this.hedgehogGameType = HedgehogGameType.Forest;
                    variantName = "Forest";
                    break;
                case "MS":
                    this.hedgehogGameType = HedgehogGameType.EnchantedForest;
                    variantName = "Enchanted Forest";
                    break;
            }
            switch (this.hedgehogGameType)
            {
                case HedgehogGameType.BackGarden:
                    this.baseArrowImageString += "green/";
                    this.backgroundImage = "Images/TileContent/earth.png";
                    this.borderColour = AllColoursHelper.Brown;
                    break;
                case HedgehogGameType.Orchard:
                    this.baseArrowImageString += "red/";
                    this.backgroundImage = "Images/TileContent/earth.png";
                    this.borderColour = AllColoursHelper.Brown;
                    break;
                case HedgehogGameType.Forest:
                case HedgehogGameType.EnchantedForest:
                    this.backgroundImage = "Images/TileContent/forest.png";
                    this.borderColour = AllColoursHelper.ForestGreen;
                    this.baseArrowImageString += "lime/";
                    break;
                case HedgehogGameType.City:
                    this.backgroundImage = "Images/TileContent/city.jpg";
                    this.borderColour = AllColoursHelper.SlateGray;
                    this.baseArrowImageString += "blue/";
                    break;
            }
            //for the variants, set the info panel image
            if (variantName != null)
            {
                // Tile 0 is the top-left tile, so the info panel shows the fruit of the top-left
                // sub-garden.
                string fruitImage = $"Images/TileContent/{GetFruitName(0)}.png";
                this.SetInfoPanelImages(fruitImage, 1, variantName);
            }

            // Both lists hold one comma-separated entry per tile in row-major order; an entry that
            // fails to parse leaves 0 in solutionInts.
            this.initiallySolvedTiles = this.initialSetup.Split(new char[] { ',' });
            this.solutionPath = this.solutionString.Split(new char[] { ',' });
            this.solutionInts = new int[this.solutionPath.Length];
            for (int i = 0; i < this.solutionInts.Length; i++)
            {
                int.TryParse(this.solutionPath[i], out this.solutionInts[i]);
            }
            this.SetupInterfaces();
            // set arrows size
            this.tileWidth = (float)this.MiddleBarView.Frame.Width / (float)this.boardSize - 0.1f;
            this.arrowsSize = this.tileWidth / 3f;
            this.actualTileWidth = (float)(this.MiddleBarView.Frame.Width - this.arrowsSize) / (float)this.boardSize - 0.1f;
            //set the board grid - rough values
            this.SetupBoardGrid(this.boardSize, 0);
            //now recalculate the tiles size
            this.tileWidth = (float)this.MiddleBarView.Frame.Width / (float)this.boardSize - 0.1f;
            this.arrowsSize = this.tileWidth / 3f;
            // Forest boards have two gap strips per axis, so two strip widths are removed. For
            // example, width 900 and boardSize 9 give arrowsSize 33.3 and actualTileWidth (900 -
            // 66.6) / 9 = 92.6.
            if (this.hedgehogGameType == HedgehogGameType.Forest || this.hedgehogGameType == HedgehogGameType.EnchantedForest)
            {
                this.actualTileWidth = (float) (this.MiddleBarView.Frame.Width - this.arrowsSize * 2) / (float)this.boardSize;
            }
            else
            {
                this.actualTileWidth = (float) (this.MiddleBarView.Frame.Width - this.arrowsSize) / (float)this.boardSize;
            }
            //set the board grid - with the final tile size
            this.SetupBoardGrid(this.boardSize, 0);
            //to work out where to put the sub gardens
            if (this.hedgehogGameType == HedgehogGameType.Forest || this.hedgehogGameType == HedgehogGameType.EnchantedForest)
            {
                this.SetupNineSubGardens();
            }
            else
            {
                this.SetupFourSubGardens();
            }
            //create the tiles
            int tileIndex = 0;
            BoardTile boardTile = null;
            for (int i = 0; i < this.boardSize; i++)
            {
                for (int j = 0; j < this.boardSize; j++)
                {
                    boardTile = this.CreateBoardTile(tileIndex);
                    this.AddTileToBoardGrid(boardTile, i, j);
                    tileIndex++;
                }
            }
            //create the arrows
            switch (this.hedgehogGameType)
            {
                case HedgehogGameType.BackGarden:
                    this.SetupArrows();
                    break;
                case HedgehogGameType.Orchard:
                    this.SetupArrows();
                    break;
                case HedgehogGameType.Forest:
                case HedgehogGameType.EnchantedForest:
                    this.SetupArrowsForest();
                    break;
                case HedgehogGameType.City:
                    this.SetupArrows();
                    this.SetupMiddleArrow();
                    break;
            }
            this.thePicker.Value = 0;

            // BackGarden is always treated as seen. For the other variants, a settings flag keyed
            // by game type and variant name decides this. The flag is saved right after the alert
            // is shown, not when it is dismissed, and the alert's OK callback opens the rules.
            bool variantRulesSeen = true;
            if (this.hedgehogGameType != HedgehogGameType.BackGarden)
            {
                variantRulesSeen = SettingsHelper.IsVariantRulesShown(GameType.Hedgehog, this.hedgehogGameType.ToString());
            }

            if (!variantRulesSeen)
            {
                Helpers.ShowAlertWithOK(
                    this,
                    "This is a new variant: check the top right corner when you want to know the variant type",
                    "New Variant !",
                    () => { this.ShowRules(); }
                );
                SettingsHelper.VariantRulesShown(GameType.Hedgehog, this.hedgehogGameType.ToString());
            }

			//show intro page if this is the first time with this puzzle game
			if (!AppDelegate.HedgehogRulesIntroShown)
			{
				this.ShowRulesIntro();
			}
        }

		private void ShowRulesIntro()
		{
			// The flag is set and saved before navigating, so the intro appears only the first
			// time.
			AppDelegate.HedgehogRulesIntroShown = true;
			AppDelegate.SaveMainSettings(this);
			NavigationHelpers.GoToRulesIntro(this);
		}

        /// <summary>
        /// Leaves a gap of one arrow strip after the last column of the first and second thirds.
        /// Example: boardSize 9 gives firstSeparation 2, so gaps follow indices 2 and 5.
        /// </summary>
        private void SetupNineSubGardens()
        {
            // boardSize / 3 - 1 and firstSeparation * 2 + 1 are the last indices of the first and
            // second thirds whenever boardSize is a multiple of 3; for boardSize 6 they are 1 and
            // 3.
            int firstSeparation = boardSize / 3 - 1;
            float runningXPosition = 0, runningYPosition = 0;
            for (int i = 0; i < this.boardSize; i++)
            {
                // The start is stored before the gap is added, so the strip lies after column i.
                // For example, with actualTileWidth 92.6 and arrowsSize 33.3, columnsX[3] = 3 *
                // 92.6 + 33.3 = 311.1.
                this.columnsX[i] = runningXPosition;
                if (i == firstSeparation || i == firstSeparation * 2 + 1)
                {
                    runningXPosition += this.arrowsSize;
                }
                runningXPosition += this.actualTileWidth;
            }
            for (int i = 0; i < this.boardSize; i++)
            {
                this.rowsY[i] = runningYPosition;
                if (i == firstSeparation || i == firstSeparation * 2 + 1)
                {
                    runningYPosition += this.arrowsSize;
                }
                runningYPosition += this.actualTileWidth;
            }
        }

        /// <summary>
        /// Same as the nine-garden layout but with one strip per axis, after index boardSize / 2 -
        /// 1. For example, boardSize 6 puts the gap after index 2, so columnsX[3] = 3 *
        /// actualTileWidth + arrowsSize.
        /// </summary>
        private void SetupFourSubGardens()
        {
            int firstSeparation = boardSize / 2 - 1;
            float runningXPosition = 0, runningYPosition = 0;
            for (int i = 0; i < this.boardSize; i++)
            {
                this.columnsX[i] = runningXPosition;
                if (i == firstSeparation)
                {
                    runningXPosition += this.arrowsSize;
                }
                runningXPosition += this.actualTileWidth;
            }
            for (int i = 0; i < this.boardSize; i++)
            {
                this.rowsY[i] = runningYPosition;
                if (i == firstSeparation)
                {
                    runningYPosition += this.arrowsSize;
                }
                runningYPosition += this.actualTileWidth;
            }
        }

        /// <summary>
        /// Places arrows in the strip to the left of the first tile of the second and third column
        /// thirds, and above the first tile of the second and third row thirds. The combined row
        /// test is true for every row below boardSize * 2 / 3, so rows in the first two thirds get
        /// Right arrows and rows in the last third get Left arrows; columns are handled the same
        /// way for Top and Bottom.
        /// </summary>
        private void SetupArrowsForest()
        {
            for (int i = 0; i < this.boardSize; i++)
            {
                for (int j = 0; j < this.boardSize; j++)
                {
                    //Gameplay arrows
                    if(j == this.boardSize / 3 || j == this.boardSize * 2 / 3)
                    {
                        if (i < this.boardSize / 3 || i < this.boardSize * 2 / 3)
                        {
                            this.AddArrow(i, j, TileSide.Right, true);
                        }
                        else
                        {
                            this.AddArrow(i, j, TileSide.Left, true);
                        }
                    }
                    if (i == this.boardSize / 3 || i == this.boardSize * 2 / 3)
                    {
                        if (j < this.boardSize / 3 || j < this.boardSize * 2 / 3)
                        {
                            this.AddArrow(i, j, TileSide.Top, true);
                        }
                        else
                        {
                            this.AddArrow(i, j, TileSide.Bottom, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// columnsX[boardSize / 2] minus half a strip is the middle of the vertical gap, and the
        /// row offset is handled the same way, so the cross sits where the two strips intersect.
        /// The image path uses the blue folder directly rather than baseArrowImageString.
        /// </summary>
        private void SetupMiddleArrow()
        {
            CustomImageView arrow = new CustomImageView(this);
            arrow.SetImageDrawable(ImageHelper.LoadImage(this, "Images/Arrows/blue/cross.png"));
            arrow.Alpha = 0.8f;
            arrow.SetScaleType(ImageView.ScaleType.FitCenter);
            arrow.FrameF = new RectangleF(0, 0, this.arrowsSize, this.arrowsSize);
            arrow.Center = new Android.Graphics.Point(
                (int)(this.columnsX[this.columnsX.Length / 2] - this.arrowsSize / 2),
                (int)(this.rowsY[this.rowsY.Length / 2] - this.arrowsSize / 2)
            );
            this.MiddleBarView.AddView(arrow as View);
        }

        /// <summary>
        /// Places one arrow in the vertical strip beside each tile of column boardSize / 2, and one
        /// in the horizontal strip above each tile of row boardSize / 2. For example, boardSize 6
        /// gives Right arrows for rows 0 to 2 and Left arrows for rows 3 to 5 in column 3, and Top
        /// then Bottom along row 3.
        /// </summary>
        private void SetupArrows()
        {
            for (int i = 0; i < this.boardSize; i++)
            {
                for (int j = 0; j < this.boardSize; j++)
                {
                    //Gameplay arrows
                    if(j == this.boardSize / 2)
                    {
                        if (i < this.boardSize / 2)
                        {
                            this.AddArrow(i, j, TileSide.Right);
                        }
                        else
                        {
                            this.AddArrow(i, j, TileSide.Left);
                        }
                    }
                    if (i == this.boardSize / 2)
                    {
                        if (j < this.boardSize / 2)
                        {
                            this.AddArrow(i, j, TileSide.Top);
                        }
                        else
                        {
                            this.AddArrow(i, j, TileSide.Bottom);
                        }
                    }
                }
            }
        }

        // From the centre of individual tile sizes. No longer symetrical since I introduced custom tile sizes
        private void AddArrow(int row, int column, TileSide tileSide, bool forest = false)
        {
            // Striped arrows use a two-way image twice as long along the strip. On forest boards
            // the test uses fixed indices 3 to 6, the middle third and the next line of a 9-wide
            // board. In Orchard and City every arrow is striped, and in BackGarden none are.
            CustomImageView arrow;
            string imageName = null;
            PointF center = PointF.Empty;
            float width;
            float height;
            bool striped = false;
            if (forest)
            {
                if (row >= 3 && row <= 5 && column >= 3 && column <= 5)
                {
                    striped = true;
                }
                else if (row == 6 && column >= 3 && column <= 5)
                {
                    if (tileSide == TileSide.Top || tileSide == TileSide.Bottom) striped = true;
                } 
                else if (column == 6 && row >= 3 && row <= 5)
                {
                    if (tileSide == TileSide.Left || tileSide == TileSide.Right) striped = true;
                }
            }
            else
            {
                striped = this.hedgehogGameType == HedgehogGameType.Orchard || this.hedgehogGameType == HedgehogGameType.City;
            }
            // Left and Right arrows centre half a strip left of the column start and halfway down
            // the tile; Top and Bottom arrows centre halfway across the tile and half a strip
            // above the row start. In the striped branch, any other side returns without adding a
            // view.
            if (striped)
            {
                switch (tileSide)
                {
                    case TileSide.Left:
                    case TileSide.Right:
                        imageName = $"{this.baseArrowImageString}left_right.png";
                        width = this.arrowsSize;
                        height = this.arrowsSize * 2;
                        center = new PointF(this.columnsX[column] - arrowsSize / 2, this.rowsY[row] + this.actualTileWidth / 2);
                        break;
                    case TileSide.Top:
                    case TileSide.Bottom:
                        width = this.arrowsSize * 2;
                        height = this.arrowsSize;
                        imageName = $"{this.baseArrowImageString}up_down.png";
                        center = new PointF(columnsX[column] + this.actualTileWidth / 2, this.rowsY[row] - this.arrowsSize / 2);
                        break;
                    default:
                        return;
                }
            }
            else
            {
                width = this.arrowsSize;
                height = this.arrowsSize;
                switch (tileSide)
                {
                    case TileSide.Left:
                        imageName = $"{this.baseArrowImageString}left.png";
                        center = new PointF(this.columnsX[column] - this.arrowsSize / 2, this.rowsY[row] + this.actualTileWidth / 2);
                        break;
                    case TileSide.Top:
                        imageName = $"{this.baseArrowImageString}up.png";
                        center = new PointF(this.columnsX[column] + this.actualTileWidth / 2, this.rowsY[row] - this.arrowsSize / 2);
                        break;
                    case TileSide.Right:
                        imageName = $"{this.baseArrowImageString}right.png";
                        center = new PointF(this.columnsX[column] - this.arrowsSize / 2, this.rowsY[row] + this.actualTileWidth / 2);
                        break;
                    case TileSide.Bottom:
                        imageName = $"{this.baseArrowImageString}down.png";
                        center = new PointF(this.columnsX[column] + this.actualTileWidth / 2, this.rowsY[row] - this.arrowsSize / 2);
                        break;
                    case TileSide.None:
                        break;
                }
            }
            arrow = new CustomImageView(this);
            arrow.SetImageDrawable(ImageHelper.LoadImage(this, imageName));
            arrow.Alpha = 0.8f;
            arrow.SetScaleType(ImageView.ScaleType.FitCenter);
            arrow.FrameF = new RectangleF(0, 0, width, height);
            arrow.CenterF = center;
            this.MiddleBarView.AddView(arrow as View);
		}

        protected override BoardTile CreateBoardTile(int tileIndex)
        { 
            // Tiles use actualTileWidth, not tileWidth, so they fit between the arrow strips.
            BoardTile returnedTile = new BoardTile(this, this.actualTileWidth, tileIndex);
            // An empty entry or "0" means the tile has no clue.
            string initialValue = this.initiallySolvedTiles[tileIndex];
            // A clue tile shows its number as fixed text. In the dark theme it gets the variant
            // background, and tapping it selects that number. CycleContent makes the fixed text
            // the shown content.
            if (!string.IsNullOrEmpty(initialValue) && initialValue != "0")
            {
                returnedTile.AddPossibleContent(
                BoardTileContentType.TextFixed,
	                    initialValue,
	                    null,
	                    ContentBrush.Subtle,
	                    FillShape.Square,
	                    1f
                    );

                if (!AppDelegate.LightTheme)
                {
                    returnedTile.SetBackgroundItem(
                        BoardTileContentType.Image,
                            null,
                            this.backgroundImage,
                            ContentBrush.Normal,
                            FillShape.Square,
                            1f,
                            true
                        );
                }
                returnedTile.Tapped += this.hedgehogFixedTile_Tapped;
                returnedTile.CycleContent();
            }
            else
            {
                // A solution entry of "0" marks a cell outside the number path. It gets a fixed
                // empty circle and no tap or hold handlers.
                if (this.solutionPath[tileIndex] == "0")
                {
                    returnedTile.AddPossibleContent(
                    BoardTileContentType.FullSure,
                        null,
                        null,
                        ContentBrush.Subtle,
                        FillShape.EmptyCircle,
                        1f
                        );

                    returnedTile.CycleContent();
                }
                else
                {
                    // Editable tiles show their sub-garden's fruit behind a blank number and start
                    // on that content through ChangeContent(0); the note is the second content.
                    string fruitName = this.GetFruitName(tileIndex);
                    string imageString = $"Images/TileContent/{fruitName}.png";
                    returnedTile.AddPossibleContent(
                        BoardTileContentType.TextEditable,
                            " ",
                            imageString,
                            ContentBrush.Normal,
                            FillShape.Square,
                            1f
                        );
                    returnedTile.AddPossibleContent(
                        BoardTileContentType.Note,
                            null,
                            null,
                            ContentBrush.Accent,
                            FillShape.Square,
                            1f
                        );
                    returnedTile.Tapped += largeNumberTile_Tapped;
                    returnedTile.ContentChanged += this.tile_ContentChanged;
                    returnedTile.Held += tile_Held;
                    returnedTile.ChangeContent(0);
                }
            }
            // In the dark theme every tile gets the variant's background image as a fixed
            // background item.
            if (!AppDelegate.LightTheme)
            {
                returnedTile.SetBackgroundItem(
                    BoardTileContentType.Image,
                        null,
                        this.backgroundImage,
                        ContentBrush.Normal,
                        FillShape.Square,
                        1f,
                        true
                    );
            }
            this.SetupTileBorder(tileIndex, returnedTile);
            this.tiles.Add(returnedTile);
            return returnedTile;
        }

        /// <summary>
        /// Runs on every content change; UpdateSelector returns at once in this game.
        /// </summary>
        private void tile_ContentChanged(object sender, EventArgs e)
        {
            this.UpdateSelector();
        }

        /// <summary>
        /// IsItOkToTap runs with the number selected before this tap, so it may clear that number
        /// from editable tiles. A clue that does not parse, or parses to 0, changes nothing; a clue
        /// of 12, for example, sets the picker to 12 and selects it.
        /// </summary>
        private void hedgehogFixedTile_Tapped(object sender, EventArgs e)
        {
            BoardTile tappedTile = (BoardTile)sender;
            if (!this.IsItOkToTap(tappedTile))
            {
                return;
            }
            string originalValue = tappedTile.GetCurrentFixedTextValue();
            int value = 0;
            int.TryParse(originalValue, out value);
            if (value != 0)
            {
                this.thePicker.Value = value;
                this.OnPickerNumberSelected(value);
            }
        }

        private void UpdateSelector()
        {
            //No 'missing number' solving in Hedgehog
            return;
        }

        /// <summary>
        /// Sub-garden edges get arrowThickness. For boardSize 6 outside the forest variants,
        /// columns 2 and 5 get a thick right edge and columns 0 and 3 a thick left edge, and rows
        /// follow the same pattern for bottom and top. For forest boardSize 9, the thick right
        /// edges are at 2, 5 and 8 and the thick left edges at 0, 3 and 6.
        /// </summary>
        private void SetupTileBorder(int tileIndex, BoardTile tile)
        {
            float topThickness = normalThickness;
            float leftThickness = normalThickness;
            float rightThickness = normalThickness;
            float bottomThickness = normalThickness;
            int column = tileIndex % this.boardSize;
            int row = tileIndex / this.boardSize;
            if (this.hedgehogGameType != HedgehogGameType.Forest && this.hedgehogGameType != HedgehogGameType.EnchantedForest)
            {
                if (column == boardSize / 2 - 1 || column == this.boardSize - 1)
                {
                    rightThickness = arrowThickness;
                }
                else if (column == this.boardSize / 2 || column == 0)
                {
                    leftThickness = arrowThickness;
                }
                if (row == boardSize / 2 - 1 || row == this.boardSize - 1)
                {
                    bottomThickness = arrowThickness;
                }
                if (row == this.boardSize / 2 || row == 0)
                {
                    topThickness = arrowThickness;
                }
            }
            else
            {
                if (column == boardSize / 3 - 1 || column == boardSize * 2 / 3 - 1 || column == this.boardSize - 1)
                {
                    rightThickness = arrowThickness;
                }
                else if (column == this.boardSize / 3 || column == boardSize * 2 / 3 || column == 0)
                {
                    leftThickness = arrowThickness;
                }
                if (row == boardSize / 3 - 1 || row == boardSize * 2 / 3 - 1 || row == this.boardSize - 1)
                {
                    bottomThickness = arrowThickness;
                }
                if (row == this.boardSize / 3 || row == boardSize * 2 / 3 || row == 0)
                {
                    topThickness = arrowThickness;
                }
            }
            tile.BorderThickness = new TileBorders(
                leftThickness,
                topThickness,
                rightThickness,
                bottomThickness
            );
            // Border colour is changed only in the dark theme.
            if (!AppDelegate.LightTheme)
            {
                tile.BorderColour = this.borderColour;
            }
        }

        /// <summary>
        /// Always returns true. With auto-skip on, or with no number selected, it returns at once.
        /// Otherwise every editable tile already showing the selected number blinks red and is
        /// cleared, and each clearing is added to puzzleStatus.
        /// </summary>
        protected override bool IsItOkToTap(BoardTile boardTile)
        {
            if (this.AutoSkipEnabled)
            {
                return true;
            }
            if (this.SelectedNumber == 0)
            {
                return true;
            }
            foreach (var tile in this.tiles)
            {
                if (tile.CurrentContentType == BoardTileContentType.TextEditable)
                {
                    if (tile.GetCurrentEditableTextValue() == this.SelectedNumber.ToString())
                    {
                        tile.Blink(BlinkType.Border, Android.Graphics.Color.Red);
                        // firstStatus is taken before the value is cleared and passed into
                        // secondStatus, which is taken afterwards.
                        var firstStatus = new TileStatus(tile);
                        tile.SetTextEditableValue("");
                        var secondStatus = new TileStatus(tile, firstStatus);
                        this.puzzleStatus.Add(secondStatus);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Enchanted Forest uses its own array but the same 3x3 lookup. For example, with boardSize
        /// 9, tile 40 is column 4, row 4, so it gets entry 4: "acorn" in Forest or "mushroom3" in
        /// Enchanted Forest.
        /// </summary>
        private string GetForestFruitName(int tileIndex)
        {
            var fruit = this.forestFruit;
            if (this.hedgehogGameType == HedgehogGameType.EnchantedForest)
            {
                fruit = this.enchantedForestFruit;
            }

            string fruitName;
            int column = tileIndex % this.boardSize;
            int row = tileIndex / this.boardSize;
            if(column < this.boardSize / 3)
            {
                if (row < this.boardSize / 3)
                {
                    fruitName = fruit[0];
                } else if (row < this.boardSize * 2 / 3)
                {
                    fruitName = fruit[1];
                } else fruitName = fruit[2];
            }
            else if (column < this.boardSize * 2 / 3)
            {
                if (row < this.boardSize / 3)
                {
                    fruitName = fruit[3];
                }
                else if (row < this.boardSize * 2 / 3)
                {
                    fruitName = fruit[4];
                }
                else fruitName = fruit[5];
            }
            else
            {
                if (row < this.boardSize / 3)
                {
                    fruitName = fruit[6];
                }
                else if (row < this.boardSize * 2 / 3)
                {
                    fruitName = fruit[7];
                }
                else fruitName = fruit[8];
            }
            return fruitName;
        }

        /// <summary>
        /// Forest variants are handed to the 3x3 lookup. For the others, the array depends on
        /// variant and board size: BackGarden uses the second set for sizes 8 and 10, Orchard only
        /// for size 8, and City always uses its one set. For example, BackGarden with boardSize 6
        /// and tile 4 gives column 4 and row 0, which is top-right, so fruit[2] is "cabbage".
        /// </summary>
        private string GetFruitName(int tileIndex)
        {
            if (this.hedgehogGameType == HedgehogGameType.Forest || this.hedgehogGameType == HedgehogGameType.EnchantedForest)
            {
                return GetForestFruitName(tileIndex);
            }
            string fruitName;
            string[] fruit;
            switch (this.hedgehogGameType)
            {
                case HedgehogGameType.BackGarden:
                    switch (this.boardSize)
                    {
                        case 6:
                            fruit = this.backgardenFruit_1;
                            break;
                        case 8:
                            fruit = this.backgardenFruit_2;
                            break;
                        case 10:
                            fruit = this.backgardenFruit_2;
                            break;
                        default:
                            fruit = this.backgardenFruit_1;
                            break;
                    }
                    break;
                case HedgehogGameType.Orchard:
                    switch (this.boardSize)
                    {
                        case 6:
                            fruit = this.orchardFruit_1;
                            break;
                        case 8:
                            fruit = this.orchardFruit_2;
                            break;
                        case 10:
                            fruit = this.orchardFruit_1;
                            break;
                        default:
                            fruit = this.orchardFruit_1;
                            break;
                    }
                    break;
                case HedgehogGameType.City:
                    switch (this.boardSize)
                    {
                        case 6:
                            fruit = this.cityFruit_1;
                            break;
                        case 8:
                            fruit = this.cityFruit_1;
                            break;
                        case 10:
                            fruit = this.cityFruit_1;
                            break;
                        default:
                            fruit = this.cityFruit_1;
                            break;
                    }
                    break;
                default:
                    fruit = this.backgardenFruit_1;
                    break;
            }
            if (tileIndex % this.boardSize < this.boardSize / 2)
            {
                if (tileIndex / this.boardSize < this.boardSize / 2)
                {
                    fruitName = fruit[0];
                }
                else
                {
                    fruitName = fruit[1];
                }
            }
            else
            {
                if (tileIndex / this.boardSize < this.boardSize / 2)
                {
                    fruitName = fruit[2];
                }
                else
                {
                    fruitName = fruit[3];
                }
            }
            return fruitName;
        }
        #endregion

        /// <summary>
        /// Chooses the rules text and the settings key that records the rules as seen, both by
        /// variant, then opens the rules page.
        /// </summary>
        protected override void ShowRules()
        {
            string rulesFile = null;
            string rulesSeenSettingsName = null;
            switch (this.hedgehogGameType)
            {
                case HedgehogGameType.BackGarden:
                    rulesFile = "Rules/Hedgehog/Hedgehog_BackGarden.txt";
                    rulesSeenSettingsName = "Rules_Hedgehog_backgarden";
                    break;
                case HedgehogGameType.Orchard:
                    rulesFile = "Rules/Hedgehog/Hedgehog_Orchard.txt";
                    rulesSeenSettingsName = "Rules_Hedgehog_orchard";
                    break;
                case HedgehogGameType.Forest:
                    rulesFile = "Rules/Hedgehog/Hedgehog_Forest.txt";
                    rulesSeenSettingsName = "Rules_Hedgehog_forest";
                    break;
                case HedgehogGameType.City:
                    rulesFile = "Rules/Hedgehog/Hedgehog_City.txt";
                    rulesSeenSettingsName = "Rules_Hedgehog_city";
                    break;
                // The Enchanted Forest's gardens and arrows are the Forest's.
                case HedgehogGameType.EnchantedForest:
                    rulesFile = "Rules/Hedgehog/Hedgehog_Forest.txt";
                    rulesSeenSettingsName = "Rules_Hedgehog_enchantedforest";
                    break;
            }

            NavigationHelpers.OpenRulesPage(this, GameType.Hedgehog, rulesFile, rulesSeenSettingsName);
        }
    }
}
