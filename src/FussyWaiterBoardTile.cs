/*
 * Draws and handles taps on one tile of a pairing puzzle whose content text holds two characters:
 * a letter at position 0 and a number at position 1. The letter picture is drawn in the top-left
 * half of the tile and the number picture in the bottom-right half, each looked up in a shared
 * image dictionary passed in by the caller. A tap is sorted into the left or right triangle by the
 * anti-diagonal and reported through SideTapped, unless that half was given in the starting setup.
 * Given halves are shaded with a dark corner triangle when drawn.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Content.PM;
using System;
using System.Collections.Generic;
using Android.Views;

namespace RenteTo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    class FussyWaiterBoardTile : BoardTile
    {
        float margin;
        /// <summary>
        /// The caller's dictionary replaces this initial one in the constructor, so every tile
        /// built with the same dictionary shares one set of bitmaps keyed by character.
        /// </summary>
        private Dictionary<char, Bitmap> cachedImages = new Dictionary<char, Bitmap>();
        RectF bounds;
        RectF letterBounds;
        RectF numberBounds;
        /// <summary>
        /// Loaded once by the static constructor and shared by every instance, so the wood picture
        /// is decoded only once for all tiles.
        /// </summary>
        static Bitmap backgroundImage;
        bool letterIsFixed; bool numberIsFixed;

        public delegate void SideHandler(BoardTile tile, TileSide tileSide);

        public event SideHandler SideTapped;

        static FussyWaiterBoardTile()
        {
            backgroundImage = ImageHelper.GetBitmapFromDrawable(Application.Context, "TileContent_wood1.png");
        }
        public FussyWaiterBoardTile(Context context, float tileWidth, int tileIndex, Dictionary<char, Bitmap> cachedImages, string initialSetup) : base(context, tileWidth, tileIndex)
        {
            this.cachedImages = cachedImages;
            // The geometry assumes a square tile. For example, tileSide 100 gives margin 5, bounds
            // (5,5,95,95), letterBounds (2.5,2.5,52.5,52.5) and numberBounds (45,45,95,95). The
            // two picture squares therefore overlap slightly around the centre.
            margin = tileSide / 20f;
            bounds = new RectF(margin, margin, margin + tileSide - 2 * margin, margin + tileSide - 2 * margin);
            letterBounds = new RectF(margin / 2, margin / 2, margin / 2 + (tileSide / 2),  margin / 2 + (tileSide / 2));
            numberBounds = new RectF((tileSide / 2) - margin, (tileSide / 2) - margin, (tileSide / 2) - margin + (tileSide / 2), (tileSide / 2) - margin + (tileSide / 2));

            AddPossibleContent(BoardTileContentType.TextEditable, initialSetup, null, ContentBrush.Normal, FillShape.Square, 1);
            SetBorder(TileBorders.NoTileBorders);
            BorderColour = Color.Transparent;

            // The editable text content must be current before Text is set and before
            // GetLetter/GetNumber run, because both read the current content item.
            ChangeContent(0);

            BoardTileContent content = possibleContentItems[currentContentIndex];
            content.Text = initialSetup;

            this.Tapped += new EventHandler(PairingBoardTile_Tapped);

            // A '.' in a half marks it open. Any other character at position 0 or 1 of the
            // starting text fixes that half for the life of the tile, so taps on it are ignored.
            this.letterIsFixed = GetLetter() != '.';
            this.numberIsFixed = GetNumber() != '.';
        }
        void PairingBoardTile_Tapped(object sender, EventArgs e)
        {
            PointF position = GetPositionOfTap();
            var x = position.X;
            var y = position.Y;
            TileSide tappedSide;
            // Points above the line from top-right to bottom-left have x + y below tileSide. For
            // example, with tileSide 100 a tap at (30,40) sums to 70 and counts as Left, while
            // (70,60) sums to 130 and counts as Right.
            if (position.X + position.Y < tileSide)
                tappedSide = TileSide.Left;
            else
                tappedSide = TileSide.Right;

            if (tappedSide == TileSide.Left && letterIsFixed)
                return;
            if (tappedSide == TileSide.Right && numberIsFixed)
                return;

            SideTapped.Invoke(this, tappedSide);
        }
        protected override void DrawTextBlock(Canvas canvas, BoardTileContent content, Color? overrideColour = null)
        {
            float left = this.bounds.Left;
            float right = this.bounds.Right;
            float Dif = this.tileSide / 9;
            Paint disabledBackground = new Paint();
            disabledBackground.Alpha = 120;
            // The shared wood background is drawn at alpha 120 of 255, so it sits behind the
            // pictures at about half strength.
            canvas.DrawBitmap(backgroundImage, null, this.bounds, disabledBackground);
            disabledBackground.Dispose();

            Color disabledColor = Color.Argb(70, 0, 0, 0);
            CustomPath disabledPath = new CustomPath();
            if (letterIsFixed)
            {
                // bounds is square with equal left and top, so left also serves as the top
                // coordinate here. This triangle marks the given letter in the top-left corner
                // with legs of 1.5 × tileSide/9.
                disabledPath.MoveTo(left, left);
                disabledPath.LineTo(Dif * 1.5f, left);
                disabledPath.LineTo(left, Dif * 1.5f);
                disabledPath.LineTo(left, left);
            }
            if (numberIsFixed)
            {
                // Likewise right serves as the bottom coordinate. This smaller triangle, with legs
                // of tileSide/9, marks the given number in the bottom-right corner.
                disabledPath.MoveTo(right, right);
                disabledPath.LineTo(right, right - Dif);
                disabledPath.LineTo(right - Dif, right);
                disabledPath.LineTo(right, right);
            }
            disabledBackground = DrawHelpers.CreateFillPaint(disabledColor, 1, false);
            canvas.DrawPath(disabledPath, disabledBackground);
            disabledBackground.Dispose();
            disabledPath.Dispose();


            DrawPairingImages(canvas, 0, content);
            DrawPairingImages(canvas, 1, content);

            Paint diagonalLine = DrawHelpers.CreateDrawPaint(AllColoursHelper.SaddleBrown, 0.25f, 1);
            // The divider runs from top-right to bottom-left, the same line that splits taps into
            // Left and Right.
            canvas.DrawLine(right, left, left, right, diagonalLine);

            diagonalLine.StrokeWidth = SizeHelper.ValueOf(1.5f);
            canvas.DrawRect(new RectF(left, left, right, right), diagonalLine);
            diagonalLine.Dispose();
        }

        private void DrawPairingImages(Canvas canvas, int index, BoardTileContent content, float overrideOpacity = -1)
        {
            char character;
            RectF bounds;
            if (index == 0)
            {
                character = GetLetter();
                bounds = letterBounds;
            }
            else
            {
                character = GetNumber();
                bounds = numberBounds;
            }
            // The character must be a key in the dictionary. A null bitmap stored under it simply
            // skips drawing that half.
            Bitmap img = cachedImages[character];
            if (img == null)
                return;

            float opacity = 1;
            // The default of -1 means full opacity. Any other value becomes the paint's alpha, for
            // example 0.5 gives (int)127.5 = 127.
            if (overrideOpacity != -1)
                opacity = overrideOpacity;
            if (opacity == 1)
            {
                canvas.DrawBitmap(img, null, bounds, null);
            }
            else
            {
                Paint disabledBackground = new Paint();
                disabledBackground.Alpha = (int)(opacity * 255);
                canvas.DrawBitmap(img, null, bounds, disabledBackground);
                disabledBackground.Dispose();
            }
        }
        private char GetLetter()
        {
            BoardTileContent content = possibleContentItems[currentContentIndex];
            return content.Text[0];
        }
        private char GetNumber()
        {
            BoardTileContent content = possibleContentItems[currentContentIndex];
            return content.Text[1];
        }
    }
}
