/*
 * Checks the title scene and its hand-off to the Main scene: first start and continue, chapter
 * select with its save wipe, the back key, language choice, the ad-ratio download and cache, the
 * title banners and the debug panel. G.Fresh gives each test a new save folder, and G.Boot starts
 * the app again on the same folder when a test needs a second launch. Banners gathers every
 * UniWebView on every object in the stage, so an empty result means none were created, not merely
 * hidden.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class TitleTests
{
    static Text TextOf(string name) => G.Obj(name).GetComponent<Text>();
    static UniWebView[] Banners() => Stage.Hierarchy().SelectMany(g => g.GetComponents<UniWebView>()).ToArray();

    [Fact]
    public void TitleFadesTheBlackScreenPlaysItsBgmAndLabelsTheStartButton()
    {
        G.Fresh();
        // G.Fresh already ran 1.5 of stage time, by which point the black screen is off and the
        // title BGM is playing.
        Assert.False(SystemManager.Instance.blackScreen.activeSelf);
        Assert.True(SoundManager.Instance.audioBGM.isPlaying);
        Assert.Equal("BGM_title", SoundManager.Instance.audioBGM.clip.name);
        Assert.Equal("START GAME", TextOf("StartText").text);
    }

    [Fact]
    public void StartShowsTheManualFirstAndASecondStartContinuesWithItsItems()
    {
        G.Fresh();
        // A first start opens Main on chapter 1 with the manual shown and the camera blur on.
        G.Do("tap StartButton", "wait 2");
        Assert.Equal("Main", Stage.SceneName);
        Assert.Equal(1, G.Value(Flag.PlayingChapter));
        Assert.Equal(GameManager.State.Manual, GameManager.Instance.state);
        Assert.True(GameManager.Instance.unitManual.activeInHierarchy);
        Assert.True(Camera.main.GetComponent<Blur>().enabled);
        // Closing the manual, two flicks and a coin pickup leave a save for the second launch to
        // continue.
        G.Do("swipe down", "swipe left north", "swipe left east", "tap EmergencyExitZone", "tap EmergencyExitCoin");

        G.Boot();
        // On the same save the label reads CONTINUE GAME and the game resumes in Play without the
        // manual, coin included.
        Assert.Equal("CONTINUE GAME", TextOf("StartText").text);
        G.Do("tap StartButton", "wait 2");
        Assert.Equal(GameManager.State.Play, GameManager.Instance.state);
        Assert.Equal("ItemCoin_ExitMark", GameManager.Instance.item[Number.Coin_ExitMark].name);
        Assert.Equal("south1", G.Obj("south").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void ChapterSelectOffersChapter2OnlyAfterChapter1AndWipesTheSaveButLanguageHintsAndClears()
    {
        G.Fresh();
        DataManager.Instance[Flag.ItemBroom] = 1;
        PlayerPrefsEx.ExchangeIntArray(Flag.Hint, 3, 1);
        G.Do("tap ChapterButton");
        Assert.NotNull(G.Obj("ChapterPanel"));
        // Without a cleared chapter the chapter 2 button is disabled at alpha 0.2, so tapping it
        // keeps the Title scene.
        Assert.False(G.Obj("btnChapter2").GetComponent<Button>().enabled);
        Assert.Equal(0.2f, G.Obj("btnChapter2").GetComponent<CanvasGroup>().alpha);
        G.Do("tap btnChapter2", "wait 2");
        Assert.Equal("Title", Stage.SceneName);
        G.Do("tap btnChapterClose");
        Assert.Null(G.Obj("ChapterPanel"));
        G.Do("tap ChapterButton", "tap btnChapter1");
        // Choosing chapter 1 turns the black screen on before Main loads, then clears game flags
        // such as ItemBroom but keeps the Hint array and the language.
        Assert.True(SystemManager.Instance.blackScreen.activeSelf);
        G.Do("wait 2");
        Assert.Equal("Main", Stage.SceneName);
        Assert.Equal(0, G.Value(Flag.ItemBroom));
        Assert.Equal(1, PlayerPrefsEx.GetIntArray(Flag.Hint)[3]);
        Assert.Equal("EN", PlayerPrefs.GetString(Flag.Language));
        Assert.Equal(1, G.Value(Flag.PlayingChapter));
    }

    [Fact]
    public void BackKeyClosesTheChapterPopUpOrTheMenuElseOffersToQuit()
    {
        G.Fresh();
        // On the title the back key offers to quit; with the chapter pop-up open it closes the
        // pop-up instead.
        G.Do("key back");
        Assert.NotNull(G.Obj("QuitPanel"));
        G.Do("tap btnQuitCancel", "tap ChapterButton", "key back");
        Assert.Null(G.Obj("QuitPanel"));
        Assert.Null(G.Obj("ChapterPanel"));
        // In Main the first back closes the open manual and menu, and the next one brings the quit
        // panel whose btnQuit requests the quit.
        G.Do("tap StartButton", "wait 2", "key back");
        Assert.False(GameManager.Instance.isMenuOpen);
        Assert.Null(G.Obj("QuitPanel"));
        G.Do("key back", "tap btnQuit");
        Assert.True(Stage.QuitRequested);
    }

    [Fact]
    public void FirstStartPicksJapaneseFromTheSystemLanguageAndTheWordsFollowIt()
    {
        // "JP" is handed to setup as the system language, and the first start saves it, switching
        // labels, logo, manual and hint text.
        G.Fresh("JP");
        Assert.Equal("JP", PlayerPrefs.GetString(Flag.Language));
        Assert.Equal("ゲームをはじめる", TextOf("StartText").text);
        Assert.Equal("チャプターセレクト", TextOf("ChapterText").text);
        Assert.Equal("logo_jp", G.Obj("Logo").GetComponent<Image>().sprite.name);
        G.Do("tap StartButton", "wait 2");
        Assert.NotNull(G.Obj("ManualJP"));
        Assert.Null(G.Obj("ManualEN"));
        Assert.Equal("あそびかた", TextOf("ManualTitle").text);
        Assert.Equal("金の仮面を\n引き剥がせ", DataManager.Instance.GetHintText(1));
    }

    [Fact]
    public void AdRatiosComeFromTheServerAreCachedAndParsedAndIPadSizeIsDetected()
    {
        G.Fresh();
        var d = DontDestroyManager.Instance;
        // The default server returns unityads:1|admob:1, which is cached as raw text and parsed
        // into one weight per network.
        Assert.Equal(1, d.adVideoDic["unityads"]);
        Assert.Equal(1, d.adVideoDic["admob"]);
        Assert.Equal("unityads:1|admob:1", PlayerPrefs.GetString(DontDestroyManager.AD_VIDEO));
        Assert.False(d.isiPadSize);
        // 640 by 1136 counts as a phone and 768 by 1024 as iPad size.
        G.Fresh(width: 768, height: 1024);
        Assert.True(DontDestroyManager.Instance.isiPadSize);

        // Server text with a trailing separator is cached, and the next start still downloads the
        // mended text.
        G.Fresh(server: G.AdServer("unityads:2|admob:3|"));
        Assert.Equal(3, DontDestroyManager.Instance.adVideoDic["admob"]);
        G.Boot(server: G.AdServer("unityads:2|admob:4"));
        Assert.Equal(4, DontDestroyManager.Instance.adVideoDic["admob"]);
    }

    [Fact]
    public void TitleBannersShowOnAPhoneOnlineAndCloseWhenAChapterStarts()
    {
        G.Fresh();
        // A phone online shows two banners, and starting a chapter hides both; iPad size and
        // offline starts create none.
        Assert.Equal(2, Banners().Count(v => v.isShowing));
        G.Do("tap ChapterButton", "tap btnChapter1");
        Assert.Equal(0, Banners().Count(v => v.isShowing));
        G.Fresh(width: 768, height: 1024);
        Assert.Empty(Banners());
        G.Fresh(online: false);
        Assert.Empty(Banners());
    }

    [Fact]
    public void DebugBuildShowsItsPanelAndLogDeletesAllDataAndRedAreasReachTheRoom()
    {
        // A debug boot turns logging on and shows a panel whose btnDeleteAll removes even Language
        // and whose toggle tints touch areas translucent red in Main.
        G.Fresh(debug: true);
        Assert.True(Debug.logger.logEnabled);
        G.Do("tap btnDeleteAll");
        Assert.False(PlayerPrefs.HasKey(Flag.Language));
        G.Do("tap RedAreaToggle");
        Assert.True(DontDestroyManager.Instance.isRedArea);
        G.Do("tap StartButton", "wait 2");
        Assert.Equal(new Color(1, 0, 0, 0.3f), GameManager.Instance.touchColor);
        // A normal start after that has logging off and no DebugPanel.
        G.Fresh();
        Assert.False(Debug.logger.logEnabled);
        Assert.Null(G.Obj("DebugPanel"));
    }
}
