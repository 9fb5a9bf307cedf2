/*
 * Loads and shows Google Mobile Ads formats for the game: a top smart banner, an interstitial, a
 * centered native express view and a rewarded video. Start requests the interstitial. It hooks and
 * loads the shared rewarded-video instance only when the ratio that DontDestroyManager read from
 * the server gives "admob" a positive count. The public Show and Hide methods either build a view
 * on first use or act on the one already loaded. The interstitial and rewarded-video closed
 * handlers request the next ad at once, the rewarded handlers report to AdManager, and the native
 * handlers make GameManager's close button visible again.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// The ad fields used here are null until their request method or Start sets them, so the null
/// checks in the Show and Hide methods also mean the ad was not requested yet.
/// </summary>
public class AdMob : MonoBehaviour
{

    // リワードビデオが読み込まれたかどうか
    public bool isLoadedVideo;

    // バナー 非表示（Hideメソッド）にして再表示（Showメソッド）にするとカクカクするので、バナー専用の変数を定義してそれを使いまわす
    private BannerView smartBannerView;

    /// <summary>
    /// Stays set from the request until HandleInterstitialClosed destroys it, so it can be non-null
    /// yet not loaded, which is why ShowInterstitial also checks IsLoaded.
    /// </summary>
    private InterstitialAd interstitial;

    /// <summary>
    /// Each request method uses only element 0 and its android value as the ad unit id, so each
    /// array it reads needs at least one entry or the request throws.
    /// </summary>
    public ID[] smartBannerID;

    public ID[] interstitialID;
    public ID[] nativeBannerID;
    public ID[] nativeRectangleID;
    public ID[] rewardVideoID;

    private NativeExpressAdView nativeBannerAdView;
    /// <summary>
    /// HideNativeRectangle destroys this view instead of hiding it, so each ShowNativeRectangle
    /// after a hide builds and loads a new one.
    /// </summary>
    private NativeExpressAdView nativeRectangleAdView; //360x360

    //リワード動画
    private RewardBasedVideoAd rewardBasedVideo;


    /// <summary>
    /// adVideoDic is read only here, once, so a ratio that reaches DontDestroyManager after this
    /// Start does not set up the rewarded video for this object.
    /// </summary>
    void Start()
    {
        RequestInterstitial();
        int adVideoNum = 0;
        // The rewarded video is set up only when the server ratio for "admob" is above zero. With
        // no ratio or a ratio of zero, rewardBasedVideo stays null and no AdMob video is shown.
        if (SingletonMonoBehaviour<DontDestroyManager>.Instance.adVideoDic != null &&
            SingletonMonoBehaviour<DontDestroyManager>.Instance.adVideoDic.ContainsKey("admob"))
        {
            // With server text admob:50|amazon:25 this reads 50 and the video is loaded; with
            // admob:0 it reads 0 and the else branch only logs.
            adVideoNum = SingletonMonoBehaviour<DontDestroyManager>.Instance.adVideoDic["admob"];
            if (adVideoNum > 0)
            {

                // RewardBasedVideoAd のインスタンスを取得
                this.rewardBasedVideo = RewardBasedVideoAd.Instance;

                // デリゲートを登録
                this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
                this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
                this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
                this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
                this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
                this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
                this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

                // The load starts only after every handler is attached; RequestRewardBasedVideo
                // uses rewardBasedVideo without a null check, so it must not run before this
                // assignment.
                this.RequestRewardBasedVideo();
            }
            else
            {
                Debug.Log("AdMob比率がなので動画は読み込まない");
            }
        }
    }

    /// <summary>
    /// Frees the banner and the native view, and lets go of the shared rewarded video, when this
    /// object goes.
    /// </summary>
    void OnDestroy()
    {
        // バナーを開放します。
        if (this.smartBannerView != null)
        {
            this.smartBannerView.Destroy();
            this.smartBannerView = null;
        }

        if (this.nativeRectangleAdView != null)
        {
            this.nativeRectangleAdView.Destroy();
            this.nativeRectangleAdView = null;
        }

        // RewardBasedVideoAd.Instance is one shared object and each new AdMob that reaches the
        // setup in Start subscribes again, so removing these handlers keeps later events from
        // reaching this destroyed component.
        if (this.rewardBasedVideo != null)
        {
            this.rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
            this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
            this.rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpened;
            this.rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted;
            this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
            this.rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
            this.rewardBasedVideo.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
        }
    }

    // スマートバナーのリクエスト
    private void RequestSmartBanner()
    {
        string adUnitId = smartBannerID[0].android;

        // バナーを作ります。
        // Instantiate the banner view.
        this.smartBannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);

        // デリゲートを登録しています。
        // Register for ad events.
        this.smartBannerView.OnAdLoaded += this.HandleOnAdLoaded;
        this.smartBannerView.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        this.smartBannerView.OnAdOpening += this.HandleOnAdOpened;
        this.smartBannerView.OnAdClosed += this.HandleOnAdClosed;
        this.smartBannerView.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;

        // 広告リクエストをつくります。
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        this.smartBannerView.LoadAd(request);
    }

    //インタースティシャルのリクエスト
    private void RequestInterstitial()
    {
        // Only one interstitial exists at a time: the first is requested in Start, and the field is
        // cleared only in HandleInterstitialClosed, which then requests the next one.
        if (this.interstitial != null)
        {
            // A second call while the current ad is loading, loaded or shown leaves it untouched
            // and requests nothing.
            Debug.Log("すでにAdMobインタースティシャルをリクエストしているためリクエストはしません");
            return;
        }
        Debug.Log("AdMobインタースティシャルリクエスト");

        string adUnitId = interstitialID[0].android;

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }

    //ネイティブ360x360のリクエスト
    private void RequestNativeRectangleAdView()
    {
        string adUnitId = nativeRectangleID[0].android;

        this.nativeRectangleAdView = new NativeExpressAdView(adUnitId, new AdSize(360, 360), AdPosition.Center);


        // Register for ad events.
        this.nativeRectangleAdView.OnAdLoaded += this.HandleNativeRectangleAdLoaded;
        this.nativeRectangleAdView.OnAdFailedToLoad += this.HandleNativeRectangleAdFailedToLoad;
        this.nativeRectangleAdView.OnAdOpening += this.HandleNativeRectangleAdOpened;
        this.nativeRectangleAdView.OnAdClosed += this.HandleNativeRectangleAdClosed;
        this.nativeRectangleAdView.OnAdLeavingApplication += this.HandleNativeRectangleAdLeftApplication;

        // From here the close button is clear until HandleNativeRectangleAdLoaded or
        // HandleNativeRectangleAdFailedToLoad sets it white, so either outcome brings it back.
        AdRequest request = new AdRequest.Builder().Build();
        this.nativeRectangleAdView.LoadAd(request);

        // 広告位置が決まるまで×ボタンを非表示
        SingletonMonoBehaviour<GameManager>.Instance.btnClose.GetComponent<Image>().color = Color.clear;
    }

    //リワード動画のリクエスト
    public void RequestRewardBasedVideo()
    {
        // 広告リクエストをつくります。
        string adUnitId = rewardVideoID[0].android;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();


        // Load the rewarded video ad with the request.
        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }


    /// <summary>
    /// The first call builds, requests and loads the banner; later calls use Show on that same
    /// view, so it is created once per AdMob object.
    /// </summary>
    public void ShowSmartBanner()
    {
        // スマートバナーの表示
        if (smartBannerView == null)
        {
            RequestSmartBanner();
        }
        else
        {
            this.smartBannerView.Show();
        }
    }

    public void HideSmartBanner()
    {
        // スマートバナーの非表示
        if (smartBannerView != null)
        {
            this.smartBannerView.Hide();
        }
    }

    /// <summary>
    /// A view that already exists, loaded or not, is left as it is and nothing is requested again.
    /// </summary>
    public void ShowNativeRectangle()
    {
        if (nativeRectangleAdView == null)
        {
            RequestNativeRectangleAdView();
        }

    }

    public void HideNativeRectangle()
    {
        if (nativeRectangleAdView != null)
        {
            // APIではHideできないので、Destroyで対応することにしました。
            this.nativeRectangleAdView.Destroy();
            // Clearing the field is what lets the next ShowNativeRectangle build a new view.
            this.nativeRectangleAdView = null;
        }
    }

    /// <summary>
    /// When the ad is missing or still loading, nothing is shown or queued; the caller learns of it
    /// only through the log.
    /// </summary>
    public void ShowInterstitial()
    {
        if (this.interstitial != null && this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
        else
        {
            Debug.Log("まだAdMobインタースティシャル用意できていません");
        }
    }

    /// <summary>
    /// Set in HandleRewardBasedVideoRewarded and read and cleared in HandleRewardBasedVideoClosed,
    /// so one reward event pays out at most once.
    /// </summary>
    private bool isReward = false;

    public void ShowRewardBasedVideo()
    {
        // rewardBasedVideo is null when Start skipped the setup, so this check also covers a zero
        // or missing AdMob ratio.
        if (this.rewardBasedVideo != null && this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
        }
        else
        {
            Debug.Log("まだAdMob動画リワード用意できていません");
        }
    }


    #region スマートバナーに関するデリゲートAPIのメソッド
    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("AdMobバナー用意ができました");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("AdMobバナー問題発生: " + args.Message);
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        Debug.Log("AdMobバナー開いたよ");
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        Debug.Log("AdMobバナー閉じたよ");
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        Debug.Log("AdMobバナー HandleInterstitialLeftApplication です");
    }
    #endregion

    #region ネイティブバナーに関するデリゲートAPIのメソッド
    public void HandleNativeRectangleAdLoaded(object sender, EventArgs args)
    {
        // 広告位置が決まったので×ボタンを表示
        SingletonMonoBehaviour<GameManager>.Instance.btnClose.GetComponent<Image>().color = Color.white;
        Debug.Log("AdMobネイティブ用意ができました");
    }

    public void HandleNativeRectangleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // 読み込みに失敗したので×ボタンを表示
        SingletonMonoBehaviour<GameManager>.Instance.btnClose.GetComponent<Image>().color = Color.white;
        Debug.Log("AdMobネイティブ問題発生: " + args.Message);
    }

    public void HandleNativeRectangleAdOpened(object sender, EventArgs args)
    {
        Debug.Log("AdMobネイティブ開いたよ");
    }

    public void HandleNativeRectangleAdClosed(object sender, EventArgs args)
    {
        Debug.Log("AdMobネイティブ閉じたよ");
    }

    public void HandleNativeRectangleAdLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("AdMobネイティブ HandleInterstitialLeftApplication です");
    }
    #endregion

    #region インタースティシャルに関するデリゲートAPIのメソッド
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("AdMobインタースティシャル用意ができました");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("AdMobインタースティシャル問題発生: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        Debug.Log("AdMobインタースティシャル開いたよ");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Debug.Log("AdMobインタースティシャル閉じたよ");

        // Destroyで一つしか広告を生成できないのを解決
        this.interstitial.Destroy();
        this.interstitial = null;

        // 一度消してしまうとShowしても反応しなくなってしまうので、新規に広告リクエストする
        RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("AdMobインタースティシャル HandleInterstitialLeftApplication です");
    }
    #endregion

    #region 動画リワードに関するデリゲートAPIのメソッド    
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        // Public so callers can check readiness; HandleRewardBasedVideoClosed sets it false again
        // before the next load.
        this.isLoadedVideo = true;
        Debug.Log("AdMob動画リワード用意ができました");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("AdMob動画リワード問題発生: " + args.Message);
        
        SingletonMonoBehaviour<AdManager>.Instance.FailedVideoReward();
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        Debug.Log("AdMob動画リワード開いたよ");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Debug.Log("AdMob動画リワード始まったよ");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // The reward is paid here only if HandleRewardBasedVideoRewarded ran before this close
        // event; a reward reported after the close stays in isReward and is paid when the next
        // video closes.
        if (isReward)
        {
            Debug.Log("AdMob動画リワード報酬は付与されています");
            SingletonMonoBehaviour<AdManager>.Instance.AddVideoReward();
            // Reset right after paying so a later close without a reward event goes to the else
            // branch.
            isReward = false;
        }
        else
        {
            Debug.Log("AdMob動画リワード報酬は付与されていません");
        }

        Debug.Log("AdMob動画リワード閉じたよ");
        // これもしておかないと一つの広告しか読み込まれない
        this.isLoadedVideo = false;
        // The next video is requested at once so one can be ready for the following
        // ShowRewardBasedVideo; until it loads, isLoadedVideo stays false.
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
    {
        // Only this flag affects the game; the reward type and amount from the ad unit are logged
        // and not used.
        isReward = true;
        string type = args.Type;
        double amount = args.Amount;

        Debug.Log("AdMobリワード報酬は " + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("AdMob動画リワード HandleInterstitialLeftApplication です");
    }
    #endregion

}
