using System;
using Android.Content;
using Android.Graphics;

namespace RenteTo
{
    /// <summary>The state of one side of a border-path tile.</summary>
    public enum BorderStatus
    {
        Unmarked = 0,
        Marked,
    }

    /// <summary>A tap near a side of the tile; the handler returns whether it took the tap.</summary>
    public delegate bool BorderPathBoardTileTapped(BorderPathBoardTile sender, TileSide tapPosition);

    /// <summary>Undo or restore gives the tile back the four side statuses it had.</summary>
    public delegate bool BorderPathBoardTileRestoreHandler(BorderPathBoardTile sender, BorderStatus[] borderStatus);

    /// <summary>
    /// A tile of the edge-marking puzzles: each of its four sides is marked or not. A tap raises
    /// BorderTapped with the side nearest the finger; the page decides what the side becomes.
    /// Marked sides are drawn in the tile's brush, fixed ones (clues) in the foreground brush, or
    /// in the accent one where the page asks for it.
    /// </summary>
    public class BorderPathBoardTile : BoardTile
    {
        static readonly TileSide[] Sides = { TileSide.Left, TileSide.Top, TileSide.Right, TileSide.Bottom };

        readonly BorderStatus[] borderStatus = new BorderStatus[4];
        readonly ContentBrush fillMode;
        readonly float background2Opacity;
        TileSide fixedBorders;

        public BorderPathBoardTile(Context context, float tileWidth, int tileIndex, ContentBrush fillMode, float background2Opacity = 1f)
            : base(context, tileWidth, tileIndex)
        {
            this.fillMode = fillMode;
            this.background2Opacity = background2Opacity;
            Tapped += (sender, e) =>
            {
                TileSide side = SidesNearestTap()[0];
                if ((fixedBorders & side) == 0)
                    BorderTapped?.Invoke(this, side);
            };
        }

        public event BorderPathBoardTileTapped BorderTapped;
        public event BorderPathBoardTileRestoreHandler RestoreBorderTriggered;

        /// <summary>The status of each side, in the order Left, Top, Right, Bottom.</summary>
        public BorderStatus[] CurrentBorderStatus => borderStatus;

        /// <summary>The marked sides as TileSide bits.</summary>
        public TileSide MarkedBorderPath
        {
            get
            {
                TileSide marked = TileSide.None;
                for (int i = 0; i < Sides.Length; i++)
                    if (borderStatus[i] == BorderStatus.Marked)
                        marked |= Sides[i];
                return marked;
            }
            set
            {
                for (int i = 0; i < Sides.Length; i++)
                    borderStatus[i] = (value & Sides[i]) != 0 ? BorderStatus.Marked : BorderStatus.Unmarked;
                Invalidate();
            }
        }

        /// <summary>Sides given from the start: drawn as clues, and a tap near them does nothing.</summary>
        public TileSide FixedBorders
        {
            get => fixedBorders;
            set
            {
                fixedBorders = value;
                Invalidate();
            }
        }

        public static BorderStatus GetNextStatus(BorderStatus status) =>
            status == BorderStatus.Marked ? BorderStatus.Unmarked : BorderStatus.Marked;

        /// <summary>Sets one side, with no history.</summary>
        public void SetBorderSideStatus(TileSide side, BorderStatus status, bool refresh)
        {
            borderStatus[Array.IndexOf(Sides, side)] = status;
            if (refresh)
                Invalidate();
        }

        /// <summary>The second background layer, drawn at the tile's own opacity for it.</summary>
        public new BoardTileContent SetBackgroundItem2(BoardTileContentType contentType, string text = null, string image = null, ContentBrush brush = ContentBrush.Normal, FillShape shape = FillShape.Square, float opacity = 1f) =>
            base.SetBackgroundItem2(contentType, text, image, brush, shape, opacity * background2Opacity);

        internal override void SaveState(TileStatus status)
        {
            base.SaveState(status);
            status.TileState = (BorderStatus[])borderStatus.Clone();
        }

        /// <summary>The page puts the sides back, its neighbours' too.</summary>
        public override void RestoreStatus(TileStatus status)
        {
            if (status.TileState is BorderStatus[] saved)
                RestoreBorderTriggered?.Invoke(this, (BorderStatus[])saved.Clone());
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            float w = W, h = H;
            float width = Math.Max(2f, tileSide / 12);
            bool fixedInAccent = (Context as BaseBoardPage)?.drawFixedBorderInAccent == true;
            for (int i = 0; i < Sides.Length; i++)
            {
                bool isFixed = (fixedBorders & Sides[i]) != 0;
                if (borderStatus[i] != BorderStatus.Marked && !isFixed)
                    continue;
                var colour = isFixed ? (fixedInAccent ? AppDelegate.AccentBrush : AppDelegate.ForegroundBrush) : BrushColour(fillMode);
                using (var paint = DrawHelpers.CreateDrawPaint(colour, width, 1f))
                {
                    switch (Sides[i])
                    {
                        case TileSide.Left: canvas.DrawLine(0, 0, 0, h, paint); break;
                        case TileSide.Top: canvas.DrawLine(0, 0, w, 0, paint); break;
                        case TileSide.Right: canvas.DrawLine(w, 0, w, h, paint); break;
                        default: canvas.DrawLine(0, h, w, h, paint); break;
                    }
                }
            }
        }
    }
}
