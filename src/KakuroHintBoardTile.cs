using Android.Content;
using Android.Graphics;

namespace RenteTo
{
    /// <summary>
    /// A dark Kakuro square that gives the sums of the runs beside it. Its hint is written
    /// "down\across": the sum of the run below before the backslash, the sum of the run to the
    /// right after it, either left out where there is no run ("20\", "\24", "17\16"); a hint with
    /// no backslash ("X") is a plain dark square.
    /// </summary>
    public class KakuroHintBoardTile : BoardTile
    {
        readonly string downSum = "";
        readonly string acrossSum = "";

        public KakuroHintBoardTile(Context context, float tileWidth, int tileIndex, string hint) : base(context, tileWidth, tileIndex)
        {
            int split = hint.IndexOf('\\');
            if (split >= 0)
            {
                downSum = hint.Substring(0, split);
                acrossSum = hint.Substring(split + 1);
            }
            AddPossibleContent(BoardTileContentType.KakuroHint, hint);
            SetBackground(ContentBrush.Subtle);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            if (downSum.Length == 0 && acrossSum.Length == 0)
                return;
            float w = W, h = H;
            using (var line = DrawHelpers.CreateDrawPaint(AppDelegate.BackgroundBrush, 1f, 1f))
                canvas.DrawLine(0, 0, w, h, line);
            // Each sum sits in its half: the down sum in the bottom left, the across sum in the top right.
            DrawText(canvas, downSum, w * 0.3f, h * 0.9f, h * 0.35f, AppDelegate.ForegroundBrush, 1f);
            DrawText(canvas, acrossSum, w * 0.7f, h * 0.45f, h * 0.35f, AppDelegate.ForegroundBrush, 1f);
        }
    }
}
