using System;
using Android.App;
using Android.Content;
using Android.Widget;

namespace RenteTo
{
    public static class Helpers
    {
        public static readonly char[] SpaceSeparator = { ' ' };

        /// <summary>One character for a number: 0-9 as digits, then A for 10, B for 11 and on.</summary>
        public static char GetCharEsa(int value) => value < 10 ? (char)('0' + value) : (char)('A' + value - 10);

        /// <summary>The number of a character written by GetCharEsa, up to the limit letter; -1 for any other character.</summary>
        public static int ParseCharEsa(char c, char limit)
        {
            if (c >= '0' && c <= '9')
                return c - '0';
            if (c >= 'A' && c <= limit)
                return c - 'A' + 10;
            return -1;
        }

        public static bool IsCharDigitOrHex(char c, char upperLimit) => ParseCharEsa(c, upperLimit) >= 0;

        /// <summary>A point written "x,y" (column, row), as puzzle records give cells.</summary>
        public static System.Drawing.Point ParsePoint(string text)
        {
            string[] parts = text.Split(',');
            return new System.Drawing.Point(int.Parse(parts[0]), int.Parse(parts[1]));
        }

        public static void ShowAlert(Context context, string message, ToastLength length) =>
            Toast.MakeText(context, message, length).Show();

        public static void ShowAlertWithOK(Activity activity, string message, string title, Action onOk) =>
            new AlertDialog.Builder(activity)
                .SetTitle(title)
                .SetMessage(message)
                .SetPositiveButton("OK", (sender, e) => onOk?.Invoke())
                .Show();

        /// <summary>Leaves the page, back to the one that opened it.</summary>
        public static void GoBack(this Activity activity) => activity.Finish();
    }
}
