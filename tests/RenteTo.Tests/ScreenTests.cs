/*
 * Starts single pages of the app on a fresh phone and checks what taps on them lead to. Outcomes
 * are read from the phone's log (store intents and toasts), from static purchase flags and saved
 * settings, and from the type of the top page. Rows are found by their title text and tapped
 * through the title's grandparent view.
 */
using System.Linq;
using Android.Widget;
using Xunit;

namespace RenteTo.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void MorePuzzlesRowOpensThatGamesStorePage()
        {
            var phone = TestPhone.New();
            phone.Start("MorePuzzlesPage");
            Assert.Equal("More Free Puzzles !", phone.Find<CustomTextView>().Text);

            // The title text's grandparent is the row view that takes the tap.
            var row = phone.Find<CustomTextView>(t => t.Text == "Parks Landscapes").Parent.Parent;
            phone.Tap((Android.Views.View)row);

            // Only the last log entry is checked: the VIEW intent the row fired.
            Assert.Equal("intent: android.intent.action.VIEW market://details?id=com.renteto.parkslandscapes", phone.Log.Last());
        }

        static Android.Views.View Row(Phone.Device phone, string title) =>
            (Android.Views.View)phone.Find<CustomTextView>(t => t.Text == title).Parent.Parent;

        /// <summary>
        /// The title's parent holds the row's texts; the second of them shows the price or the
        /// bought state. Null if that parent is not a LinearLayout.
        /// </summary>
        static string PurchaseRow(Phone.Device phone) =>
            phone.Find<CustomTextView>(t => t.Text == "Remove Ads & Quick Input").Parent is LinearLayout texts ? ((TextView)texts.GetChildAt(1)).Text : null;

        [Fact]
        public void UpgradesPageShowsThePriceAndAPurchaseThatEndsUnpaidFails()
        {
            var phone = TestPhone.New();
            phone.Start("UpgradesPage");
            Assert.Equal("€1.99", PurchaseRow(phone));

            // Nothing is recorded in the store, so the purchase ends unpaid.
            phone.Tap(Row(phone, "Remove Ads & Quick Input"));

            Assert.Equal("toast: Purchase Failed !", phone.Log.Last());
            Assert.False(BillingSupport.IsPurchased);
            Assert.False(AppDelegate.RemoveAdsPurchased);
        }

        [Fact]
        public void APurchaseTheStoreReportsIsShownAsBoughtAndSaved()
        {
            var phone = TestPhone.New();
            // Recorded before Start, so the page finds the purchase when it opens.
            Android.BillingClient.Api.PlayStore.RecordPurchase(BillingSupport.RemoveAdsSku);
            phone.Start("UpgradesPage");

            Assert.Equal("ALREADY BOUGHT !", PurchaseRow(phone));
            Assert.True(AppDelegate.RemoveAdsPurchased);
            Assert.True(phone.Top.GetSharedPreferences("MainSettings", Android.Content.FileCreationMode.Private).GetBoolean("RemoveAdsPurchased", false));
            // A new Device over the same data folder, before any Start, leaves the static flag
            // false: the saved preference alone does not set it.
            TestPhone.New(phone.DataDir);
            Assert.False(AppDelegate.RemoveAdsPurchased);
        }

        [Fact]
        public void TheFreeTrialRowOpensTentsWithTheQuickInputPanel()
        {
            var phone = TestPhone.New();
            phone.Start("UpgradesPage");

            phone.Tap(Row(phone, "Try it once for free !"));

            Assert.Equal("TentsBoardPage", phone.Top.GetType().Name);
            // Passes if at least one board tile has a parent other than a MiddleBarView.
            Assert.Contains(phone.Views().OfType<BoardTile>(), t => !(t.Parent is MiddleBarView));
        }

        [Fact]
        public void PromoPagesOpenTheStoreAndTheBackButtonLeaves()
        {
            var phone = TestPhone.New();
            phone.Start("PleaseCheckParksCantica");
            phone.Tap(phone.Find<RoundedButton>(b => b.Text == "Yes, please !"));
            Assert.Equal("intent: android.intent.action.VIEW market://details?id=com.renteto.parkscantica", phone.Log.Last());

            // Set before Start: the page's game comes from this static field.
            PleaseCheckOtherGames.OtherGame = OtherGame.OtherGames[LogicGameType.ParksSeasons];
            phone.Start("PleaseCheckOtherGames");
            phone.Tap(phone.Find<RoundedImageButton>());
            // The first promo page is still under this one, so leaving shows it again.
            Assert.Equal("PleaseCheckParksCantica", phone.Top.GetType().Name);
        }
    }
}
