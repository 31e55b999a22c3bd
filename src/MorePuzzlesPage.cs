/*
 * Builds a full-screen list of the other games in OtherGame.OtherGames, one tappable row per game
 * under a fixed title. OnCreate works out the sizes and shared layout parameters first, and then
 * CreateGameLayout uses them for each row. Each row shows the game's icon, name and short
 * description, and tapping it calls that game's OpenApp.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using System.Drawing;
using Color = Android.Graphics.Color;
using Android.Content;
using Android.Util;
using Android.Runtime;
using Android.Views;
using Android.Content.PM;
using System;

namespace RenteTo
{
    [Activity (Label = "More Puzzles", ScreenOrientation = ScreenOrientation.Landscape)]			
    class MorePuzzlesPage : Activity
    {
        /// <summary>
        /// Height of each game row and its square icon, computed in OnCreate before any row is
        /// built.
        /// </summary>
        int gameHeight;
        int titleHeight;

        /// <summary>
        /// One instance of each is shared by all rows, so every row gets the same margins.
        /// </summary>
        Android.Widget.LinearLayout.LayoutParams standardLayout;
        Android.Widget.LinearLayout.LayoutParams standardLayoutNoBottomMargin;

        protected override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate (savedInstanceState);


            titleHeight = SizeHelper.ValueOfHeight (100);
            // The height left after the title and a small per-game allowance is split evenly. For
            // example, with 720 available, a title of 100 and ValueOf(4) giving 4, four games get
            // (720 - 100 - 4) / 4 = 154 each. The list must not be empty, because its count is the
            // divisor.
            gameHeight = (SizeHelper.AvailableScreenSize.Height - titleHeight - (SizeHelper.ValueOf(OtherGame.OtherGames.Count))) / OtherGame.OtherGames.Count;


            int horizontalMargin = SizeHelper.ValueOfWidth (10);
            int verticalMargin = SizeHelper.ValueOfHeight (3);

            standardLayout = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            standardLayout.SetMargins (horizontalMargin, verticalMargin,horizontalMargin,verticalMargin);

            // The middle column fills the row's remaining space and has no bottom margin, so the
            // description can reach the row's bottom edge.
            standardLayoutNoBottomMargin = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            standardLayoutNoBottomMargin.SetMargins (horizontalMargin, verticalMargin,horizontalMargin,0);


            SetContentView(Resource.Layout.OtherGames);

            var layout =  FindViewById<LinearLayout>(Resource.Id.otherGamesLayout);
            layout.SetBackgroundColor (Color.Black);

            var title = new CustomTextView (this);
            title.Gravity = GravityFlags.Center;
            title.BackgroundColor = Color.Transparent;
            title.Text = "More Free Puzzles !";
            title.TextSize = FontHelpers.MidFont18;
            title.TextColor = Color.White;
            title.LayoutParameters = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.MatchParent, titleHeight);
            title.SetPadding (0, 3, 0, 0);
            layout.AddView (title);
            // Rows are added in the dictionary's enumeration order, and only each entry's value is
            // used.
            foreach (var otherGameKV in OtherGame.OtherGames) {
                var gameRow = CreateGameLayout (otherGameKV.Value);
                layout.AddView (gameRow);
            }


        }

        CustomLinearLayout CreateGameLayout(OtherGame otherGame)
        {
            var mainView = new CustomLinearLayout (this);
            mainView.BorderWidth = 2;
            mainView.BorderColor = AllColoursHelper.DarkSlateBlue;
            mainView.Orientation = Android.Widget.Orientation.Horizontal;
            mainView.LayoutParameters = standardLayout;
            mainView.SetPadding (0, 1,0,1);

            var gameIcon = new CustomImageView(this);
            gameIcon.SetImageDrawable(otherGame.AppIcon);
            // The icon is square and as tall as the row, so the text column takes the width that
            // remains.
            gameIcon.LayoutParameters = new LinearLayout.LayoutParams(gameHeight, gameHeight);
            gameIcon.SetPadding(2,2,2,2);

            mainView.AddView (gameIcon);


            var middle = new CustomLinearLayout (this);
            middle.Orientation = Android.Widget.Orientation.Vertical;
            middle.LayoutParameters = standardLayoutNoBottomMargin;
            mainView.AddView (middle);


            CustomTextView upperText;

            upperText = new CustomTextView (this);
            upperText.Gravity = GravityFlags.Center;
            upperText.BackgroundColor = Color.Transparent;
            upperText.TextColor = Color.White;
            upperText.Text = otherGame.Name;
            upperText.TextSize = FontHelpers.SmallFont15;
            upperText.LayoutParameters = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            middle.AddView (upperText);

            var lowerText = new CustomTextView (this);
            lowerText.Text = otherGame.MidDescription;
            lowerText.Gravity = GravityFlags.Center;
            lowerText.BackgroundColor = Color.Transparent;
            lowerText.TextColor = AllColoursHelper.LightGray;
            lowerText.TextSize = FontHelpers.TinyishFont11;
            lowerText.SetPadding(0,2,0,0);
            lowerText.LayoutParameters = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            middle.AddView (lowerText);
            // The handler captures this game and this activity, so each row opens its own game.
            mainView.Click += delegate {
                otherGame.OpenApp(this);
            };
            return mainView;
        }
    }
}
