using UnityEngine;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Android
{
    /// <summary>
    /// Wraps a Java-side purchase object; every member forwards to it through AndroidJavaObject
    /// calls.
    /// </summary>
    internal class CustomInAppPurchase : ICustomInAppPurchase
    {
        private AndroidJavaObject purchase;

        public CustomInAppPurchase(AndroidJavaObject purchase)
        {
            this.purchase = purchase;
        }

        // Returns the product ID of the purchase in question.
        public string ProductId {
            get {
                return purchase.Call<string>("getProductId");
            }
        }

        // Records that a purchase has been granted or notifies the plugin that it should retry.
        public void RecordResolution(PurchaseResolutionType resolution)
        {
            // The enum is sent as its int value, so its numbering must match the constants the
            // Java method expects.
            purchase.Call("recordResolution", (int)resolution);
        }
    }
}
