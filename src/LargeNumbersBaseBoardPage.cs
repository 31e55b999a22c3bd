/*
 * Base activity for puzzles where the player fills tiles with numbers from 1 up to a maximum,
 * taking the current number from a NumberPicker spinner. Tapping a tile places the next number
 * missing from the board, starting at the spinner value, and the spinner then moves according to
 * the static AutoAdvanceMode. Each change refreshes the tile borders: the current number, the next
 * number and repeated numbers. Swipes on MiddleBarView switch the advance direction, the eraser
 * and the interface level, which rescales the board. A subclass must set boardSize, gamePuzzle and
 * solutionInts before calling SetupInterfaces, which builds the spinner and buttons that most
 * other methods use. Every placement or erase is recorded in puzzleStatus for undo.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using static Android.Views.View;
using Color = Android.Graphics.Color;
using Point = System.Drawing.Point;

namespace RenteTo
{
	[Activity(Label = "LargeNumbersBaseBoardPage", ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public abstract class LargeNumbersBaseBoardPage : BaseBoardPage
    {
        protected string[] initiallySolvedTiles;
        /// <summary>
        /// Expected value of each tile as text, indexed by tile position; CheckSolution and
        /// HighlightError compare tiles against it.
        /// </summary>
        protected string[] solutionPath;
        /// <summary>
        /// Solution as integers; SetupSelector only counts its zeros, which for Hedgehog are tiles
        /// that take no number.
        /// </summary>
        protected int[] solutionInts;
        protected CustomTextView statusLabel;
        protected Color borderColour;
        protected Color borderColourHighlight, nextBorderColour, nextBorderColour2;
        /// <summary>
        /// Highest number the spinner offers and every range check accepts: boardSize squared,
        /// minus the zero entries of solutionInts for Hedgehog. With a 6x6 board and 4 zeros it is
        /// 32.
        /// </summary>
        protected int maxNumber;

        /// <summary>
        /// Border width for the current and next highlighted tiles; other borders use 2.
        /// </summary>
        const int highlightSize = 3;

        /// <summary>
        /// White images are the plain arrows; black ones mark the direction whose auto mode is on.
        /// </summary>
        Drawable upWhiteImage;
        Drawable upBlackImage;
        Drawable downWhiteImage;
        Drawable downBlackImage;
        
        RoundedImageButton upButton, downButton;
        /// <summary>
        /// Spinner height: the container height minus room for the up and down buttons.
        /// </summary>
        int thePickerHeight;
        protected RoundedImageButton eraserButton;
        /// <summary>
        /// Whether the eraser is active; while true, tapping a tile clears it instead of placing a
        /// number.
        /// </summary>
        bool eraserEnabled;
        /// <summary>
        /// Border colour of the tile that holds the current number; the second colour is used for
        /// its blink and for the next number's border.
        /// </summary>
        protected Color selectedBorderColour = AllColoursHelper.SandyBrown;
        protected Color selectedBorderColour2 = AllColoursHelper.SaddleBrown;
        int upDownButtonHeight = 40;
        /// <summary>
        /// Scale the middle bar currently has compared with its width at setup; each zoom animation
        /// starts from this value.
        /// </summary>
        float currentZoomLevel = 1f;
        /// <summary>
        /// Width of MiddleBarView at setup, the base that every zoom ratio divides by.
        /// </summary>
        float initialMidViewWidth;
        /// <summary>
        /// Arrow badge that fades in below the board while Up mode is on at the BoardOnly level.
        /// </summary>
        protected RoundedImageButton inverseNotice;
        /// <summary>
        /// Spinner value at each recorded tile change, pushed by BoardTileTapped and HighlightError
        /// and popped by Undo to restore the spinner.
        /// </summary>
        protected List<int> selectorHistory = new List<int>();
        protected abstract bool IsItOkToTap(BoardTile boardTile);
        /// <summary>
        /// Static, so the chosen direction carries over to every later page of any subclass.
        /// </summary>
        public static AutoAdvanceMode AutoAdvanceMode { get; set; } = AutoAdvanceMode.Down;
        protected NumberPicker thePicker;
        protected CustomViewGroup pickerContainer;
        /// <summary>
        /// Last non-zero spinner value; it is only written in this class.
        /// </summary>
        int lastNumberSelected;


        /// <summary>
        /// Passes the game type and note characters to BaseBoardPage; the other constructor is the
        /// standard Xamarin one for wrapping an existing Java object.
        /// </summary>
        public LargeNumbersBaseBoardPage(GameType gameType, string noteChars) : base(gameType, noteChars) { }
        public LargeNumbersBaseBoardPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Loads the four arrow images before SetupSelector needs them for the spinner buttons, and
        /// turns off zoom/pan and the quick input panel, since this board is zoomed through
        /// interface levels and fed from the spinner.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            upWhiteImage = ImageHelper.LoadImage(this, "Arrows_big_arrow_up");
            upBlackImage = ImageHelper.LoadImage(this, "Arrows_big_arrow_up_selected");
            downWhiteImage = ImageHelper.LoadImage(this, "Arrows_big_arrow_down");
            downBlackImage = ImageHelper.LoadImage(this, "Arrows_big_arrow_down_selected");
            zoomAndPanEnabled = false;
            hasQuickInputPanel = false;
            RestartFired += LargeNumbersBaseBoardPage_RestartFired;
        }

        /// <summary>
        /// Releases the spinner, its arrow buttons and the arrow images after the base has
        /// disposed, setting each field to null so a second call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (upButton != null)
            {
                upButton.Dispose();
                upButton = null;
            }
            if (downButton != null)
            {
                downButton.Dispose();
                downButton = null;
            }
            if (thePicker != null)
            {
                thePicker.Dispose();
                thePicker = null;
            }
            // The four images are loaded together in OnCreate, so one null check covers all of
            // them.
            if (upBlackImage != null)
            {
                upBlackImage.Dispose();
                upWhiteImage.Dispose();
                downBlackImage.Dispose();
                downWhiteImage.Dispose();
                upWhiteImage = upBlackImage = downWhiteImage = downBlackImage = null;
            }
        }


        /// <summary>
        /// Static: the level survives across pages and drives the frames SizeHelper returns for the
        /// middle bar and the picker.
        /// </summary>
        public static LargeBoardInterfaceLevel InterfaceLevel { get; set; }

        public delegate void BoolHandler(bool enabled);
        /// <summary>
        /// Raised only when the eraser really changes state, with the new state.
        /// </summary>
        public event BoolHandler EraserToggled;
        public delegate void InterfaceHandler(LargeBoardInterfaceLevel level);
        /// <summary>
        /// Raised after ChangeInterfaceLevel has applied the new level and started resizing.
        /// </summary>
        public event InterfaceHandler InterfaceChanged;
        public delegate void VerticalHandler(VerticalDirection direction);
        /// <summary>
        /// Raised after a vertical swipe has switched mode and moved the spinner.
        /// </summary>
        protected event VerticalHandler SwipedVertically;

        /// <summary>
        /// Builds the interface. It needs MiddleBarView, layout, boardSize and solutionInts in
        /// place first. SizeHelper sizes must be set up before the middle bar and picker frames are
        /// read. SetupSelector must come before the auto mode calls, because those style the
        /// spinner buttons it creates.
        /// </summary>
        protected void SetupInterfaces()
        {
            // Left and right swipes move between interface levels and the eraser; up and down
            // swipes pick the advance direction and jump the spinner.
            MiddleBarView.EnableSwipeGestures(this);
            MiddleBarView.SwipeLeft += (o, e) => { SwipedLeftRight(true); };
            MiddleBarView.SwipeRight += (o, e) => { SwipedLeftRight(false); };
            MiddleBarView.SwipeUp += (o, e) => { SwipedUpDown(true); };
            MiddleBarView.SwipeDown += (o, e) => { SwipedUpDown(false); };

            // The badge starts transparent, parked just below the middle bar, until
            // ToggleInverseButton slides it up.
            inverseNotice = new RoundedImageButton(this);
            inverseNotice.BorderWidth = 2;
            inverseNotice.BorderColor = Color.White;
            inverseNotice.Frame = new Rectangle(SizeHelper.ScreenWidth / 2, MiddleBarView.Frame.Top - 33, 50, 50);
            inverseNotice.Center = new Point(SizeHelper.ScreenWidth / 2, MiddleBarView.Frame.Bottom + inverseNotice.Frame.Height / 2);
            inverseNotice.Alpha = 0f;
            inverseNotice.SetImage(ImageHelper.Images[ImageType.down1]);
            layout.AddView(inverseNotice);

            SizeHelper.InitInterfaceSizes(MiddleBarView);

            MiddleBarView.Frame = SizeHelper.MiddleBarViewFrameFor(InterfaceLevel);
            // Taken after the frame for the current level is applied, so zoom ratios are relative
            // to the starting level.
            initialMidViewWidth = MiddleBarView.Frame.Width;

            SetupSelector();

            eraserButton = new RoundedImageButton(this, "", 1);
            eraserButton.Frame = new Rectangle(0, 0, 50, 50);
            // A centre x of minus half the width hides the button off the left edge; ToggleEraser
            // slides it in.
            eraserButton.Center = new Point(-eraserButton.Frame.Width / 2, MiddleBarView.Frame.Top + MiddleBarView.Frame.Height / 2);
            eraserButton.SetImage(ImageHelper.Images[ImageType.eraser]);
            eraserButton.Click += eraser_TouchUpInside;
            layout.AddView(eraserButton);

            // Setup runs after SetupSelector because the auto modes change the spinner buttons and
            // the highlights. Manual stays manual.
            if (AutoAdvanceMode == AutoAdvanceMode.Up)
            {
                SetupAutoUp(true, GetNumbersOnTheBoard());
            }
            else
            {
                // Manual mode also goes through this call with false, which sets Manual and clears
                // the down button's selected look.
                SetupAutoDown(AutoAdvanceMode == AutoAdvanceMode.Down, GetNumbersOnTheBoard());
            }
        }

        /// <summary>
        /// Clears the tile that holds the spinner's current number, if it is an editable tile with
        /// a value.
        /// </summary>
        void EraseSelected()
        {
            Erase(SelectedNumber);
        }

        /// <summary>
        /// An up swipe turns on Up mode if it is not already on, then runs the spinner up through
        /// the placed numbers next to it; a down swipe does the same downward. The board is read
        /// once and used for both steps.
        /// </summary>
        void SwipedUpDown(bool up)
        {
            int[] numbersOnBoard = GetNumbersOnTheBoard();

            if (up)
            {
                if (AutoAdvanceMode != AutoAdvanceMode.Up)
                {
                    SetupAutoUp(true, numbersOnBoard);
                }
                // Example: spinner 5 with 6, 7 and 8 placed, swiping down moves to 8; if nothing
                // adjacent is placed, the current tile blinks.
                SkipOnlyNumbersOnTheBoard(VerticalDirection.Up, numbersOnBoard);
                if (SwipedVertically != null)
                {
                    SwipedVertically(VerticalDirection.Up);
                }
            }
            else
            {
                if (AutoAdvanceMode != AutoAdvanceMode.Down)
                {
                    SetupAutoDown(true, numbersOnBoard);
                }
                SkipOnlyNumbersOnTheBoard(VerticalDirection.Down, numbersOnBoard);
                if (SwipedVertically != null)
                {
                    SwipedVertically(VerticalDirection.Down);
                }
            }
        }

        /// <summary>
        /// A left swipe gives +1, a right swipe -1. At BoardOnly a right swipe only turns on the
        /// eraser and a left swipe with the eraser on only turns it off, so neither changes level.
        /// A left swipe at Spinner is ignored. A right swipe from Spinner forces Down mode before
        /// stepping back. Any other case moves the level's integer value by the increment.
        /// </summary>
        void SwipedLeftRight(bool left)
        {
            int increment = 0;
            if (left)
            {
                increment = +1;
            }
            else
            {
                increment = -1;
            }
            switch (InterfaceLevel)
            {
                case LargeBoardInterfaceLevel.BoardOnly:
                    {
                        if (increment == -1)
                        {
                            if (!eraserEnabled)
                            {
                                ToggleEraser(true);
                            }
                            return;
                        }
                        else if (increment == +1 && eraserEnabled)
                        {
                            ToggleEraser(false);
                            return;
                        }
                        // Leaving BoardOnly hides the Up-mode badge, which is only shown at that
                        // level.
                        ToggleInverseButton(false);
                        break;
                    }
                case LargeBoardInterfaceLevel.Spinner:
                    {
                        if (increment == +1)
                        {
                            return;
                        }
                        SetupAutoDown(true, GetNumbersOnTheBoard());
                        break;
                    }
            }

            // Relies on neighbouring levels having consecutive enum values.
            LargeBoardInterfaceLevel newLevel = (LargeBoardInterfaceLevel)(((int)InterfaceLevel) + increment);
            ChangeInterfaceLevel(newLevel);
        }

        /// <summary>
        /// Example: setup width 300 and a new frame 150 wide gives zoom 0.5, animated over 500 ms
        /// from the stored zoom on both axes with the top-left corner fixed. The zoom is then
        /// stored so the next change starts from it, and the picker container jumps to its frame
        /// for the level.
        /// </summary>
        protected void ChangeInterfaceLevel(LargeBoardInterfaceLevel newInterfaceLevel)
        {
            InterfaceLevel = newInterfaceLevel;

            Rectangle newFrame = SizeHelper.MiddleBarViewFrameFor(InterfaceLevel);
            float newZoomLevel = (float)newFrame.Width / (float)initialMidViewWidth;
            AnimationHelper.ScaleKeepTopLeft(MiddleBarView, 500, 0, currentZoomLevel, newZoomLevel, currentZoomLevel, newZoomLevel);
            currentZoomLevel = newZoomLevel;

            pickerContainer.Frame = SizeHelper.PickerContainerFrameFor(InterfaceLevel);

            if (InterfaceChanged != null)
            {
                InterfaceChanged(InterfaceLevel);
            }
        }

        /// <summary>
        /// Showing slides the badge to the vertical middle of the middle bar and fades it in;
        /// hiding slides it below the bar and fades it out. The alpha is set again when the fade
        /// ends so the final state holds.
        /// </summary>
        void ToggleInverseButton(bool show)
        {
            AnimationHelper.MoveY(inverseNotice, 500, 0, show ? MiddleBarView.Frame.Top + MiddleBarView.Frame.Height / 2 : MiddleBarView.Frame.Bottom + inverseNotice.Frame.Height / 2);
            var animator = AnimationHelper.Alpha(inverseNotice, 500, 0, show ? 1 : 0);
            animator.AnimationEnd += delegate {
                inverseNotice.Alpha = show ? 1 : 0;
            };
        }

        void eraser_TouchUpInside(object sender, EventArgs e)
        {
            ToggleEraser(!eraserEnabled);
        }

        /// <summary>
        /// Returns early when the state is unchanged, so the event never fires twice for one state.
        /// When on, the button slides to half the middle-bar width for the current level; when off,
        /// it slides back off screen to the left.
        /// </summary>
        void ToggleEraser(bool enable)
        {
            if (enable == eraserEnabled)
            {
                return;
            }
            eraserEnabled = enable;
            AnimationHelper.MoveX(eraserButton, 500, 0, enable ? SizeHelper.MiddleBarViewFrameFor(InterfaceLevel).Width / 2 : -eraserButton.Frame.Width);
            if (EraserToggled != null)
            {
                EraserToggled(eraserEnabled);
            }
        }

        /// <summary>
        /// Spinner value; 0 means no number, and a tap with it erases.
        /// </summary>
        protected int SelectedNumber { get { return thePicker.Value; } }

        /// <summary>
        /// Creates the picker container and the spinner. Example: a 280-high container leaves 280 -
        /// 2*40 = 200 for the spinner, with a top margin of (280 - 200) / 2 = 40, so it sits
        /// between the two arrow buttons. The range is 0 to maxNumber. The status label spans from
        /// the left inset to the picker, just above the middle bar, and starts hidden.
        /// </summary>
        protected void SetupSelector()
        {
            pickerContainer = new CustomViewGroup(this);
            Rectangle r = SizeHelper.PickerContainerFrameFor(InterfaceLevel);
            pickerContainer.Frame = r;
            thePickerHeight = r.Height - upDownButtonHeight * 2;

            thePicker = new NumberPicker(this);
            RelativeLayout.LayoutParams param = new RelativeLayout.LayoutParams(59, thePickerHeight);
            thePicker.LayoutParameters = param;
            thePicker.DescendantFocusability = DescendantFocusability.BlockDescendants;
            param.TopMargin = (pickerContainer.Frame.Height - thePickerHeight) / 2;
            param.LeftMargin = 0;
            thePicker.LayoutParameters = param;

            maxNumber = boardSize * boardSize;
            if (gamePuzzle.GameType == GameType.Hedgehog)
            {
                // Only Hedgehog drops its zero entries from the count; other games use every tile.
                int arrowsCnt = solutionInts.Count((a) => a == 0);
                maxNumber -= arrowsCnt;
            }
            thePicker.MinValue = 0;
            thePicker.MaxValue = maxNumber;
            pickerContainer.AddView(thePicker);
            layout.AddView(pickerContainer);
            thePicker.ValueChanged += ThePicker_ValueChanged;

            CreateSpinnerUpDownButtons();
            statusLabel = LabelHelper.CreateLabel(this, "", FontHelpers.MidFont18, GravityFlags.Center, AppDelegate.SubtleBrush);
            statusLabel.TextAlignment = TextAlignment.TextStart;
            statusLabel.Frame = new Rectangle(SizeHelper.ValueOfWidth(10), MiddleBarView.Frame.Top - SizeHelper.ValueOfHeight(35), layout.Width - SizeHelper.ValueOfWidth(10) - pickerContainer.Frame.Width, SizeHelper.ValueOfHeight(30));
            statusLabel.SetMaxLines(1);
            statusLabel.Alpha = 0f;
            layout.AddView(statusLabel);
        }

        protected event EventHandler DownArrowTapped;
        protected event EventHandler AutoSkipChanged;

        /// <summary>
        /// The up button fills the top 40 pixels of the picker container and the down button the
        /// bottom 40. A tap steps or skips the spinner and a long press toggles that direction's
        /// auto mode. In the light theme both are partly transparent.
        /// </summary>
        void CreateSpinnerUpDownButtons()
        {
            upButton = new RoundedImageButton(this);
            if (AppDelegate.LightTheme)
            {
                upButton.Alpha = 0.7f;
            }
            upButton.BorderWidth = 0;
            upButton.SetImageDrawable(upWhiteImage);
            upButton.FrameF = new RectangleF(0, 0, pickerContainer.Frame.Width, upDownButtonHeight);
            pickerContainer.AddView(upButton);
            upButton.Click += upButton_TouchUpInside;
            upButton.LongClick += UpButton_LongClick;

            downButton = new RoundedImageButton(this);
            if (AppDelegate.LightTheme)
            {
                downButton.Alpha = 0.7f;
            }
            downButton.BorderWidth = 0;
            downButton.SetImageDrawable(downWhiteImage);
            downButton.FrameF = new RectangleF(0, pickerContainer.Frame.Height - upDownButtonHeight, pickerContainer.Frame.Width, upDownButtonHeight);
            pickerContainer.AddView(downButton);
            downButton.Click += downButton_TouchUpInside;
            downButton.LongClick += DownButton_LongClick;
        }


        void upButton_TouchUpInside(object sender, EventArgs e)
        {
            DirectionButtonTapped(VerticalDirection.Up);
        }

        /// <summary>
        /// DownArrowTapped is raised before the spinner moves.
        /// </summary>
        void downButton_TouchUpInside(object sender, EventArgs e)
        {
            if (DownArrowTapped != null)
            {
                DownArrowTapped(this, null);
            }
            DirectionButtonTapped(VerticalDirection.Down);
        }

        /// <summary>
        /// Tag holds 1 while this button's auto mode is on. If Tag is not yet an int the cast
        /// throws and isOn stays false, so the first long press turns the mode on.
        /// </summary>
        void UpButton_LongClick(object sender, LongClickEventArgs e)
        {
            bool isOn = false;
            try
            {
                isOn = (int)upButton.Tag == 1;
            }
            catch { }
            isOn = !isOn;
            SoundHelpers.PlaySound(SoundType.PopOpenLevel);
            SetupAutoUp(isOn, GetNumbersOnTheBoard());
        }

        void DownButton_LongClick(object sender, LongClickEventArgs e)
        {
            bool isOn = false;
            try
            {
                isOn = (int)downButton.Tag == 1;
            }
            catch { }
            isOn = !isOn;
            SoundHelpers.PlaySound(SoundType.PopOpenLevel);
            SetupAutoDown(isOn, GetNumbersOnTheBoard());
        }

        protected bool AutoSkipEnabled { get { return AutoAdvanceMode != AutoAdvanceMode.Manual; } }

        /// <summary>
        /// Turning on sets Up mode, gives the up button foreground colours and the selected arrow,
        /// and resets the down button. Turning off sets Manual and resets only the up button. The
        /// badge follows the mode, but only at BoardOnly. Either way the highlights are recomputed
        /// for the new direction and AutoSkipChanged is raised.
        /// </summary>
        void SetupAutoUp(bool enable, int[] numbers)
        {
            if (enable)
            {
                AutoAdvanceMode = AutoAdvanceMode.Up;
                upButton.SetColours(AppDelegate.BackgroundBrush, AppDelegate.ForegroundBrush, AppDelegate.ForegroundBrush, 0);
                upButton.SetImageDrawable(upWhiteImage);
                downButton.SetImageDrawable(downWhiteImage);
                upButton.SetImageDrawable(upBlackImage);
                upButton.Tag = 1;
                downButton.SetColours(AppDelegate.BackgroundBrush, AppDelegate.BackgroundBrush, AppDelegate.BackgroundBrush, 0);;
                downButton.Tag = 0;
                if (InterfaceLevel == LargeBoardInterfaceLevel.BoardOnly)
                {
                    ToggleInverseButton(true);
                }
            }
            else
            {
                AutoAdvanceMode = AutoAdvanceMode.Manual;
                upButton.SetColours(AppDelegate.BackgroundBrush, AppDelegate.BackgroundBrush, AppDelegate.BackgroundBrush, 0);
                upButton.SetImageDrawable(upWhiteImage);
                upButton.Tag = 0;
                if (InterfaceLevel == LargeBoardInterfaceLevel.BoardOnly)
                {
                    ToggleInverseButton(false);
                }
            }
            RefreshCurrentAndNextNumber(numbers);
            if (AutoSkipChanged != null)
            {
                AutoSkipChanged(this, null);
            }
        }

        /// <summary>
        /// Like SetupAutoUp for Down. The badge is hidden in both branches because it only marks Up
        /// mode.
        /// </summary>
        void SetupAutoDown(bool enable, int[] numbers)
        {
            if (enable)
            {
                ToggleInverseButton(false);
                AutoAdvanceMode = AutoAdvanceMode.Down;
                downButton.SetColours(AppDelegate.BackgroundBrush, AppDelegate.BackgroundBrush, AppDelegate.BackgroundBrush, 0);
                upButton.SetImageDrawable(upWhiteImage);
                downButton.SetImageDrawable(downBlackImage);
                downButton.Tag = 1;
                upButton.SetColours(AppDelegate.BackgroundBrush, AppDelegate.BackgroundBrush, AppDelegate.BackgroundBrush, 0);
                upButton.Tag = 0;
            }
            else
            {
                ToggleInverseButton(false);
                AutoAdvanceMode = AutoAdvanceMode.Manual;
                downButton.SetColours(AppDelegate.BackgroundBrush, AppDelegate.BackgroundBrush, AppDelegate.BackgroundBrush, 0);;
                downButton.SetImageDrawable(downWhiteImage);
                downButton.Tag = 0;
            }
            RefreshCurrentAndNextNumber(numbers);
            if (AutoSkipChanged != null)
            {
                AutoSkipChanged(this, null);
            }
        }

        /// <summary>
        /// Manual counts as Down, so missing-number searches and highlights go up the number line
        /// unless Up mode is on.
        /// </summary>
        public VerticalDirection CurrentVerticalDirection
        {
            get
            {
                if (AutoAdvanceMode == AutoAdvanceMode.Up)
                {
                    return VerticalDirection.Up;
                }
                return VerticalDirection.Down;
            }
        }

        /// <summary>
        /// A button tap moves one step unless it matches the active auto direction; then AutoSkip
        /// runs to the end of the placed run. Example: Down mode, spinner 5, 6, 7 and 8 placed,
        /// tapping down gives 8; in Manual it gives 6. overrideJustOne forces a single step.
        /// </summary>
        void DirectionButtonTapped(VerticalDirection direction, bool overrideJustOne = false)
        {
            int selection = thePicker.Value;
            bool justOneOverride = true;
            switch (AutoAdvanceMode)
            {
                case AutoAdvanceMode.Manual:
                    justOneOverride = true;
                    break;
                case AutoAdvanceMode.Down:
                    if (direction == VerticalDirection.Down)
                    {
                        justOneOverride = false;
                    }
                    break;
                case AutoAdvanceMode.Up:
                    if (direction == VerticalDirection.Up)
                    {
                        justOneOverride = false;
                    }
                    break;
            }
            if (overrideJustOne)
            {
                justOneOverride = true;
            }
            AutoSkip(direction, selection, GetNumbersOnTheBoard(), justOneOverride);
        }

        /// <summary>
        /// Subclasses can override this to show more than the border highlights.
        /// </summary>
        protected virtual void RefreshCurrentAndNextNumber(int[] numbersOnBoard)
        {
            RefreshHighlights(SelectedNumber, numbersOnBoard);
        }

        /// <summary>
        /// If the spinner number is not on the board, highlighting falls back to the nearest placed
        /// number behind it: the lower one in Down mode, the higher one in Up mode. Example: 3 and
        /// 7 placed, spinner 5, Down mode: 3 is highlighted and blinks, and 7 gets the next-number
        /// border. Empty tiles read as 0 and are always cleared. If the fallback is 0, nothing gets
        /// the current highlight.
        /// </summary>
        void RefreshHighlights(int selectedNumberOnSpinner, int[] numbers)
        {
            int numberToHighlight = selectedNumberOnSpinner;

            int prevNumber;
            int nextNumber;
            GetPrevAndNextNumberOnBoard(selectedNumberOnSpinner, out prevNumber, out nextNumber, numbers);
            if (!numbers.Contains(selectedNumberOnSpinner))
            {
                if (CurrentVerticalDirection == VerticalDirection.Down)
                {
                    numberToHighlight = prevNumber;
                }
                else
                {
                    numberToHighlight = nextNumber;
                }
                // Neighbours are recomputed around the number actually highlighted, so the next
                // highlight follows it.
                GetPrevAndNextNumberOnBoard(numberToHighlight, out prevNumber, out nextNumber, numbers);
            }
            int nextNumberToHighlight = GetNextNumberToHighlight(numberToHighlight, prevNumber, nextNumber);
            for (int i = 0; i < numbers.Length; i++)
            {
                if (numbers[i] == 0)
                {
                    tiles[i].HighlightBorder(false, null, 2, 1f);
                }
                else if (numbers[i] == numberToHighlight)
                {
                    tiles[i].HighlightBorder(true, selectedBorderColour, highlightSize, 1f);
                    tiles[i].Blink(BlinkType.Border, selectedBorderColour2);
                }
                else
                {
                    // A value found on another tile too gets a red border, unless it is the
                    // highlighted current number, which the branch above already took.
                    bool isRepeat = false;
                    for (int j = 0; j < numbers.Length; j++)
                    {
                        if (numbers[i] == numbers[j] && i != j)
                        {
                            tiles[i].HighlightBorder(true, Color.Red, 2, 1f);
                            isRepeat = true;
                        }
                    }
                    if (!isRepeat)
                    {
                        if (numbers[i] == nextNumberToHighlight)
                        {
                            tiles[i].HighlightBorder(true, selectedBorderColour2, highlightSize, 1f);
                        }
                        else
                        {
                            tiles[i].HighlightBorder(false, null, 2, 1f);
                        }
                    }
                }
            }
        }
               

        /// <summary>
        /// Fires for user scrolling; programmatic changes go through SelectNumberOnPicker instead.
        /// </summary>
        void ThePicker_ValueChanged(object sender, NumberPicker.ValueChangeEventArgs e)
        {
            OnPickerNumberSelected(e.NewVal);
        }

        protected void largeNumberTile_Tapped(object sender, EventArgs e)
        {
            BoardTile boardTile = (BoardTile)sender;
            BoardTileTapped(boardTile);
        }

        /// <summary>
        /// Every load starts the spinner at 1 and draws the highlights for the loaded board.
        /// </summary>
        protected override void OnPuzzleLoadCompleted()
        {
            base.OnPuzzleLoadCompleted();
            thePicker.Value = 1;
            RefreshCurrentAndNextNumber(GetNumbersOnTheBoard());
        }

        /// <summary>
        /// After the base undo, restores the spinner value saved with the latest recorded change,
        /// then redraws the highlights.
        /// </summary>
        protected override void Undo(bool increaseUndoCount)
        {
            base.Undo(increaseUndoCount);
            if (selectorHistory.Count > 0)
            {
                int previousSelection = selectorHistory[selectorHistory.Count - 1];
                selectorHistory.RemoveAt(selectorHistory.Count - 1);
                SelectNumberOnPicker(previousSelection);
            }
            RefreshCurrentAndNextNumber(GetNumbersOnTheBoard());
            SoundHelpers.PlaySound(undoSound);
        }

        /// <summary>
        /// A restart puts the spinner back to 1 and raises PickerNumberSelected.
        /// </summary>
        void LargeNumbersBaseBoardPage_RestartFired(object sender, EventArgs e)
        {
            SelectNumberOnPicker(1);
            if (PickerNumberSelected != null)
            {
                PickerNumberSelected(this, null);
            }
        }

        /// <summary>
        /// Keeps the eraser and the Up badge above whatever the base input control adds to the
        /// layout.
        /// </summary>
        protected override void ShowHideTileInputControl(bool show)
        {
            base.ShowHideTileInputControl(show);
            layout.BringChildToFront(eraserButton);
            layout.BringChildToFront(inverseNotice);
        }
       

        public event EventHandler PickerNumberSelected;

        /// <summary>
        /// Starting at the spinner value (or spinnerSelection), steps in the current direction past
        /// numbers already placed and returns the first free one, or 0 if it falls outside
        /// 1..maxNumber. Example: 4, 5 and 6 placed, spinner 4: Down gives 7, Up gives 3.
        /// </summary>
        int GetNextMissingNumber(int[] numbersOnTheBoard, int spinnerSelection = -1)
        {
            if (spinnerSelection == -1)
            {
                spinnerSelection = SelectedNumber;
            }
            int selectedMissingNumber = spinnerSelection;
            if (CurrentVerticalDirection == VerticalDirection.Down)
            {
                while (numbersOnTheBoard.Contains(selectedMissingNumber))
                {
                    selectedMissingNumber++;
                }
            }
            else
            {
                while (numbersOnTheBoard.Contains(selectedMissingNumber))
                {
                    selectedMissingNumber--;
                }
            }
            if (selectedMissingNumber <= 0)
            {
                return 0;
            }
            if (selectedMissingNumber > maxNumber)
            {
                return 0;
            }
            return selectedMissingNumber;
        }

        /// <summary>
        /// Like GetNextMissingNumber but starts one past selectedMissingNumber. Example: 6 and 7
        /// placed, start 5, Down gives 8. Returns 0 when the result leaves 1..maxNumber.
        /// </summary>
        protected int GetMissingNumberAfterThis(VerticalDirection direction, int selectedMissingNumber, int[] numbersOnBoard)
        {
            int newNumber = 0;
            if (direction == VerticalDirection.Down)
            {
                newNumber = selectedMissingNumber + 1;
                while (numbersOnBoard.Contains(newNumber))
                {
                    newNumber++;
                }
            }
            else
            {
                newNumber = selectedMissingNumber - 1;
                while (numbersOnBoard.Contains(newNumber))
                {
                    newNumber--;
                }
            }
            if (newNumber > 0 && newNumber <= maxNumber && newNumber != selectedMissingNumber)
            {
                return newNumber;
            }
            return 0;
        }

        /// <summary>
        /// Shared path for user and programmatic spinner changes: records a non-zero value, raises
        /// PickerNumberSelected, then redraws the highlights.
        /// </summary>
        protected void OnPickerNumberSelected(int selectedNumberOnSpinner)
        {
            if (selectedNumberOnSpinner != 0)
            {
                lastNumberSelected = selectedNumberOnSpinner;
            }
            if (PickerNumberSelected != null)
            {
                PickerNumberSelected(this, null);
            }
            RefreshCurrentAndNextNumber(GetNumbersOnTheBoard());
        }

        /// <summary>
        /// Places, selects or erases for a tapped tile. A non-zero spinner with the eraser off
        /// means place the next missing number from the spinner value. -1 means the search found
        /// nothing in range. 0 means erase.
        /// </summary>
        void BoardTileTapped(BoardTile boardTile)
        {
            if (!IsItOkToTap(boardTile))
            {
                return;
            }
            int[] numberOnTheBoard = GetNumbersOnTheBoard();
            int spinnerValue = thePicker.Value;
            int numberToAdd;
            if (spinnerValue != 0 && !eraserEnabled)
            {
                numberToAdd = GetNextMissingNumber(numberOnTheBoard, spinnerValue);
                if (numberToAdd == 0)
                    numberToAdd = -1;
            }
            else
                numberToAdd = 0;

            // With auto advance on, tapping a tile that already has a number selects that number
            // on the spinner instead of overwriting it. This applies to -1 as well.
            if (numberToAdd != 0 && AutoSkipEnabled)
            {
                int selectedValue = 0;
                int.TryParse(boardTile.GetCurrentEditableTextValue(), out selectedValue);

                if (selectedValue != 0)
                {
                    SelectNumberOnPicker(selectedValue);
                    RefreshCurrentAndNextNumber(numberOnTheBoard);
                    return;
                }              
            }

            if (numberToAdd == -1)
            {
                return;
            }
            
            // The before and after states form one undo entry. The spinner value is saved with it
            // so Undo can restore it.
            TileStatus tileStatus = new TileStatus(boardTile);
            if (numberToAdd > 0)
            {
                boardTile.SetTextEditableValue(numberToAdd.ToString());
                SoundHelpers.PlaySound(tapSound);
            }
            else
            {
                boardTile.SetTextEditableValue("");
                SoundHelpers.PlaySound(SoundType.Eraser);
            }
            TileStatus tileStatusAfter = new TileStatus(boardTile, tileStatus);
            puzzleStatus.Add(tileStatusAfter);
            selectorHistory.Add(spinnerValue);
            // Read again so the advance below sees the number just placed.
            numberOnTheBoard = GetNumbersOnTheBoard();

            // Manual steps the spinner to one past the old spinner value. Down or Up steps past
            // the placed number only if its neighbour in that direction is already placed.
            // Otherwise the spinner lands on the placed number, and the next tap's missing-number
            // search moves on. Example: Down mode, spinner 5, 5 placed, 6 absent: spinner becomes
            // 5 and the next tap places 6. Erasing (0) leaves the spinner alone.
            if (numberToAdd != 0)
            {
                if (AutoAdvanceMode == AutoAdvanceMode.Manual)
                {
                    AutoSkip(VerticalDirection.Down, spinnerValue, numberOnTheBoard, true);
                }
                else if (AutoAdvanceMode == AutoAdvanceMode.Down  && numberOnTheBoard.Contains(numberToAdd + 1))
                {
                    AutoSkip(VerticalDirection.Down, numberToAdd, numberOnTheBoard, true);
                }
                else if (AutoAdvanceMode == AutoAdvanceMode.Up && numberOnTheBoard.Contains(numberToAdd - 1))
                {
                    AutoSkip(VerticalDirection.Up, numberToAdd, numberOnTheBoard, true);
                }
                else
                {
                    SelectNumberOnPicker(numberToAdd); // select the entered number
                }
            }
            RefreshCurrentAndNextNumber(numberOnTheBoard);
            CheckWinning();
        }

        /// <summary>
        /// Down starts one above the selection. Unless justOneOverride is set, it keeps climbing
        /// while both it and the next number are placed, stopping on the last number of the run. Up
        /// mirrors this downward. A result outside 1..maxNumber leaves the spinner unchanged, for
        /// example stepping down from maxNumber.
        /// </summary>
        void AutoSkip(VerticalDirection direction, int selection, int[] numbersOnBoard, bool justOneOverride = false)
        {
            int newSelection = -1;
            if (direction == VerticalDirection.Down)
            {
                newSelection = selection + 1;
                if (!justOneOverride)
                while (numbersOnBoard.Contains(newSelection) && numbersOnBoard.Contains(newSelection + 1))
                {
                    newSelection++;
                }
            }
            else
            {
                newSelection = selection - 1;
                if (!justOneOverride)
                while (numbersOnBoard.Contains(newSelection - 1) && numbersOnBoard.Contains(newSelection))
                {
                    newSelection--;
                }
                // Empty tiles read as 0, so the downward walk can land on 0; it is clamped to 1.
                if (newSelection == 0)
                {
                    newSelection = 1;
                }
            }
            if (newSelection > 0 && newSelection <= maxNumber)
            { 
                SelectNumberOnPicker(newSelection);
            }
        }

        /// <summary>
        /// Moves the spinner through placed numbers next to it in the given direction. Example:
        /// spinner 5 with 6, 7 and 8 placed, Down gives 8. Stepping only onto placed numbers means
        /// the spinner ends on the last filled number of the run. If it cannot move, the tile
        /// holding the selected number blinks instead.
        /// </summary>
        void SkipOnlyNumbersOnTheBoard(VerticalDirection direction, int[] numbersOnBoard, int selectedNumber = -1)
        {
            if (selectedNumber == -1)
            {
                selectedNumber = SelectedNumber;
            }
            int selection = selectedNumber;
            if (direction == VerticalDirection.Down)
            {
                while (numbersOnBoard.Contains(selection + 1))
                {
                     selection++;
                }
            }
            else
            {
                while (numbersOnBoard.Contains(selection - 1))
                {
                    selection--;
                }
                // Empty tiles count as 0 on the board, so the walk can step from 1 to 0; it is
                // clamped back to 1.
                if (selection == 0)
                {
                    selection = 1;
                }
            }
            if (selection > 0 && selection <= maxNumber && selection != selectedNumber)
            {
                SelectNumberOnPicker(selection, true);
            }
            else
            {
                BoardTile tile = GetTileWithNumber(selectedNumber, numbersOnBoard);
                if (numbersOnBoard.Contains(selectedNumber) && tile != null)
                {
                    tile.Blink(BlinkType.Border);
                }
            }
        }

        /// <summary>
        /// Moves the spinner to the free number after the start, which defaults to the next missing
        /// number from the current spinner value. It does nothing when none is in range.
        /// </summary>
        void SkipToNextMissingNumber(VerticalDirection direction, int[] numbersOnBoard, int startingMissingNumber = -1)
        {
            if (startingMissingNumber == -1)
            {
                startingMissingNumber = GetNextMissingNumber(numbersOnBoard);
            }
            int selection = GetMissingNumberAfterThis(direction, startingMissingNumber, numbersOnBoard);
            if (selection != 0)
            {
                SelectNumberOnPicker(selection); 
            }
        }

        /// <summary>
        /// Setting Value in code does not fire NumberPicker's ValueChanged, so
        /// OnPickerNumberSelected is called directly to raise the event and refresh highlights.
        /// </summary>
        void SelectNumberOnPicker(int number, bool animateOverride = false)
        {
            if (InterfaceLevel == LargeBoardInterfaceLevel.Spinner)
            {
                thePicker.Value = number;
            }
            else
            {
                thePicker.Value = number;
            }
            OnPickerNumberSelected(number);
        }

        /// <summary>
        /// Does nothing for 0, for a number not on the board, for a non-editable tile or for one
        /// already empty; otherwise clears the tile and records an undo entry.
        /// </summary>
        void Erase(int number)
        {
            int[] numbersOnTheBoard = GetNumbersOnTheBoard();
            BoardTile tile = GetTileWithNumber(number, numbersOnTheBoard);
            if (tile == null || !(tile.CurrentContentType == BoardTileContentType.TextEditable))
            {
                return;
            }
            if (tile.GetCurrentEditableTextValue() == "")
            {
                return;
            }
            TileStatus tileStatus = new TileStatus(tile);
            tile.SetTextEditableValue("");
            SoundHelpers.PlaySound(SoundType.Eraser);
            TileStatus tileStatusAfter = new TileStatus(tile, tileStatus);
            puzzleStatus.Add(tileStatusAfter);
            RefreshCurrentAndNextNumber(numbersOnTheBoard);
        }

        /// <summary>
        /// 0 marks empty tiles and never identifies one, so it returns null. With duplicates, the
        /// first tile holding the number is returned.
        /// </summary>
        protected BoardTile GetTileWithNumber(int number, int[] numbers)
        {
            if (number == 0)
            {
                return null;
            }
            int index = TileIndexWithNumber(number, numbers);
            if (index != -1)
            {
                return tiles[index];
            }
            return null;
        }

        BoardTile GetSelectedBoardTile(int[] numbers)
        {
            return GetTileWithNumber(SelectedNumber, numbers);
        }

        protected int TileIndexWithNumber(int number, int[] numbers)
        {
            return Array.IndexOf(numbers, number);
        }

        /// <summary>
        /// Index of the tile whose solution is n, found by text match in solutionPath.
        /// </summary>
        protected int TileIndexWithSolution(int number)
        {
            return Array.IndexOf(solutionPath, number.ToString());
        }

        /// <summary>
        /// Array parallel to tiles holding each tile's integer value, where empty tiles read as 0;
        /// most methods take this snapshot instead of reading tiles again.
        /// </summary>
        protected int[] GetNumbersOnTheBoard()
        {
            int[] numbers = new int[tiles.Count];
            int number = 0;
            foreach (BoardTile tile in tiles)
            {
                number = tile.CurrentIntValue;
                numbers[tiles.IndexOf(tile)] = number;
            }
            return numbers;
        }

        /// <summary>
        /// Editable tiles add their parsed value to placedNumbers (0 if empty or not a number).
        /// Fixed tiles add theirs to fixedNumbers. Any other tile adds 0 to fixedNumbers. The lists
        /// are filled in tile order, but their indices do not match tile positions.
        /// </summary>
        protected void GetFixedAndPlacedNumbersOnTheBoard(ref List<int> fixedNumbers, ref List<int> placedNumbers)
        {
            for (int currentPosition = 0; currentPosition < tiles.Count; currentPosition++)
            {
                BoardTile tile = tiles[currentPosition];
                
                string value;
                int number = 0;
                if (tile.CurrentContentType == BoardTileContentType.TextEditable)
                {
                    value = tile.GetCurrentEditableTextValue();
                    int.TryParse(value, out number);
                    placedNumbers.Add(number);
                }
                else if (tile.CurrentContentType == BoardTileContentType.TextFixed)
                {
                    value = tile.GetCurrentFixedTextValue();
                    int.TryParse(value, out number);
                    fixedNumbers.Add(number);
                }
                else
                {
                    fixedNumbers.Add(0);
                }
            }
        }

        /// <summary>
        /// Steps one at a time in the direction until it reaches a placed number. Example: 9
        /// placed, start 5, Down gives 9. If none is found it returns the first value outside the
        /// range, 0 or maxNumber + 1; a start already outside the range comes back unchanged.
        /// </summary>
        protected int GetNextNumberOnTheBoard(VerticalDirection direction, int selectedNumber, int[] numbers)
        {
            int nextNumberOnBoard = selectedNumber;
            while (nextNumberOnBoard > 0 && nextNumberOnBoard <= maxNumber)
            {
                if (direction == VerticalDirection.Down)
                {
                    nextNumberOnBoard++;
                }
                else
                {
                    nextNumberOnBoard--;
                }
                if (numbers.Contains(nextNumberOnBoard))
                {
                    break;
                }
            }
            return nextNumberOnBoard;
        }

        /// <summary>
        /// Down mode: at maxNumber it wraps to 1; otherwise it takes the next placed number, or 0
        /// if there is none in range (int.MaxValue means none). Up mode: at 1 it wraps to
        /// maxNumber; otherwise it takes the previous placed number, or 0. Tiles reading 0 are
        /// empty and never get this highlight.
        /// </summary>
        protected int GetNextNumberToHighlight(int selectedInPicker, int prevNumber, int nextNumber)
        {
            int nextNumberToSelect = int.MaxValue;
            if (CurrentVerticalDirection == VerticalDirection.Down)
            {
                if (selectedInPicker == maxNumber)
                {
                    nextNumberToSelect = 1;
                }
                else if (nextNumber <= 1 || nextNumber > maxNumber)
                {
                    nextNumberToSelect = 0;
                }
                else
                {
                    nextNumberToSelect = nextNumber;
                }
            }
            else
            {
                if (selectedInPicker == 1)
                {
                    nextNumberToSelect = maxNumber;
                }
               
                else if (prevNumber <= 0 || prevNumber >= maxNumber)
                {
                    nextNumberToSelect = 0;
                }
                else
                {
                    nextNumberToSelect = prevNumber;
                }
            }
            return nextNumberToSelect;
        }

        /// <summary>
        /// Example: board [0, 3, 7, 9] and start 5 give prev 3 and next 7. Defaults of 0 and
        /// int.MaxValue mean nothing lies on that side.
        /// </summary>
        protected void GetPrevAndNextNumberOnBoard(int startingNumber, out int prevNumber, out int nextNumber, int[] numbersOnTheBoard)
        {
            prevNumber = 0;
            nextNumber = int.MaxValue;
            foreach (int number in numbersOnTheBoard)
            {
                if (number < startingNumber && number > prevNumber)
                {
                    prevNumber = number;
                    continue;
                }
                if (number > startingNumber && number < nextNumber)
                {
                    nextNumber = number;
                }
            }
        }

        /// <summary>
        /// Walks the numbers 1..maxNumber and finds the tile that should hold each one. An editable
        /// tile must match the solution text exactly, and a tile showing notes fails. Other tiles,
        /// such as fixed ones, pass. Checking stops at the first failure, which is optionally
        /// revealed.
        /// </summary>
        protected override bool CheckSolution(bool highlightError)
        {
            for (int n = 1; n <= maxNumber; n++)
            {
                int index = TileIndexWithSolution(n);
                BoardTile tile = tiles[index];
                if (tile.CurrentContentType == BoardTileContentType.TextEditable)
                {
                    if (tile.GetCurrentEditableTextValue() != solutionPath[index])
                    {
                        if (highlightError)
                        {
                            HighlightError(tile);
                        }
                        return false;
                    }
                }
                else if (tile.CurrentContentType == BoardTileContentType.Note)
                {
                    if (highlightError)
                    {
                        HighlightError(tile);
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reveals the error by writing the correct value into the tile. It records the change as
        /// an undo entry with the current spinner value, so Undo can take the revealed value back
        /// out. It then blinks the tile and redraws the highlights.
        /// </summary>
        protected override void HighlightError(BoardTile tile)
        {
            TileStatus tileStatusBefore = new TileStatus(tile);
            tile.SetTextEditableValue("" + solutionPath[tile.Index]);
            TileStatus tileStatusAfter = new TileStatus(tile, tileStatusBefore);
            puzzleStatus.Add(tileStatusAfter);
            tile.Blink(BlinkType.Opacity);
            selectorHistory.Add(thePicker.Value);
            RefreshCurrentAndNextNumber(GetNumbersOnTheBoard());
        }
    }   
}
