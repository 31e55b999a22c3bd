#pragma warning disable 1591
//------------------------------------------------------------------------------
// The Android resource ids of the layouts in Resources/layout, as the build keeps them.
//------------------------------------------------------------------------------

namespace RenteTo
{
	public partial class Resource
	{
		public partial class Id
		{
			public const int PleaseCheckToUnlockLayout = 2131034112;
			public const int linearLayout = 2131034113;
			public const int otherGamesLayout = 2131034114;
		}

		public partial class Layout
		{
			public const int OtherGames = 2130903040;
			public const int PleaseCheckToUnlock = 2130903041;
			public const int layout_main = 2130903042;
		}
	}
}
#pragma warning restore 1591
