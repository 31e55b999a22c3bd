/*
 * Builds an upgrades screen whose rows come from three parallel static string arrays, with one row
 * offering a paid purchase and another opening a free trial. On creation, billing events are wired
 * up, purchases and purchase history are requested, the price slot text is set, and then the title
 * bar and list are built. Later billing callbacks rewrite description slot 1 and call Update,
 * which rebuilds the adapter from the arrays on the UI thread. Tapping row 1 buys the first SKU
 * and row 2 opens the quick input test. A successful purchase sets and saves the app-wide
 * ad-removal flag.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Gms.Games.Request;
using Android.Gms.Games;
using Android.Gms.Common;
using Android.App;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using System;
using System.Collections.Generic;
using Android.Gms.Extensions;
using Android.BillingClient.Api;

namespace RenteTo
{
	[Activity(Label = "Upgrades", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class UpgradesPage : Activity
	{
		/// <summary>
		/// Index i of this array, inAppDescriptionStrings, images and settingsTypes together
		/// describe row i, so all four must keep the same length (five) or UpdateContent indexes
		/// out of range. The arrays are static, so text set by one page instance is still there for
		/// the next.
		/// </summary>
		public static string[] inAppStrings = new string[] { "• Better concentrate without Ads\r\n• Use a Quick Input Panel\r\n• Support the game !", "Remove Ads & Quick Input", "Try it once for free !", "", "The Quick Input Panel replaces the ad banner and gives quick access to each possible value of a tile. This makes solving puzzles faster.\r\nThe purchase is valid for all iOS devices linked to your account." };

		/// <summary>
		/// Slot 1 is the only entry rewritten at runtime, holding either the price or the bought
		/// notice.
		/// </summary>
		public static string[] inAppDescriptionStrings = new string[] { "", "(loading prices...)", "Tap here to test the Quick Input for free", "", "" };

		public static string[] images = new string[] { "", "GooglePlayGameServices", "GooglePlayGameServices", "", "" };

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			billingSupport = new BillingSupport(this);
			billingSupport.PurchaseSuccess += BillingSupport_PurchaseSuccess;
			billingSupport.PurchaseFailed += BillingSupport_PurchaseFailed;
			billingSupport.SkuDetailsLoaded += BillingSupport_SkuDetailsLoaded;
			billingSupport.PreviousPurchasesLoad += BillingSupport_PreviousPurchasesLoad;

			// These loads are only started here, and results arriving after the check below reach
			// the page through the event handlers instead.
			billingSupport.LoadPurchases();
			billingSupport.LoadPurchaseHistory();

			// The bought notice takes priority: when the product is both purchased and ready, the
			// row shows "ALREADY BOUGHT !" rather than the price.
			if(BillingSupport.IsPurchased)
				inAppDescriptionStrings[1] = "ALREADY BOUGHT !";
			else if (billingSupport.IsReady)
				inAppDescriptionStrings[1] = billingSupport.SkuDetails[0].Price.ToString();

			// This must run after billingSupport is assigned, because the list's adapter keeps
			// that instance for purchase clicks.
			InitializePage();
		}

		private void BillingSupport_PreviousPurchasesLoad(object sender, EventArgs e)
		{
			if (BillingSupport.IsPurchased)
			{
				// This persists the same flag that a live purchase sets, so a purchase restored
				// from history has the same effect.
				AppDelegate.RemoveAdsPurchased = true;
				AppDelegate.SaveMainSettings(this);

				inAppDescriptionStrings[1] = "ALREADY BOUGHT !";
				listView.Update(this, billingSupport);
			}
		}

		private void BillingSupport_SkuDetailsLoaded(object sender, IList<SkuDetails> e)
		{
			if (billingSupport.IsReady)
			{
				// The price comes from the first SKU only, which is the same entry item_Click
				// passes to PurchaseNow.
				inAppDescriptionStrings[1] = billingSupport.SkuDetails[0].Price.ToString();
				listView.Update(this, billingSupport);
			}
		}

		private void InitializePage()
		{
			SetContentView(Resource.Layout.layout_main);
			layout = FindViewById<LinearLayout>(Resource.Id.linearLayout);

			TitleBar titleBar = new TitleBar(this, "Upgrades", false);
			layout.AddView(titleBar);

			listView = new UpgradesListView(this, billingSupport);
			layout.AddView(listView);
		}

		private UpgradesListView listView;
		/// <summary>
		/// These are row positions in the arrays, and item_Click compares the clicked row's index
		/// with the same values written as 1 and 2.
		/// </summary>
		private const int upgradeIndex = 1;
		private const int trialIndex = 2;
		private const int restoreIndex = 4;
		private BillingSupport billingSupport;
		private LinearLayout layout;

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			listView.Dispose();
			listView = null;
		}

		private void BillingSupport_PurchaseFailed(object sender, EventArgs e)
		{
			Helpers.ShowAlert(this, "Purchase Failed !", ToastLength.Long);
		}

		private void BillingSupport_PurchaseSuccess(object sender, EventArgs e)
		{
			Helpers.ShowAlert(this, "Purchase Success !", ToastLength.Long);

			AppDelegate.RemoveAdsPurchased = true;
			AppDelegate.SaveMainSettings(this);
		}

		private class UpgradesListView : ListView
		{
			internal class UpgradesAdapter : ArrayAdapter<SettingsItem>
			{
				public event EventHandler NoScreenTimeoutChanged;

				/// <summary>
				/// The -1 resource ids mean no layout is inflated by the base class, since GetView
				/// creates every row view itself.
				/// </summary>
				public UpgradesAdapter(Context context, SettingsItem[] items, BillingSupport billingSupport) : base(context, -1, -1, items)
				{
					this.context = context;
					this.items = items;
					this.billingSupport = billingSupport;
				}

				private BillingSupport billingSupport;

				public SettingsItem[] items;

				public override int ViewTypeCount
				{
					get
					{
						// There is one view type per enum value, so the list recycles each kind of
						// row separately. GetItemViewType casts the enum to int, so enum values
						// must lie between zero and this count minus one.
						return Enum.GetValues(typeof(SettingsItem.SettingType)).Length;
					}
				}

				public override int GetItemViewType(int position)
				{
					SettingsItem currentItem = items[position];
					return (int)currentItem.Type;
				}

				public override int Count
				{
					get
					{
						return items.Length;
					}
				}

				public override long GetItemId(int position)
				{
					return position;
				}

				private Context context;

				public override View GetView(int position, View convertView, ViewGroup parent)
				{
					SettingsItem si = GetItem(position);
					var elementType = (SettingsItem.SettingType)GetItemViewType(position);

					// The click handler is attached only when a view is created, so a recycled
					// item view keeps its single handler and is just re-Setup below.
					if (convertView == null)
					{
						switch (elementType)
						{
							case SettingsItem.SettingType.Item:
								SettingsListViewBaseItem baseItem = new SettingsListViewBaseItem(Context);
								baseItem.Click += item_Click;
								convertView = baseItem;
								break;
							case SettingsItem.SettingType.Separator:
								SettingsListViewSeparatorItem separatorItem = new SettingsListViewSeparatorItem(Context);
								convertView = separatorItem;
								break;
							case SettingsItem.SettingType.SectionHeader:
								SettingsListViewHeaderItem headerItem = new SettingsListViewHeaderItem(Context);
								convertView = headerItem;
								break;
                            default:
								break;
						}
					}

					// Separator rows get no Setup call and are returned as created.
					switch (elementType)
					{
						case SettingsItem.SettingType.Item:
							SettingsListViewBaseItem baseItem = (SettingsListViewBaseItem)convertView;
							baseItem.Setup(si);
							break;
						case SettingsItem.SettingType.SectionHeader:
							SettingsListViewHeaderItem headerItem = (SettingsListViewHeaderItem)convertView;
							headerItem.Setup(si);
							break;
					}

					return convertView;
				}

				private void item_Click(object sender, EventArgs e)
				{
					// The row index is compared with array positions, for example 1 for the
					// purchase row and 2 for the trial row; any other row does nothing.
					SettingsListViewBaseItem branch = (SettingsListViewBaseItem)sender;
					int itemIndex = branch.Index;

					if (itemIndex == 1)
						billingSupport.PurchaseNow(billingSupport.SkuDetails[0]);

					else if (itemIndex == 2)
						NavigationHelpers.QuickInputTest(context);
				}
			}

			/// <summary>
			/// These are the row kinds in array order: header, purchase item, trial item,
			/// separator, header.
			/// </summary>
			private SettingsItem.SettingType[] settingsTypes = new SettingsItem.SettingType[] { SettingsItem.SettingType.SectionHeader, SettingsItem.SettingType.Item, SettingsItem.SettingType.Item, SettingsItem.SettingType.Separator, SettingsItem.SettingType.SectionHeader };

			public UpgradesListView(Context context, BillingSupport billingSupport) : base(context)
			{
				SetBackgroundColor(AllColoursHelper.BackgroundBrush);

				UpdateContent(context, billingSupport);

				Divider = new GradientDrawable(GradientDrawable.Orientation.RightLeft, AllColoursHelper.DividerColors);
				DividerHeight = 1;
			}

			/// <summary>
			/// Each call builds fresh items from the current static arrays and replaces the list's
			/// adapter, which is how new description text reaches the screen.
			/// </summary>
			private UpgradesAdapter UpdateContent(Context context, BillingSupport billingSupport)
			{
				SettingsItem[] items = new SettingsItem[inAppStrings.Length];

				for (int i = 0; i < inAppStrings.Length; i++)
				{
					items[i] = new SettingsItem { Title = inAppStrings[i], Description = inAppDescriptionStrings[i], Index = i, Type = settingsTypes[i], ImageFile = images[i] };
				}

				UpgradesAdapter adapter = new UpgradesAdapter(context, items, billingSupport);
				Adapter = adapter;

				return adapter;
			}

			internal void Update(Activity activity, BillingSupport billingSupport)
			{
				// The work is posted to the activity's UI thread so views are only changed there,
				// whichever thread calls Update.
				activity.RunOnUiThread(() =>
				{
					UpgradesAdapter adapter = UpdateContent(activity, billingSupport);
					adapter.NotifyDataSetChanged();
					InvalidateViews();

					Visibility = ViewStates.Invisible;
					Visibility = ViewStates.Visible;
				});
			}
		}
	}
}
