/*
 * Wraps one BillingClient, which the constructor creates and starts connecting, and acts as its
 * listener for every callback. Requests made before the connection is ready are remembered in
 * purchasesWanted and historyWanted and re-run from OnBillingSetupFinished, which also asks for
 * the details of RemoveAdsSku. A successful purchases or history query sets the static IsPurchased
 * and raises PreviousPurchasesLoad. The purchase flow ends in PurchaseSuccess or PurchaseFailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.BillingClient.Api;

namespace RenteTo
{
    /// <summary>
    /// The app's side of Google Play Billing for its one product, "Remove Ads &amp; Quick Input":
    /// connects, loads the product's details and the account's purchases, and runs a purchase.
    /// Every answer comes from the store; IsPurchased is what the store said last.
    /// </summary>
    public class BillingSupport : Java.Lang.Object, IPurchasesUpdatedListener, IBillingClientStateListener,
        ISkuDetailsResponseListener, IPurchasesResponseListener, IPurchaseHistoryResponseListener
    {
        /// <summary>
        /// The one product id: it is sent in the details query and matched against the Skus of each
        /// purchase or history record.
        /// </summary>
        public const string RemoveAdsSku = "remove_ads_quick_input";

        readonly Activity activity;
        readonly BillingClient billingClient;
        /// <summary>
        /// These flags are set by the Load methods and never cleared, so every later successful
        /// setup runs those queries again.
        /// </summary>
        bool purchasesWanted;
        bool historyWanted;

        public BillingSupport(Activity activity)
        {
            this.activity = activity;
            // IsPurchased is static and shared by all instances, so a new instance shows false
            // until the store answers again.
            IsPurchased = false;
            // Registering this object as the listener is what routes the outcome of PurchaseNow to
            // OnPurchasesUpdated.
            billingClient = BillingClient.NewBuilder(activity).SetListener(this).EnablePendingPurchases().Build();
            // StartConnection returns at once; the connection result arrives later in
            // OnBillingSetupFinished.
            billingClient.StartConnection(this);
        }

        public event EventHandler PurchaseSuccess;
        public event EventHandler PurchaseFailed;
        public event EventHandler PreviousPurchasesLoad;
        public event EventHandler<IList<SkuDetails>> SkuDetailsLoaded;

        public static bool IsPurchased { get; private set; }

        /// <summary>Connected, with the product's details loaded.</summary>
        public bool IsReady => billingClient.IsReady && SkuDetails.Count > 0;

        public IList<SkuDetails> SkuDetails { get; private set; } = new List<SkuDetails>();

        /// <summary>Asks the store for the account's purchases, once connected; PreviousPurchasesLoad tells of a purchase found.</summary>
        public void LoadPurchases()
        {
            purchasesWanted = true;
            // When not yet connected, only the flag is set, and OnBillingSetupFinished runs the
            // query once setup succeeds.
            if (billingClient.IsReady)
                billingClient.QueryPurchasesAsync(BillingClient.SkuType.Inapp, this);
        }

        /// <summary>Asks the store for the account's past purchases, once connected.</summary>
        public void LoadPurchaseHistory()
        {
            historyWanted = true;
            if (billingClient.IsReady)
                billingClient.QueryPurchaseHistoryAsync(BillingClient.SkuType.Inapp, this);
        }

        /// <summary>
        /// The result of the flow does not come back from this call; it arrives in
        /// OnPurchasesUpdated.
        /// </summary>
        public void PurchaseNow(SkuDetails skuDetails) =>
            billingClient.LaunchBillingFlow(activity, BillingFlowParams.NewBuilder().SetSkuDetails(skuDetails).Build());

        public void OnBillingSetupFinished(BillingResult result)
        {
            // After a failed setup nothing is queried, and the deferred requests stay pending for
            // a later successful setup.
            if (result.ResponseCode != BillingResponseCode.Ok)
                return;
            var query = SkuDetailsParams.NewBuilder().SetSkusList(new List<string> { RemoveAdsSku }).SetType(BillingClient.SkuType.Inapp).Build();
            billingClient.QuerySkuDetailsAsync(query, this);
            if (purchasesWanted)
                LoadPurchases();
            if (historyWanted)
                LoadPurchaseHistory();
        }

        public void OnBillingServiceDisconnected()
        {
        }

        public void OnSkuDetailsResponse(BillingResult result, IList<SkuDetails> skuDetails)
        {
            // A failed or empty response keeps the previous list, so IsReady stays false until a
            // non-empty list arrives.
            if (result.ResponseCode != BillingResponseCode.Ok || skuDetails == null || skuDetails.Count == 0)
                return;
            SkuDetails = skuDetails;
            SkuDetailsLoaded?.Invoke(this, skuDetails);
        }

        public void OnQueryPurchasesResponse(BillingResult result, IList<Purchase> purchases)
        {
            // The answer holds only when the product appears in some purchase. For example, a list
            // holding only other products gives false, even if IsPurchased was true before.
            if (result.ResponseCode == BillingResponseCode.Ok)
                Found(purchases.Any(p => p.Skus.Contains(RemoveAdsSku)));
        }

        public void OnPurchaseHistoryResponse(BillingResult result, IList<PurchaseHistoryRecord> records)
        {
            if (result.ResponseCode == BillingResponseCode.Ok)
                Found(records.Any(r => r.Skus.Contains(RemoveAdsSku)));
        }

        /// <summary>
        /// IsPurchased is overwritten either way, so whichever query answers last decides its
        /// value.
        /// </summary>
        void Found(bool purchased)
        {
            IsPurchased = purchased;
            PreviousPurchasesLoad?.Invoke(this, EventArgs.Empty);
        }

        public void OnPurchasesUpdated(BillingResult result, IList<Purchase> purchases)
        {
            // PurchaseFailed is raised for any non-Ok code, including a cancelled flow, for a null
            // list, and for an Ok update that lacks this product.
            if (result.ResponseCode == BillingResponseCode.Ok && purchases != null && purchases.Any(p => p.Skus.Contains(RemoveAdsSku)))
            {
                IsPurchased = true;
                PurchaseSuccess?.Invoke(this, EventArgs.Empty);
            }
            else
                PurchaseFailed?.Invoke(this, EventArgs.Empty);
        }
    }
}
