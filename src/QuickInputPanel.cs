using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace RenteTo
{
    /// <summary>
    /// Replaces the ad banner and gives quick access to each possible value of a tile: a row of
    /// small tiles, one a value. Tapping one chooses it, and a tap on the board then puts that
    /// value in the tile tapped; tapping the chosen one again goes back to taps that cycle.
    /// </summary>
    public class QuickInputPanel
    {
        readonly BaseBoardPage page;
        readonly LinearLayout row;
        readonly List<BoardTile> choices = new List<BoardTile>();
        BoardTile chosen;

        public QuickInputPanel(BaseBoardPage page, ViewGroup container)
        {
            this.page = page;
            row = new LinearLayout(page);
            row.SetGravity(GravityFlags.Center);
            row.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            container.AddView(row);
        }

        /// <summary>The value a tap on the board puts in its tile; null while taps cycle.</summary>
        public BoardTileContent Chosen => chosen?.PossibleContentItems[0];

        public void AddQuickInputTile(BoardTileContentType contentType, string text = null, string image = null, FillShape shape = FillShape.Square)
        {
            float side = SizeHelper.AdHeight;
            var choice = new BoardTile(page, side, choices.Count);
            choice.AddPossibleContent(contentType, text, image, contentType == BoardTileContentType.Note ? ContentBrush.Accent : ContentBrush.Normal, shape);
            // The choices share the bar's width.
            choice.LayoutParameters = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 1f);
            choice.Tapped += (sender, e) => Choose(choice);
            choices.Add(choice);
            row.AddView(choice);
        }

        void Choose(BoardTile choice)
        {
            chosen?.HighlightBorder(false, null, 0, 1f);
            chosen = chosen == choice ? null : choice;
            chosen?.HighlightBorder(true, AppDelegate.AccentBrush, SizeHelper.ValueOf(2), 1f);
        }
    }
}
