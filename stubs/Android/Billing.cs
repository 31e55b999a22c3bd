// Stand-in for the Google Play Billing client binding (Android.BillingClient.Api): only the
// members BillingSupport calls. It connects, answers a product query from its own small catalog,
// and keeps the account's purchases, which start empty: no call of the app records one, a
// purchase flow always ends unpaid (the user cancels), and only a test's own call
// (PlayStore.RecordPurchase) records a purchase.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.BillingClient.Api
{
    public enum BillingResponseCode
    {
        Ok = 0,
        UserCancelled = 1,
    }

    public sealed class BillingResult : Java.Lang.Object
    {
        internal BillingResult(BillingResponseCode responseCode)
        {
            ResponseCode = responseCode;
        }

        public BillingResponseCode ResponseCode { get; }
    }

    public class SkuDetails : Java.Lang.Object
    {
        internal SkuDetails(string sku, string price)
        {
            Sku = sku;
            Price = price;
        }

        public string Sku { get; }
        public string Price { get; }
    }

    public class Purchase : Java.Lang.Object
    {
        internal Purchase(string sku)
        {
            Skus = new List<string> { sku };
        }

        public IList<string> Skus { get; }
    }

    public class PurchaseHistoryRecord : Java.Lang.Object
    {
        internal PurchaseHistoryRecord(string sku)
        {
            Skus = new List<string> { sku };
        }

        public IList<string> Skus { get; }
    }

    public interface IPurchasesUpdatedListener
    {
        void OnPurchasesUpdated(BillingResult result, IList<Purchase> purchases);
    }

    public interface IBillingClientStateListener
    {
        void OnBillingSetupFinished(BillingResult result);
        void OnBillingServiceDisconnected();
    }

    public interface ISkuDetailsResponseListener
    {
        void OnSkuDetailsResponse(BillingResult result, IList<SkuDetails> skuDetails);
    }

    public interface IPurchasesResponseListener
    {
        void OnQueryPurchasesResponse(BillingResult result, IList<Purchase> purchases);
    }

    public interface IPurchaseHistoryResponseListener
    {
        void OnPurchaseHistoryResponse(BillingResult result, IList<PurchaseHistoryRecord> records);
    }

    public sealed class SkuDetailsParams : Java.Lang.Object
    {
        internal IList<string> Skus { get; private set; }

        public static Builder NewBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            readonly SkuDetailsParams built = new SkuDetailsParams();

            public Builder SetSkusList(IList<string> skus)
            {
                built.Skus = skus;
                return this;
            }

            /// <summary>
            /// The type is ignored, so every catalog product matching a listed id is returned,
            /// whatever its type.
            /// </summary>
            public Builder SetType(string skuType) => this;

            public SkuDetailsParams Build() => built;
        }
    }

    public sealed class BillingFlowParams : Java.Lang.Object
    {
        internal SkuDetails SkuDetails { get; private set; }

        public static Builder NewBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            readonly BillingFlowParams built = new BillingFlowParams();

            public Builder SetSkuDetails(SkuDetails skuDetails)
            {
                built.SkuDetails = skuDetails;
                return this;
            }

            public BillingFlowParams Build() => built;
        }
    }

    /// <summary>The store behind the stand-in: its catalog and the account's purchases.</summary>
    internal static class PlayStore
    {
        internal static readonly Dictionary<string, string> Catalog = new Dictionary<string, string>
        {
            ["remove_ads_quick_input"] = "€1.99",
        };

        internal static readonly HashSet<string> Purchases = new HashSet<string>();

        /// <summary>For tests only: the account has bought the product.</summary>
        internal static void RecordPurchase(string sku) => Purchases.Add(sku);
    }

    public abstract class BillingClient : Java.Lang.Object
    {
        public static class SkuType
        {
            public const string Inapp = "inapp";
        }

        public static Builder NewBuilder(Context context) => new Builder();

        public abstract bool IsReady { get; }

        public abstract void StartConnection(IBillingClientStateListener listener);

        public abstract void QuerySkuDetailsAsync(SkuDetailsParams skuDetailsParams, ISkuDetailsResponseListener listener);

        public abstract void QueryPurchasesAsync(string skuType, IPurchasesResponseListener listener);

        public abstract void QueryPurchaseHistoryAsync(string skuType, IPurchaseHistoryResponseListener listener);

        public abstract BillingResult LaunchBillingFlow(Activity activity, BillingFlowParams billingFlowParams);

        public sealed class Builder : Java.Lang.Object
        {
            IPurchasesUpdatedListener listener;

            public Builder SetListener(IPurchasesUpdatedListener purchasesUpdatedListener)
            {
                listener = purchasesUpdatedListener;
                return this;
            }

            /// <summary>
            /// Does nothing, and Build doesn't depend on it; the real builder refuses to build
            /// unless pending purchases were enabled.
            /// </summary>
            public Builder EnablePendingPurchases() => this;

            /// <summary>
            /// A missing listener is accepted here, where the real builder throws; a null listener
            /// only means purchase results are dropped.
            /// </summary>
            public BillingClient Build() => new StoreClient(listener);
        }

        /// <summary>Answers on the main thread after the call returns, as the real client does.</summary>
        sealed class StoreClient : BillingClient
        {
            static readonly BillingResult Ok = new BillingResult(BillingResponseCode.Ok);
            readonly IPurchasesUpdatedListener purchasesUpdated;
            bool connected;

            public StoreClient(IPurchasesUpdatedListener purchasesUpdated)
            {
                this.purchasesUpdated = purchasesUpdated;
            }

            public override bool IsReady => connected;

            /// <summary>
            /// Setup always succeeds and OnBillingServiceDisconnected is never called; the real
            /// client can report a failed setup or a lost connection.
            /// </summary>
            public override void StartConnection(IBillingClientStateListener listener) => Host.Post(() =>
            {
                connected = true;
                listener.OnBillingSetupFinished(Ok);
            }, 0);

            public override void QuerySkuDetailsAsync(SkuDetailsParams skuDetailsParams, ISkuDetailsResponseListener listener) => Host.Post(() =>
                listener.OnSkuDetailsResponse(Ok, skuDetailsParams.Skus
                    .Where(PlayStore.Catalog.ContainsKey)
                    .Select(sku => new SkuDetails(sku, PlayStore.Catalog[sku]))
                    .ToList()), 0);

            /// <summary>
            /// The type is ignored and every recorded purchase is returned; the real client returns
            /// only purchases of the type asked for.
            /// </summary>
            public override void QueryPurchasesAsync(string skuType, IPurchasesResponseListener listener) => Host.Post(() =>
                listener.OnQueryPurchasesResponse(Ok, PlayStore.Purchases.Select(sku => new Purchase(sku)).ToList()), 0);

            /// <summary>
            /// As with QueryPurchasesAsync, the type is ignored and the history is just the
            /// recorded purchases.
            /// </summary>
            public override void QueryPurchaseHistoryAsync(string skuType, IPurchaseHistoryResponseListener listener) => Host.Post(() =>
                listener.OnPurchaseHistoryResponse(Ok, PlayStore.Purchases.Select(sku => new PurchaseHistoryRecord(sku)).ToList()), 0);

            public override BillingResult LaunchBillingFlow(Activity activity, BillingFlowParams billingFlowParams)
            {
                Host.Report("purchase flow: " + billingFlowParams.SkuDetails.Sku + " " + billingFlowParams.SkuDetails.Price);
                Host.Post(() => purchasesUpdated?.OnPurchasesUpdated(new BillingResult(BillingResponseCode.UserCancelled), null), 0);
                return Ok;
            }
        }
    }
}
