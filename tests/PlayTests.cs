/*
 * Drives the running game with simulated taps, swipes, holds, key presses and waits through the G
 * helper, then reads the public state of the singleton managers to check view turning, zooming,
 * the item bar, the menu and hint pages, sound and timed effects. Each test begins with G.Chapter,
 * which makes a new temporary save folder and boots from the Title scene, so saves never carry
 * over between tests. Tests in chapter 2 wait 26 before their first input, and their checks assume
 * that pause.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Screen x of a wall's centre from Play.ScreenPoint; on the default 640-wide screen, 320 means
    /// the wall sits centred.
    /// </summary>
    static float CentreX(string wall) => Play.ScreenPoint(G.Obj(wall)).x;

    [Fact]
    public void FlicksTurnRoundFourWallsAndInChapter2TheSeaAndFishSlide()
    {
        G.Chapter(1);
        // Each leftward flick moves to the next wall in this order, so the fourth lands on north,
        // and one rightward flick from there goes back to west.
        string[] order = { "east", "south", "west", "north" };
        foreach (var wall in order)
        {
            G.Do("swipe left 320 900");
            Assert.Equal(wall, GameManager.Instance.currentViewObj.name);
            // The precision argument of 1 compares the two values rounded to one decimal place.
            Assert.Equal(320, CentreX(wall), 1);
        }
        G.Do("swipe right 320 900");
        Assert.Equal("west", GameManager.Instance.currentViewObj.name);
        Assert.Equal(320, CentreX("west"), 1);

        // A new save folder again; G.Chapter sets ClearChapter to 1 first, because btnChapter2
        // stays disabled without it.
        G.Chapter(2);
        G.Do("wait 26", "swipe left 320 900");
        var a = ActionManager.Instance;
        // After one left flick in chapter 2, dirNo is 0, only the west sea is shown, and the fish
        // box and the west sea sit at local x -4.5 and -3, compared to three decimals.
        Assert.Equal(0, GameManager.Instance.dirNo);
        Assert.True(a.seaWest.activeSelf);
        Assert.False(a.seaEast.activeSelf);
        Assert.Equal(-4.5f, a.fishBox.transform.localPosition.x, 3);
        Assert.Equal(-3f, a.seaWest.transform.localPosition.x, 3);
        // A flick that starts on a colour dial of the south wall turns the view too.
        G.Do("swipe left 320 900", "swipe left 320 900", "swipe left ColorCircle:0");
        Assert.Equal("west", GameManager.Instance.currentViewObj.name);
    }

    [Fact]
    public void TapZoomsIntoASpotAndSwipeDownZoomsBackOut()
    {
        G.Chapter(1);
        // Two left flicks reach south, the wall that holds EmergencyExitZone.
        G.Do("swipe left 320 900", "swipe left 320 900", "tap EmergencyExitZone");
        var zone = G.Obj("EmergencyExitZone");
        Assert.Equal(zone, GameManager.Instance.currentViewObj);
        // Zooming in makes the zone the current view at scale one with the "hijou1" sprite;
        // zooming out must restore the scale kept in its ImageInfo.
        Assert.Equal(Vector3.one, zone.transform.localScale);
        Assert.Equal("hijou1", zone.GetComponent<Image>().sprite.name);
        G.Do("swipe down EmergencyExitZone");
        Assert.Equal("south", GameManager.Instance.currentViewObj.name);
        Assert.Equal(zone.GetComponent<ImageInfo>().scale, zone.transform.localScale);
    }

    [Fact]
    public void ItemsArePickedUpSelectedInspectedAndPutDown()
    {
        G.Chapter(1);
        G.Do("swipe left 320 900", "swipe left 320 900", "tap EmergencyExitZone", "tap EmergencyExitCoin");
        // The picked-up coin's slot is parented under itemBox and opens straight into inspection,
        // with searchNo set to the coin's number.
        var slot = GameManager.Instance.item[Number.Coin_ExitMark];
        Assert.Equal(GameManager.Instance.itemBox.transform, slot.transform.parent);
        Assert.Equal(Number.Coin_ExitMark, ActionManager.Instance.searchNo);
        var image = slot.GetComponent<ImageInfo>().image;
        Assert.Equal("ItemCoin_ExitMark1", image.sprite.name);
        // 320,568 is the centre of the default 640 by 1136 screen.
        Assert.Equal(new Vector2(320, 568), Play.ScreenPoint(image.gameObject));
        // Swipe down closes inspection and dims the image with offColor; a tap selects it with
        // onColor, a second tap clears choiceNo, and a hold reopens inspection.
        G.Do("swipe down ItemCoin_ExitMark/ItemImage");
        Assert.Equal(0, ActionManager.Instance.searchNo);
        Assert.Equal(GameManager.Instance.offColor, image.color);
        G.Do("tap ItemCoin_ExitMark/ItemImage");
        Assert.Equal(Number.Coin_ExitMark, ActionManager.Instance.choiceNo);
        Assert.Equal(GameManager.Instance.onColor, image.color);
        G.Do("tap ItemCoin_ExitMark/ItemImage");
        Assert.Equal(0, ActionManager.Instance.choiceNo);
        G.Do("hold ItemCoin_ExitMark/ItemImage");
        Assert.Equal(Number.Coin_ExitMark, ActionManager.Instance.searchNo);
    }

    [Fact]
    public void MenuOpensPagesAndClosesAndBackgroundOpensThePauseMenuWithItsRectangleAd()
    {
        G.Chapter(1);
        var game = GameManager.Instance;
        G.Do("tap btnMenu");
        Assert.True(game.isMenuOpen);
        Assert.Equal(GameManager.State.Menu, game.state);
        G.Do("tap NextArrow");
        Assert.Equal(GameManager.State.Hint, game.state);
        Assert.Equal(1, game.menuPage);
        // A left swipe at 600,150 turns to page 2, where menuBase is expected at local x -1280.
        G.Do("swipe left 600 150");
        Assert.Equal(2, game.menuPage);
        Assert.Equal(-1280, game.menuBase.transform.localPosition.x, 1);
        // BackArrow returns a page and a downward swipe closes the menu; a right swipe starting on
        // EdgeLeft opens it again.
        G.Do("tap BackArrow", "swipe down 600 150");
        Assert.False(game.isMenuOpen);
        G.Do("swipe right EdgeLeft");
        Assert.True(game.isMenuOpen);
        G.Do("tap btnManual");
        Assert.Equal(GameManager.State.Manual, game.state);
        Assert.True(game.unitManual.activeInHierarchy);
        // Closing the manual with a downward swipe leaves uiCanvas inactive.
        G.Do("swipe down");
        Assert.False(game.uiCanvas.activeSelf);

        // Sending the app to the background opens the pause menu; after btnClose the native
        // rectangle ad field of the AdMob component is null.
        G.Do("background");
        Assert.True(game.pauseBase.activeInHierarchy);
        Assert.Equal(Color.white, game.btnClose.GetComponent<Image>().color);
        G.Do("tap btnClose");
        Assert.False(game.isMenuOpen);
        Assert.Null(G.Field<GoogleMobileAds.Api.NativeExpressAdView>(AdManager.Instance.GetComponent<AdMob>(), "nativeRectangleAdView"));
        G.Do("tap btnMenu", "tap btnBackTitle", "wait 2");
        Assert.Equal("Title", Stage.SceneName);
    }

    [Fact]
    public void HintCollectionColoursCardsSelectsAndFlipsThemAndTheHintButtonWaits300Seconds()
    {
        G.Chapter(1);
        // With these two flags GetHintNo gives 3, so card 3 is current and flashing, card 1 is
        // drawn grey and card 4 black at alpha 0.4.
        DataManager.Instance[Flag.ItemCoin_ExitMark] = 1;
        DataManager.Instance[Flag.ItemPaperPlane] = 1;
        G.Do("tap btnMenu", "tap btnHintList");
        var game = GameManager.Instance;
        Assert.Equal(3, game.currentHintNo);
        Assert.True(game.gridCards[3].GetComponent<CardScript>().isFlash);
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f, 1), game.gridCards[1].GetComponent<Image>().color);
        Assert.Equal(new Color(0, 0, 0, 0.4f), game.gridCards[4].GetComponent<Image>().color);
        G.Do("tap GridCard(Clone):5");
        // Tapping card 5, past the current hint, leaves the menu on page 1.
        Assert.Equal(1, game.menuPage);
        // Marks element 2 of the stored Hint array with 1, after which tapping that card opens
        // page 2 with "No.002" and hint text 2.
        PlayerPrefsEx.ExchangeIntArray(Flag.Hint, 2, 1);
        G.Do("tap GridCard(Clone):1", "wait 1");
        Assert.Equal(2, game.menuPage);
        Assert.Equal("No.002", game.currentCardNoText.text);
        Assert.Equal(DataManager.Instance.GetHintText(2), game.hintText.text);
        Assert.False(game.hintBtnExclamation.activeSelf);
        // The hint button's exclamation mark stays hidden until 300 have passed.
        G.Do("wait 300");
        Assert.True(game.hintBtnExclamation.activeSelf);
    }

    [Fact]
    public void BgmPerSceneAndChapterAndEffectsOnActions()
    {
        G.Chapter(1);
        var sound = SoundManager.Instance;
        // Chapter 1 starts with no BGM playing; a plain tap plays SE_Touch and picking up the coin
        // plays SE_Get.
        Assert.False(sound.audioBGM.isPlaying);
        G.Do("tap 320 900");
        Assert.Equal("SE_Touch", sound.audioSE.lastOneShot.name);
        G.Do("swipe left 320 900", "swipe left 320 900", "tap EmergencyExitZone", "tap EmergencyExitCoin");
        Assert.Equal("SE_Get", sound.audioSE.lastOneShot.name);
        G.Chapter(2);
        sound = SoundManager.Instance;
        // SoundManager.Instance is read again after G.Chapter(2) reboots; the chapter opens on the
        // school bell, and BGM_bubble is playing at full volume after the wait.
        Assert.Equal("SE_Schoolbell", sound.audioSE.clip.name);
        G.Do("wait 26");
        Assert.Equal("BGM_bubble", sound.audioBGM.clip.name);
        Assert.Equal(1f, sound.audioBGM.volume);
        // FadeOutChangeBGM ends with the next clip playing at full volume, also from volume 0.
        var title = sound.BGM_title;
        sound.StartCoroutine(sound.FadeOutChangeBGM(title));
        G.Do("wait 4");
        Assert.Equal((title, true, 1f), (sound.audioBGM.clip, sound.audioBGM.isPlaying, sound.audioBGM.volume));
        // Starting the fade at volume 0 must still leave the new clip at volume 1 within 0.1.
        sound.audioBGM.volume = 0;
        sound.StartCoroutine(sound.FadeOutChangeBGM(sound.BGM_bubble));
        G.Do("wait 0.1");
        Assert.Equal((sound.BGM_bubble, 1f), (sound.audioBGM.clip, sound.audioBGM.volume));
    }

    [Fact]
    public void EffectsMoveFishFlashCardsScalePopUpsAndFadeTime()
    {
        G.Chapter(1);
        var action = ActionManager.Instance;
        // CreateFish builds the fish and one Stage.Step lets them take their colour; the east fish
        // must get fishColor[0], move to a larger x within 2, and use a material separate from the
        // west fish's.
        action.CreateFish();
        action.fishBox.SetActive(true);
        var fish = action.eastFish.transform;
        Stage.Step();
        Assert.Equal(action.fishColor[0], fish.GetComponentInChildren<Renderer>().material.color);
        float x = fish.localPosition.x;
        G.Do("wait 2");
        Assert.True(fish.localPosition.x > x);
        Assert.NotEqual(action.westFish.GetComponentInChildren<Renderer>().material, fish.GetComponentInChildren<Renderer>().material);

        G.Do("tap btnMenu", "tap btnHintList");
        // On the hint list the card colour changes within 0.5, which is the flash the test
        // expects.
        var card = GameManager.Instance.gridCards[1].GetComponent<Image>();
        var before = card.color;
        G.Do("wait 0.5");
        Assert.NotEqual(before, card.color);

        // The video confirm pop-up starts below scale one on its first frame and is at exactly 1
        // after 0.5.
        GameManager.Instance.OpenConfirmVideoPopUp(1);
        Stage.Step();
        Assert.True(GameManager.Instance.confirmVideoBasePopUp.transform.localScale.x < 1);
        G.Do("wait 0.5");
        Assert.Equal(1f, GameManager.Instance.confirmVideoBasePopUp.transform.localScale.x);

        action.animView[1].SetActive(true);
        // ShowGesture with Direction.Up moves the gesture image to a higher local y within 4.
        GameManager.Instance.ShowGesture(action.animView[1], GameManager.Direction.Up);
        var gesture = GameManager.Instance.gestureImage.transform;
        Vector3 start = gesture.localPosition;
        G.Do("wait 4");
        Assert.True(gesture.localPosition.y > start.y);

        // After one second of stage time both Time.timeScale and the BGM pitch end at 0.2.
        SystemManager.Instance.StartCoroutine(SystemManager.FadeTimeScale(1, 0.2f, 0, 0.5f));
        Stage.Run(1);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.Equal(0.2f, SoundManager.Instance.audioBGM.pitch);
    }
}
