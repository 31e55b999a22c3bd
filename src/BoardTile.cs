using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace RenteTo
{
    /// <summary>
    /// One square of a board. It holds the items a player can put in it, in the order the page
    /// added them; the first shows at the start, and each tap the page takes moves to the next.
    /// Under the item lie a fill colour and up to two background layers (clues), around it the
    /// side lines. A tap raises Tapped, a long press Held; the tile never changes itself.
    /// </summary>
    public class BoardTile : View
    {
        /// <summary>
        /// Six steps of 100 ms each: on at steps 1, 3 and 5, off at 2, 4 and 6. A blink therefore
        /// lasts 600 ms and always ends off.
        /// </summary>
        const int BlinkSteps = 6;
        const long BlinkStepMillis = 100;

        /// <summary>
        /// Set only here; SetSize does not change it.
        /// </summary>
        protected float tileSide;
        protected List<BoardTileContent> possibleContentItems = new List<BoardTileContent>();
        /// <summary>
        /// This may point past the list's end; Current is then null and no item is drawn.
        /// </summary>
        protected int currentContentIndex;

        BoardTileContent backgroundItem;
        BoardTileContent backgroundItem2;
        Color fillColour = Color.Transparent;
        TileBorders borders = TileBorders.MinTileBorders;
        Color? highlightColour;
        float highlightWidth;
        Color? blinkColour;
        /// <summary>
        /// Where the last press went down, in the tile's own coordinates.
        /// </summary>
        PointF positionOfTap = new PointF();

        public BoardTile(Context context, float tileWidth, int tileIndex) : base(context)
        {
            tileSide = tileWidth;
            TileWidth = TileHeight = tileWidth;
            Index = tileIndex;
            // Asks the view system to call OnDraw for this view.
            SetWillNotDraw(false);
            Click += (sender, e) => Tapped?.Invoke(this, EventArgs.Empty);
            LongClick += (sender, e) =>
            {
                // With no Held handler the long press is left unhandled, so the release that
                // follows still raises Tapped.
                e.Handled = Held != null;
                Held?.Invoke(this, EventArgs.Empty);
            };
        }

        public event EventHandler Tapped;
        public event EventHandler Held;
        public event EventHandler ContentChanged;

        public int Index { get; }

        /// <summary>The size the board gives the tile; SetSize makes it other than square.</summary>
        internal float TileWidth { get; private set; }
        internal float TileHeight { get; private set; }

        /// <summary>Where the page put the tile on its grid.</summary>
        internal int Row { get; set; }
        internal int Column { get; set; }

        public BoardTileContent[] PossibleContentItems => possibleContentItems.ToArray();

        /// <summary>
        /// Null before any item is added, or when the index is beyond the list.
        /// </summary>
        BoardTileContent Current => currentContentIndex < possibleContentItems.Count ? possibleContentItems[currentContentIndex] : null;

        public BoardTileContentType CurrentContentType => Current?.ContentType ?? BoardTileContentType.EmptyUndefined;

        /// <summary>
        /// Not recorded as a move and not range-checked, but it redraws the tile and raises
        /// ContentChanged.
        /// </summary>
        public int ContentIndex
        {
            get => currentContentIndex;
            set
            {
                currentContentIndex = value;
                Changed();
            }
        }

        /// <summary>
        /// The theme's brush is read once, at construction, so a later theme change does not reach
        /// tiles already made.
        /// </summary>
        public Color BorderColour { get; set; } = AppDelegate.SubtleBrush;

        public TileBorders BorderThickness
        {
            get => borders;
            set => SetBorder(value);
        }

        public Color BackgroundColor
        {
            get => fillColour;
            set
            {
                fillColour = value;
                Invalidate();
            }
        }

        public float BackgroundItemOpacity
        {
            // Only after SetBackgroundItem has set an item.
            set => backgroundItem.Opacity = value;
        }

        public float BackgroundItem2Opacity
        {
            set => backgroundItem2.Opacity = value;
        }

        public BoardTileContentType BackgroundContentType => backgroundItem?.ContentType ?? BoardTileContentType.EmptyUndefined;

        /// <summary>Draws the background text small in the top left corner, as a label, not in the middle.</summary>
        public bool BackgroundTextAsNotation { get; set; }

        /// <summary>Draws the background picture small in the top left corner.</summary>
        public bool BackgroundImageAsNotation { get; set; }

        /// <summary>
        /// Gives 0 for an item that is not text, or for text that is not a whole number: "12" gives
        /// 12, "" and "a" give 0.
        /// </summary>
        public int CurrentIntValue => int.TryParse(CurrentContentType == BoardTileContentType.TextEditable || CurrentContentType == BoardTileContentType.TextFixed ? Current.Text : null, out int value) ? value : 0;

        public BoardTileContent AddPossibleContent(BoardTileContentType contentType, string text = null, string image = null, ContentBrush brush = ContentBrush.Normal, FillShape shape = FillShape.Square, float sizeRatio = 1f)
        {
            var content = new BoardTileContent { ContentType = contentType, Text = text, ImageKey = image, Brush = brush, Shape = shape, SizeRatio = sizeRatio };
            // The order of adding is the cycle order; index 0 shows first.
            possibleContentItems.Add(content);
            Invalidate();
            return content;
        }

        public BoardTileContent SetBackgroundItem(BoardTileContentType contentType, string text = null, string image = null, ContentBrush brush = ContentBrush.Normal, FillShape shape = FillShape.Square, float opacity = 1f, bool isFixed = false)
        {
            // EmptyUndefined clears the layer, and the method then returns null.
            backgroundItem = contentType == BoardTileContentType.EmptyUndefined ? null
                : new BoardTileContent { ContentType = contentType, Text = text, ImageKey = image, Brush = brush, Shape = shape, Opacity = opacity, IsFixed = isFixed };
            Invalidate();
            return backgroundItem;
        }

        public BoardTileContent SetBackgroundItem2(BoardTileContentType contentType, string text = null, string image = null, ContentBrush brush = ContentBrush.Normal, FillShape shape = FillShape.Square, float opacity = 1f)
        {
            backgroundItem2 = contentType == BoardTileContentType.EmptyUndefined ? null
                : new BoardTileContent { ContentType = contentType, Text = text, ImageKey = image, Brush = brush, Shape = shape, Opacity = opacity };
            Invalidate();
            return backgroundItem2;
        }

        public void SetBackground(Color colour) => BackgroundColor = colour;

        public void SetBackground(ContentBrush brush) => BackgroundColor = BrushColour(brush);

        public void SetBorder(TileBorders tileBorders)
        {
            // The tile keeps its own copy of the sides.
            borders = new TileBorders(tileBorders.Left, tileBorders.Top, tileBorders.Right, tileBorders.Bottom);
            Invalidate();
        }

        /// <summary>
        /// Only the size used before layout changes; W and H prefer the laid-out size once there is
        /// one.
        /// </summary>
        public void SetSize(float width, float height, float offset)
        {
            TileWidth = width;
            TileHeight = height;
        }

        /// <summary>A lasting coloured frame around the tile, until it is turned off.</summary>
        public void HighlightBorder(bool on, Color? colour, float width, float opacity)
        {
            highlightColour = on ? AllColoursHelper.ColourWithOpacity(colour ?? AppDelegate.AccentBrush, opacity) : null;
            highlightWidth = width;
            Invalidate();
        }

        // Moves: each returns the status to record, which carries the status before it.

        TileStatus Move(Action change)
        {
            // The snapshot has to be taken before the change, so the returned status carries both
            // the before and the after.
            var before = new TileStatus(this);
            change();
            // Raised even when the change found nothing to do.
            Changed();
            return new TileStatus(this, before);
        }

        void Changed()
        {
            Invalidate();
            ContentChanged?.Invoke(this, EventArgs.Empty);
        }

        public TileStatus CycleContent() => Move(() =>
        {
            // With three items the index goes 0, 1, 2, 0. With no items the index stays as it is.
            if (possibleContentItems.Count > 0)
                currentContentIndex = (currentContentIndex + 1) % possibleContentItems.Count;
        });

        /// <summary>
        /// No range check is made; an index beyond the list shows nothing.
        /// </summary>
        public TileStatus ChangeContent(int index) => Move(() => currentContentIndex = index);

        TileStatus Select(Func<BoardTileContent, bool> match) => Move(() =>
        {
            int index = possibleContentItems.FindIndex(c => match(c));
            // When nothing matches, the current item stays, but ContentChanged is still raised and
            // a status is returned.
            if (index >= 0)
                currentContentIndex = index;
        });

        public TileStatus SelectContentType(BoardTileContentType contentType) => Select(c => c.ContentType == contentType);

        public TileStatus SelectEmptySure() => SelectContentType(BoardTileContentType.EmptySure);

        public TileStatus SelectEmptyUndefined() => SelectContentType(BoardTileContentType.EmptyUndefined);

        public TileStatus SelectImage() => SelectContentType(BoardTileContentType.Image);

        public TileStatus SelectFullShape(FillShape shape) => Select(c => c.ContentType == BoardTileContentType.FullSure && c.Shape == shape);

        public TileStatus SelectTextFixedValue(string value) => Select(c => c.ContentType == BoardTileContentType.TextFixed && c.Text == value);

        /// <summary>Sets the text of the editable item and shows it.</summary>
        public TileStatus SetTextEditableValue(string value) => Move(() =>
        {
            int index = possibleContentItems.FindIndex(c => c.ContentType == BoardTileContentType.TextEditable);
            if (index >= 0)
            {
                possibleContentItems[index].Text = value;
                currentContentIndex = index;
            }
        });

        /// <summary>Puts in the tile the item that shows that value, as the quick input panel chose it.</summary>
        public TileStatus SelectContent(BoardTileContentType contentType, string text, string image, FillShape shape) =>
            Select(c => c.ContentType == contentType && c.Text == text && c.ImageKey == image && c.Shape == shape);

        /// <summary>The characters noted in the tile.</summary>
        internal string NoteText => possibleContentItems.FirstOrDefault(c => c.ContentType == BoardTileContentType.Note)?.Text;

        /// <summary>Marks a character in the tile's note, or clears it when marked; ' ' clears them all.</summary>
        public TileStatus ToggleNoteChar(char c) => Move(() =>
        {
            var note = possibleContentItems.FirstOrDefault(item => item.ContentType == BoardTileContentType.Note);
            if (note == null)
                return;
            string text = note.Text ?? "";
            // The characters are kept sorted, so the same set always gives the same text. "13"
            // plus '2' gives "123"; '1' on "123" gives "23".
            note.Text = c == ' ' ? "" : text.Contains(c) ? text.Replace(c.ToString(), "") : string.Concat((text + c).OrderBy(ch => ch));
        });

        public FillShape GetCurrentFullShape() => Current?.Shape ?? FillShape.Square;

        /// <summary>The text shown, for a fixed or editable text item; null for any other item.</summary>
        public string GetCurrentFixedTextValue() =>
            CurrentContentType == BoardTileContentType.TextFixed || CurrentContentType == BoardTileContentType.TextEditable ? Current.Text : null;

        public string GetCurrentEditableTextValue() =>
            possibleContentItems.FirstOrDefault(c => c.ContentType == BoardTileContentType.TextEditable)?.Text;

        public PointF GetPositionOfTap() => positionOfTap;

        /// <summary>Keeps what the tile holds beside its current item in a status.</summary>
        internal virtual void SaveState(TileStatus status)
        {
            status.EditableText = GetCurrentEditableTextValue();
            status.NoteText = NoteText;
        }

        /// <summary>Puts the tile back as a status found it, with no history.</summary>
        public virtual void RestoreStatus(TileStatus status)
        {
            var editable = possibleContentItems.FirstOrDefault(c => c.ContentType == BoardTileContentType.TextEditable);
            if (editable != null)
                editable.Text = status.EditableText;
            var note = possibleContentItems.FirstOrDefault(c => c.ContentType == BoardTileContentType.Note);
            if (note != null)
                note.Text = status.NoteText;
            // The index is set last, so the redraw and ContentChanged see the texts already
            // restored.
            ContentIndex = status.ContentIndex;
        }

        // Looks.

        public void Blink(BlinkType blinkType = BlinkType.Opacity, Color? colour = null)
        {
            for (int step = 1; step <= BlinkSteps; step++)
            {
                // The last step is always off, whatever the count of steps.
                bool on = step % 2 == 1 && step < BlinkSteps;
                // Every step is posted at once, at step × 100 ms. A second Blink started before
                // these steps run mixes its steps with them.
                PostDelayed(() =>
                {
                    if (blinkType == BlinkType.Opacity)
                        Alpha = on ? 0.3f : 1f;
                    else
                        blinkColour = on ? colour ?? (blinkType == BlinkType.Border ? Color.Red : AppDelegate.AccentBrush) : null;
                    Invalidate();
                }, step * BlinkStepMillis);
            }
            // Set at once, before any step runs; OnDraw uses it to decide whether blinkColour goes
            // to the border or the fill.
            BlinkingType = blinkType;
        }

        internal BlinkType BlinkingType { get; private set; }

        public void FadeIn()
        {
            Alpha = 0f;
            Animate().Alpha(1f).SetDuration(300);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.ActionMasked == MotionEventActions.Down)
                positionOfTap = new PointF(e.GetX(), e.GetY());
            return base.OnTouchEvent(e);
        }

        internal Color BrushColour(ContentBrush brush) => brush switch
        {
            ContentBrush.Subtle => AppDelegate.SubtleBrush,
            ContentBrush.Accent => AppDelegate.AccentBrush,
            ContentBrush.White => Color.White,
            ContentBrush.Black => Color.Black,
            ContentBrush.Background => AppDelegate.BackgroundBrush,
            _ => AppDelegate.ForegroundBrush,
        };

        /// <summary>The tile's size: as laid out, or as the board gave it before layout.</summary>
        protected float W => Width > 0 ? Width : TileWidth;
        protected float H => Height > 0 ? Height : TileHeight;

        /// <summary>The four sides, the one nearest to the last tap first.</summary>
        protected TileSide[] SidesNearestTap()
        {
            var sides = new[] { TileSide.Left, TileSide.Top, TileSide.Right, TileSide.Bottom };
            var distances = new[] { positionOfTap.X, positionOfTap.Y, W - positionOfTap.X, H - positionOfTap.Y };
            // Sorts the sides by their distances. A tap at (10, 40) in a 100 by 100 tile gives
            // distances 10, 40, 90 and 60, so the order is Left, Top, Bottom, Right. Equal
            // distances come in no fixed order.
            Array.Sort(distances, sides);
            return sides;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            var fill = blinkColour != null && BlinkingType == BlinkType.Background ? blinkColour.Value : fillColour;
            // A fill with alpha 0 is not drawn at all.
            if (fill.A > 0)
                using (var paint = DrawHelpers.CreateFillPaint(fill, 1f, false))
                    canvas.DrawRect(0, 0, W, H, paint);
            // The drawing order is fill, background, second background, current item, then the
            // borders, each one over the ones before.
            if (backgroundItem != null)
                DrawContent(canvas, backgroundItem, BackgroundTextAsNotation || BackgroundImageAsNotation);
            if (backgroundItem2 != null)
                DrawContent(canvas, backgroundItem2, false);
            if (Current != null)
                DrawContent(canvas, Current, false);
            DrawBorders(canvas);
        }

        void DrawContent(Canvas canvas, BoardTileContent content, bool asNotation)
        {
            // A notation item is drawn at 35% of its size in the top left corner, with a 5%
            // margin: in a 100 px tile that is a 35 px box at (5, 5).
            float ratio = content.SizeRatio * (asNotation ? 0.35f : 1f);
            float w = W * ratio, h = H * ratio;
            float left = asNotation ? W * 0.05f : (W - w) / 2, top = asNotation ? H * 0.05f : (H - h) / 2;
            var colour = BrushColour(content.Brush);
            switch (content.ContentType)
            {
                // This guarded case must stay before the plain EmptySure case below. With no
                // picture, EmptySure is a dot whose radius is 1/12 of the shorter side: about 8.3
                // px in a 100 px tile.
                case BoardTileContentType.EmptySure when content.ImageKey == null:
                    using (var paint = DrawHelpers.CreateFillPaint(colour, content.Opacity, true))
                        canvas.DrawCircle(W / 2, H / 2, Math.Min(W, H) / 12, paint);
                    break;
                case BoardTileContentType.FullSure:
                    DrawShape(canvas, content.Shape, new RectF(left, top, left + w, top + h), colour, content.Opacity);
                    break;
                case BoardTileContentType.Image:
                case BoardTileContentType.EmptySure:
                    DrawImage(canvas, content, left, top, w, h);
                    break;
                case BoardTileContentType.Note:
                    DrawNote(canvas, content.Text, colour);
                    break;
                case BoardTileContentType.TextFixed:
                case BoardTileContentType.TextEditable:
                    // A text item's picture (Hedgehog's fruit) lies under the text.
                    DrawImage(canvas, content, left, top, w, h);
                    if (asNotation)
                        DrawText(canvas, content.Text, left + w / 2, top + h, h, colour, content.Opacity);
                    else
                        DrawTextBlock(canvas, content);
                    break;
            }
        }

        /// <summary>Draws the item's picture, zoomed by its ImageZoom, in the w by h box at left, top; nothing if it has none.</summary>
        void DrawImage(Canvas canvas, BoardTileContent content, float left, float top, float w, float h)
        {
            // The picture is loaded on the first draw and kept in content.Image for later draws.
            if (content.Image == null && content.ImageKey != null)
                content.Image = ImageHelper.LoadImage(Context, content.ImageKey);
            if (content.Image is BitmapDrawable image)
            {
                // A zoom of 1 fills the box. A zoom of 0.8 leaves 10% on each side: in a 100 px
                // box it runs from 10 to 90.
                float zoom = content.ImageZoom;
                using (var paint = new Paint { Alpha = (int)(255 * content.Opacity) })
                    canvas.DrawBitmap(image.Bitmap, null, new RectF(left + w * (1 - zoom) / 2, top + h * (1 - zoom) / 2, left + w * (1 + zoom) / 2, top + h * (1 + zoom) / 2), paint);
            }
        }

        /// <summary>Draws the noted characters small, three to a line.</summary>
        void DrawNote(Canvas canvas, string text, Color colour)
        {
            // Each character goes in a cell of a 3 by 3 grid. Character 4 goes in column 1, row 1,
            // centred at 1.5 cells across with its baseline 1.8 cells down. From the tenth
            // character on, the text falls below the tile.
            float cell = Math.Min(W, H) / 3;
            for (int i = 0; i < (text ?? "").Length; i++)
                DrawText(canvas, text[i].ToString(), cell * (i % 3 + 0.5f), cell * (i / 3 + 0.8f), cell * 0.7f, colour, 1f);
        }

        /// <summary>Draws a text item in the middle of the tile; a text of several lines ("\r\n") gets them one under another, smaller.</summary>
        protected virtual void DrawTextBlock(Canvas canvas, BoardTileContent content, Color? overrideColour = null)
        {
            var lines = (content.Text ?? "").Replace("\r", "").Split('\n');
            // The text size shrinks with the number of lines: a 100 px tile gives 60 for one line
            // and 30 for each of two.
            float size = Math.Min(W, H) * 0.6f * content.SizeRatio / lines.Length;
            for (int i = 0; i < lines.Length; i++)
                DrawText(canvas, lines[i], W / 2, (H + size * 0.7f) / 2 + size * 1.2f * (i - (lines.Length - 1) / 2f), size, overrideColour ?? BrushColour(content.Brush), content.Opacity);
        }

        protected static void DrawText(Canvas canvas, string text, float x, float baseline, float size, Color colour, float opacity)
        {
            // A null or empty text draws nothing.
            if (string.IsNullOrEmpty(text))
                return;
            using (var paint = DrawHelpers.CreateFillPaint(colour, opacity, true))
            {
                paint.TextSize = size;
                paint.TextAlign = Paint.Align.Center;
                canvas.DrawText(text, x, baseline, paint);
            }
        }

        static void DrawShape(Canvas canvas, FillShape shape, RectF r, Color colour, float opacity)
        {
            // The radius is taken from the width alone, so the circle shapes assume a square box.
            float cx = (r.Left + r.Right) / 2, cy = (r.Top + r.Bottom) / 2, radius = r.Width() / 2;
            using (var fill = DrawHelpers.CreateFillPaint(colour, opacity, true))
            using (var line = DrawHelpers.CreateDrawPaint(colour, Math.Max(2f, r.Width() / 10), opacity))
            {
                switch (shape)
                {
                    case FillShape.Circle: canvas.DrawCircle(cx, cy, radius, fill); break;
                    case FillShape.EmptyCircle: canvas.DrawCircle(cx, cy, radius * 0.8f, line); break;
                    case FillShape.TopLeftSpot: canvas.DrawCircle(r.Left + radius / 4, r.Top + radius / 4, radius / 6, fill); break;
                    case FillShape.Cross:
                        canvas.DrawLine(r.Left, r.Top, r.Right, r.Bottom, line);
                        canvas.DrawLine(r.Right, r.Top, r.Left, r.Bottom, line);
                        break;
                    case FillShape.HorizontalLine: canvas.DrawLine(r.Left, cy, r.Right, cy, line); break;
                    case FillShape.VerticalLine: canvas.DrawLine(cx, r.Top, cx, r.Bottom, line); break;
                    case FillShape.DiagonalTLBR: canvas.DrawLine(r.Left, r.Top, r.Right, r.Bottom, line); break;
                    case FillShape.DiagonalTRBL: canvas.DrawLine(r.Right, r.Top, r.Left, r.Bottom, line); break;
                    case FillShape.TopLeftAngle: Polyline(canvas, line, cx, r.Top, cx, cy, r.Left, cy); break;
                    case FillShape.TopRightAngle: Polyline(canvas, line, cx, r.Top, cx, cy, r.Right, cy); break;
                    case FillShape.BottomLeftAngle: Polyline(canvas, line, cx, r.Bottom, cx, cy, r.Left, cy); break;
                    case FillShape.BottomRightAngle: Polyline(canvas, line, cx, r.Bottom, cx, cy, r.Right, cy); break;
                    case FillShape.TopLeftHalf: Polygon(canvas, fill, r.Left, r.Top, r.Right, r.Top, r.Left, r.Bottom); break;
                    case FillShape.TopRightHalf: Polygon(canvas, fill, r.Left, r.Top, r.Right, r.Top, r.Right, r.Bottom); break;
                    case FillShape.BottomLeftHalf: Polygon(canvas, fill, r.Left, r.Top, r.Right, r.Bottom, r.Left, r.Bottom); break;
                    case FillShape.BottomRightHalf: Polygon(canvas, fill, r.Right, r.Top, r.Right, r.Bottom, r.Left, r.Bottom); break;
                    case FillShape.LeftEnding:
                        canvas.DrawCircle(cx, cy, radius, fill);
                        canvas.DrawRect(cx, r.Top, r.Right, r.Bottom, fill);
                        break;
                    case FillShape.RightEnding:
                        canvas.DrawCircle(cx, cy, radius, fill);
                        canvas.DrawRect(r.Left, r.Top, cx, r.Bottom, fill);
                        break;
                    case FillShape.UpEnding:
                        canvas.DrawCircle(cx, cy, radius, fill);
                        canvas.DrawRect(r.Left, cy, r.Right, r.Bottom, fill);
                        break;
                    case FillShape.DownEnding:
                        canvas.DrawCircle(cx, cy, radius, fill);
                        canvas.DrawRect(r.Left, r.Top, r.Right, cy, fill);
                        break;
                    // Square, and any shape without a case above, fills the whole box.
                    default: canvas.DrawRect(r, fill); break;
                }
            }
        }

        static void Polyline(Canvas canvas, Paint paint, params float[] points) => DrawPath(canvas, paint, false, points);

        static void Polygon(Canvas canvas, Paint paint, params float[] points) => DrawPath(canvas, paint, true, points);

        static void DrawPath(Canvas canvas, Paint paint, bool closed, float[] points)
        {
            using (var path = new Path())
            {
                path.MoveTo(points[0], points[1]);
                for (int i = 2; i < points.Length; i += 2)
                    path.LineTo(points[i], points[i + 1]);
                if (closed)
                    path.Close();
                canvas.DrawPath(path, paint);
            }
        }

        void DrawBorders(Canvas canvas)
        {
            var colour = blinkColour != null && BlinkingType == BlinkType.Border ? blinkColour.Value : BorderColour;
            float all = borders.Left;
            // When all four sides are equal and above 0, one rectangle is drawn. A stroke is
            // centred on its path, so half of each border lies outside the view.
            if (all > 0 && borders.Top == all && borders.Right == all && borders.Bottom == all)
                using (var paint = DrawHelpers.CreateDrawPaint(colour, all, 1f))
                    canvas.DrawRect(0, 0, W, H, paint);
            else
                DrawSides(canvas, colour);
            if (highlightColour != null)
                using (var paint = DrawHelpers.CreateDrawPaint(highlightColour.Value, highlightWidth, 1f))
                    canvas.DrawRect(highlightWidth / 2, highlightWidth / 2, W - highlightWidth / 2, H - highlightWidth / 2, paint);
        }

        void DrawSides(Canvas canvas, Color colour)
        {
            Side(canvas, colour, borders.Left, 0, 0, 0, H);
            Side(canvas, colour, borders.Top, 0, 0, W, 0);
            Side(canvas, colour, borders.Right, W, 0, W, H);
            Side(canvas, colour, borders.Bottom, 0, H, W, H);
        }

        static void Side(Canvas canvas, Color colour, float width, float x1, float y1, float x2, float y2)
        {
            // A side of width 0 or less draws no line.
            if (width <= 0)
                return;
            using (var paint = DrawHelpers.CreateDrawPaint(colour, width, 1f))
                canvas.DrawLine(x1, y1, x2, y2, paint);
        }
    }
}
