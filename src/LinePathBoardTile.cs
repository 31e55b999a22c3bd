using System;
using Android.Content;
using Android.Graphics;

namespace RenteTo
{
    /// <summary>A tap on a line tile, with the side nearest to the finger and the next nearest.</summary>
    public delegate bool LinePathBoardTileTapped(LinePathBoardTile sender, TileSide tapPosition, TileSide tapPosition2);

    /// <summary>Undo or restore replays a status of a line tile; the page puts the tile back.</summary>
    public delegate bool LinePathBoardTileRestoreHandler(LinePathBoardTile sender, TileStatus status);

    /// <summary>
    /// A tile of a line puzzle: it holds the sides its line runs to (LinePathValues), each drawn
    /// as a segment from the tile's centre. A tap raises BorderTapped with the two sides nearest
    /// to it; the page toggles the segments, on this tile and its neighbour. Its first item, shown
    /// from the start, is the LinePath one; a page may add more.
    /// </summary>
    public class LinePathBoardTile : BoardTile
    {
        readonly ContentBrush fillMode;
        readonly float opacity;
        readonly float lineWidth;
        TileSide linePathValues;

        public LinePathBoardTile(Context context, float tileWidth, int tileIndex, ContentBrush fillMode, float opacity, float lineWidth)
            : base(context, tileWidth, tileIndex)
        {
            this.fillMode = fillMode;
            this.opacity = opacity;
            this.lineWidth = lineWidth;
            AddPossibleContent(BoardTileContentType.LinePath);
            Tapped += LinePathBoardTile_Tapped;
        }

        public event LinePathBoardTileTapped BorderTapped;
        public event LinePathBoardTileRestoreHandler RestoreStatusTriggered;

        /// <summary>The sides the line runs to from the tile's centre.</summary>
        public TileSide LinePathValues => linePathValues;

        /// <summary>Adds or takes away the segment to one side; no history.</summary>
        public void ToggleSide(TileSide side)
        {
            linePathValues ^= side;
            Invalidate();
        }

        void LinePathBoardTile_Tapped(object sender, EventArgs e)
        {
            var sides = SidesNearestTap();
            BorderTapped?.Invoke(this, sides[0], sides[1]);
        }

        /// <summary>The page replays every status of this tile, its content as well as its line.</summary>
        public override void RestoreStatus(TileStatus status) => RestoreStatusTriggered?.Invoke(this, status);

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            if (linePathValues == TileSide.None)
                return;
            float middle = tileSide / 2, width = SizeHelper.ValueOf(lineWidth);
            var colour = BrushColour(fillMode);
            using (var paint = DrawHelpers.CreateDrawPaint(colour, width, opacity))
            {
                if (linePathValues.HasFlag(TileSide.Left))
                    canvas.DrawLine(middle, middle, 0, middle, paint);
                if (linePathValues.HasFlag(TileSide.Top))
                    canvas.DrawLine(middle, middle, middle, 0, paint);
                if (linePathValues.HasFlag(TileSide.Right))
                    canvas.DrawLine(middle, middle, tileSide, middle, paint);
                if (linePathValues.HasFlag(TileSide.Bottom))
                    canvas.DrawLine(middle, middle, middle, tileSide, paint);
            }
            using (var joint = DrawHelpers.CreateFillPaint(colour, opacity, true))
                canvas.DrawCircle(middle, middle, width / 2, joint);
        }
    }
}
