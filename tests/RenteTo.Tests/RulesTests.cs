/*
 * Checks the rules page of a game and of a puzzle variant. The rules test matches the list's row
 * views against the game's rules asset line by line, then follows a link cell into other rules and
 * back. The variant test checks that opening variant rules marks only that variant as seen in the
 * settings.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Views;
using Android.Widget;
using Xunit;

namespace RenteTo.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Maps each row view's class name to one letter, so the whole row layout can be compared
        /// as one short string.
        /// </summary>
        static readonly Dictionary<string, char> Kinds = new Dictionary<string, char>
        {
            ["RulesPageSectionCell"] = 'S',
            ["RulesPageTextCell"] = 'T',
            ["RulesPageTextCellWithBullet"] = 'B',
            ["RulesPageImageCell"] = 'I',
            ["RulesPageSeparatorCell"] = '-',
            ["RulesPageTextCellWithLink"] = 'L',
        };

        static List<View> Rows(Phone.Device phone)
        {
            var list = phone.Find<ListView>();
            // Reads the list's child views in child order, index 0 first.
            return Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).ToList();
        }

        /// <summary>
        /// Throws if the first row has no view tagged "TV" or that view is not a TextView.
        /// </summary>
        static string FirstRowText(Phone.Device phone) => ((TextView)Rows(phone)[0].FindViewWithTag("TV")).Text;

        [Fact]
        public void RulesButtonShowsEachLineOfTheGamesRulesAsItsCellAndALinkOpensTheLinkedRules()
        {
            var phone = TestPhone.OpenGame("Hitori");
            phone.TapButton("Rules");

            var lines = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Assets/Rules/Hitori.txt"));
            var rows = Rows(phone);
            // Each letter is one row, in order: 14 rows, and index 13 is 'L', the link cell tapped
            // below. An unmapped row class fails the test with a missing-key error.
            Assert.Equal("STI-SBBBT-SBBL", string.Concat(rows.Select(r => Kinds[r.GetType().Name])));
            // Row i pairs with file line i; rows with no TextView and empty lines are skipped, and
            // the cell text only has to occur within its line.
            for (int i = 0; i < rows.Count; i++)
                if (rows[i].FindViewWithTag("TV") is TextView tv && lines[i] != "")
                    Assert.Contains(tv.Text, lines[i]);

            phone.Tap(rows[13]);
            Assert.Equal("••Welcome", FirstRowText(phone));

            // Each Back pops one page: first to the Hitori rules, then to the board.
            phone.Back();
            Assert.Equal("••Goal", FirstRowText(phone));
            phone.Back();
            Assert.Equal("HitoriBoardPage", phone.Top.GetType().Name);
        }

        [Fact]
        public void OpeningVariantRulesMarksThemSeen()
        {
            var phone = TestPhone.New();
            phone.Start("MorePuzzlesPage");
            Assert.False(SettingsHelper.IsVariantRulesShown(GameType.Hedgehog, "City"));

            NavigationHelpers.OpenRulesPage(phone.Top, GameType.Hedgehog, "Rules/Hedgehog/Hedgehog_City.txt", "Rules_Hedgehog_city");
            phone.Settle();
            Assert.Contains(phone.Views().OfType<TextView>(), t => t.Text == "Hedgehog City");
            Assert.True(SettingsHelper.IsVariantRulesShown(GameType.Hedgehog, "City"));

            // Forest stays unseen after City is opened, so the seen mark is kept per variant.
            Assert.False(SettingsHelper.IsVariantRulesShown(GameType.Hedgehog, "Forest"));
            SettingsHelper.VariantRulesShown(GameType.Hedgehog, "Forest");
            Assert.True(SettingsHelper.IsVariantRulesShown(GameType.Hedgehog, "Forest"));
        }
    }
}
