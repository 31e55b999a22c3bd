using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace RenteTo
{
    /// <summary>
    /// Drives every board page. OnCreate builds the page: the title, the info panel at the top
    /// right, the board (MiddleBarView), the undo, restart, check and rules buttons and the bottom
    /// AdViewContainer. Once created, the page's puzzle is loaded, the page sets its board up, and
    /// then OnPuzzleLoadCompleted runs. A tap on a tile moves it to its next item; the history of
    /// moves (puzzleStatus) serves undo and restart.
    /// </summary>
    public abstract class BaseBoardPage : Activity
    {
        public const string SelectedLevelExtra = "SelectedLevel";
        public const string TestQuickInputExtra = "TestQuickInput";

        readonly GameType gameType;
        readonly string noteChars;
        LinearLayout infoPanel;
        BoardTile notedTile;
        bool loaded;
        bool solved;

        protected GamePuzzle gamePuzzle;
        protected string[] puzzleDetails;
        protected int boardSize;
        protected string initialSetup;
        protected string solutionString = "";
        protected List<BoardTile> tiles = new List<BoardTile>();
        protected float tileWidth;
        protected PuzzleStatus puzzleStatus = new PuzzleStatus();
        protected RelativeLayout layout;
        protected MiddleBarView MiddleBarView;
        protected CustomTextView TopLabel;
        protected RelativeLayout AdViewContainer;
        protected NoteInputPanel noteInputPanel;
        protected QuickInputPanel quickInputPanel;
        protected bool hasQuickInputPanel = true;
        protected bool bottomPanelInitialized;
        protected bool TestQuickInputPanel;
        protected int SelectedLevel;
        protected internal bool zoomAndPanEnabled = true;
        protected internal float maxZoomRatio = 1.5f;
        /// <summary>The board's zoom: 1 until a pinch enlarges it.</summary>
        protected internal float zoomRatio = 1f;
        protected internal bool drawFixedBorderInAccent;
        protected float[] rowsY;
        protected float[] columnsX;
        protected int gridRowsCount;
        protected int gridColumnsCount;
        protected List<Point> initialSetupPoints = new List<Point>();
        protected SoundType tapSound = SoundType.Click;
        protected SoundType undoSound = SoundType.Eraser;
        protected int errorsInRestore;

        public BaseBoardPage()
        {
        }

        /// <summary>possibleInput: the characters a player can note in a tile.</summary>
        public BaseBoardPage(GameType gameType, string possibleInput = null)
        {
            this.gameType = gameType;
            noteChars = possibleInput;
        }

        protected BaseBoardPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler UndoFired;
        public event EventHandler RestartFired;

        public static bool LightTheme => AppDelegate.LightTheme;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var extras = Intent?.Extras;
            if (extras != null)
            {
                SelectedLevel = extras.GetInt(SelectedLevelExtra);
                TestQuickInputPanel = extras.GetInt(TestQuickInputExtra) == 1;
            }
            BuildPage();
        }

        /// <summary>The puzzle loads once the page and its subclass have finished creating.</summary>
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            LoadPuzzle();
        }

        void BuildPage()
        {
            int width = SizeHelper.ScreenWidth, height = SizeHelper.ScreenHeight;
            int margin = SizeHelper.ValueOf(5);
            int titleHeight = SizeHelper.ValueOf(30);
            int buttonHeight = SizeHelper.BigButtonSize;
            int bottom = height - SizeHelper.AdHeight;
            bool portrait = width <= height;
            int boardSide = portrait
                ? Math.Min(width - 2 * margin, bottom - titleHeight - buttonHeight - 3 * margin)
                : Math.Min(bottom - titleHeight - 2 * margin, width * 2 / 3);

            layout = new RelativeLayout(this);
            layout.SetBackgroundColor(AppDelegate.BackgroundBrush);

            TopLabel = LabelHelper.CreateLabel(this, Title, FontHelpers.MidFont18);
            TopLabel.Frame = new Rectangle(margin, 0, width / 2 - margin, titleHeight);
            layout.AddView(TopLabel);

            infoPanel = new LinearLayout(this);
            infoPanel.SetGravity(GravityFlags.End | GravityFlags.CenterVertical);
            infoPanel.LayoutParameters = SizeHelper.FrameLayoutParams(new Rectangle(width / 2, 0, width / 2 - margin, titleHeight));
            layout.AddView(infoPanel);

            MiddleBarView = new MiddleBarView(this);
            MiddleBarView.Frame = new Rectangle(portrait ? (width - boardSide) / 2 : margin, titleHeight + margin, boardSide, boardSide);
            layout.AddView(MiddleBarView);

            var buttonsFrame = portrait
                ? new Rectangle(margin, titleHeight + boardSide + 2 * margin, width - 2 * margin, buttonHeight)
                : new Rectangle(boardSide + 2 * margin, titleHeight + margin, width - boardSide - 3 * margin, buttonHeight);
            var buttons = new LinearLayout(this);
            buttons.LayoutParameters = SizeHelper.FrameLayoutParams(buttonsFrame);
            layout.AddView(buttons);
            AddButton(buttons, "Undo", () =>
            {
                Undo(true);
                UndoFired?.Invoke(this, EventArgs.Empty);
                // The board may be unsolved, or solved again.
                CheckWinning();
            });
            AddButton(buttons, "Restart", Restart);
            AddButton(buttons, "Check", () =>
            {
                // A correction may finish the board.
                if (CheckSolution(true))
                    PuzzleSolved();
                else
                    CheckWinning();
            });
            AddButton(buttons, "Rules", ShowRules);

            noteInputPanel = new NoteInputPanel(this, noteChars);
            noteInputPanel.LayoutParameters = SizeHelper.FrameLayoutParams(buttonsFrame);
            noteInputPanel.NoteCharTapped += (sender, c) => puzzleStatus.Add(notedTile.ToggleNoteChar(c));
            noteInputPanel.Closed += (sender, e) => ShowHideTileInputControl(false);
            layout.AddView(noteInputPanel);

            AdViewContainer = new RelativeLayout(this);
            AdViewContainer.LayoutParameters = SizeHelper.FrameLayoutParams(new Rectangle(0, bottom, width, SizeHelper.AdHeight));
            layout.AddView(AdViewContainer);

            SetContentView(layout);
        }

        void AddButton(LinearLayout buttons, string text, Action action)
        {
            var button = new RoundedButton(this, text, AppDelegate.BackgroundBrush, AppDelegate.ForegroundBrush, AppDelegate.SubtleBrush);
            button.BorderWidth = 1;
            button.SetRoundBorder(Roundness.SemiRound);
            button.TextSize = FontHelpers.SmallFont15;
            button.Gravity = GravityFlags.Center;
            button.LayoutParameters = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 1f);
            button.Click += (sender, e) => action();
            buttons.AddView(button);
        }

        void LoadPuzzle()
        {
            gamePuzzle = GamePuzzle.Load(this, gameType)[SelectedLevel];
            puzzleDetails = gamePuzzle.Details;
            boardSize = gamePuzzle.BoardSize;
            TopLabel.Text = gameType + " " + gamePuzzle.Number;
            tiles.Clear();
            puzzleStatus.Clear();
            SetupBoard();
            // What the setup itself recorded is the starting board, not a move.
            puzzleStatus.Clear();
            RestoreProgress();
            foreach (var tile in tiles)
                tile.FadeIn();
            loaded = true;
            solved = CheckSolution(false);
            OnPuzzleLoadCompleted();
            if (hasQuickInputPanel && !bottomPanelInitialized && (AppDelegate.RemoveAdsPurchased || TestQuickInputPanel))
                CreateQuickInputPanel();
        }

        /// <summary>Replays the moves saved when the page was last left; a move that can't be replayed is counted in errorsInRestore.</summary>
        void RestoreProgress()
        {
            var (moves, undoCount) = SavedProgress.Load(this, gamePuzzle);
            foreach (var move in moves)
            {
                try
                {
                    RestoreBoardTileStatusFromHistory(move);
                    puzzleStatus.Add(move);
                }
                catch (Exception)
                {
                    errorsInRestore += 1;
                }
            }
            puzzleStatus.UndoCount = undoCount;
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (loaded)
                SavedProgress.Save(this, gamePuzzle, puzzleStatus);
        }

        // The page's part.

        protected virtual void SetupBoard()
        {
        }

        protected virtual BoardTile CreateBoardTile(int tileIndex) => new BoardTile(this, tileWidth, tileIndex);

        protected abstract bool CheckSolution(bool highlightError);

        /// <summary>Shows the player a wrong tile; pages correct it too.</summary>
        protected virtual void HighlightError(BoardTile tile) => tile.Blink();

        /// <summary>The board written in the page's solution format.</summary>
        protected virtual string GetSolutionString() => "";

        protected virtual void OnPuzzleLoadCompleted()
        {
        }

        protected virtual void RestoreBoardTileStatusFromHistory(TileStatus status) => tiles[status.TileIndex].RestoreStatus(status);

        /// <summary>Shows the note panel for the tile being noted, or hides it.</summary>
        protected virtual void ShowHideTileInputControl(bool show)
        {
            noteInputPanel.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
            if (!show)
            {
                notedTile?.HighlightBorder(false, null, 0, 1f);
                notedTile = null;
            }
        }

        /// <summary>One quick input for each value of the tile with the most values, notes aside.</summary>
        protected virtual void CreateQuickInputPanel()
        {
            bottomPanelInitialized = true;
            quickInputPanel = new QuickInputPanel(this, AdViewContainer);
            var richest = tiles.OrderByDescending(t => t.PossibleContentItems.Length).FirstOrDefault();
            foreach (var content in richest?.PossibleContentItems ?? new BoardTileContent[0])
                if (content.ContentType != BoardTileContentType.Note)
                    quickInputPanel.AddQuickInputTile(content.ContentType, content.Text, content.ImageKey, content.Shape);
        }

        protected virtual void ShowRules() => NavigationHelpers.OpenRulesPage(this, gameType, null, null);

        // Moves.

        protected void tile_Tapped(object sender, EventArgs e)
        {
            var tile = (BoardTile)sender;
            var chosen = quickInputPanel?.Chosen;
            puzzleStatus.Add(chosen == null ? tile.CycleContent() : tile.SelectContent(chosen.ContentType, chosen.Text, chosen.ImageKey, chosen.Shape));
            if (AppDelegate.SoundOnTap)
                SoundHelpers.PlaySound(tapSound);
            CheckWinning();
        }

        /// <summary>Puts the tile in its note and opens the note panel for it.</summary>
        protected void tile_Held(object sender, EventArgs e)
        {
            var tile = (BoardTile)sender;
            if (!tile.PossibleContentItems.Any(c => c.ContentType == BoardTileContentType.Note))
                return;
            ShowHideTileInputControl(false);
            if (tile.CurrentContentType != BoardTileContentType.Note)
                puzzleStatus.Add(tile.SelectContentType(BoardTileContentType.Note));
            notedTile = tile;
            tile.HighlightBorder(true, AppDelegate.AccentBrush, SizeHelper.ValueOf(2), 1f);
            ShowHideTileInputControl(true);
        }

        /// <summary>Tells the player when the board has become solved; quiet while the board is set up.</summary>
        protected void CheckWinning()
        {
            if (!loaded)
                return;
            bool nowSolved = CheckSolution(false);
            if (nowSolved && !solved)
                PuzzleSolved();
            solved = nowSolved;
        }

        void PuzzleSolved()
        {
            solved = true;
            Helpers.ShowAlert(this, "Puzzle solved !", ToastLength.Long);
        }

        /// <summary>Takes back the last move: its tile goes back to the status before it.</summary>
        protected virtual void Undo(bool increaseUndoCount)
        {
            if (puzzleStatus.Count == 0)
                return;
            TileStatus status = puzzleStatus[puzzleStatus.Count - 1];
            if (status.PreviousStatus != null)
                RestoreBoardTileStatusFromHistory(status.PreviousStatus);
            if (increaseUndoCount)
                puzzleStatus.UndoCount += 1;
            puzzleStatus.Remove(status);
        }

        /// <summary>Takes back every move, the last first, and clears the history.</summary>
        void Restart()
        {
            for (int i = puzzleStatus.Count - 1; i >= 0; i--)
                if (puzzleStatus[i].PreviousStatus != null)
                    RestoreBoardTileStatusFromHistory(puzzleStatus[i].PreviousStatus);
            puzzleStatus.Clear();
            puzzleStatus.UndoCount = 0;
            solved = false;
            RestartFired?.Invoke(this, EventArgs.Empty);
        }

        // The grid.

        /// <summary>Column and row origins for a grid of columns by rows (rows 0: square) tiles of tileWidth.</summary>
        protected void SetupBoardGrid(int columns, int rows = 0, float borderOffset = 0f)
        {
            if (rows <= 0)
                rows = columns;
            gridColumnsCount = columns;
            gridRowsCount = rows;
            columnsX = new float[columns];
            rowsY = new float[rows];
            for (int i = 0; i < columns; i++)
                columnsX[i] = borderOffset + i * tileWidth;
            for (int i = 0; i < rows; i++)
                rowsY[i] = borderOffset + i * tileWidth;
        }

        /// <summary>Puts a tile on the board at a grid cell; the page decides whether it is also one of the tiles.</summary>
        protected void AddTileToBoardGrid(BoardTile tile, int row, int column)
        {
            tile.Row = row;
            tile.Column = column;
            tile.LayoutParameters = SizeHelper.FrameLayoutParams(new RectangleF(columnsX[column], rowsY[row], tile.TileWidth, tile.TileHeight));
            MiddleBarView.AddView(tile);
        }

        protected int GetRow(BoardTile tile) => tile.Row;

        protected int GetColumn(BoardTile tile) => tile.Column;

        /// <summary>The number a character stands for: 0-9, then A for 10 up to maxChar; -1 for any other.</summary>
        public static int ParseCharEsa(char c, char maxChar = 'Z') => Helpers.ParseCharEsa(c, maxChar);

        /// <summary>
        /// Draws region edges: bordersLayout has a hex digit a tile, from tiles[firstTile] on,
        /// whose TileSide bits are the tile's thick sides; the other sides get the thin width.
        /// </summary>
        protected void BorderUp(string bordersLayout, TileBorders.Thickness thick, TileBorders.Thickness thin, int firstTile = 0)
        {
            for (int i = 0; i < bordersLayout.Length && firstTile + i < tiles.Count; i++)
            {
                var sides = (TileSide)ParseCharEsa(bordersLayout[i], 'F');
                float Width(TileSide side) => TileBorders.Width(sides.HasFlag(side) ? thick : thin);
                tiles[firstTile + i].SetBorder(new TileBorders(Width(TileSide.Left), Width(TileSide.Top), Width(TileSide.Right), Width(TileSide.Bottom)));
            }
        }

        /// <summary>Draws area edges: areasLayout has an area character a tile; a side between two areas, or on the board's edge, is thick.</summary>
        protected void BorderUpAreas(string areasLayout, float thickness)
        {
            for (int i = 0; i < tiles.Count && i < areasLayout.Length; i++)
            {
                int row = i / boardSize, column = i % boardSize;
                float Side(bool edge, int neighbour) => edge || areasLayout[neighbour] != areasLayout[i] ? thickness : TileBorders.MinThickness;
                tiles[i].SetBorder(new TileBorders(
                    Side(column == 0, i - 1),
                    Side(row == 0, i - boardSize),
                    Side(column == boardSize - 1, i + 1),
                    Side(row == boardSize - 1, i + boardSize)));
            }
        }

        // The info panel and the board's background.

        /// <summary>Shows an image count times in the info panel, then the text.</summary>
        protected void SetInfoPanelImages(string image, int count, string text = null)
        {
            infoPanel.RemoveAllViews();
            int size = SizeHelper.ValueOf(20);
            for (int i = 0; i < count && !string.IsNullOrEmpty(image); i++)
            {
                var imageView = new CustomImageView(this);
                imageView.SetImageFile(this, image);
                imageView.LayoutParameters = new LinearLayout.LayoutParams(size, size);
                infoPanel.AddView(imageView);
            }
            if (!string.IsNullOrEmpty(text))
                infoPanel.AddView(LabelHelper.CreateLabel(this, text, FontHelpers.SmallerFont12));
        }

        /// <summary>Puts a button in the info panel; the page handles its clicks.</summary>
        protected Button SetInfoPanelButton(string text)
        {
            var button = new RoundedButton(this, text, AppDelegate.BackgroundBrush, AppDelegate.ForegroundBrush, AppDelegate.SubtleBrush);
            button.BorderWidth = 1;
            button.TextSize = FontHelpers.SmallerFont12;
            button.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.MatchParent);
            infoPanel.AddView(button);
            return button;
        }

        /// <summary>Shows a picture behind the tiles, filling the board.</summary>
        protected void SetBackgroundImage(string imageName)
        {
            var picture = new CustomImageView(this);
            picture.SetImageFile(this, imageName);
            picture.FrameF = new RectangleF(0, 0, MiddleBarView.Frame.Width, MiddleBarView.Frame.Height);
            MiddleBarView.AddView(picture, 0);
        }
    }
}
