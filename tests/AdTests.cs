/*
 * Xunit tests of the ad paths (chapter video, hint video, banner and interstitial), the
 * walkthrough web view, sharing, an external-app button and the Android in-app purchase wrapper.
 * Each game test begins with G.Chapter or G.Fresh and passes G.Do step strings. It then asserts on
 * the singletons GameManager, AdManager, SystemManager and DontDestroyManager, on saved flags and
 * PlayerPrefsEx arrays, or on private fields read through G.Field. The last test needs no scene:
 * it only wraps a local object in an AndroidJavaObject.
 */
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdTests
{
    /// <summary>
    /// The AdMob component that sits on the AdManager singleton's object; tests set its
    /// isLoadedVideo or read its private ad fields.
    /// </summary>
    static AdMob AdMobOf() => AdManager.Instance.GetComponent<AdMob>();

    [Fact]
    public void ChapterVideoRevealsTheNextChapterButtonAndChapter2StartsWithItsAnimationOnce()
    {
        G.Chapter(1);
        G.Do("tap btnMenu", "tap btnBackTitle", "wait 2", "tap ChapterButton", "tap btnChapter1", "wait 2");
        // The button is made visible directly rather than by clearing chapter 1, as ChainTests
        // does to reveal it.
        GameManager.Instance.btnChapterVideo.SetActive(true);
        // An AdMob video, on the shared instance that the AdMobs of the earlier scenes listened to.
        DontDestroyManager.Instance.adVideoDic = new System.Collections.Generic.Dictionary<string, int> { { "admob", 1 } };
        G.Do("tap btnChapterVideo");
        // After the video, the next-chapter button is shown and the commercial flag is cleared.
        // Hint slot 0 stays 0, so the chapter video unlocks no hint.
        Assert.True(GameManager.Instance.btnNextChapter.activeSelf);
        Assert.False(SystemManager.Instance.isChapterCommercial);
        Assert.Equal(0, PlayerPrefsEx.GetIntArray(Flag.Hint)[0]);
        G.Do("tap btnNextChapter", "wait 2");
        Assert.Equal(2, G.Value(Flag.PlayingChapter));
        // Chapter 2 opens in Stop for its opening animation and reaches Play after the 26-second
        // wait. After G.Boot, continuing goes straight to Play with the bubble BGM, so the
        // animation does not play a second time.
        Assert.Equal(GameManager.State.Stop, GameManager.Instance.state);
        G.Do("wait 26");
        Assert.Equal(GameManager.State.Play, GameManager.Instance.state);
        Assert.Equal(1, G.Value(Flag.ClearChapter));
        G.Boot();
        G.Do("tap StartButton", "wait 2");
        Assert.Equal(GameManager.State.Play, GameManager.Instance.state);
        Assert.Equal("BGM_bubble", SoundManager.Instance.audioBGM.clip.name);
    }

    [Fact]
    public void ChapterVideoStartsChapter2AtOnceWhenNoVideoIsReadyOrTheAdFails()
    {
        G.Chapter(1);
        // The first pass has no network and no loaded AdMob video, and the second picks Unity Ads
        // with a failed result. In both cases ChapterCommercial still moves to chapter 2.
        Application.internetReachability = NetworkReachability.NotReachable;
        AdMobOf().isLoadedVideo = false;
        SystemManager.Instance.ChapterCommercial();
        G.Do("wait 2");
        Assert.Equal(2, G.Value(Flag.PlayingChapter));

        G.Chapter(1);
        DontDestroyManager.Instance.adVideoDic = new System.Collections.Generic.Dictionary<string, int> { { "unityads", 1 } };
        Advertisement.nextResult = ShowResult.Failed;
        SystemManager.Instance.ChapterCommercial();
        G.Do("wait 2");
        Assert.Equal(2, G.Value(Flag.PlayingChapter));
    }

    [Fact]
    public void ConfirmPopUpAndAFinishedVideoUnlockTheHintCard()
    {
        G.Chapter(1);
        G.Do("tap btnHint", "tap HintCard");
        Assert.True(GameManager.Instance.confirmVideoOnLine.activeInHierarchy);
        // The number in the text, 01, matches slot 1 of the Hint array that btnWatch sets to 1.
        Assert.Equal("Watch a video to\nget a hint No.01?", GameManager.Instance.confirmVideoOnLineText.text);
        G.Do("tap btnWatch");
        Assert.Equal(1, PlayerPrefsEx.GetIntArray(Flag.Hint)[1]);
        Assert.False(GameManager.Instance.isConfirmVideoPopUpOpen);
        // Sending the app to the background opens the pause menu.
        G.Do("background");
        Assert.True(GameManager.Instance.pauseBase.activeInHierarchy);

        // Unity Ads picked but not ready, with no AdMob video for a server ratio of 0: nothing is
        // shown and the card stays locked.
        G.Fresh(server: G.AdServer("unityads:1|admob:0"));
        // This sequence goes offline before ShowVideo is called directly, so slot 1 must remain 0.
        G.Do("tap ChapterButton", "tap btnChapter1", "wait 2", "tap btnHint", "tap HintCard", "offline");
        AdManager.Instance.ShowVideo();
        Assert.Equal(0, PlayerPrefsEx.GetIntArray(Flag.Hint)[1]);
    }

    [Fact]
    public void ConfirmPopUpOfflineShowsLoadingThenNetworkError()
    {
        G.Chapter(1);
        G.Do("offline");
        AdMobOf().isLoadedVideo = false;
        G.Do("tap btnHint", "tap HintCard");
        // With no network and no loaded video, the offline pop-up shows the error text, and its
        // loading image stays disabled.
        Assert.True(GameManager.Instance.confirmVideoOffLine.activeInHierarchy);
        Assert.Equal("Network Error", GameManager.Instance.confirmVideoOffLineText.text);
        Assert.False(GameManager.Instance.confirmVideoLoadingImage.GetComponent<LoadingImage>().enabled);
    }

    [Fact]
    public void BannerInPlayHiddenInMenuInterstitialShownOnceLoadedAndNoBannerOnIPad()
    {
        G.Chapter(1);
        // The banner shows during play and hides when the menu opens.
        var banner = G.Field<BannerView>(AdMobOf(), "smartBannerView");
        Assert.True(banner.Visible);
        G.Do("tap btnMenu");
        Assert.False(banner.Visible);
        var first = G.Field<InterstitialAd>(AdMobOf(), "interstitial");
        Assert.True(first.IsLoaded());
        // Once the interstitial has been shown, the 0.2-second wait lets the old ad be destroyed
        // and replaced by a new instance.
        AdManager.Instance.ShowAdMobInters();
        G.Do("wait 0.2");
        Assert.True(first.Destroyed);
        Assert.NotSame(first, G.Field<InterstitialAd>(AdMobOf(), "interstitial"));

        // A fresh boot on a 768x1024 screen, the iPad size named in the test, creates no banner at
        // all.
        G.Fresh(width: 768, height: 1024);
        G.Do("tap StartButton", "wait 2", "swipe down");
        Assert.Null(G.Field<BannerView>(AdMobOf(), "smartBannerView"));
    }

    [Fact]
    public void WalkthroughOpensFromTheMenuAndItsCloseOpensThePauseMenu()
    {
        G.Chapter(1);
        var view = G.Obj("fullView").GetComponent<UniWebView>();
        // The full-screen view is preloaded with the walkthrough URL.
        Assert.Equal(DataManager.Instance.url_walkthrough, view.url);
        G.Do("tap btnMenu", "tap btnWalkthrough");
        Assert.True(view.isShowing);
        // The close scheme hides the view and reopens the pause menu. The plain "close" message in
        // the last step does the same.
        G.Do("web fullView uniwebview://close");
        Assert.False(view.isShowing);
        Assert.True(GameManager.Instance.pauseBase.activeInHierarchy);
        // The url parameter of the open scheme is appended to a fixed short-link prefix and
        // opened.
        G.Do("web fullView uniwebview://open?url=abc");
        Assert.Contains("https://goo.gl/abc", Stage.OpenedURLs);
        G.Do("tap btnClose", "tap btnMenu", "tap btnWalkthrough", "web fullView close");
        Assert.False(view.isShowing);
        Assert.True(GameManager.Instance.pauseBase.activeInHierarchy);
    }

    [Fact]
    public void ShareCopiesTheImageToTheCache()
    {
        G.Chapter(1);
        string cached = Path.Combine(Application.temporaryCachePath, "escape.jpg");
        // The cached copy is deleted first so the assertion proves that Share wrote it.
        // File.Delete does not throw when the file is absent.
        File.Delete(cached);
        // The result buttons are turned on directly, without finishing the chapter, so that the
        // share button can be tapped.
        ActionManager.Instance.resultBtns.SetActive(true);
        G.Do("tap btnShare");
        Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "escape.jpg")), File.ReadAllBytes(cached));
    }

    [Fact]
    public void ButtonOpensItsURL()
    {
        G.Chapter(1);
        ActionManager.Instance.resultBtns.SetActive(true);
        G.Do("tap btnOtherApps");
        Assert.Contains(Scenes.OtherAppsURL, Stage.OpenedURLs);
    }

    class JavaPurchase
    {
        /// <summary>
        /// The -1 start shows whether recordResolution was ever called.
        /// </summary>
        public int resolution = -1;
        public string getProductId() => "hint_pack";
        public void recordResolution(int value) => resolution = value;
    }

    [Fact]
    public void InAppPurchaseForwardsToItsJavaObject()
    {
        var java = new JavaPurchase();
        // ProductId is read through getProductId, and RecordResolution passes the enum to
        // recordResolution as its int value.
        var purchase = new GoogleMobileAds.Android.CustomInAppPurchase(new AndroidJavaObject(java));
        Assert.Equal("hint_pack", purchase.ProductId);
        purchase.RecordResolution(PurchaseResolutionType.Failure);
        Assert.Equal((int)PurchaseResolutionType.Failure, java.resolution);
    }
}
