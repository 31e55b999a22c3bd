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

            var row = phone.Find<CustomTextView>(t => t.Text == "Parks Landscapes").Parent.Parent;
            phone.Tap((Android.Views.View)row);

            Assert.Equal("intent: android.intent.action.VIEW market://details?id=com.renteto.parkslandscapes", phone.Log.Last());
        }
    }
}
