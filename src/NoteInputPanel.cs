using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace RenteTo
{
    /// <summary>
    /// The row of characters a player can note in a tile: a tap on one marks or clears it in the
    /// tile being noted; the blank first character clears all, and OK closes the panel.
    /// </summary>
    public class NoteInputPanel : LinearLayout
    {
        string availableNoteChars;

        public NoteInputPanel(Context context, string availableNoteChars) : base(context)
        {
            SetBackgroundColor(AppDelegate.BackgroundBrush);
            Visibility = ViewStates.Gone;
            AvailableNoteChars = availableNoteChars;
        }

        public event EventHandler<char> NoteCharTapped;
        public event EventHandler Closed;

        public string AvailableNoteChars
        {
            get => availableNoteChars;
            set
            {
                availableNoteChars = value ?? "";
                RemoveAllViews();
                foreach (char c in availableNoteChars)
                    AddButton(c == ' ' ? "Clear" : c.ToString(), () => NoteCharTapped?.Invoke(this, c));
                AddButton("OK", () => Closed?.Invoke(this, EventArgs.Empty));
            }
        }

        void AddButton(string text, Action action)
        {
            var button = new RoundedButton(Context, text, AppDelegate.BackgroundBrush, AppDelegate.AccentBrush, AppDelegate.SubtleBrush);
            button.BorderWidth = 1;
            button.TextSize = FontHelpers.SmallerFont12;
            button.Gravity = GravityFlags.Center;
            button.LayoutParameters = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 1f);
            button.Click += (sender, e) => action();
            AddView(button);
        }
    }
}
