// The example plays Unity's part: it builds the Title and Main scenes in code from the game's own
// classes, with the objects, names, tags and fields that the scripts read, and buttons wired to the
// handlers the scripts offer, as the scene files would. Art is missing: each sprite is a blank
// placeholder named after the object.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
    /// <summary>
    /// Managers reads this at each scene build to set DebugManager.isDebug.
    /// </summary>
    public static bool DebugBuild;
    /// <summary>
    /// Opened by btnOtherApps on the result row.
    /// </summary>
    public const string OtherAppsURL = "https://studio.example/apps";

    /// <summary>Settings for a start: save folder, system language, screen size, debug build.</summary>
    public static void Setup(string dataDir, string lang = null, int width = 640, int height = 1136, bool debug = false)
    {
        // Program calls this before Stage.Start; the builders read Screen.width and Screen.height
        // when they run, so the size has to be set first.
        Screen.width = width;
        Screen.height = height;
        Application.persistentDataPath = dataDir;
        // Only "JP" selects Japanese; null and every other value give English.
        Application.systemLanguage = lang == "JP" ? SystemLanguage.Japanese : SystemLanguage.English;
        string baseDir = AppContext.BaseDirectory;
        Application.streamingAssetsPath = Path.Combine(baseDir, "StreamingAssets");
        // CreateDirectory returns the folder whether or not it already exists, so later starts
        // reuse the same cache.
        Application.temporaryCachePath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "escape-game-cache")).FullName;
        // The trailing slash makes the URI name a folder, so relative names resolved against it
        // land inside adserver.
        DontDestroyManager.MivanixServerPath = new Uri(Path.Combine(baseDir, "adserver") + "/").AbsoluteUri;
        DebugBuild = debug;
        // Builders are registered by scene name, and Program starts the one named "Title".
        Stage.Register("Title", BuildTitle);
        Stage.Register("Main", BuildMain);
    }

    #region helpers
    /// <summary>
    /// Reflection reaches non-public instance fields too; a name that matches no field makes
    /// GetField return null, and SetValue then throws NullReferenceException.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// A Sprite with only its name set, which Shown prints after the object's name.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// The root carries only a RectTransform the size of the screen, and children are laid out
    /// against it.
    /// </summary>
    static GameObject Canvas(string name)
    {
        var g = new GameObject(name, typeof(RectTransform));
        ((RectTransform)g.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        return g;
    }

    /// <summary>
    /// Layer 5 is Unity's built-in UI layer. x and y become anchoredPosition, w and h become
    /// sizeDelta, and the object is hidden only after it is fully set up.
    /// </summary>
    static GameObject Ui(string name, GameObject parent, float x, float y, float w, float h, string tag = "Untagged", bool image = true, bool active = true)
    {
        var g = image ? new GameObject(name, typeof(Image)) : new GameObject(name, typeof(RectTransform));
        g.tag = tag;
        g.layer = 5;
        var rt = (RectTransform)g.transform;
        // SetParent with false keeps the local values instead of the world position.
        rt.SetParent(parent.transform, false);
        rt.sizeDelta = new Vector2(w, h);
        rt.anchoredPosition = new Vector2(x, y);
        if (image) g.GetComponent<Image>().sprite = Art(name);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// The Text sits on a plain RectTransform object; raycastTarget is off, so a tap on the words
    /// reaches the button underneath, as with StartText over StartButton.
    /// </summary>
    static Text Label(string name, GameObject parent, float x, float y, float w, float h, string text)
    {
        var t = Ui(name, parent, x, y, w, h, image: false).AddComponent<Text>();
        t.text = text;
        t.raycastTarget = false;
        return t;
    }

    /// <summary>
    /// Listeners run in the order given, so btnTitle shows the interstitial before going to the
    /// title.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, float x, float y, float w, float h, params UnityAction[] onClick)
    {
        var g = Ui(name, parent, x, y, w, h);
        var b = g.AddComponent<Button>();
        foreach (var a in onClick) b.onClick.AddListener(a);
        return g;
    }

    /// <summary>
    /// A full-screen overlay tagged UI, inactive at first and black at alpha 0.6; Shown multiplies
    /// its CanvasGroup alpha into what it prints.
    /// </summary>
    static GameObject Panel(string name, GameObject parent)
    {
        var g = Ui(name, parent, 0, 0, Screen.width, Screen.height, "UI", active: false);
        g.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
        g.AddComponent<CanvasGroup>();
        return g;
    }

    /// <summary>
    /// Both builders call this, so each scene gets its own set of manager objects.
    /// </summary>
    static SystemManager Managers(GameObject system)
    {
        var debug = new GameObject("DebugManager").AddComponent<DebugManager>();
        debug.isDebug = DebugBuild;
        debug.debugObj = new GameObject[0];
        var sys = system.AddComponent<SystemManager>();
        new GameObject("DataManager").AddComponent<DataManager>();
        new GameObject("DontDestroyManager").AddComponent<DontDestroyManager>();
        var soundObj = new GameObject("SoundManager");
        var sound = soundObj.AddComponent<SoundManager>();
        sound.audioBGM = soundObj.AddComponent<AudioSource>();
        sound.audioSE = soundObj.AddComponent<AudioSource>();
        // Every public AudioClip field gets a clip named after the field; SE_Dial gets a clip
        // named SE_Dial, so Shown's BGM line tells which field is playing.
        foreach (var f in typeof(SoundManager).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(sound, new AudioClip { name = f.Name });
        // SE_Choice is an array, which the loop above skips, so it is filled here with clips
        // SE_Choice0 to SE_Choice6.
        sound.SE_Choice = new AudioClip[7];
        for (int i = 0; i < 7; i++) sound.SE_Choice[i] = new AudioClip { name = "SE_Choice" + i };
        new GameObject("WebViewManager").AddComponent<WebViewManager>();
        var ads = new GameObject("AdManager");
        ads.AddComponent<AdManager>();
        var admob = ads.AddComponent<AdMob>();
        // Each ID carries separate values for Android and iOS, such as "android-banner" and
        // "ios-banner".
        ID Id(string kind) => new ID { android = "android-" + kind, iOS = "ios-" + kind };
        admob.smartBannerID = new[] { Id("banner") };
        admob.interstitialID = new[] { Id("interstitial") };
        admob.nativeBannerID = new[] { Id("native-banner") };
        admob.nativeRectangleID = new[] { Id("native-rectangle") };
        admob.rewardVideoID = new[] { Id("reward-video") };
        // DragRotateUI raycasts through EventSystem.current, which needs this object in each
        // scene.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        return sys;
    }

    /// <summary>
    /// Both builders call this last, after their own canvases.
    /// </summary>
    static void QuitAndBlackScreen(SystemManager sys)
    {
        var canvas = Canvas("SystemCanvas");
        var quitPanel = Panel("QuitPanel", canvas);
        var quit = Ui("QuitPopUp", quitPanel, 0, 0, 480, 300, "UI");
        var message = Label("QuitText", quit, 0, 60, 440, 80, "Quit the game?");
        var localize = message.gameObject.AddComponent<LocalizeText>();
        localize.englishText = "Quit the game?";
        localize.japaneseText = "ゲームを終了しますか？";
        // btnQuit calls QuitApp, and cancel closes the panel through OpenQuitAppPanel(false).
        Btn("btnQuit", quit, -110, -80, 180, 80, sys.QuitApp);
        Btn("btnQuitCancel", quit, 110, -80, 180, 80, () => sys.OpenQuitAppPanel(false));
        sys.QuitAppPopUp = quit;
        // Left active and opaque; its CanvasGroup alpha decides whether Shown lists it.
        var black = Ui("BlackScreen", canvas, 0, 0, Screen.width, Screen.height);
        black.GetComponent<Image>().color = Color.black;
        black.AddComponent<CanvasGroup>();
        sys.blackScreen = black;
    }
    #endregion

    static void BuildTitle()
    {
        var system = new GameObject("SystemManager");
        var sys = Managers(system);
        // TitleScript shares the SystemManager object.
        var title = system.AddComponent<TitleScript>();

        var canvas = Canvas("TitleCanvas");
        // With raycastTarget off, the background never takes a tap.
        Ui("Background", canvas, 0, 0, Screen.width, Screen.height).GetComponent<Image>().raycastTarget = false;
        var logo = Ui("Logo", canvas, 0, 250, 500, 200).AddComponent<LocalizeImage>();
        logo.englishImage = Art("logo_en");
        logo.japaneseImage = Art("logo_jp");
        // The label is a child of its button, so a tap on the words lands on the button.
        var start = Btn("StartButton", canvas, 0, -150, 360, 90, sys.GoToMain);
        title.startBtnText = Label("StartText", start, 0, 0, 340, 80, "START GAME");
        var chapter = Btn("ChapterButton", canvas, 0, -270, 360, 90, () => title.OpenChapterPopUp(true));
        title.chapterBtnText = Label("ChapterText", chapter, 0, 0, 340, 80, "CHAPTER SELECT");
        // LocalizeText gets both wordings, and the English one is also the starting text.
        var chapterWords = title.chapterBtnText.gameObject.AddComponent<LocalizeText>();
        chapterWords.englishText = "CHAPTER SELECT";
        chapterWords.japaneseText = "チャプターセレクト";

        var chapterPanel = Panel("ChapterPanel", canvas);
        var popUp = Ui("ChapterPopUp", chapterPanel, 0, 0, 520, 520, "UI");
        title.chapterSelectPopUp = popUp;
        // DataManager.Instance is looked up at click time and finds the one that Managers made.
        title.btnChapter1 = Btn("btnChapter1", popUp, 0, 120, 400, 100, () => DataManager.Instance.StartGame(1));
        title.btnChapter2 = Btn("btnChapter2", popUp, 0, -20, 400, 100, () => DataManager.Instance.StartGame(2));
        // btnChapter2 gets a CanvasGroup, unlike btnChapter1.
        title.btnChapter2.AddComponent<CanvasGroup>();
        Btn("btnChapterClose", popUp, 0, -180, 300, 80, () => title.OpenChapterPopUp(false));

        var debugPanel = Ui("DebugPanel", canvas, 0, -480, 600, 120, active: false);
        var toggleObj = Ui("RedAreaToggle", debugPanel, -150, 0, 240, 80);
        var toggle = toggleObj.AddComponent<Toggle>();
        // The toggle itself is passed on, and the DebugManager is looked up each time the value
        // changes.
        toggle.onValueChanged.AddListener(on => UnityEngine.Object.FindObjectOfType<DebugManager>().ChangeRedArea(toggle));
        Btn("btnDeleteAll", debugPanel, 150, 0, 240, 80, sys.DebugDeleteAll);
        // Replaces the empty array that Managers set, leaving the debug panel as the only debug
        // object.
        UnityEngine.Object.FindObjectOfType<DebugManager>().debugObj = new[] { debugPanel };

        QuitAndBlackScreen(sys);
    }

    static void BuildMain()
    {
        var system = new GameObject("SystemManager");
        var sys = Managers(system);
        // GameManager, ActionManager and TouchManager each get an object of their own.
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        var action = new GameObject("ActionManager").AddComponent<ActionManager>();
        var touch = new GameObject("TouchManager").AddComponent<TouchManager>();

        // The 3D part: cameras, tap effect, sea planes, fish and the stone.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // The MainCamera tag set above is what Camera.main looks for; Blur starts disabled.
        camera.AddComponent<Camera>();
        camera.AddComponent<Blur>().enabled = false;
        // Set assigns these two fields by name through reflection.
        Set(touch, "particleCamera", new GameObject("ParticleCamera").AddComponent<Camera>());
        Set(touch, "tapEffect", new GameObject("TapEffect").AddComponent<ParticleSystem>());
        var world = new GameObject("World");
        // Builds a plain object whose MeshRenderer uses the given material as its sharedMaterial.
        GameObject Body(string name, GameObject parent, Material material)
        {
            var g = new GameObject(name);
            g.transform.SetParent(parent.transform, false);
            g.AddComponent<MeshRenderer>().sharedMaterial = material;
            return g;
        }
        // Each sea gets a Material of its own.
        action.seaWest = Body(Name.WestSea, world, new Material());
        action.seaEast = Body(Name.EastSea, world, new Material());
        action.fishBox = new GameObject(Name.Fishs);
        action.fishBox.transform.SetParent(world.transform, false);
        // The fish holder and the stone start hidden.
        action.fishBox.SetActive(false);
        // The same Material instance is both action.stoneMat and the stone's sharedMaterial, so a
        // change made through one shows on the stone.
        action.stoneMat = new Material { name = "stone" };
        action.stone = Body(Name.Stone, world, action.stoneMat);
        action.stone.SetActive(false);
        action.fishColor = new[] { new Color(1, 0.4f, 0.2f), new Color(1, 0.9f, 0.2f), new Color(0.2f, 0.6f, 1), new Color(0.6f, 0.3f, 1) };

        // Prefabs live under an inactive holder, as assets outside the scene.
        var prefabs = new GameObject("Prefabs", typeof(RectTransform));
        // Children of an inactive holder are never activeInHierarchy, so tap, where and Shown skip
        // them, yet they still take a place in :K numbering.
        prefabs.SetActive(false);
        var slot = Ui("ItemSlot", prefabs, 0, 0, 86, 86, image: false);
        // A 600x600 image tagged Item inside an 86x86 slot; the ImageInfo on the slot points at
        // it.
        var slotImage = Ui("ItemImage", slot, 0, 0, 600, 600, "Item");
        slot.AddComponent<ImageInfo>().image = slotImage.GetComponent<Image>();
        game.itemPrefab = slot;
        // Built without listeners, and SetHintNo is added once CardScript exists.
        var card = Btn("GridCard", prefabs, 0, 0, 140, 140);
        var cardScript = card.AddComponent<CardScript>();
        card.GetComponent<Button>().onClick.AddListener(cardScript.SetHintNo);
        // The number sits near the top, while the hint text and the hidden hint image share the
        // area below it.
        cardScript.numberText = Label("No", card, 0, 50, 130, 30, "");
        cardScript.hintText = Label("HintText", card, 0, -10, 130, 90, "");
        cardScript.hintText.gameObject.AddComponent<LetterSpacing>();
        cardScript.hintImage = Ui("HintImage", card, 0, -10, 130, 90, active: false).GetComponent<Image>();
        cardScript.hintImage.raycastTarget = false;
        game.gridCardPrefab = card;
        var fish = new GameObject("ColorFish");
        fish.transform.SetParent(prefabs.transform, false);
        fish.AddComponent<ColorFishScript>();
        Body("FishBody", fish, new Material { name = "fish" });
        action.colorFishPrefab = fish;
        game.cardFront = Art("cardfront");
        game.cardBack = Art("cardback");

        // The room: four walls side by side in the scroll view, the animation views over them.
        var canvas = Canvas("GameCanvas");
        // 640x860, raised 60 px above the centre.
        game.scrollPanel = Ui("ScrollPanel", canvas, 0, 60, 640, 860, image: false);
        // With the pivot on its left edge and x at -320, the view starts at the left edge of the
        // 640-wide panel.
        game.scrollView = Ui("ScrollView", game.scrollPanel, -320, 0, 640, 860, image: false);
        ((RectTransform)game.scrollView.transform).pivot = new Vector2(0, 0.5f);
        game.scrollView.AddComponent<InfinityScroll>();
        // Every wall is built at the same spot and tagged Flick.
        GameObject Wall(string name) => Ui(name, game.scrollView, 0, 0, 640, 860, Tag.Flick);
        action.north = Wall("north");
        action.east = Wall("east");
        action.south = Wall("south");
        action.west = Wall("west");
        // The order is north, east, south, west.
        game.baseObj = new[] { action.north, action.east, action.south, action.west };
        GameObject View(string name)
        {
            // Each view starts hidden and points its ImageInfo at its own Image.
            var view = Ui(name, game.scrollPanel, 0, 0, 640, 860, active: false);
            view.AddComponent<ImageInfo>().image = view.GetComponent<Image>();
            return view;
        }
        action.animView = new[] { View("view0"), View("view1") };
        // 24 px strips centred at x ±308 span 296 to 320 from the centre, the sides of a 640-wide
        // room; Color.clear keeps them out of Shown while they still take taps.
        Ui("EdgeLeft", canvas, -308, 60, 24, 860, Tag.Edge).GetComponent<Image>().color = Color.clear;
        Ui("EdgeRight", canvas, 308, 60, 24, 860, Tag.Edge).GetComponent<Image>().color = Color.clear;

        // Holds a Sub label beneath it and starts hidden.
        var complete = Label("CompleteText", canvas, 0, 80, 600, 120, "");
        complete.gameObject.AddComponent<CanvasGroup>();
        Label("Sub", complete.gameObject, 0, -80, 600, 60, "");
        complete.gameObject.SetActive(false);
        game.completeText = complete.gameObject;
        // The video button and the next-chapter button share one spot, and both start hidden.
        game.btnChapterVideo = Btn("btnChapterVideo", canvas, 0, -150, 400, 100, sys.ChapterCommercial);
        game.btnChapterVideo.AddComponent<CanvasGroup>();
        game.btnChapterVideo.SetActive(false);
        // Always starts chapter 2.
        game.btnNextChapter = Btn("btnNextChapter", canvas, 0, -150, 400, 100, () => DataManager.Instance.StartGame(2));
        game.btnNextChapter.SetActive(false);
        action.resultBtns = Ui("ResultBtns", canvas, 0, -300, 640, 120, image: false, active: false);
        action.resultBtns.AddComponent<CanvasGroup>();
        Btn("btnShare", action.resultBtns, -200, 0, 180, 90, () => DataManager.Instance.Share());
        Btn("btnTitle", action.resultBtns, 0, 0, 180, 90, () => AdManager.Instance.ShowAdMobInters(), sys.GoToTitle);
        Btn("btnOtherApps", action.resultBtns, 200, 0, 180, 90, () => sys.OpenURL(OtherAppsURL));

        game.itemBox = Ui("ItemBox", canvas, 0, -475, 640, 180, image: false);
        // Cells of 86x86 match the slot prefab, and the layout starts disabled.
        var grid = game.itemBox.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(86, 86);
        grid.spacing = new Vector2(4, 4);
        grid.enabled = false;
        game.btnMenu = Btn("btnMenu", canvas, 50, -130, 80, 80, () => game.OpenMenu());
        ((RectTransform)game.btnMenu.transform).anchorMin = new Vector2(0, 1);
        // The position is set again after anchorMin moves, so it counts from the new anchor.
        game.btnMenu.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, -130);
        game.btnHint = Btn("btnHint", canvas, -50, -130, 80, 80, () => game.OpenHintCard());
        ((RectTransform)game.btnHint.transform).anchorMin = new Vector2(1, 1);
        game.btnHint.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50, -130);
        // Sits at the top right of btnHint and lets taps through to it.
        game.hintBtnExclamation = Ui("HintExclamation", game.btnHint, 30, 30, 30, 30, active: false);
        game.hintBtnExclamation.GetComponent<Image>().raycastTarget = false;

        // The menu over the blurred room: menu, manual or hint collection, hint card; pause; pop-up.
        game.uiCanvas = Canvas("UICanvas");
        // The UI canvas gets a CanvasGroup, which Shown multiplies into every alpha beneath it.
        game.uiCanvas.AddComponent<CanvasGroup>();
        // Pages sit side by side at x 0, 640 and 1280; the manual and the hint collection share
        // 640.
        game.menuBase = Ui("MenuBase", game.uiCanvas, 0, 0, 640, 1136, image: false);
        var menu = Ui("MenuPage", game.menuBase, 0, 0, 640, 1136, Tag.UI);
        Btn("btnManual", menu, 0, 240, 400, 90, game.OpenManualPage);
        var hintList = Btn("btnHintList", menu, 0, 120, 400, 90, game.OpenHintCollection);
        game.exclamation = Ui("Exclamation", hintList, 180, 30, 30, 30);
        game.exclamation.GetComponent<Image>().raycastTarget = false;
        Btn("btnWalkthrough", menu, 0, 0, 400, 90, () => WebViewManager.Instance.OpenWebView());
        Btn("btnBackTitle", menu, 0, -120, 400, 90, sys.GoToTitle);
        Btn("btnCloseMenu", menu, 0, -240, 400, 90, () => game.OpenMenu());
        game.unitManual = Ui("UnitManual", game.menuBase, 640, 0, 640, 1136, Tag.UI);
        var manualTitle = Label("ManualTitle", game.unitManual, 0, 400, 500, 80, "HOW TO PLAY");
        var manualWords = manualTitle.gameObject.AddComponent<LocalizeText>();
        manualWords.englishText = "HOW TO PLAY";
        manualWords.japaneseText = "あそびかた";
        // LocalizeObj is given both the English and the Japanese manual objects.
        var manualObj = game.unitManual.AddComponent<LocalizeObj>();
        manualObj.EN_Obj = Label("ManualEN", game.unitManual, 0, 0, 560, 600, "Tap to look closer, flick to turn, swipe down to step back.").gameObject;
        manualObj.JP_Obj = Label("ManualJP", game.unitManual, 0, 0, 560, 600, "タップで調べる、フリックで向きを変える、下スワイプで戻る。").gameObject;
        game.unitHintCollection = Ui("UnitHintCollection", game.menuBase, 640, 0, 640, 1136, Tag.UI);
        game.hintCardCollection = Ui("HintCardCollection", game.unitHintCollection, 0, 0, 600, 600, image: false);
        // 140x140 cells, the size of the GridCard prefab.
        var cards = game.hintCardCollection.AddComponent<GridLayoutGroup>();
        cards.cellSize = new Vector2(140, 140);
        cards.spacing = new Vector2(10, 10);
        game.unitHint = Ui("UnitHint", game.menuBase, 1280, 0, 640, 1136, Tag.UI);
        game.hintCard = Ui("HintCard", game.unitHint, 0, 50, 400, 560, Tag.UI);
        game.hintCard.AddComponent<ImageInfo>().image = game.hintCard.GetComponent<Image>();
        game.hintText = Label("HintText", game.hintCard, 0, 0, 360, 400, "");
        game.hintText.gameObject.AddComponent<LetterSpacing>();
        game.hintImage = Ui("HintImage", game.hintCard, 0, 0, 360, 400, active: false).GetComponent<Image>();
        game.hintImage.raycastTarget = false;
        game.currentCardNoText = Label("CardNoText", game.unitHint, 0, 380, 300, 60, "");
        // The pause layer starts hidden and has its own close button.
        game.pauseBase = Ui("PauseBase", game.uiCanvas, 0, 0, 640, 1136, Tag.UI, active: false);
        game.btnClose = Btn("btnClose", game.pauseBase, 0, -300, 200, 80, () => game.OpenMenu());
        // The arrows call ScrollMenu with true for next and false for back.
        game.nextArrow = Btn("NextArrow", game.uiCanvas, 280, 0, 60, 120, () => game.ScrollMenu(true));
        game.backArrow = Btn("BackArrow", game.uiCanvas, -280, 0, 60, 120, () => game.ScrollMenu(false));
        var confirmPanel = Panel("ConfirmVideoPanel", game.uiCanvas);
        // The online and offline variants fill the same pop-up, and each closes through
        // OpenConfirmVideoPopUp(0).
        game.confirmVideoBasePopUp = Ui("ConfirmVideoPopUp", confirmPanel, 0, 0, 520, 420, Tag.UI);
        game.confirmVideoOnLine = Ui("OnLine", game.confirmVideoBasePopUp, 0, 0, 520, 420, image: false);
        game.confirmVideoOnLineText = Label("OnLineText", game.confirmVideoOnLine, 0, 80, 480, 160, "");
        Btn("btnWatch", game.confirmVideoOnLine, -120, -120, 200, 80, game.ReleaseHint);
        Btn("btnCancel", game.confirmVideoOnLine, 120, -120, 200, 80, () => game.OpenConfirmVideoPopUp(0));
        game.confirmVideoOffLine = Ui("OffLine", game.confirmVideoBasePopUp, 0, 0, 520, 420, image: false);
        game.confirmVideoOffLineText = Label("OffLineText", game.confirmVideoOffLine, 0, 80, 480, 160, "");
        game.confirmVideoLoadingImage = Ui("Loading", game.confirmVideoOffLine, 0, -20, 60, 60);
        // Disabled so that it stays still, since LoadingImage turns only in Update while enabled.
        game.confirmVideoLoadingImage.AddComponent<LoadingImage>().enabled = false;
        Btn("btnOffLineClose", game.confirmVideoOffLine, 0, -140, 200, 80, () => game.OpenConfirmVideoPopUp(0));

        // Added last, as in the title scene.
        QuitAndBlackScreen(sys);
    }
}
