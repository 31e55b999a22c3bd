using Android.App;
using Android.Content;

namespace RenteTo
{
    /// <summary>
    /// Which rules the player has seen, kept in the app's settings. A variant's rules are seen
    /// under the name its board page gives OpenRulesPage: "Rules_Hedgehog_city" for Hedgehog's City.
    /// </summary>
    public static class SettingsHelper
    {
        static ISharedPreferences Settings => Application.Context.GetSharedPreferences(AppDelegate.SettingsName, FileCreationMode.Private);

        static string VariantRulesName(GameType gameType, string variant) => "Rules_" + gameType + "_" + variant.ToLowerInvariant();

        public static bool IsVariantRulesShown(GameType gameType, string variant) => Settings.GetBoolean(VariantRulesName(gameType, variant), false);

        public static void VariantRulesShown(GameType gameType, string variant) => RulesSeen(VariantRulesName(gameType, variant));

        internal static void RulesSeen(string rulesSeenSettingsName) => Settings.Edit().PutBoolean(rulesSeenSettingsName, true).Commit();
    }
}
