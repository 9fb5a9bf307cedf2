/*
 * Routes ad requests for the game: banners and native rectangles go straight to the AdMob
 * component on the same GameObject, while a rewarded video is picked between Unity Ads and AdMob
 * by weights stored on DontDestroyManager, then falls back to the other network when the chosen
 * one is not ready. Unity Ads results come back through HandleShowResult, which grants the reward
 * or handles the failure. The reward depends on SystemManager.isChapterCommercial: a chapter ad
 * shows the chapter 2 button, otherwise the hint in selectedHintNo is unlocked, so that field must
 * be set before a video is shown.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class AdManager : SingletonMonoBehaviour<AdManager>
{
    /// <summary>
    /// Hint number a finished video unlocks; AddVideoReward writes it into the stored hint array
    /// and then resets it to 0.
    /// </summary>
    [ReadOnly]
    public int selectedHintNo;
    public void ShowBanner()
    {
        // Banners are skipped entirely when DontDestroyManager reports an iPad-size screen;
        // HideBanner makes the same check, so showing and hiding stay paired.
        if (SingletonMonoBehaviour<DontDestroyManager>.Instance.isiPadSize)
        {
            Debug.Log("アスペクト比が足りないためバナーは表示しません");
        }
        else
        {
            ShowAdMobSmartBanner();
        }
    }
    public void HideBanner()
    {
        if (SingletonMonoBehaviour<DontDestroyManager>.Instance.isiPadSize)
        {
            Debug.Log("アスペクト比が足りないためバナーは表示しません");
        }
        else
        {
            HideAdMobSmartBanner();
        }
    }

    public void ShowRect()
    {
        ShowAdMobNativeRectangle();
    }

    public void HideRect()
    {
        HideAdMobNativeRectangle();
    }



    public void ShowVideo()
    {
        // The confirm popup is closed and its flag cleared before any network is chosen, so it
        // also closes when no video ends up shown.
        SingletonMonoBehaviour<SystemManager>.Instance.PopUpPanel(SingletonMonoBehaviour<GameManager>.Instance.confirmVideoBasePopUp, false);
        SingletonMonoBehaviour<GameManager>.Instance.isConfirmVideoPopUpOpen = false;

        const int length = 2;
        var adNames = new string[length] { "unityads", "admob" };
        // checkSort holds running totals of the weights in adNames order, so each network owns a
        // range that ends at its entry, and a missing key leaves its entry at 0. Example: unityads
        // 3 and admob 1 give checkSort {3, 4} and total 4.
        var checkSort = new int[length];
        int total = 0;
        if (SingletonMonoBehaviour<DontDestroyManager>.Instance.adVideoDic != null)
        {
            for (int i = 0; i < length; i++)
            {
                if (SingletonMonoBehaviour<DontDestroyManager>.Instance.adVideoDic.ContainsKey(adNames[i]))
                {
                    total += SingletonMonoBehaviour<DontDestroyManager>.Instance.adVideoDic[adNames[i]];
                    checkSort[i] = total;
                }
            }
        }

        // A null dictionary or one with neither key gives a total of 0, which goes straight to
        // Unity Ads.
        if (total == 0)
        {
            ShowUnityAdsReward();
            return;
        }
        else if (total < 0)
        {
            return;
        }
        else
        {
            // The integer Random.Range excludes its upper bound, so r runs from 1 to total; with
            // the example above, 1 to 3 picks Unity Ads and 4 picks AdMob.
            int r = Random.Range(1, total + 1); //1-total
            if (r <= checkSort[0])
            {
                // If the chosen network is not ready, the other network is asked to show its video
                // instead.
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    ShowUnityAdsReward();
                }
                else
                {
                    ShowAdMobRewardBasedVideo();
                }
            }
            else if (r <= checkSort[1])
            {
                if (GetComponent<AdMob>().isLoadedVideo)
                {
                    ShowAdMobRewardBasedVideo();
                }
                else
                {
                    ShowUnityAdsReward();
                }
            }
        }

    }

    /// <summary>
    /// True when at least one of the two networks has a rewarded video ready, matching the fallback
    /// in ShowVideo.
    /// </summary>
    public bool IsReadyVideo()
    {
        var result = false;
        if (Advertisement.IsReady("rewardedVideo"))
        {
            result = true;
        }
        if (GetComponent<AdMob>().isLoadedVideo)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// While the chapter ad flag is set, a finished video unlocks the chapter 2 button; otherwise
    /// it unlocks the hint in selectedHintNo and clears it. The flag is cleared so a later video
    /// rewards a hint.
    /// </summary>
    public void AddVideoReward()
    {
        Debug.Log("isChapterCommercialは" + SingletonMonoBehaviour<SystemManager>.Instance.isChapterCommercial);
        if (SingletonMonoBehaviour<SystemManager>.Instance.isChapterCommercial)
        {
            Debug.Log("動画終了　チャプター２へ進むボタン表示");
            SingletonMonoBehaviour<GameManager>.Instance.btnNextChapter.SetActive(true);
            SingletonMonoBehaviour<SystemManager>.Instance.isChapterCommercial = false;
        }
        else
        {
            Debug.Log("動画終了　ヒントカードを解放");
            PlayerPrefsEx.ExchangeIntArray(Flag.Hint, selectedHintNo, 1);
            SingletonMonoBehaviour<GameManager>.Instance.UpdateCollectionColor();
            selectedHintNo = 0;
        }
    }

    /// <summary>
    /// A failed chapter ad still starts chapter 2 and clears the flag; a failed hint video grants
    /// nothing and leaves selectedHintNo as it was.
    /// </summary>
    public void FailedVideoReward()
    {
        if (SingletonMonoBehaviour<SystemManager>.Instance.isChapterCommercial)
        {
            Debug.Log("動画失敗　チャプターへ");
            SingletonMonoBehaviour<DataManager>.Instance.StartGame(2);
            SingletonMonoBehaviour<SystemManager>.Instance.isChapterCommercial = false;
        }
    }

    public void ShowUnityAdsReward()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("UnityAdsが準備できていません");
        }
    }

    /// <summary>
    /// Only Unity Ads videos report here; a skipped video gives no reward and leaves
    /// isChapterCommercial set.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("UnityAds視聴完了");
                AddVideoReward();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                FailedVideoReward();
                break;
        }
    }

    /// <summary>
    /// These wrappers look up the AdMob component on every call, so it must sit on the same
    /// GameObject as this manager.
    /// </summary>
    public void ShowAdMobSmartBanner()
    {
        GetComponent<AdMob>().ShowSmartBanner();
    }
    public void HideAdMobSmartBanner()
    {
        GetComponent<AdMob>().HideSmartBanner();
    }
    public void ShowAdMobNativeRectangle()
    {
        GetComponent<AdMob>().ShowNativeRectangle();
    }
    public void HideAdMobNativeRectangle()
    {
        GetComponent<AdMob>().HideNativeRectangle();
    }
    public void ShowAdMobInters()
    {
        GetComponent<AdMob>().ShowInterstitial();
    }
    public void ShowAdMobRewardBasedVideo()
    {
        GetComponent<AdMob>().ShowRewardBasedVideo();
    }


}

/// <summary>
/// Serializable so the pair of per-platform strings can be edited as one field in the Inspector.
/// </summary>
[System.Serializable]
public class ID
{
    public string iOS;
    public string android;
}
