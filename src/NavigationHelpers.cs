using Android.App;
using Android.Content;

namespace RenteTo
{
    public static class NavigationHelpers
    {
        /// <summary>
        /// Opens the rules of the game, "Rules/&lt;GameType&gt;.txt", or rulesFile when given (e.g.
        /// "Rules/Hedgehog/Hedgehog_City.txt"). A rulesSeenSettingsName is recorded as seen first,
        /// e.g. "Rules_Hedgehog_city", which SettingsHelper.IsVariantRulesShown then reports.
        /// </summary>
        public static void OpenRulesPage(Activity activity, GameType gameType, string rulesFile, string rulesSeenSettingsName)
        {
            if (rulesSeenSettingsName != null)
                SettingsHelper.RulesSeen(rulesSeenSettingsName);
            OpenRulesFile(activity, rulesFile ?? "Rules/" + gameType + ".txt");
        }

        /// <summary>Opens the first-time intro to the board pages.</summary>
        public static void GoToRulesIntro(Activity activity)
        {
            OpenRulesFile(activity, "Rules/Intro.txt");
        }

        /// <summary>The free trial of the quick input panel: Tents' first puzzle, with the panel.</summary>
        public static void QuickInputTest(Context context)
        {
            var intent = new Intent(context, typeof(TentsBoardPage));
            intent.PutExtra(BaseBoardPage.SelectedLevelExtra, 0);
            intent.PutExtra(BaseBoardPage.TestQuickInputExtra, 1);
            context.StartActivity(intent);
        }

        internal static void OpenRulesFile(Activity activity, string rulesFile)
        {
            var intent = new Intent(activity, typeof(RulesActivity));
            intent.PutExtra(RulesActivity.RulesFileExtra, rulesFile);
            activity.StartActivity(intent);
        }
    }
}
