/*
 * Shows a prompt that asks the player to try the game held in the static OtherGame property,
 * optionally as the way to unlock a set. Callers must set OtherGame, and SetToUnlock if needed,
 * before starting the activity, because OnCreate reads both to build the icon, text and store
 * button. A back button, a headline, the icon, explanatory text, a store hint and a confirm button
 * are stacked vertically.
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

namespace RenteTo
{
	[Activity ( ScreenOrientation = ScreenOrientation.Landscape)]			
    public class PleaseCheckOtherGames : Activity
    {
		
		LinearLayout layout;

		
		/// <summary>
		/// Set number named in the prompt. Zero leaves the unlock sentence out.
		/// </summary>
		public static int SetToUnlock{ get; set; }
        /// <summary>
        /// Game shown and linked to by this page. OnCreate reads its icon, name and description,
        /// and the button opens its store entry.
        /// </summary>
        public static OtherGame OtherGame { get; set; }
        public PleaseCheckOtherGames ()
        {
        }
		
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			int gap = SizeHelper.ValueOf (10);
			SetContentView(Resource.Layout.PleaseCheckToUnlock);

			layout = FindViewById<LinearLayout> (Resource.Id.PleaseCheckToUnlockLayout);
			layout.SetGravity (GravityFlags.Center);
			layout.SetBackgroundColor(Color.Black);

			CustomLinearLayout topLayout = new CustomLinearLayout (this);
			topLayout.Orientation = Android.Widget.Orientation.Horizontal;
			// The top bar is three big-button sizes tall, matching the square back button and the
			// headline beside it.
			topLayout.LayoutParameters = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.MatchParent, SizeHelper.BigButtonSize*3);
			layout.AddView (topLayout);
			RoundedImageButton button = new RoundedImageButton (this,"", 1);
			button.LayoutParameters = new LinearLayout.LayoutParams (SizeHelper.BigButtonSize*3, SizeHelper.BigButtonSize*3);
			button.SetImage ("Appbar_DarkTheme_back.png");
			button.BorderColor = Color.White;
			button.BorderWidth =1;
			button.SetRoundBorder (Roundness.SemiRound);
			button.Click += delegate {
				this.GoBack();
			};
			topLayout.AddView (button);

			CustomTextView headline = new CustomTextView (this);
			headline.Gravity = GravityFlags.Center;
			headline.BackgroundColor = Color.Black;
			headline.Text = "...Enjoying RenteTo ?";
			headline.TextSize = FontHelpers.BigFont23;
			headline.TextColor = Color.White;
			headline.LayoutParameters = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.MatchParent, SizeHelper.BigButtonSize*3);

			topLayout.AddView (headline);

			CustomImageView appIconView = new CustomImageView (this);
			appIconView.SetImageDrawable (OtherGame.AppIcon);
			// The icon is square, a third of the screen width plus 30, for example 430 on a
			// 1200-wide screen.
			int appIconWidth= SizeHelper.ScreenWidth/3 + 30;
			appIconView.LayoutParameters = new LinearLayout.LayoutParams (appIconWidth, appIconWidth);
			layout.AddView (appIconView);

			var introduction = new CustomTextView (this);
			introduction.BackgroundColor = Color.Black;
			introduction.TextColor = Color.White;
			introduction.Gravity = GravityFlags.Center;
			string infoText = "";
            // For example, SetToUnlock 3 prefixes the text with "In order to unlock Set 3" and a
            // line break.
            if (SetToUnlock != 0) {
                infoText = "In order to unlock Set " + SetToUnlock.ToString()+ "\r\n";
			}
            infoText += "Please check our FREE game:\r\n\r\n" + OtherGame.Name
                + "\r\n\r\n" + OtherGame.MidDescription
                + "\r\n\r\nIt's free, so if you don't like it...no harm done, just delete it :)" +
                "\r\nThanks !";
			
			
			introduction.Text = infoText;
			introduction.TextSize = FontHelpers.MidFont18;
			// Zero height with weight 1 lets the introduction take all vertical space the
			// fixed-size views leave.
			var lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,0);
			lp.Weight = 1;
			introduction.LayoutParameters = lp;
			layout.AddView (introduction);

            CustomTextView link = new CustomTextView(this);
            link.BackgroundColor = Color.Black;
            link.TextColor = Color.White;
            link.Gravity = GravityFlags.Center;
            link.Text = "(opens in Play Store)";
            link.TextSize = FontHelpers.SmallerFont12;
            // The hint is half the ad height and sits directly above the button, which is a full
            // ad height.
            link.LayoutParameters=new LinearLayout.LayoutParams(SizeHelper.AvailableScreenSize.Width,SizeHelper.AdHeight / 2);
            layout.AddView(link);

            var continueButton = new RoundedButton(this, "Yes, please !");
			continueButton.TextSize = FontHelpers.SmallFont15;
			continueButton.BorderColor = Color.White;
			continueButton.BorderWidth = 1;
			continueButton.TextColor = Color.White;
			continueButton.LayoutParameters = new LinearLayout.LayoutParams (SizeHelper.AvailableScreenSize.Width,SizeHelper.AdHeight);
			continueButton.SetRoundBorder (Roundness.SemiRound);
			// This later assignment decides the button's final text size.
			continueButton.TextSize = FontHelpers.MidFont18;
			continueButton.BackgroundColor = Color.Black;
			continueButton.Click += delegate {
                
                OtherGame.OpenAppInStore(this);

			};
			layout.AddView (continueButton);
		}
    }
}
