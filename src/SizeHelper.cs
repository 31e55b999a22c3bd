using System;
using System.Drawing;
using Android.App;
using Android.Util;
using Android.Widget;

namespace RenteTo
{
    /// <summary>
    /// Turns the design's units into pixels. The design is a 320 by 480 screen, turned with the
    /// device: ValueOf scales by the shorter side, ValueOfWidth and ValueOfHeight along one axis.
    /// </summary>
    public static class SizeHelper
    {
        static DisplayMetrics Metrics => Application.Context.Resources.DisplayMetrics;

        static bool Landscape => ScreenWidth > ScreenHeight;

        public static int ScreenWidth => Metrics.WidthPixels;

        public static int ScreenHeight => Metrics.HeightPixels;

        public static Size AvailableScreenSize => new Size(ScreenWidth, ScreenHeight);

        /// <summary>Pixels per design unit.</summary>
        public static float AverageUnit => Math.Min(ScreenWidth, ScreenHeight) / 320f;

        public static int ValueOf(int value) => (int)Math.Round(value * AverageUnit);

        public static float ValueOf(float value) => value * AverageUnit;

        public static int ValueOfWidth(int value) => (int)Math.Round(value * ScreenWidth / (Landscape ? 480f : 320f));

        public static int ValueOfHeight(int value) => (int)Math.Round(value * ScreenHeight / (Landscape ? 320f : 480f));

        public static int AdHeight => ValueOf(50);

        public static int BigButtonSize => ValueOf(44);

        public static int TitleHeight => ValueOf(44);

        public static int SettingsListItemHeight => ValueOf(60);

        public static int PuzzleListIconMargin => ValueOf(5);

        public static int RulesImageCellSize => ValueOf(200);

        /// <summary>
        /// Layout parameters that put a view at a frame inside a RelativeLayout, as on iOS: the
        /// frame's size becomes the view's size and its top left corner the view's margins.
        /// </summary>
        public static RelativeLayout.LayoutParams FrameLayoutParams(RectangleF value)
        {
            Rectangle frame = Rectangle.Round(value);
            var layoutParams = new RelativeLayout.LayoutParams(frame.Width, frame.Height);
            layoutParams.LeftMargin = frame.Left;
            layoutParams.TopMargin = frame.Top;
            return layoutParams;
        }

        static Rectangle boardFrame;

        /// <summary>The large-number games: the board's frame with the whole width, kept for the two interface levels.</summary>
        public static void InitInterfaceSizes(MiddleBarView board) => boardFrame = board.Frame;

        static int PickerWidth => ValueOf(40);

        /// <summary>The board keeps its top left corner; with the spinner it leaves the picker's width beside it.</summary>
        public static Rectangle MiddleBarViewFrameFor(LargeBoardInterfaceLevel level)
        {
            int side = level == LargeBoardInterfaceLevel.Spinner ? boardFrame.Width - PickerWidth : boardFrame.Width;
            return new Rectangle(boardFrame.Left, boardFrame.Top, side, side);
        }

        /// <summary>The picker stands right of the board with the spinner, and off the screen without.</summary>
        public static Rectangle PickerContainerFrameFor(LargeBoardInterfaceLevel level) =>
            new Rectangle(level == LargeBoardInterfaceLevel.Spinner ? boardFrame.Right - PickerWidth : ScreenWidth, boardFrame.Top, PickerWidth, boardFrame.Height);

        public static bool IsTablet => Math.Min(ScreenWidth, ScreenHeight) / Metrics.Density >= 600;
    }
}
