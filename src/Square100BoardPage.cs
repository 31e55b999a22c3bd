/*
 * Runs a puzzle in which each cell shows a fixed centre character from the puzzle data and the
 * player adds a digit to its left or right by tapping. Each tile holds three characters: left
 * slot, centre, right slot. numberTile_Tapped cycles the tapped slot and checks for a win.
 * CheckSolution strips the slots back to a number and compares it with the space-separated
 * solution, and HighlightError rebuilds the three-character form from the expected number.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;

namespace RenteTo
{
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.UserLandscape)]
    public class Square100BoardPage : BaseBoardPage
    {
        private string[] solutionStrings;

        public Square100BoardPage() : base(GameType.Square100, " •█1234567890?") 
        {
            // We don't need the Quick Input Panel for this game, because each tile will have its own input panel
            hasQuickInputPanel = false;
        }

        protected override void SetupBoard()
        {
            initialSetup = puzzleDetails[2];
            solutionString = puzzleDetails[3];
            // One space-separated token per tile in row-major order, such as "57" or "5".
            solutionStrings = solutionString.Split(' ');

            tileWidth = (float)MiddleBarView.Frame.Width / boardSize;
            SetupBoardGrid(boardSize);

            int index = 0;
            BoardTile tile = null;
            for (int r = 0; r < boardSize; r++)
            {
                for (int c = 0; c < boardSize; c++)
                {
                    tile = CreateBoardTile(index);

                    AddTileToBoardGrid(tile, r, c);

                    index += 1;
                }
            }
        }

        protected override BoardTile CreateBoardTile(int tileIndex)
        {
            BoardTile tile = new BoardTile(this, tileWidth, tileIndex);

            char currentValue = initialSetup[tileIndex];
            // The padded text puts the layout character in the centre with an empty slot on each
            // side; ChangeContent(0) shows it at once.
            tile.AddPossibleContent(BoardTileContentType.TextEditable, $" {currentValue.ToString()} ", null, ContentBrush.Normal, FillShape.Square);

            tile.Tapped += numberTile_Tapped;

            tile.ChangeContent(0);

            tiles.Add(tile);
            return tile;
        }

        protected void numberTile_Tapped(object sender, EventArgs e)
        {
            BoardTile tile = (BoardTile)sender;
            PointF positionOfTap = tile.GetPositionOfTap();
            double distanceFromLeft = positionOfTap.X;
            double distanceFromRight = tileWidth - positionOfTap.X;

            double min = distanceFromLeft;
            TileSide side = TileSide.Left;
            if (distanceFromRight < min)
            {
                min = distanceFromRight;
                side = TileSide.Right;
            }

            char[] values = tile.GetCurrentEditableTextValue().ToCharArray();
            int position;
            if (side == TileSide.Left)
                position = 0;
            else if (side == TileSide.Right)
                position = 2;
            else
                return;

            if (AppDelegate.SoundOnTap)
                SoundHelpers.PlaySound(SoundType.Click);

            // Each tap moves the slot one step: blank, '•', then '1' to '9' on the left or '0' to
            // '9' on the right, then blank again, so tapping never puts a zero in the left slot.
            // The new text is logged in puzzleStatus before the win check.
            if (values[position] == ' ')
                values[position] = '•';
            else if (values[position] == '•')
            {
                if (position == 0)
                    values[position] = '1';
                else
                    values[position] = '0';
            }
            else if (values[position] == '9')
                values[position] = ' ';
            else
                values[position] = (char)(values[position] + 1);

            TileStatus currentTileStatus = tile.SetTextEditableValue(new string(values));
            puzzleStatus.Add(currentTileStatus);

            CheckWinning();
        }

        protected override bool CheckSolution(bool highlightError)
        {
            for (int ind = 0; ind < boardSize * boardSize; ind++)
            {
                var currentTile = tiles[ind];
                string currentValue = currentTile.GetCurrentEditableTextValue();

                // '•' counts as an empty slot, so "•57" and " 57" both become "57" before the
                // token comparison.
                currentValue = currentValue.Replace('•', ' ');
                currentValue = currentValue.Trim();

                if (solutionStrings[ind] != currentValue)
                {
                    if (highlightError)
                        HighlightError(currentTile);
                    return false;
                }
            }

            return true;
        }

        protected override void HighlightError(BoardTile tile)
        {
            var initialValue = solutionStrings[tile.Index];
            string finalValue;
            // we have to make finalValue, a 3 char string 
            // first or last char could be a space ' ' - which will be a pain to work with
            // so we'll use '•' instead of ' ' when necessary
            char centreCharacter = initialSetup[tile.Index];

            // A one-digit answer fills neither slot, e.g. "5" gives "•5•". For two digits the
            // centre decides the side: with centre '5', "57" gives "•57" (right slot 7), and with
            // centre '7' it gives "57•" (left slot 5).
            if (initialValue.Length == 1)
                finalValue = $"•{initialValue}•";
            else
            {
                char[] intValues = initialValue.ToCharArray();
                if (intValues[1] != centreCharacter)
                    finalValue = $"•{initialValue}";
                else
                    finalValue = $"{initialValue}•";
            }

            TileStatus finalStatus = tile.SetTextEditableValue(finalValue);
            puzzleStatus.Add(finalStatus);
            tile.Blink();
        }
    }
}
