// Plain stand-in for the Google Mobile Ads plug-in (an ad service, GoogleMobileAds.Api): no ad is
// fetched or shown. A load reports OnAdLoaded on the next frame unless the device is offline (then
// OnAdFailedToLoad); a shown rewarded video plays to its end: Opening, Started, Rewarded, Closed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    public class AdSize
    {
        public int Width { get; }
        public int Height { get; }
        public AdSize(int width, int height) { Width = width; Height = height; }
        public static readonly AdSize SmartBanner = new AdSize(0, 50);
    }

    public enum AdPosition { Top, Bottom, Center }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }
    public class Reward : EventArgs { public string Type { get; set; } public double Amount { get; set; } }

    public abstract class AdView
    {
        internal static readonly System.Collections.Generic.List<AdView> views = new System.Collections.Generic.List<AdView>();
        /// <summary>The ad views loaded, visible and not destroyed, for the example's screen listing.</summary>
        public static System.Collections.Generic.IEnumerable<AdView> Showing => views.FindAll(v => v.Loaded && v.Visible);
        protected AdView() => views.Add(this);
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public bool Loaded { get; private set; }
        public bool Visible { get; protected set; }
        public bool Destroyed { get; private set; }
        public void LoadAd(AdRequest request)
        {
            Stage.Later(() =>
            {
                if (Destroyed) return;
                if (Application.internetReachability == NetworkReachability.NotReachable)
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
                else { Loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
            });
        }
        protected void Raise(bool opening) => (opening ? OnAdOpening : OnAdClosed)?.Invoke(this, EventArgs.Empty);
        public void Destroy() { Destroyed = true; Visible = false; views.Remove(this); }
    }

    public class BannerView : AdView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { Visible = true; }
        public void Show() => Visible = true;
        public void Hide() => Visible = false;
    }

    public class NativeExpressAdView : AdView
    {
        public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position) { Visible = true; }
    }

    public class InterstitialAd : AdView
    {
        public InterstitialAd(string adUnitId) { }
        public bool IsLoaded() => Loaded && !Destroyed;
        /// <summary>Shows the ad; the player closes it on the next frame.</summary>
        public void Show()
        {
            Visible = true;
            Console.WriteLine("[ad] interstitial");
            Raise(true);
            Stage.Later(() => { Visible = false; Raise(false); });
        }
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        /// <summary>
        /// The ad unit id is ignored, and any online load succeeds; the real plug-in requests an ad
        /// for that unit, can fail for reasons other than connectivity, and reports its own error
        /// message.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            Stage.Later(() =>
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
                else { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
            });
        }
        public bool IsLoaded() => loaded;
        /// <summary>Plays the loaded video to its end over the next frame.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            Stage.Later(() =>
            {
                // Every finished video pays 1 of type coins in this stub; the real reward's type
                // and amount come from the ad unit's settings.
                OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public interface ICustomInAppPurchase
    {
        string ProductId { get; }
        void RecordResolution(PurchaseResolutionType resolution);
    }

    public enum PurchaseResolutionType { Success = 0, Failure = 1, Invalid = 2, Canceled = 3 }
}
