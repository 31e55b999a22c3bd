/*
 * Shows a prompt with a fixed Cantica banner that asks the player to try the ParksCantica game,
 * optionally as the way to unlock a set. OnCreate reads the static SetToUnlock, so a caller sets
 * it before starting the activity. The banner, a short message, a store hint and a confirm button
 * are stacked vertically. The button opens the store entry registered under ParksCantica in
 * OtherGame.OtherGames.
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
    [Activity (ScreenOrientation = ScreenOrientation.Landscape)]			
    public class PleaseCheckParksCantica : Activity
    {

        LinearLayout layout;


        /// <summary>
        /// Set number named in the prompt. Zero leaves the unlock sentence out, so only the request
        /// to check the game remains.
        /// </summary>
        public static int SetToUnlock{ get; set; }
        public PleaseCheckParksCantica ()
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

            CustomImageView appIconView = new CustomImageView (this);
            appIconView.SetImageFile (this,"Cantica_mid_banner");
            appIconView.SetScaleType(ImageView.ScaleType.FitCenter);
            int appIconWidth = SizeHelper.AvailableScreenSize.Width;
            // The banner spans the available width and the screen height minus a scaled 230, which
            // leaves room for the text and button below. FitCenter keeps its aspect ratio inside
            // that box.
            int appIconHeight = SizeHelper.ScreenHeight  - SizeHelper.ValueOfHeight (230);
            appIconView.LayoutParameters = new LinearLayout.LayoutParams (appIconWidth,appIconHeight);
            layout.AddView (appIconView);

            var introduction = new CustomTextView (this);
            introduction.BackgroundColor = Color.Black;
            introduction.TextColor = Color.White;
            introduction.Gravity = GravityFlags.Center;
            string infoText = "";
            if (SetToUnlock != 0) {
                infoText = "In order to unlock Set " + SetToUnlock.ToString()+ "\r\n";
            }
            infoText += "Please check our FREE game";


            introduction.Text = infoText;
            introduction.TextSize = FontHelpers.MidFont18;
            // The introduction and the store hint both have weight 1 and zero height, so they
            // split the leftover vertical space equally.
            var lp = new LinearLayout.LayoutParams(SizeHelper.AvailableScreenSize.Width,0);
            lp.Weight = 1;
            introduction.LayoutParameters = lp;
            layout.AddView (introduction);

            CustomTextView link = new CustomTextView (this);
            link.BackgroundColor = Color.Black;
            link.TextColor = Color.White;
            link.Gravity = GravityFlags.Center;
            link.Text = "(Opens in Play Store)";
            link.TextSize = FontHelpers.SmallerFont12;
            lp = new LinearLayout.LayoutParams(SizeHelper.AvailableScreenSize.Width,0);
            lp.Weight = 1;
            link.LayoutParameters = lp;
            layout.AddView (link);

            var continueButton = new RoundedButton (this, "Yes, please !");
            continueButton.TextSize = FontHelpers.SmallFont15;
            continueButton.BorderColor = Color.White;
            continueButton.BorderWidth = 1;
            continueButton.TextColor = Color.White;
            continueButton.LayoutParameters = new LinearLayout.LayoutParams (SizeHelper.AvailableScreenSize.Width,SizeHelper.AdHeight);
            continueButton.SetRoundBorder (Roundness.SemiRound);
            continueButton.TextSize = FontHelpers.MidFont18;
            continueButton.BackgroundColor = Color.Black;
            continueButton.Click += delegate {
                // The lookup happens on each tap, so the ParksCantica entry must be present in
                // OtherGame.OtherGames by then.
                OtherGame.OtherGames[LogicGameType.ParksCantica].OpenAppInStore(this);

            };
            layout.AddView (continueButton);
        }
    }
}
