/*
 * Checks game rules under the screens: the hint number derived from save flags, what a chapter 2
 * start writes, which keys DeleteAllData keeps, how a network is picked for a hint video, how
 * server ad-ratio text is read and cached, and when zooming in or out is refused. Most tests write
 * flags straight through DataManager's indexer or PlayerPrefs and read the result, instead of
 * playing up to that point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RuleTests
{
    [Fact]
    public void GetHintNoWalksThePuzzleStepsInPlayOrder()
    {
        G.Fresh();
        var d = DataManager.Instance;
        // Steps in play order; an empty save gives hint 1 and each of the first ten steps raises
        // it by one, so step i gives i + 2, the coin giving 2 and the red capsule 11.
        var steps = new (string flag, int value)[]
        {
            (Flag.ItemCoin_ExitMark, 1), (Flag.ItemPaperPlane, 1), (Flag.ConfirmLuminous, 1), (Flag.ItemSwitch, 2),
            (Flag.TurnOnBlackLight, 1), (Flag.ItemPaperPlane, 10), (Flag.ItemCoin_Drawer, 1), (Flag.ItemChork, 2),
            (Flag.ItemCoin_Eraser, 1), (Flag.ItemCapsule_Red, 10), (Flag.ItemCapsule_Yellow, 10), (Flag.ItemCapsule_Green, 10),
        };
        Assert.Equal(1, d.GetHintNo());
        for (int i = 0; i < 10; i++)
        {
            d[steps[i].flag] = steps[i].value;
            Assert.Equal(i + 2, d.GetHintNo());
        }
        // Yellow and green capsules leave the hint at 11; only the blue capsule moves it to 12.
        d[Flag.ItemCapsule_Yellow] = 10;
        d[Flag.ItemCapsule_Green] = 10;
        Assert.Equal(11, d.GetHintNo());
        d[Flag.ItemCapsule_Blue] = 10;
        Assert.Equal(12, d.GetHintNo());
        d[Flag.ItemKinko] = 2;
        Assert.Equal(13, d.GetHintNo());
        d[Flag.ItemRemote] = 10;
        Assert.Equal(14, d.GetHintNo());
        d[Flag.SolveColorPuzzle] = 1;
        Assert.Equal(15, d.GetHintNo());
        d[Flag.ItemPen] = 2;
        Assert.Equal(16, d.GetHintNo());
    }

    [Fact]
    public void Chapter2StartWritesChapter1AsDoneAndPointsAtTheSafeHint()
    {
        G.Chapter(2);
        // A chapter 2 start writes PlayingChapter 2 and the kinko and blue capsule flags, which
        // gives hint 12, the same step the previous test reached with the blue capsule.
        Assert.Equal(2, G.Value(Flag.PlayingChapter));
        Assert.Equal(1, G.Value(Flag.ItemKinko));
        Assert.Equal(10, G.Value(Flag.ItemCapsule_Blue));
        Assert.Equal(0, G.Value(Flag.ItemPaper));
        Assert.Equal(12, DataManager.Instance.GetHintNo());
        // Only the items those flags grant get a slot; Battery has none.
        Assert.NotNull(GameManager.Instance.item[Number.Kinko]);
        Assert.Null(GameManager.Instance.item[Number.Battery]);
    }

    [Fact]
    public void DeleteAllDataKeepsLanguageHintsAndClearedChapterOnly()
    {
        G.Fresh("JP");
        // Index 5 of the Hint array is set to 1 to check that the array survives whole, at length
        // Value.Hint + 1.
        PlayerPrefsEx.ExchangeIntArray(Flag.Hint, 5, 1);
        DataManager.Instance[Flag.ClearChapter] = 1;
        DataManager.Instance[Flag.ItemPen] = 3;
        DataManager.Instance.DeleteAllData();
        Assert.Equal("JP", PlayerPrefs.GetString(Flag.Language));
        Assert.Equal(1, PlayerPrefsEx.GetIntArray(Flag.Hint)[5]);
        Assert.Equal(Value.Hint + 1, PlayerPrefsEx.GetIntArray(Flag.Hint).Length);
        Assert.Equal(1, PlayerPrefs.GetInt(Flag.ClearChapter));
        Assert.False(PlayerPrefs.HasKey(Flag.ItemPen));
        // The cached ad-ratio text is removed with the game flags, while Language, Hint and
        // ClearChapter stay.
        Assert.False(PlayerPrefs.HasKey(DontDestroyManager.AD_VIDEO));
    }

    // Which network showed the video: Unity Ads consumes the Skipped result set for its next show,
    // AdMob's video plays to its end and unlocks the card.
    static (bool unity, bool unlocked) ShowHintVideo(Dictionary<string, int> ratios, bool admobLoaded = true, bool online = true)
    {
        G.Chapter(1);
        DontDestroyManager.Instance.adVideoDic = ratios;
        AdManager.Instance.GetComponent<AdMob>().isLoadedVideo = admobLoaded;
        // Reachability is set after G.Chapter so the boot runs online and only the show itself
        // sees this setting.
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        Advertisement.nextResult = ShowResult.Skipped;
        // Hint 4 is chosen so an AdMob finish shows up as element 4 of the Hint array being 1.
        AdManager.Instance.selectedHintNo = 4;
        AdManager.Instance.ShowVideo();
        G.Do("wait 0.2");
        return (Advertisement.nextResult == ShowResult.Finished, PlayerPrefsEx.GetIntArray(Flag.Hint)[4] == 1);
    }

    [Fact]
    public void VideoPickFollowsTheRatiosAndFallsBackToTheOtherNetwork()
    {
        // Weight 1 picks that network; an unloaded AdMob falls back to Unity Ads and being offline
        // falls back to AdMob; a null dictionary goes to Unity Ads and -1 for both shows nothing.
        Assert.Equal((true, false), ShowHintVideo(new Dictionary<string, int> { { "unityads", 1 }, { "admob", 0 } }));
        Assert.Equal((false, true), ShowHintVideo(new Dictionary<string, int> { { "unityads", 0 }, { "admob", 1 } }));
        Assert.Equal((true, false), ShowHintVideo(new Dictionary<string, int> { { "unityads", 0 }, { "admob", 1 } }, admobLoaded: false));
        Assert.Equal((false, true), ShowHintVideo(new Dictionary<string, int> { { "unityads", 1 }, { "admob", 0 } }, online: false));
        Assert.Equal((true, false), ShowHintVideo(null));
        Assert.Equal((false, false), ShowHintVideo(new Dictionary<string, int> { { "unityads", -1 }, { "admob", -1 } }));
    }

    [Fact]
    public void AdRatioLinesWithOnePartAreIgnoredAndAFailedReadKeepsTheCache()
    {
        // The one-entry text is cached exactly as downloaded, yet adVideoDic stays null.
        string server = G.AdServer("admob:100");
        G.Fresh(server: server);
        Assert.Equal("admob:100", PlayerPrefs.GetString(DontDestroyManager.AD_VIDEO));
        Assert.Null(DontDestroyManager.Instance.adVideoDic);

        PlayerPrefs.SetString(DontDestroyManager.AD_VIDEO, "unityads:2|admob:3");
        // Booting against a path that does not exist leaves the cached text in place, and
        // adVideoDic is built from it, giving admob 3.
        G.Boot(server: server + "missing/");
        Assert.Equal("unityads:2|admob:3", PlayerPrefs.GetString(DontDestroyManager.AD_VIDEO));
        Assert.Equal(3, DontDestroyManager.Instance.adVideoDic["admob"]);
    }

    [Fact]
    public void ZoomIsRefusedInTheDarkAndOnTheClockBeforeTheColourPuzzle()
    {
        G.Chapter(1);
        // After the light switch is tapped, a tap on KyotakuZone leaves the view on north, while
        // LightSwitchZone can still be zoomed into.
        G.Do("tap LightSwitchZone", "tap LightSwitch", "swipe down LightSwitchZone", "tap KyotakuZone");
        Assert.Equal("north", GameManager.Instance.currentViewObj.name);
        G.Do("tap LightSwitchZone");
        Assert.Equal("LightSwitchZone", GameManager.Instance.currentViewObj.name);

        G.Chapter(2);
        // In chapter 2 the clock zone refuses to zoom while the colour puzzle is unsolved, so the
        // view stays on north.
        G.Do("wait 26", "swipe left 320 900", "tap DownClockZone");
        Assert.Equal("north", GameManager.Instance.currentViewObj.name);
    }

    [Fact]
    public void ZoomOutIsRefusedWithACoinInTheGachaSlotAndDuringTheExit()
    {
        G.Chapter(1);
        DataManager.Instance[Flag.ItemCoin_ExitMark] = 1;
        // Booting again on the same save puts the coin into the item bar for the continued game.
        G.Boot();
        G.Do("tap StartButton", "wait 1", "swipe left 320 900", "tap GachaponZone", "tap GachaponSlotZone",
            "tap ItemCoin_ExitMark/ItemImage", "tap CoinHole", "swipe down GachaponSlotZone");
        Assert.Equal("GachaponSlotZone", GameManager.Instance.currentViewObj.name);

        // A non-zero exitCount keeps the zoom-out refused even with SetCoin at 0; at 0 the view
        // goes back to GachaponZone.
        ActionManager.Instance.exitCount = 1;
        DataManager.Instance[Flag.SetCoin] = 0;
        G.Do("swipe down GachaponSlotZone");
        Assert.Equal("GachaponSlotZone", GameManager.Instance.currentViewObj.name);
        ActionManager.Instance.exitCount = 0;
        G.Do("swipe down GachaponSlotZone");
        Assert.Equal("GachaponZone", GameManager.Instance.currentViewObj.name);
    }

    [Fact]
    public void SafeDialWrongNumberStartsTheCombinationAgain()
    {
        G.Chapter(2);
        G.Do("wait 26", "hold ItemKinko/ItemImage");
        // Tapping 220 below the kinko's image centre avoids its touch spots and brings up the
        // dial.
        G.TapItemEdge("ItemKinko");
        var dial = G.Obj("TouchkinkoDial").GetComponent<DragRotateUI>();
        var c = Play.ScreenPoint(dial.gameObject);
        // Point 80 from the dial centre at 90 - 36n degrees: 0 sits straight up and each number is
        // 36 degrees clockwise, ten around; At(1) lies at 54 degrees, about (c.x + 47.0, c.y +
        // 64.7).
        Vector2 At(int n) { float a = (90 - n * 36) * Mathf.Deg2Rad; return new Vector2(c.x + 80 * (float)System.Math.Cos(a), c.y + 80 * (float)System.Math.Sin(a)); }
        Play.Drag(At(0), At(1), At(2), At(3));
        // Turning from 0 to 3 gets the combination to its first state.
        Assert.Equal(1, dial.stateUnLock);
        Play.Drag(At(3), At(4), At(5));
        // Turning on to 5 drops stateUnLock back to 0, so the button leaves ItemKinko at 1.
        Assert.Equal(0, dial.stateUnLock);
        G.Do("tap TouchkinkoBtn");
        Assert.Equal(1, G.Value(Flag.ItemKinko));
    }
}
