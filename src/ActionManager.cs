/*
 * Runs the room puzzles of a two-chapter tap game. Start reads the saved chapter and item values
 * from DataManager, rebuilds the inventory, picks the four wall backgrounds and builds every
 * tappable zone and hotspot as hidden UI images through CreateUI. Input arrives from outside
 * through Zoom, Down, Up, Action, ItemZoom, ItemDown and ItemAction, keyed by object name or item
 * number. Each of these checks the stored integer values together with choiceNo or searchNo, then
 * swaps sprites, plays sounds and asks GameManager to grant, update or remove items. Saved
 * progress lives in DataManager keys, while per-visit state such as open drawers, lights and
 * puzzle dials lives in fields here; coroutines stage the chapter 1 ending, the chapter 2 opening
 * and the goal with fixed waits.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
//クイズアクション

public class ActionManager : SingletonMonoBehaviour<ActionManager> {

    /// <summary>
    /// 入力推定
    /// </summary>
    public int choiceNo;

    /// <summary>
    /// 入力検索
    /// </summary>
    public int searchNo;

    /// <summary>
    /// 入力
    /// </summary>
    [Header("入力")]
    public int[] inputBtnCode;
    /// <summary>
    /// Colour-puzzle dials, one per ColorCircle. The array is given four entries only in the
    /// chapter 2 branch of Start, and Action cycles each entry from 0 to 5 to match the sprite
    /// names color0 to color5.
    /// </summary>
    public int[] colorCode;
    /// <summary>
    /// Clock-puzzle positions, indexed like img_clockHands and clockBtns (0 centre, 1 top, 2 right,
    /// 3 left). The array is allocated only in chapter 2, and each entry cycles 0 to 5, every step
    /// turning its hand by -60 degrees.
    /// </summary>
    public int[] clockCode;

    /// <summary>
    /// 各方向の背景画面
    /// </summary>
    public GameObject north;
    /// <summary>
    /// Each wall background is the parent of the zones created on that side. Its sprite is swapped
    /// by chapter and light state, and its direct children are activated at the end of Start.
    /// </summary>
    public GameObject east;
    public GameObject south;
    public GameObject west;

    /// <summary>
    /// アニメーション表示オブジェクト
    /// </summary>
    public GameObject[] animView;

    /// <summary>
    /// リザルトボタンブロック
    /// </summary>
    public GameObject resultBtns;



    /// <summary>
    /// 反応ゾーン
    /// </summary>
    private GameObject speakerZone;
    /// <summary>
    /// Only speakerZone, emergencyExitZone, lockerZone and cardkeyZone are built in both chapters.
    /// The other zones here are built in a single chapter's branch of Start and stay null in the
    /// other chapter.
    /// </summary>
    private GameObject lightSwitchZone;
    private GameObject kyotakuZone;
    private GameObject eraserZone;
    private GameObject drawerLockZone;
    private GameObject wallHollowZone;
    private GameObject downClockZone;
    private GameObject downClockOverZone;
    private GameObject gachaponZone;
    private GameObject gachaponSlotZone;
    private GameObject underDeskZone;
    private GameObject aquariumZone;
    private GameObject broomZone;
    private GameObject emergencyExitZone;
    private GameObject lockerZone;
    private GameObject cardkeyZone;
    private GameObject deskZone;

    /// <summary>
    /// 反応オブジェクト
    /// </summary>
    private GameObject speaker;
    /// <summary>
    /// Hotspots handled by Action. speaker, lockerKnob and cardkey exist in both chapters, the rest
    /// only in the chapter that builds them, and bombe is built only while ItemBombe is still 0.
    /// </summary>
    private GameObject lightSwitch;
    private GameObject kyotaku;
    private GameObject drawer;
    private GameObject eraser;
    private GameObject clockHole;
    private GameObject clockHollow;
    /// <summary>
    /// Four hit areas laid over the clock hands. Each one carries its index in ImageInfo.number, so
    /// Action can advance the matching clockCode entry.
    /// </summary>
    private GameObject[] clockBtns;
    private GameObject wallHollow;
    /// <summary>
    /// Sixteen drawer-lock keys in a 4 by 4 grid, numbered row by row from 0 to 15.
    /// </summary>
    private GameObject[] inputBtns;
    private GameObject coinHole;
    private GameObject gachaHundle;
    private GameObject capsule;
    private GameObject underDeskItem;
    private GameObject aquariumTop;
    private GameObject aquariumKey;
    private GameObject aquariumDesk;
    private GameObject aquariumChair;
    private GameObject aquariumGacha;
    private GameObject aquariumCount;
    private GameObject broom;
    private GameObject emergencyExitCoin;
    private GameObject cardkey;
    private GameObject lockerKnob;
    private GameObject bombe;
    private GameObject exit;
    /// <summary>
    /// Four colour dials on the chapter 2 south wall, numbered 0 to 3 from left to right.
    /// </summary>
    private GameObject[] colorCircle;
    private GameObject chair;

    /// <summary>
    /// ゾーンイメージ
    /// </summary>
    private GameObject img_eraserZone;
    /// <summary>
    /// Hint overlays drawn over a zone until its item is taken. Each is created only while the
    /// matching item value still allows it and is destroyed by Action on collection, so any of them
    /// may be null or destroyed.
    /// </summary>
    private GameObject img_broomZone;
    private GameObject img_speakerZone;
    private GameObject img_wallHollowZone;

    /// <summary>
    /// クロック
    /// </summary>
    private GameObject[] img_clockHands;

    /// <summary>
    /// 水族館
    /// </summary>
    [Header("3Dオブジェクト")]
    public GameObject stone;
    /// <summary>
    /// Chapter 2 scenery. AfterChangeDirException slides seaEast or seaWest on each turn, and
    /// fishBox is the parent of the two fish spawned by CreateFish.
    /// </summary>
    public GameObject seaWest;
    public GameObject seaEast;
    public GameObject fishBox;
    /// <summary>
    /// Instantiated twice by CreateFish. The prefab must carry a ColorFishScript, plus a child
    /// Renderer that UpdateFishActive switches on and off.
    /// </summary>
    public GameObject colorFishPrefab;
    [ReadOnly]
    public GameObject eastFish;
    [ReadOnly]
    public GameObject westFish;
    [Header("マテリアル")]
    public Material stoneMat;
    [Header("カラー")]
    public Color[] fishColor;

    /// <summary>
    /// サイドオブジェクト
    /// </summary>
    [Header("オブジェクト")]
    [ReadOnly]
    public GameObject touchItemSwitch;
    /// <summary>
    /// The item-view overlays, such as this one, are built by ItemZoom the first time their item is
    /// zoomed and reused afterwards, so they are null until then.
    /// </summary>
    [ReadOnly]
    public GameObject touchItemBallpen;
    [ReadOnly]
    public GameObject touchItemChork;
    [ReadOnly]
    public GameObject touchkinkoBtn;
    /// <summary>
    /// Carries the DragRotateUI added in ItemZoom. Its stateUnLock decides whether TouchkinkoBtn
    /// opens the Kinko, and its isDraging flag makes isItemDownException return true.
    /// </summary>
    [ReadOnly]
    public GameObject touchkinkoDial;
    /// <summary>
    /// Room light state in chapter 1, changed only by Start and the LightSwitch action. It is not
    /// saved, so every load in chapter 1 starts with the light on; while it is false,
    /// isZoomException returns true for every zone except LightSwitchZone.
    /// </summary>
    [ReadOnly]
    public bool isLightOn;
    /// <summary>
    /// Set when the Switch item, with its battery, is pressed in the dark. It is cleared by turning
    /// the room light on or by pressing the switch again.
    /// </summary>
    [ReadOnly]
    public bool isBlackLightOn;
    /// <summary>
    /// The first Chair tap sets this and shows the open desk; the next tap takes the Switch.
    /// </summary>
    [ReadOnly]
    public bool isOpenDesk;
    /// <summary>
    /// Whether the drawer picture is open. Zooming KyotakuZone resets it to false; taking an item
    /// leaves it true, so the next tap takes the following item.
    /// </summary>
    [ReadOnly]
    public bool isOpenDrawer;
    /// <summary>
    /// True from the moment GetCapsule shows a capsule until Action takes it. While it is true,
    /// GetCapsule does nothing.
    /// </summary>
    [ReadOnly]
    public bool isShowCapsule;
    /// <summary>
    /// Which face of the Switch item is shown; only the back face accepts the battery.
    /// </summary>
    [ReadOnly]
    public bool isReverseSwitch;
    /// <summary>
    /// Whether the Kinko is shown in close-up with its button and dial. ItemAction toggles it and
    /// ItemDown clears it.
    /// </summary>
    [ReadOnly]
    public bool isKinkoCloseUp;
    /// <summary>
    /// Reset by zooming LockerZone. Once it is true, LockerKnob taps only play the rattle sound.
    /// </summary>
    [ReadOnly]
    public bool isOpenLocker;
    /// <summary>
    /// Step of the escape sequence. Action Exit moves it from 0 to 1, Up("view1") steps it on to 4,
    /// and any value of 1 or more makes isDownException return true.
    /// </summary>
    [ReadOnly]
    public int exitCount;
    /// <summary>
    /// Aquarium door state: 0 closed, 1 unlocked, 2 open with the figure slots shown. It drops back
    /// to 0 each time AquariumTop is zoomed.
    /// </summary>
    [ReadOnly]
    public int openAquariumState;

    /// <summary>
    /// Re-creates an inventory icon from saved progress. A stored value from 1 to 9 counts as held,
    /// while 0 and any value of 10 or more create nothing; for example, ItemPen at 3 is restored
    /// and ItemPen at 10 is not.
    /// </summary>
    void RestoreItem(string _itemName,int _itemNumber) {
        int _dataValue = SingletonMonoBehaviour<DataManager>.Instance[_itemName];
        if (_dataValue >= 1 && _dataValue < 10) {
            SingletonMonoBehaviour<GameManager>.Instance.CreateItem(_itemName, _itemNumber);
        }
    }



    /// <summary>
    /// Changes only the direct children of _obj; grandchildren keep their own flag, which is why
    /// zones nested inside other zones stay hidden after Start.
    /// </summary>
    public void ChangeActiveChildren(GameObject _obj,bool _active) {
        foreach (Transform child in _obj.transform) {
            child.gameObject.SetActive(_active);
        }
    }

    /// <summary>
    /// 初期設定
    /// </summary>
    void Start() {

        // On iPad-sized screens, the camera background is set to a fixed colour parsed from an
        // HTML hex string.
        if (SingletonMonoBehaviour<DontDestroyManager>.Instance.isiPadSize) {
            Color _iPadBGColor;
            _iPadBGColor = new Color();
            ColorUtility.TryParseHtmlString("#04F2FE", out _iPadBGColor);
            Camera.main.backgroundColor = _iPadBGColor;
        }

        // Chapter 0 is a first launch. The manual page of the menu opens over a blurred camera and
        // the chapter is stored as 1 right here, so the later switches in Start build chapter 1.
        switch (SingletonMonoBehaviour<DataManager>.Instance["PlayingChapter"]) {
            case 0:
                SingletonMonoBehaviour<GameManager>.Instance.isMenuOpen = true;
                // Blur is set up only when the device reports image-effect support, and the main
                // camera must carry a Blur component.
                if (SystemInfo.supportsImageEffects) {
                    Camera.main.GetComponent<Blur>().iterations = 8;
                    Camera.main.GetComponent<Blur>().blurSpread = 1.0f;
                    Camera.main.GetComponent<Blur>().enabled = true;
                }
                SingletonMonoBehaviour<GameManager>.Instance.uiCanvas.SetActive(true);
                SingletonMonoBehaviour<GameManager>.Instance.menuPage = 1;
                SingletonMonoBehaviour<GameManager>.Instance.backArrow.SetActive(false);
                SingletonMonoBehaviour<GameManager>.Instance.nextArrow.SetActive(false);
                SingletonMonoBehaviour<GameManager>.Instance.state = GameManager.State.Manual;
                SingletonMonoBehaviour<GameManager>.Instance.menuBase.SetActive(true);
                SingletonMonoBehaviour<GameManager>.Instance.pauseBase.SetActive(false);
                SingletonMonoBehaviour<GameManager>.Instance.unitManual.SetActive(true);
                SingletonMonoBehaviour<GameManager>.Instance.unitHint.SetActive(false);
                SingletonMonoBehaviour<GameManager>.Instance.unitHintCollection.SetActive(false);
                SingletonMonoBehaviour<GameManager>.Instance.menuBase.transform.localPosition = new Vector3(-640f, 0f, 0f);
                SingletonMonoBehaviour<DataManager>.Instance["PlayingChapter"] = 1;
                break;
            case 1:
                SingletonMonoBehaviour<AdManager>.Instance.ShowBanner();
                break;
            case 2:
                SingletonMonoBehaviour<AdManager>.Instance.ShowBanner();
                // FinishChangeRoom stays 0 until Chapter2StartAnim finishes and stores 2, so the
                // transition plays again after a load that cut it short. Otherwise, only the
                // bubble BGM starts here.
                if (SingletonMonoBehaviour<DataManager>.Instance["FinishChangeRoom"] == 0) {
                    StartCoroutine(Chapter2StartAnim());
                }
                else {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(SingletonMonoBehaviour<SoundManager>.Instance.BGM_bubble);
                }
                // ShowFish activates fishBox one second later.
                Invoke(nameof(ShowFish), 1f);
                break;
        }

        SingletonMonoBehaviour<AdManager>.Instance.HideRect();
        // The array is sized Value.Item + 1 so that item numbers index it directly, as in
        // item[Number.Switch], and it starts empty before RestoreItem fills it.
        SingletonMonoBehaviour<GameManager>.Instance.item = new GameObject[Value.Item + 1];
        // Every item key is restored in either chapter; RestoreItem itself skips keys whose stored
        // value is 0 or at least 10.
        RestoreItem("ItemCoin_ExitMark", Number.Coin_ExitMark);
        RestoreItem("ItemCoin_Desk", Number.Coin_Desk);
        RestoreItem("ItemCoin_Eraser", Number.Coin_Eraser);
        RestoreItem("ItemCoin_Drawer", Number.Coin_Drawer);
        RestoreItem("ItemEraser", Number.Eraser);
        RestoreItem("ItemSwitch", Number.Switch);
        RestoreItem("ItemBroom", Number.Broom);
        RestoreItem("ItemPaperPlane", Number.PaperPlane);
        RestoreItem("ItemCapsule_Red", Number.CapsuleRed);
        RestoreItem("ItemCapsule_Yellow", Number.CapsuleYellow);
        RestoreItem("ItemCapsule_Green", Number.CapsuleGreen);
        RestoreItem("ItemCapsule_Blue", Number.CapsuleBlue);
        RestoreItem("ItemKinko", Number.Kinko);
        RestoreItem("ItemBattery", Number.Battery);
        RestoreItem("ItemChork", Number.Chork);
        RestoreItem("ItemPen", Number.Pen);
        RestoreItem("ItemRemote", Number.Remote);
        RestoreItem("ItemCardKey", Number.CardKey);
        RestoreItem("ItemBombe", Number.Bombe);
        RestoreItem("ItemPaper", Number.Paper);

        // In chapter 2, the south wall shows the projected picture and the fish are spawned once
        // ItemRemote is 10, and the north wall switches to north3 once SolveColorPuzzle is set.
        switch (SingletonMonoBehaviour<DataManager>.Instance["PlayingChapter"]) {
            case 1:
                SetSprite(north, "north1");
                SetSprite(east, "east1");
                SetSprite(south, "south1");
                SetSprite(west, "west1");
                break;
            case 2:
                SetSprite(east, "east2");
                SetSprite(west, "west2-2");
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemRemote"] == 10) {
                    SetSprite(south, "south2-2");
                    CreateFish();
                }
                else {
                    SetSprite(south, "south2");
                }
                if (SingletonMonoBehaviour<DataManager>.Instance["SolveColorPuzzle"] == 0) {
                    SetSprite(north, "north2");
                }
                else {
                    SetSprite(north, "north3");
                }
                break;
        }

        // CreateUI takes a 320 by 430 space with its origin at the top left, and the position it
        // is given is the hotspot's centre. This zone is 50 by 50, centred at (160,130).
        speakerZone = CreateUI(
           "Zoom",
           north,
           "SpeakerZone",
           50f, 50f,
           160f, 130f
           );
        // Children of a zone use the same 320 by 430 space, measured on that zone's full-size
        // zoomed picture.
        speaker = CreateUI(
            "Action",
            speakerZone,
            "Speaker",
            250, 250,
            160f, 150f
            );

        emergencyExitZone = CreateUI(
            "Zoom",
            south,
            "EmergencyExitZone",
            40f, 40f,
            35f, 180f
            );

        lockerZone = CreateUI(
            "Zoom",
            south,
            "LockerZone",
            40, 140f,
            22f, 275f
            );

        lockerKnob = CreateUI(
            "Action",
            lockerZone,
            "LockerKnob",
            100, 400f,
            160f, 200f
            );

        cardkeyZone = CreateUI(
            "Zoom",
            lockerZone,
            "CardkeyZone",
            50, 50,
            125, 165
            );

        cardkey = CreateUI(
            "Action",
            cardkeyZone,
            "Cardkey",
            140, 230,
            170, 170
            );

        // Chapter-specific objects. Everything created here starts inactive in CreateUI, and only
        // the direct children of the walls are switched on at the end of Start.
        switch (SingletonMonoBehaviour<DataManager>.Instance["PlayingChapter"]) {
            case 1:
                isLightOn = true;

                // Hint images are created only while their item is still at 0, so a collected item
                // leaves no overlay behind on reload.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemEraser"] == 0) {
                    img_eraserZone = CreateUI(
                        "Image",
                        north,
                        "Image",
                        40f, 40f,
                        240f, 258f,
                        "toucheraser"
                        );
                }
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemPaperPlane"] == 0) {
                    img_speakerZone = CreateUI(
                        "Image",
                        north,
                        "Image",
                        50f, 50f,
                        160f, 130f,
                        "touchspeaker1"
                        );
                }
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemBroom"] == 0) {
                    img_broomZone = CreateUI(
                        "Image",
                        south,
                        "Image",
                        25f, 75f,
                        307f, 268f,
                        "south_houki"
                        );
                }

                lightSwitchZone = CreateUI(
                   "Zoom",
                   north,
                   "LightSwitchZone",
                   40f, 40f,
                   290f, 225f
                   );
                kyotakuZone = CreateUI(
                "Zoom",
                north,
                "KyotakuZone",
                90f, 70f,
                150f, 280f
                );
                eraserZone = CreateUI(
                   "Zoom",
                   north,
                   "EraserZone",
                   40f, 40f,
                   240f, 258f
                   );

                // The lock and the drawer sit at almost the same spot inside KyotakuZone; Zoom and
                // Down decide which of the two is available.
                drawerLockZone = CreateUI(
                   "Zoom",
                   kyotakuZone,
                   "DrawerLockZone",
                   80f, 80f,
                   170f, 235f
                   );
                drawer = CreateUI(
                    "Action",
                    kyotakuZone,
                    "Drawer",
                    200f, 100f,
                    215f, 215f
                    );
                // The keypad uses key number = row * 4 + column, with keys placed 37 units apart
                // starting at (104,137). For example, key 13 is row 3, column 1, at (141,248).
                inputBtns = new GameObject[16];
                for (int i = 0; i < 4; i++) {
                    for (int j = 0; j < 4; j++) {
                        int num = i * 4 + j;
                        inputBtns[num] = CreateUI(
                            "Action",
                            drawerLockZone,
                            "InputBtns",
                            37f, 37f,
                            j * 37 + 104f, i * 37 + 137f,
                            "pushbutton"
                            );
                        // The key index travels to Action through ImageInfo.number and is appended
                        // to inputBtnCode there.
                        inputBtns[num].GetComponent<ImageInfo>().number = num;
                    }
                }
                lightSwitch = CreateUI(
                    "Action",
                    lightSwitchZone,
                    "LightSwitch",
                    100, 100f,
                    160, 215f
                    );
                eraser = CreateUI(
                    "Action",
                    eraserZone,
                    "Eraser",
                    150, 80f,
                    160, 230f
                    );
                gachaponZone = CreateUI(
                   "Zoom",
                   east,
                   "GachaponZone",
                   50, 70f,
                   160f, 260f
                   );
                underDeskZone = CreateUI(
                   "Zoom",
                   east,
                   "UnderDeskZone",
                   40f, 40f,
                   160f, 320f
                   );
                gachaponSlotZone = CreateUI(
                   "Zoom",
                   gachaponZone,
                   "GachaponSlotZone",
                   200, 110f,
                   160f, 310f
                   );
                // The coin hole has no sprite until a coin is inserted; Zoom and Action then give
                // it gachacoin in white.
                coinHole = CreateUI(
                    "Action",
                    gachaponSlotZone,
                    "CoinHole",
                    61, 61f,
                    92f, 83f
                    );
                gachaHundle = CreateUI(
                    "Action",
                    gachaponSlotZone,
                    "GachaHundle",
                    137f, 137f,
                    92f, 178f,
                    "gachahundle"
                    );
                // The capsule hotspot has no sprite until GetCapsule assigns one, and Action
                // clears its colour once the capsule is taken.
                capsule = CreateUI(
                    "Action",
                    gachaponSlotZone,
                    "Capsule",
                    104, 96f,
                    258f, 316f
                    );
                underDeskItem = CreateUI(
                    "Action",
                    underDeskZone,
                    "UnderDeskItem",
                    50, 50f,
                    160, 195f
                    );
                aquariumZone = CreateUI(
                   "Zoom",
                   south,
                   "AquariumZone",
                   50, 40f,
                   205f, 250f
                   );
                broomZone = CreateUI(
                    "Zoom",
                    south,
                    "BroomZone",
                    25, 75f,
                    307, 268f
                    );
                // The aquarium top is a zoom nested in AquariumZone, and the key, the three figure
                // slots and the counter all sit on it.
                aquariumTop = CreateUI(
                    "Zoom",
                    aquariumZone,
                    "AquariumTop",
                    200, 40f,
                    160, 90f
                    );
                aquariumKey = CreateUI(
                    "Action",
                    aquariumTop,
                    "AquariumKey",
                    100, 100f,
                    160, 240f
                    );
                aquariumDesk = CreateUI(
                    "Action",
                    aquariumTop,
                    "AquariumDesk",
                    50, 50f,
                    64, 198f
                    );
                aquariumChair = CreateUI(
                    "Action",
                    aquariumTop,
                    "AquariumChair",
                    50, 50f,
                    205, 296f
                    );
                aquariumGacha = CreateUI(
                    "Action",
                    aquariumTop,
                    "AquariumGacha",
                    50, 50f,
                    266, 199f
                    );
                // The counter starts at count3, meaning three figures are missing; CheckFigureSet
                // lowers it.
                aquariumCount = CreateUI(
                   "Action",
                   aquariumTop,
                   "AquariumCount",
                   50, 50f,
                   160, 200f,
                   "count3"
                   );
                broom = CreateUI(
                    "Action",
                    broomZone,
                    "Broom",
                    50, 260f,
                    200, 210f
                    );
                emergencyExitCoin = CreateUI(
                    "Action",
                    emergencyExitZone,
                    "EmergencyExitCoin",
                    40, 40f,
                    150, 95f
                    );
                deskZone = CreateUI(
                   "Zoom",
                   west,
                   "DeskZone",
                   50, 80f,
                   160f, 300f
                   );
                chair = CreateUI(
                    "Action",
                    deskZone,
                    "Chair",
                    180, 120f,
                    150, 240f
                    );
                break;

            case 2:
                // Both puzzle arrays start at zero on every load, even if a puzzle was solved
                // earlier; OpenClock draws the solved hands directly instead of using clockCode.
                colorCode = new int[4];
                clockCode = new int[4];

                // The chapter 2 speaker hint is shown while ItemRemote is 0 or 1.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemRemote"] <= 1) {
                    img_speakerZone = CreateUI(
                        "Image",
                        north,
                        "Image",
                        50f, 50f,
                        160f, 130f,
                        "touchspeaker2"
                        );
                }
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemPaper"] == 0) {
                    img_wallHollowZone = CreateUI(
                        "Image",
                        north,
                        "Image",
                        50f, 50f,
                        64f, 214f,
                        "paper"
                        );
                }

                wallHollowZone = CreateUI(
                    "Zoom",
                    north,
                    "WallHollowZone",
                    50f, 50f,
                    64f, 214f
                    );
                downClockZone = CreateUI(
                    "Zoom",
                    north,
                    "DownClockZone",
                    50f, 50f,
                    240f, 340f
                    );
                // The clock over-zone is itself a zoom nested in DownClockZone, and every part of
                // the clock puzzle hangs on it.
                downClockOverZone = CreateUI(
                    "Zoom",
                    downClockZone,
                    "DownClockOverZone",
                    250f, 300f,
                    160f, 215f
                    );
                wallHollow = CreateUI(
                    "Action",
                    wallHollowZone,
                    "WallHollow",
                    50f, 50f,
                    155f, 220f
                    );

                clockHole = CreateUI(
                    "Action",
                    downClockOverZone,
                    "ClockHole",
                    40, 40f,
                    162, 162f
                    );
                clockHollow = CreateUI(
                    "Action",
                    downClockOverZone,
                    "ClockHollow",
                    100, 75f,
                    160, 292f
                    );
                // Index 0 is the large centre hand and 1 to 3 are the top, right and left hands.
                // The centre hand is created last, so it is the last sibling and is drawn above
                // the others.
                img_clockHands = new GameObject[4];
                img_clockHands[1] = CreateUI(
                    "Image",
                    downClockOverZone,
                    "Image",
                    90f, 90f,
                    186f, 138f,
                    "pintop"
                    );
                img_clockHands[2] = CreateUI(
                    "Image",
                    downClockOverZone,
                    "Image",
                    90f, 90f,
                    184f, 214f,
                    "pinright"
                    );
                img_clockHands[3] = CreateUI(
                    "Image",
                    downClockOverZone,
                    "Image",
                    90f, 90f,
                    120f, 176f,
                    "pinleft"
                    );
                img_clockHands[0] = CreateUI(
                    "Image",
                    downClockOverZone,
                    "Image",
                    175f, 175f,
                    163f, 176f,
                    "pincenter"
                    );

                // Each button sits on the point of the hand with the same index, from 0 for the
                // centre at about (162,176) through 1 top, 2 right and 3 left. Its number links it
                // to clockCode and img_clockHands.
                clockBtns = new GameObject[4];
                clockBtns[0] = CreateUI(
                    "Action",
                    downClockOverZone,
                    "ClockBtn",
                    40f, 40f,
                    162f, 176f
                    );
                clockBtns[0].GetComponent<ImageInfo>().number = 0;
                clockBtns[1] = CreateUI(
                    "Action",
                    downClockOverZone,
                    "ClockBtn",
                    40f, 40f,
                    186f, 138f
                    );
                clockBtns[1].GetComponent<ImageInfo>().number = 1;
                clockBtns[2] = CreateUI(
                    "Action",
                    downClockOverZone,
                    "ClockBtn",
                    40f, 40f,
                    184f, 214f
                    );
                clockBtns[2].GetComponent<ImageInfo>().number = 2;
                clockBtns[3] = CreateUI(
                    "Action",
                    downClockOverZone,
                    "ClockBtn",
                    40f, 40f,
                    120f, 176f
                    );
                clockBtns[3].GetComponent<ImageInfo>().number = 3;

                // The bombe is not rebuilt once ItemBombe has left 0, so bombe may be null, which
                // Zoom and LockerKnob check for.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemBombe"] == 0) {
                    bombe = CreateUI(
                        "Action",
                        lockerZone,
                        "Bombe",
                        100, 205f,
                        158, 106f,
                        "bombe"
                        );
                }

                // The exit belongs to lockerZone, so it survives Action Exit, which destroys every
                // other child of the south wall.
                exit = CreateUI(
                   "Action",
                   lockerZone,
                   "Exit",
                   100, 80,
                   160, 350
                   );

                colorCircle = new GameObject[4];
                colorCircle[0] = CreateUI(
                    "Action",
                    south,
                    "ColorCircle",
                    50f, 50f,
                    85f, 198,
                    "color0"
                    );
                colorCircle[0].GetComponent<ImageInfo>().number = 0;
                colorCircle[1] = CreateUI(
                    "Action",
                    south,
                    "ColorCircle",
                    50f, 50f,
                    139f, 198,
                    "color0"
                    );
                colorCircle[1].GetComponent<ImageInfo>().number = 1;
                colorCircle[2] = CreateUI(
                    "Action",
                    south,
                    "ColorCircle",
                    50f, 50f,
                    198f, 198,
                    "color0"
                    );
                colorCircle[2].GetComponent<ImageInfo>().number = 2;
                colorCircle[3] = CreateUI(
                    "Action",
                    south,
                    "ColorCircle",
                    50f, 50f,
                    252f, 198,
                    "color0"
                    );
                colorCircle[3].GetComponent<ImageInfo>().number = 3;
                // The dials are drawn white only after the remote was used (ItemRemote 10) and
                // clear before that; Action ignores taps on them until then.
                bool isItemRemote = SingletonMonoBehaviour<DataManager>.Instance["ItemRemote"] == 10;
                for (int i = 0; i < colorCircle.Length; i++) {
                    colorCircle[i].GetComponent<Image>().color = isItemRemote ? Color.white : Color.clear;
                }
                break;
        }
        // CreateUI leaves every object inactive, so this is where the direct children of each wall
        // become visible; nested hotspots stay inactive here.
        ChangeActiveChildren(north, true);
        ChangeActiveChildren(east, true);
        ChangeActiveChildren(south, true);
        ChangeActiveChildren(west, true);
    }

    /// <summary>
    /// Imageオブジェクト新規作成
    /// </summary>
    public GameObject CreateUI(
        string _tag,
        GameObject _parent,
        string _objName,
        float _width, float _height,
        float _posX, float _posY
        ) {
        //子オブジェクト新規生成
        GameObject _obj = new GameObject(_objName);

        //基本設定
        Image _img = _obj.AddComponent<Image>();
        // Layer 5 is Unity's built-in UI layer. The tag records the kind of object: Zoom, Action,
        // Image or ItemAction.
        _obj.layer = 5;
        _obj.tag = _tag;
        _img.transform.SetParent(_parent.transform);

        //位置設定
        float _sizeX = 640f;
        // The image rect always has the full reference size, 640 by 860 on a wall or 600 by 600 on
        // the item screen, and the requested width and height are applied through localScale
        // instead.
        float _sizeY = 860f;

        if (_tag == "ItemAction") {	// アイテム画面上でのオブジェクトの場合
		    _sizeX = 600f;
		    _sizeY = 600f;
	    }

        _img.rectTransform.sizeDelta = new Vector2(_sizeX, _sizeY);
        // Converts the doubled top-left coordinates into an anchored position measured from the
        // centre, which is x*2 - 320 and 430 - y*2 for a 640 by 860 rect. For example, (160,215)
        // gives (0,0) and (240,258) gives (160,-86); on the 600 by 600 item rect, (151,130) gives
        // (2,40).
        Vector3 _pos = new Vector3(_posX * 2, -(_posY) * 2, 0);
        _pos.x -= _sizeX / 2;
        _pos.y += _sizeY / 2;

        // The scale is the doubled requested size over the rect size. A 50 by 50 wall hotspot, for
        // example, gives 100/640 = 0.15625 across and 100/860 ≈ 0.116 down.
        Vector3 _scale = new Vector3(
            _width * 2 / _sizeX,
            _height * 2 / _sizeY, 1
        );

        _img.rectTransform.anchoredPosition = _pos;
        _img.transform.localScale = _scale;

        // ImageInfo keeps the image, position and scale computed here; callers later add a number
        // to it for keys, dials and clock buttons.
        _obj.AddComponent<ImageInfo>().image = _img;	//テキスト情報アタッチ
        _obj.GetComponent<ImageInfo>().pos = _pos;	    //画像座標情報
        _obj.GetComponent<ImageInfo>().scale = _scale;	//画像サイズ情報
        // Only z is cleared, so the object sits on its parent's plane while x and y keep the
        // anchored position.
        Vector3 _offSetPos = _img.transform.localPosition;
        _offSetPos.z = 0;
        _img.transform.localPosition = _offSetPos;	    //ローカルポジションを原点0

        //有効化設定
        _obj.SetActive(false);
        // Hotspots made by this overload get GameManager.touchColor; the sprite overload below
        // replaces it with white.
        _img.color = SingletonMonoBehaviour<GameManager>.Instance.touchColor;

        return _obj;
    }

    /// <summary>
    /// Builds the object through the base overload, then loads a sprite from Images/zoom and makes
    /// it opaque white. For the Image tag it also turns raycasting off, so the overlay does not
    /// catch taps meant for the zone underneath.
    /// </summary>
    public GameObject CreateUI(
       string _tag,
       GameObject _parent,
       string _objName,
       float _width, float _height,
       float _posX, float _posY,
       string _imageName
       ) {
        //子オブジェクト新規生成
        GameObject _obj = CreateUI(
            _tag,
            _parent,
            _objName,
            _width, _height,
            _posX, _posY
            );

        //スプライト割当
        SetSprite(_obj, _imageName);

        //色初期化
        Image _img = _obj.GetComponent<Image>();
        _img.color = Color.white;
        if (_tag == "Image") {
            _img.raycastTarget = false;
        }

        return _obj;
    }

    /// <summary>
    /// 背景画像切り替え
    /// </summary>
    public void SetSprite(GameObject _obj, string _imgName) {
        // Sprites come from Resources/Images/zoom by name. A name with no matching asset gives
        // null, which leaves the Image with no sprite.
        _obj.GetComponent<Image>().sprite = Resources.Load("Images/zoom/" + _imgName, typeof(Sprite)) as Sprite;
    }
    /// <summary>
    /// Returns true in two cases: in chapter 1 with the light off, for every zone except
    /// LightSwitchZone; and in any chapter, for DownClockZone until SolveColorPuzzle is set.
    /// </summary>
    public bool isZoomException(GameObject _obj) {
        bool _ret = false;
        if (SingletonMonoBehaviour<DataManager>.Instance["PlayingChapter"] == 1
            && SingletonMonoBehaviour<ActionManager>.Instance.isLightOn == false
            && _obj.name != "LightSwitchZone"
            ) {
            _ret = true;
        }
        if (_obj.name == "DownClockZone"
            && SingletonMonoBehaviour<DataManager>.Instance["SolveColorPuzzle"] == 0) {
            _ret = true;
        }

        return _ret;
    }
    /// <summary>
    /// Ignores its argument and returns true once exitCount has reached 1 or while SetCoin is 1.
    /// </summary>
    public bool isDownException(GameObject _obj) {
        bool _ret = false;
        if (SingletonMonoBehaviour<ActionManager>.Instance.exitCount >= 1) {
            _ret = true;
        }
        if (SingletonMonoBehaviour<DataManager>.Instance["SetCoin"] == 1) {
            _ret = true;
        }
        return _ret;
    }

    /// <summary>
    /// Runs after a turn of the view, with _next giving the turn direction and GameManager.dirNo
    /// the new facing. Both seas are activated first; chapter 1 then updates the under-desk zone,
    /// and chapter 2 animates the sea and the fish.
    /// </summary>
    public void AfterChangeDirException(bool _next) {
        seaEast.SetActive(true);
        seaWest.SetActive(true);
        int dirNo = SingletonMonoBehaviour<GameManager>.Instance.dirNo;
        // In chapter 1, facing 1 with the light on shows the under-desk zone only if
        // ConfirmLuminous is already set. Facing it in the dark hides the zone and sets
        // ConfirmLuminous, so the zone appears after the light is back on and the player turns
        // here again.
        if (dirNo == 1 && SingletonMonoBehaviour<DataManager>.Instance["PlayingChapter"] == 1) {
            if (SingletonMonoBehaviour<ActionManager>.Instance.isLightOn) {
                SingletonMonoBehaviour<ActionManager>.Instance.underDeskZone.SetActive(SingletonMonoBehaviour<DataManager>.Instance["ConfirmLuminous"] >= 1);
            }
            else {
                SingletonMonoBehaviour<ActionManager>.Instance.underDeskZone.SetActive(false);
                SingletonMonoBehaviour<DataManager>.Instance["ConfirmLuminous"] = 1;
            }
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance["PlayingChapter"] == 2) {
            var seaOffsetX = 3f;
            var fishOffsetX = 4.5f;
            float seaStartX = 0f;
            float seaGoalX = 0f;
            float fishStartX = 0f;
            float fishGoalX = 0f;
            bool isEastSea = false;

            // The east sea is used when turning forward onto facing 0 or 1, or backward onto 1 or
            // 2, and the west sea in every other case. For example, _next true with dirNo 2 picks
            // seaWest.
            if ((_next && dirNo == 0) || (_next && dirNo == 1) || ((!_next) && (dirNo == 1)) || (!_next && dirNo == 2)) {
                isEastSea = true;
            }

            GameObject addSea = isEastSea ? SingletonMonoBehaviour<ActionManager>.Instance.seaEast : SingletonMonoBehaviour<ActionManager>.Instance.seaWest;
            GameObject delSea = isEastSea ? SingletonMonoBehaviour<ActionManager>.Instance.seaWest : SingletonMonoBehaviour<ActionManager>.Instance.seaEast;
            GameObject fishInstance = SingletonMonoBehaviour<ActionManager>.Instance.fishBox;

            // On facing 1 or 3, the sea and fish slide in from ±3 and ±4.5 to 0; on facing 0 or 2,
            // they start at 0 and slide out. For example, _next true with dirNo 1 moves the sea
            // from -3 to 0 and the fish from -4.5 to 0, while _next true with dirNo 2 moves them
            // from 0 to 3 and from 0 to 4.5.
            if (dirNo == 1 || dirNo == 3) {
                fishStartX = _next ? -fishOffsetX : fishOffsetX;
                seaStartX = _next ? -seaOffsetX : seaOffsetX;
            }
            else if (dirNo == 0 || dirNo == 2) {
                fishGoalX = _next ? fishOffsetX : -fishOffsetX;
                seaGoalX = _next ? seaOffsetX : -seaOffsetX;
            }

            addSea.SetActive(true);
            addSea.transform.localPosition = new Vector3(seaStartX, 0f, 10f);
            iTween.MoveTo(addSea, iTween.Hash("x", seaGoalX, "easeType", iTween.EaseType.easeOutQuad, "Time", SingletonMonoBehaviour<GameManager>.Instance.tweenTime, "islocal", true));

            delSea.SetActive(false);
            // Running move tweens on the fish box are stopped before it is placed at the start
            // point, so the new tween begins from there.
            iTween.Stop(fishInstance, "move");
            fishInstance.transform.position = new Vector3(fishStartX, 0f, 0f);
            iTween.MoveTo(fishInstance, iTween.Hash("x", fishGoalX, "easeType", iTween.EaseType.easeOutQuad, "Time", SingletonMonoBehaviour<GameManager>.Instance.tweenTime, "islocal", true));

            // Shows only the fish of the new facing.
            SingletonMonoBehaviour<ActionManager>.Instance.UpdateFishActive(
                dirNo
            );

        }
    }

    /// <summary>
    /// Returns true only for the ItemKinko object while its dial reports isDraging; it also logs
    /// the name of every object it is given.
    /// </summary>
    public bool isItemDownException(GameObject _obj) {
        bool _ret = false;
        Debug.Log(_obj.name);
        if (_obj.name == "ItemKinko" && touchkinkoDial.GetComponent<DragRotateUI>().isDraging) {
            _ret = true;
        }

        return _ret;
    }

    /// <summary>
    /// ズーム時アクション
    /// </summary>
    public void Zoom(GameObject _obj) {
        // Sets the picture of the zone being zoomed from saved values and resets per-visit state
        // such as the drawer, the locker and the aquarium door. Zones not listed keep their
        // current sprite.
        switch (_obj.name) {
            case "SpeakerZone":
                switch (SingletonMonoBehaviour<DataManager>.Instance["PlayingChapter"]) {
                    case 1:
                        SetSprite(_obj, SingletonMonoBehaviour<DataManager>.Instance["ItemPaperPlane"] == 0 ? "speaker1" : "speaker2");
                        break;
                    case 2:
                        SetSprite(_obj, SingletonMonoBehaviour<DataManager>.Instance["ItemRemote"] == 10 ? "speaker4" : "speaker3");
                        break;
                }
                break;
            case "LightSwitchZone":
                if (isLightOn) {
                    SetSprite(_obj, "lightswitch1");
                }
                else {
                    SetSprite(_obj, isBlackLightOn ? "lightswitch2" : "lightswitch0");
                }
                break;
            // The drawer and its lock are never offered together. Once ItemPaperPlane is 10 the
            // lock is hidden; otherwise the drawer is. Every visit shows the drawer closed.
            case "KyotakuZone":
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemPaperPlane"] == 10) {
                    drawerLockZone.SetActive(false);
                }
                else {
                    drawer.SetActive(false);
                }
                isOpenDrawer = false;
                SetSprite(_obj, "kyotaku1");
                break;
            case "DrawerLockZone":
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemPaperPlane"] != 10) {
                    // Entering the lock clears any partial code, so each visit starts a fresh
                    // sequence.
                    Array.Resize(ref inputBtnCode, 0);
                    SetSprite(_obj, "pushkey");
                }
                break;
            case "EraserZone":
                SetSprite(_obj, SingletonMonoBehaviour<DataManager>.Instance["ItemEraser"] == 0 ? "eraser1" : "eraser2");
                break;
            case "WallHollowZone":
                SetSprite(_obj, SingletonMonoBehaviour<DataManager>.Instance["ItemPaper"] == 0 ? "gosign1" : "gosign2");
                break;
            case "DownClockZone":
                SetSprite(_obj, "downclock0");
                break;
            case "DownClockOverZone":
                // ItemPen at 10 means the pen was already used on the clock, so OpenClock redraws
                // it open. Otherwise the hollow, hands and buttons stay hidden until ClockHole is
                // used.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemPen"] == 10) {
                    SetSprite(_obj, "downclock2");
                    OpenClock();
                }
                else {
                    SetSprite(_obj, "downclock1");
                    clockHollow.SetActive(false);
                    for (int i = 0; i < img_clockHands.Length; i++) {
                        img_clockHands[i].SetActive(false);
                    }
                    for (int i = 0; i < clockBtns.Length; i++) {
                        clockBtns[i].SetActive(false);
                    }
                }
                break;
            case "GachaponZone":
                SetSprite(_obj, "gachapon1");
                break;
            case "GachaponSlotZone":
                SetSprite(_obj, "gachapon2");
                // A coin already in the slot (SetCoin 1) is drawn again on every visit.
                if (SingletonMonoBehaviour<DataManager>.Instance["SetCoin"] == 1) {
                    SetSprite(coinHole, "gachacoin");
                    coinHole.GetComponent<Image>().color = Color.white;
                }
                break;
            case "UnderDeskZone":
                // The area under the desk has three stages: nothing taken, battery taken with the
                // coin left, and both taken.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemBattery"] == 0) {
                    SetSprite(_obj, "undergacha1");
                }
                else if (SingletonMonoBehaviour<DataManager>.Instance["ItemBattery"] >= 1 && SingletonMonoBehaviour<DataManager>.Instance["ItemCoin_Desk"] == 0) {
                    SetSprite(_obj, "undergacha2");
                }
                else {
                    SetSprite(_obj, "undergacha3");
                }
                break;
            case "AquariumZone":
                SetSprite(_obj, "suisou1");
                break;
            // The door is shown closed on every visit, and AquariumKey must open it again; once
            // ItemCapsule_Red is 10, this needs no item.
            case "AquariumTop":
                openAquariumState = 0;
                SetSprite(_obj, "suisou2");
                aquariumDesk.SetActive(false);
                aquariumChair.SetActive(false);
                aquariumGacha.SetActive(false);
                aquariumCount.SetActive(false);
                break;
            case "BroomZone":
                SetSprite(_obj, SingletonMonoBehaviour<DataManager>.Instance["ItemBroom"] == 0 ? "houki1" : "houki2");
                break;
            case "EmergencyExitZone":
                switch (SingletonMonoBehaviour<DataManager>.Instance["PlayingChapter"]) {
                    case 1:
                        SetSprite(_obj, SingletonMonoBehaviour<DataManager>.Instance["ItemCoin_ExitMark"] == 0 ? "hijou1" : "hijou2");
                        break;
                    case 2:
                        SetSprite(_obj, "hijou3");
                        break;
                }

                break;
            case "LockerZone":
                isOpenLocker = false;
                switch (SingletonMonoBehaviour<DataManager>.Instance["PlayingChapter"]) {
                    case 1:
                        SetSprite(_obj, "locker1");
                        break;
                    case 2:
                        SetSprite(_obj, "locker2");
                        // The card reader zone is hidden once ItemCardKey is 10. The bombe and
                        // exit stay hidden on every visit until LockerKnob opens the locker.
                        if (SingletonMonoBehaviour<DataManager>.Instance["ItemCardKey"] == 10) {
                            cardkeyZone.SetActive(false);
                        }
                        if (bombe != null) {
                            bombe.SetActive(false);
                        }
                        if (exit != null) {
                            exit.SetActive(false);
                        }
                        break;
                }

                break;
            case "CardkeyZone":
                // The reader sprite is set only while ItemCardKey is 0 or 1; higher values keep
                // whatever sprite it has, such as cardkey3 from Action.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemCardKey"] <= 1) {
                    SetSprite(_obj, SingletonMonoBehaviour<DataManager>.Instance["PlayingChapter"] == 1 ? "cardkey1" : "cardkey2");
                }
                break;
            case "DeskZone":
                SetSprite(_obj, "desk1");
                break;
        }
    }

    /// <summary>
    /// ズーム時アクション
    /// </summary>
    public void Down(string _name) {
        // AquariumZone ends chapter 1 once the yellow, green and blue figures are all at 10. Red
        // is the door key, so it is not counted.
        switch (_name) {
            case "AquariumZone":
                bool isFigureSetup = SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Yellow"] == 10
                    && SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Green"] == 10
                    && SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Blue"] == 10;

                if (isFigureSetup) {
                    StartCoroutine(Chapter1FinishAnim());
                }
                break;
            case "DrawerLockZone":
                // After the lock is solved, the lock zone stops catching taps and the drawer
                // hotspot appears in its place.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemPaperPlane"] == 10) {
                    drawerLockZone.GetComponent<Image>().raycastTarget = false;
                    drawer.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// ズーム時アクション
    /// </summary>
    public void Up(string _name) {
        // On view1, each call moves exitCount one step forward. Steps 1 to 2 and 2 to 3 only
        // change the picture, step 3 to 4 starts the goal, and at 0 or 4 nothing happens.
        switch (_name) {
            case "view1":
                if (exitCount == 1) {
                    exitCount = 2;
                    // The locker zone turns transparent while the full-screen exit pictures play.
                    lockerZone.GetComponent<Image>().color = Color.clear;
                    SetSprite(animView[1], "exit1");
                }
                else if (exitCount == 2) {
                    exitCount = 3;
                    SetSprite(animView[1], "exit2");
                }
                else if (exitCount == 3) {
                    exitCount = 4;
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Dive);
                    SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
                    SingletonMonoBehaviour<GameManager>.Instance.state = GameManager.State.Finish;
                    // animView[0] becomes a plain white layer behind animView[1], which fades from
                    // white to clearColor over 1.5 s through its ChangeColor handler while Goal
                    // runs.
                    animView[0].GetComponent<Image>().sprite = null;
                    animView[0].GetComponent<Image>().color = Color.white;
                    iTween.ValueTo(animView[1],
                        iTween.Hash(
                            "from", Color.white,
                            "to", SingletonMonoBehaviour<GameManager>.Instance.clearColor,
                            "time", 1.5f,
                            "onupdatetarget", animView[1],
                            "onupdate", "ChangeColor")
                    );
                    StartCoroutine(Goal());
                }
                break;
        }
    }

    /// <summary>
    /// ズーム時長押しアクション
    /// </summary>
    public void Hold(GameObject _obj) {
        switch (_obj.name) {
        }
    }


    /// <summary>
    /// アクションタップ時の処理
    /// </summary>
    public void Action(GameObject _obj) {
        // Handles a tap on a hotspot by its object name. choiceNo holds an item number, compared
        // with Number constants to tell which item is being applied. Saved item values share one
        // scale: 0 for not found, small numbers for stages of a held item, and 10 as the value
        // tested for an item already used or placed.
        switch (_obj.name) {
            case "Speaker":
                // In chapter 1, the broom knocks the paper plane out of the speaker and the broom
                // item is used up.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemPaperPlane"] == 0 && choiceNo == Number.Broom) {
                    SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemPaperPlane", Number.PaperPlane);
                    Destroy(_obj);
                    Destroy(img_speakerZone);
                    SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemBroom", Number.Broom);
                    SetSprite(speakerZone, "speaker2");
                }
                else if (choiceNo == Number.Remote) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Projector);
                    SetSprite(speakerZone, "speaker4");
                    SetSprite(south, "south2-2");
                    SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemRemote", Number.Remote);
                    CreateFish();
                    Destroy(img_speakerZone);
                    for (int i = 0; i < colorCircle.Length; i++) {
                        colorCircle[i].GetComponent<Image>().color = Color.white;
                    }
                }
                break;
            case "LightSwitch":
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Switch);
                // Turning the light off swaps all four walls to their dark sprites. Turning it on
                // restores them and, if the black light was on, resets the Switch icon and the
                // flag.
                if (isLightOn) {
                    isLightOn = false;
                    SetSprite(lightSwitchZone, "lightswitch0");
                    SetSprite(north, "north0");
                    SetSprite(west, "west0");
                    SetSprite(south, "south0");
                    SetSprite(east, "east0");
                }
                else {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Light);
                    isLightOn = true;
                    SetSprite(lightSwitchZone, "lightswitch1");
                    SetSprite(north, "north1");
                    SetSprite(west, "west1");
                    SetSprite(south, "south1");
                    SetSprite(east, "east1");
                    if (isBlackLightOn) {
                        SetSprite(SingletonMonoBehaviour<GameManager>.Instance.item[Number.Switch].GetComponent<ImageInfo>().image.gameObject, "itemswitch1");
                        isBlackLightOn = false;
                    }
                }
                //zoneImage
                if (img_eraserZone != null) {
                    img_eraserZone.SetActive(isLightOn);
                }
                if (img_broomZone != null) {
                    img_broomZone.SetActive(isLightOn);
                }
                if (img_speakerZone != null) {
                    img_speakerZone.SetActive(isLightOn);
                }
                break;
            case "Eraser":
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemEraser"] == 0) {
                    SetSprite(eraserZone, "eraser2");
                    SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemEraser", Number.Eraser);
                    Destroy(img_eraserZone);
                    Destroy(_obj);
                }
                break;
            case "ClockHole":
                // The pen opens the clock only after the colour puzzle, with the pen chosen and at
                // stage 3, which two taps on the ballpen overlay produce.
                if (SingletonMonoBehaviour<DataManager>.Instance["SolveColorPuzzle"] == 1 &&
                    choiceNo == Number.Pen && SingletonMonoBehaviour<DataManager>.Instance["ItemPen"] == 3) {
                    OpenClock();
                }
                break;
            case "ClockBtn":
                // Each tap advances one dial 0, 1, …, 5, then back to 0, and turns its hand to -60
                // degrees per step; for example, 4 taps give -240. The solution is centre 5, top
                // 0, right 1, left 4, and the buttons stop reacting once SolveClockPuzzle is 1.
                if (SingletonMonoBehaviour<DataManager>.Instance["SolveClockPuzzle"] == 0) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Click);
                    int _clockNo = _obj.GetComponent<ImageInfo>().number;
                    clockCode[_clockNo]++;
                    if (clockCode[_clockNo] >= 6) {
                        clockCode[_clockNo] = 0;
                    }
                    float _angle = -60f * clockCode[_clockNo];
                    SingletonMonoBehaviour<GameManager>.Instance.SetFPSTimer = 0.3f;
                    iTween.RotateTo(img_clockHands[_clockNo],
                        iTween.Hash(
                            "z", _angle,
                            "easeType", iTween.EaseType.easeInOutQuad,
                            "Time", 0.3,
                            "islocal", true
                            ));
                    if (clockCode[0] == 5 && clockCode[1] == 0 && clockCode[2] == 1 && clockCode[3] == 4) {
                        SingletonMonoBehaviour<DataManager>.Instance["SolveClockPuzzle"] = 1;
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Get);
                        SetSprite(downClockOverZone, "downclock3");
                    }
                }
                break;
            case "ClockHollow":
                // The card key is handed out only once, and only after the clock is solved.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemCardKey"] == 0 && SingletonMonoBehaviour<DataManager>.Instance["SolveClockPuzzle"] == 1) {
                    SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemCardKey", Number.CardKey);
                    SetSprite(downClockOverZone, "downclock4");
                }
                break;
            case "WallHollow":
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemPaper"] == 0) {
                    SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemPaper", Number.Paper);
                    SetSprite(wallHollowZone, "gosign2");
                    Destroy(img_wallHollowZone);
                }
                break;
            case "Drawer":
                // The drawer does nothing until the lock is solved, which is when ItemPaperPlane
                // is 10.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemPaperPlane"] != 10) {
                    break;
                }

                // The drawer holds three things, taken in order: ItemKinko, ItemChork, then
                // ItemCoin_Drawer. A tap on a closed drawer opens it to show the next item, and a
                // tap on the open drawer takes it. Because isOpenDrawer stays true after taking,
                // the next tap falls to the following stage and takes its item at once; each
                // stage's taken sprite is the next stage's open sprite.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemKinko"] == 0) {	//	鍵収得前
                    if (isOpenDrawer) {	// ドラーが開いている時のみ
                        SetSprite(kyotakuZone, "kyotaku3");	//	鍵なしへ変更
                        SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemKinko", Number.Kinko);	//	鍵をひいている
                    }
                    else {					// ドラーが閉じている時
                        isOpenDrawer = true;
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Kyotaku);
                        SetSprite(kyotakuZone, "kyotaku2");
                    }
                }
                else if (SingletonMonoBehaviour<DataManager>.Instance["ItemChork"] == 0) {	//	ドライバー前
                    if (isOpenDrawer) {
                        SetSprite(kyotakuZone, "kyotaku4");
                        SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemChork", Number.Chork);	//	ドライバーをひいている
                    }
                    else {
                        isOpenDrawer = true;
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Kyotaku);
                        SetSprite(kyotakuZone, "kyotaku3");
                    }
                }
                else if (SingletonMonoBehaviour<DataManager>.Instance["ItemCoin_Drawer"] == 0) {	//	コイン前
                    if (isOpenDrawer) {
                        SetSprite(kyotakuZone, "kyotaku5");
                        SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemCoin_Drawer", Number.Coin_Drawer);	//	コインをひいている
                    }
                    else {
                        isOpenDrawer = true;
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Kyotaku);
                        SetSprite(kyotakuZone, "kyotaku4");
                    }
                }
                else {			// すべて入手後
                    if (!isOpenDrawer) {	// ドラーが閉じている時のみ
                        isOpenDrawer = true;
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Kyotaku);
                        SetSprite(kyotakuZone, "kyotaku5");
                    }
                }
                break;
            case "InputBtns":
                // Keys are ignored once the lock has been solved.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemPaperPlane"] == 10) {
                    break;
                }
                // The pressed key is appended and then hidden, so one attempt can use each key at
                // most once.
                int _btnNo = _obj.GetComponent<ImageInfo>().number;
                Array.Resize(ref inputBtnCode, inputBtnCode.Length + 1);
                int _arrayCount = inputBtnCode.Length;
                inputBtnCode[_arrayCount - 1] = _btnNo;

                _obj.SetActive(false);

                // Only exactly three presses, 13 then 2 then 8, match. Once a fourth key is
                // pressed, or a wrong key sits among the first three, no match is possible until
                // Zoom clears inputBtnCode.
                bool isCodeMatch = _arrayCount == 3
                    && inputBtnCode[0] == 13
                    && inputBtnCode[1] == 2
                    && inputBtnCode[2] == 8;

                // The code also needs ItemPaperPlane at 1 or more and TurnOnBlackLight, which the
                // Switch item sets when it first lights the black light.
                bool hasSwitch = SingletonMonoBehaviour<DataManager>.Instance["ItemPaperPlane"] >= 1
                    && SingletonMonoBehaviour<DataManager>.Instance["TurnOnBlackLight"] == 1;

                if (isCodeMatch && hasSwitch) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_OpenKey);
                    // On success, every key under the lock is hidden, and the paper plane and the
                    // switch are both used up.
                    foreach (Transform child in drawerLockZone.transform) {
                        child.gameObject.SetActive(false);
                    }
                    SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemPaperPlane", Number.PaperPlane);
                    SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemSwitch", Number.Switch);
                }
                else {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Push);
                }
                break;
            case "CoinHole":
                if (SingletonMonoBehaviour<DataManager>.Instance["SetCoin"] == 0) {	//	コインを入れる前

                    // Any of the four coins fits, and only the chosen one is used. SetCoin 1
                    // refuses a second coin until a capsule is taken.
                    if (choiceNo == Number.Coin_Desk || choiceNo == Number.Coin_Drawer || choiceNo == Number.Coin_Eraser || choiceNo == Number.Coin_ExitMark) {	//ガチャ関連のコインだった場合消費
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_GachaCoin);
                        SetSprite(coinHole, "gachacoin");
                        coinHole.GetComponent<Image>().color = Color.white;
                        SingletonMonoBehaviour<DataManager>.Instance["SetCoin"] = 1;
                        switch (choiceNo) {
                            case Number.Coin_ExitMark:
                                SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemCoin_ExitMark", Number.Coin_ExitMark);
                                break;
                            case Number.Coin_Desk:
                                SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemCoin_Desk", Number.Coin_Desk);
                                break;
                            case Number.Coin_Eraser:
                                SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemCoin_Eraser", Number.Coin_Eraser);
                                break;
                            case Number.Coin_Drawer:
                                SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemCoin_Drawer", Number.Coin_Drawer);
                                break;
                        }
                    }
                }
                break;
            case "GachaHundle":
                if (SingletonMonoBehaviour<DataManager>.Instance["SetCoin"] == 1) {	//	コインを入れた後
                    // The handle stops taking taps during the turn, and Capsule restores this.
                    // Four 0.5 s quarter turns take 2 s in total, and GetCapsule is invoked at 2.3
                    // s, after the turn ends.
                    gachaHundle.GetComponent<Image>().raycastTarget = false;

                    // The coin fades out at once over 0.1 s, and the turning sound starts 0.21 s
                    // later.
                    StartCoroutine(SystemManager.FadeImage(coinHole.GetComponent<Image>(), Color.white, SingletonMonoBehaviour<GameManager>.Instance.clearColor, 0f, 0.1f));
                    StartCoroutine(SystemManager.DelayPlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_GachaRotate, 0.21f));

                    SingletonMonoBehaviour<GameManager>.Instance.SetFPSTimer = 2;
                    iTweenExtention.SerialPlay(gachaHundle,
                        new iTweenAction(iTween.RotateTo), iTween.Hash("z", -90, "time", 0.5f, "easeType", iTween.EaseType.easeInOutBack),
                        new iTweenAction(iTween.RotateTo), iTween.Hash("z", -180, "time", 0.5f, "easeType", iTween.EaseType.easeInOutBack),
                        new iTweenAction(iTween.RotateTo), iTween.Hash("z", -270, "time", 0.5f, "easeType", iTween.EaseType.easeInOutBack),
                        new iTweenAction(iTween.RotateTo), iTween.Hash("z", -360, "time", 0.5f, "easeType", iTween.EaseType.easeInOutBack)
                        );
                    Invoke(nameof(GetCapsule), 2.3f);
                }
                else if (SingletonMonoBehaviour<DataManager>.Instance["SetCoin"] == 0) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_GachaRotateShort);
                    SingletonMonoBehaviour<GameManager>.Instance.SetFPSTimer = 1;
                    iTweenExtention.SerialPlay(
                        gachaHundle,
                        new iTweenAction(iTween.RotateTo), iTween.Hash("z", -45, "time", 0.2f, "easeType", iTween.EaseType.easeOutExpo),
                        new iTweenAction(iTween.RotateTo), iTween.Hash("z", 0, "time", 0.5f, "easeType", iTween.EaseType.easeOutExpo)
                        );
                }
                break;
            case "Capsule":
                // A capsule can be taken only after it has appeared, while the coin still counts.
                // Capsules come in the fixed order red, yellow, green, blue, the same order
                // GetCapsule uses for the sprite; the slot then resets for the next coin.
                if (SingletonMonoBehaviour<DataManager>.Instance["SetCoin"] == 1 && isShowCapsule) {
                    // Stops the fade-in started in GetCapsule, so the colour cleared below is not
                    // brought back by the tween.
                    iTween.Stop(capsule, "value");

                    if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Red"] == 0) {
                        SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemCapsule_Red", Number.CapsuleRed);
                    }
                    else if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Yellow"] == 0) {
                        SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemCapsule_Yellow", Number.CapsuleYellow);
                    }
                    else if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Green"] == 0) {
                        SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemCapsule_Green", Number.CapsuleGreen);
                    }
                    else if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Blue"] == 0) {
                        SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemCapsule_Blue", Number.CapsuleBlue);
                    }
                    capsule.GetComponent<Image>().color = Color.clear;
                    isShowCapsule = false;
                    SingletonMonoBehaviour<DataManager>.Instance["SetCoin"] = 0;
                    gachaHundle.GetComponent<Image>().raycastTarget = true;
                }
                break;
            case "UnderDeskItem":
                // The battery comes out first and the coin second, and the hotspot is destroyed
                // only after the coin.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemBattery"] == 0) {	//	電池がない場合
                    SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemBattery", Number.Battery);
                    SetSprite(underDeskZone, "undergacha2");
                }
                else if (SingletonMonoBehaviour<DataManager>.Instance["ItemCoin_Desk"] == 0) {	//	コインが残っている
                    SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemCoin_Desk", Number.Coin_Desk);
                    SetSprite(underDeskZone, "undergacha3");
                    Destroy(_obj);
                }
                break;
            case "AquariumKey":
                // Opening needs the red capsule chosen while it is at stage 2. Once
                // ItemCapsule_Red is 10, the door opens with no item and nothing is used up.
                if (openAquariumState == 0) {	// 扉閉まっている時
                    if ((choiceNo == Number.CapsuleRed && SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Red"] == 2) ||	// 鍵を持っている時
                        SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Red"] == 10) {	// 収集済み
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Key);
                        SetSprite(aquariumTop, "suisou3");
                        openAquariumState = 1;
                        if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Red"] == 2) {	// 収集していない時
                            SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemCapsule_Red", Number.CapsuleRed);
                        }
                    }
                }
                else if (openAquariumState == 1) {	// 扉開いている時
                    // The second tap shows the three slots, and any figure already placed (value
                    // 10) is drawn at once, so every visit shows the saved layout.
                    SetSprite(aquariumTop, "suisou4");
                    openAquariumState = 2;
                    if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Blue"] == 10) {
                        SetSprite(aquariumDesk, "minidesk");
                        aquariumDesk.GetComponent<Image>().color = Color.white;
                    }
                    if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Yellow"] == 10) {
                        SetSprite(aquariumChair, "minichair");
                        aquariumChair.GetComponent<Image>().color = Color.white;
                    }
                    if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Green"] == 10) {
                        SetSprite(aquariumGacha, "minigacha");
                        aquariumGacha.GetComponent<Image>().color = Color.white;
                    }
                    aquariumDesk.SetActive(true);
                    aquariumChair.SetActive(true);
                    aquariumGacha.SetActive(true);
                    aquariumCount.SetActive(true);
                }
                break;
            case "AquariumDesk":
                // Blue goes on the desk, yellow on the chair and green on the gacha. Each must be
                // chosen while at stage 2, which ItemAction sets when the capsule is opened, and
                // CheckFigureSet counts the stored values after DestroyItem has run for this one.
                if (choiceNo == Number.CapsuleBlue && SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Blue"] == 2 // 取得してから削除までの間はアクション拒否する
                    && SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Blue"] != 10) {
                    SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemCapsule_Blue", Number.CapsuleBlue);
                    CheckFigureSet();
                    SetSprite(aquariumDesk, "minidesk");
                    aquariumDesk.GetComponent<Image>().color = Color.white;
                }
                break;
            case "AquariumChair":
                if (choiceNo == Number.CapsuleYellow && SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Yellow"] == 2 // 取得してから削除までの間はアクション拒否する
                    && SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Yellow"] != 10) {
                    SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemCapsule_Yellow", Number.CapsuleYellow);
                    CheckFigureSet();
                    SetSprite(aquariumChair, "minichair");
                    aquariumChair.GetComponent<Image>().color = Color.white;
                }
                break;
            case "AquariumGacha":
                if (choiceNo == Number.CapsuleGreen && SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Green"] == 2 // 取得してから削除までの間はアクション拒否する
                    && SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Green"] != 10) {
                    SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemCapsule_Green", Number.CapsuleGreen);
                    CheckFigureSet();
                    SetSprite(aquariumGacha, "minigacha");
                    aquariumGacha.GetComponent<Image>().color = Color.white;
                }
                break;
            case "Broom":
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemBroom"] == 0) {
                    SetSprite(broomZone, "houki2");
                    SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemBroom", Number.Broom);
                    Destroy(img_broomZone);
                    Destroy(_obj);
                }
                break;
            case "EmergencyExitCoin":
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemCoin_ExitMark"] == 0) {
                    SetSprite(emergencyExitZone, "hijou2");
                    SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemCoin_ExitMark", Number.Coin_ExitMark);
                    Destroy(emergencyExitCoin);
                }
                break;
            case "Cardkey":
                // Using the card marks the reader with cardkey3, and LockerKnob opens only when
                // ItemCardKey is 10.
                if (choiceNo == Number.CardKey) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Cardkey);
                    SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemCardKey", Number.CardKey);
                    SetSprite(cardkeyZone, "cardkey3");
                }
                break;
            case "LockerKnob":
                // Opening hides the knob and shows the bombe, if it has not been taken, along with
                // the exit. Any other tap, including one before the card key is used, only plays
                // the rattle sound.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemCardKey"] == 10 && !isOpenLocker) {
                    isOpenLocker = true;
                    lockerKnob.SetActive(false);
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_OpenLocker);
                    SetSprite(lockerZone, "locker3");
                    if (bombe != null) {
                        bombe.SetActive(true);
                    }
                    if (exit != null) {
                        exit.SetActive(true);
                    }
                }
                else {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Locker);
                }
                break;
            case "Bombe":
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemBombe"] == 0) {
                    SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemBombe", Number.Bombe);
                    bombe.SetActive(false);
                }
                break;
            case "ColorCircle":
                // The dials react only after the remote was used and until the puzzle is solved.
                // The solution, left to right, is 4, 1, 5, 2; after it, the north wall becomes
                // north3 and isZoomException no longer blocks DownClockZone.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemRemote"] == 10 && SingletonMonoBehaviour<DataManager>.Instance["SolveColorPuzzle"] == 0) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Pi);
                    int index = _obj.GetComponent<ImageInfo>().number;
                    colorCode[index]++;
                    if (colorCode[index] >= 6) {
                        colorCode[index] = 0;
                    }
                    SetSprite(_obj, "color" + colorCode[index]);

                    if (colorCode[0] == 4 && colorCode[1] == 1 && colorCode[2] == 5 && colorCode[3] == 2) {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Clockdown);
                        SetSprite(north, "north3");
                        SingletonMonoBehaviour<DataManager>.Instance["SolveColorPuzzle"] = 1;
                    }
                }
                break;
            case "Chair":
                Debug.Log(SingletonMonoBehaviour<DataManager>.Instance["ItemSwitch"]);
                // While the Switch is still there, the first tap moves the chair and opens the
                // desk, and the second takes the Switch. After that, a tap only shows the open
                // desk and hides the chair.
                if (SingletonMonoBehaviour<DataManager>.Instance["ItemSwitch"] == 0) {
                    if (isOpenDesk) {
                        SetSprite(deskZone, "desk3");
                        SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemSwitch", Number.Switch);
                        _obj.SetActive(false);
                    }
                    else {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Chair);
                        SetSprite(deskZone, "desk2");
                        isOpenDesk = true;
                    }
                }
                else {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Chair);
                    SetSprite(deskZone, "desk3");
                    _obj.SetActive(false);
                }
                break;
            case "Exit":
                // Starts the escape. The exit stretches to full screen (640 by 860 at scale 1),
                // every child of the south wall except LockerZone is destroyed, the bombe icon
                // hides and animView[1] fades in over 2 s. exitCount 1 hands control to Up, and
                // ShowGesture places an upward gesture hint on animView[1].
                if (exitCount == 0 && choiceNo == Number.Bombe) {
                    exitCount = 1;
                    exit.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 860);
                    exit.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    exit.transform.localScale = Vector3.one;
                    foreach (Transform child in south.transform) {
                        if (child.gameObject.name != "LockerZone") {
                            Destroy(child.gameObject);
                        }
                    }
                    SingletonMonoBehaviour<GameManager>.Instance.item[Number.Bombe].SetActive(false);
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Dive);
                    // The water sound goes through the BGM channel, and Up calls StopBGM at the
                    // last step.
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(SingletonMonoBehaviour<SoundManager>.Instance.SE_Water);
                    SetSprite(animView[0], "exit0-1");
                    SetSprite(animView[1], "exit0-2");
                    animView[0].SetActive(true);
                    animView[1].SetActive(true);
                    animView[1].GetComponent<Image>().color = SingletonMonoBehaviour<GameManager>.Instance.clearColor;
                    iTween.ValueTo(animView[1],
                        iTween.Hash(
                            "from", SingletonMonoBehaviour<GameManager>.Instance.clearColor,
                            "to", Color.white,
                            "time", 2f,
                            "onupdatetarget", animView[1],
                            "onupdate", "ChangeColor")
                    );
                    SingletonMonoBehaviour<GameManager>.Instance.currentViewObj = animView[1];
                    SingletonMonoBehaviour<GameManager>.Instance.ShowGesture(animView[1], GameManager.Direction.Up);
                }
                break;
            case "TouchItemSwitch":
                // The Switch item has two faces. On the back, the battery can be inserted while
                // ItemBattery is 1, which sets ItemSwitch to 2; on the front, a press does more
                // than flash only when ItemSwitch is 2 or more.
                GameObject _itemObj = SingletonMonoBehaviour<GameManager>.Instance.item[Number.Switch].GetComponent<ImageInfo>().image.gameObject;
                if (isReverseSwitch) {
                    //裏で有効
                    if (SingletonMonoBehaviour<DataManager>.Instance["ItemBattery"] == 1 && choiceNo == Number.Battery) {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Push);
                        SingletonMonoBehaviour<DataManager>.Instance["ItemSwitch"] = 2;
                        SetSprite(_itemObj, "ItemSwitchBack2");
                        SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemBattery", Number.Battery);
                    }
                }
                else {
                    //表

                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Switch);
                    // With the room light on, a press just flashes the pressed image. If the black
                    // light is on, it turns off and the walls go dark. Otherwise, with ItemBattery
                    // 10 the black light turns on with the -1 wall sprites and sets
                    // TurnOnBlackLight for the drawer lock, and with ItemBattery 0 the press only
                    // flashes for 0.2 s.
                    if (SingletonMonoBehaviour<DataManager>.Instance["ItemSwitch"] >= 2) {
                        if (isLightOn) {
                            SetSprite(_itemObj, "itemswitch3");
                            StartCoroutine(SystemManager.DelayChangeImage(_itemObj, "itemswitch1", 0.2f));
                        }
                        else if (isBlackLightOn) {
                            isBlackLightOn = false;
                            SetSprite(_itemObj, "itemswitch1");
                            SetSprite(lightSwitchZone, "lightswitch0");
                            SetSprite(north, "north0");
                            SetSprite(east, "east0");
                            SetSprite(south, "south0");
                            SetSprite(west, "west0");
                        }
                        else if (SingletonMonoBehaviour<DataManager>.Instance["ItemBattery"] == 10) {
                            SetSprite(_itemObj, "itemswitch3");
                            //  入力推定で使用
                            SingletonMonoBehaviour<DataManager>.Instance["TurnOnBlackLight"] = 1;
                            isBlackLightOn = true;
                            SetSprite(lightSwitchZone, "lightswitch2");
                            SetSprite(north, "north0-1");
                            SetSprite(east, "east0-1");
                            SetSprite(south, "south0-1");
                            SetSprite(west, "west0-1");
                        }
                        else if (SingletonMonoBehaviour<DataManager>.Instance["ItemBattery"] == 0) {
                            SetSprite(_itemObj, "itemswitch2");
                            StartCoroutine(SystemManager.DelayChangeImage(_itemObj, "itemswitch1", 0.2f));
                        }
                    }
                    else {
                        SetSprite(_itemObj, "itemswitch2");
                        StartCoroutine(SystemManager.DelayChangeImage(_itemObj, "itemswitch1", 0.2f));
                    }
                }
                break;
            case "TouchItemChork":
                // A tap on the overlay while examining the chork moves ItemChork from 1 to 2, and
                // UpdateItemImage redraws the icon for the new stage.
                if (searchNo == Number.Chork) {
                    if (SingletonMonoBehaviour<DataManager>.Instance["ItemChork"] == 1) {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Chork);
                        SingletonMonoBehaviour<DataManager>.Instance["ItemChork"] = 2;
                        SingletonMonoBehaviour<GameManager>.Instance.UpdateItemImage("ItemChork", Number.Chork);
                    }
                }
                break;
            case "TouchItemBallpen":
                // Two taps on the overlay take ItemPen from 1 to 2 to 3, and stage 3 is what
                // ClockHole requires.
                if (searchNo == Number.Pen) {
                    if (SingletonMonoBehaviour<DataManager>.Instance["ItemPen"] == 1) {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Ballpen);
                        SingletonMonoBehaviour<DataManager>.Instance["ItemPen"] = 2;
                        SingletonMonoBehaviour<GameManager>.Instance.UpdateItemImage("ItemPen", Number.Pen);
                    }
                    else if (SingletonMonoBehaviour<DataManager>.Instance["ItemPen"] == 2) {
                        SingletonMonoBehaviour<DataManager>.Instance["ItemPen"] = 3;
                        SingletonMonoBehaviour<GameManager>.Instance.UpdateItemImage("ItemPen", Number.Pen);
                    }
                }
                break;
            case "TouchkinkoBtn":
                // The button opens the Kinko only when the dial reports stateUnLock 2 and
                // ItemPaper is at least 1; the paper is used up and ItemKinko moves to 2. A press
                // at any other time flashes the button and resets stateUnLock to 0, so the dial
                // sequence must be entered again.
                if (touchkinkoDial.GetComponent<DragRotateUI>().stateUnLock == 2 && SingletonMonoBehaviour<DataManager>.Instance["ItemPaper"] >= 1) {
                    touchkinkoBtn.SetActive(false);
                    touchkinkoDial.SetActive(false);
                    SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemPaper", Number.Paper);
                    SetSprite(SingletonMonoBehaviour<GameManager>.Instance.item[Number.Kinko].GetComponent<ImageInfo>().image.gameObject, "itemkinkoup2");
                    SingletonMonoBehaviour<DataManager>.Instance["ItemKinko"] = 2;
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_DialOpen);
                }
                else {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_DialBtn);
                    iTween.ValueTo(touchkinkoBtn,
                        iTween.Hash(
                            "from", SingletonMonoBehaviour<GameManager>.Instance.clearColor,
                            "to", Color.white,
                            "time", 0.3,
                            "onupdatetarget", touchkinkoBtn,
                            "onupdate", "ChangeColor")
                    );
                    touchkinkoDial.GetComponent<DragRotateUI>().stateUnLock = 0;
                }
                break;
        }
    }


    /// <summary>
    /// アクションフリックした時の処理
    /// </summary>
    public void Flick(GameObject _obj, bool _next) {
        switch (_obj.name) {
            default:
                break;
        }
    }

    /// <summary>
    /// アイテムクイズ反応
    /// </summary>
    public void ItemZoom(GameObject _imageObj) {
        // Reads the item number from ImageInfo on the zoomed image or one of its parents. Overlays
        // use the ItemAction tag, so CreateUI lays them out on a 600 by 600 rect; each is built
        // once and then reused.
        int itemNo = _imageObj.GetComponentInParent<ImageInfo>().number;
        switch (itemNo) {
            case Number.Switch:
                if (touchItemSwitch == null) {
                    touchItemSwitch = CreateUI(
                        "ItemAction",
                        _imageObj,
                        "TouchItemSwitch",
                        100, 100,
                        151, 130
                        );
                    touchItemSwitch.SetActive(true);
                }
                break;
            case Number.Chork:
                if (touchItemChork == null && SingletonMonoBehaviour<DataManager>.Instance["ItemPen"] <= 1) {
                    touchItemChork = CreateUI(
                        "ItemAction",
                        _imageObj,
                        "TouchItemChork",
                        50, 50,
                        140, 155
                        );
                    touchItemChork.SetActive(true);
                }
                break;
            case Number.Pen:
                if (touchItemBallpen == null && SingletonMonoBehaviour<DataManager>.Instance["ItemPen"] <= 2) {
                    touchItemBallpen = CreateUI(
                        "ItemAction",
                        _imageObj,
                        "TouchItemBallpen",
                        50, 50,
                        80, 220
                        );
                    touchItemBallpen.SetActive(true);
                }
                break;

            case Number.Kinko:	// 鍵
                // The Kinko controls hang on the item's image object taken from GameManager, and
                // the dial gets a DragRotateUI so it can be turned.
                GameObject kinkobase = SingletonMonoBehaviour<GameManager>.Instance.item[Number.Kinko].GetComponent<ImageInfo>().image.gameObject;
                if (touchkinkoBtn == null) {
                    touchkinkoBtn = CreateUI(
                        "ItemAction",
                        kinkobase,
                        "TouchkinkoBtn",
                        65, 120,
                        191, 150,
                        "kinkoButton"
                        );

                    touchkinkoDial = CreateUI(
                        "ItemAction",
                        kinkobase,
                        "TouchkinkoDial",
                        110, 110,
                        92, 150,
                        "kinkoArrow"
                        );
                    touchkinkoDial.AddComponent<DragRotateUI>();
                }
                // Every child of the zoomed image is hidden on entry; the button and dial appear
                // only when ItemAction switches to the close-up.
                ChangeActiveChildren(_imageObj, false);
                break;
        }

    }

    /// <summary>
    /// Leaving the Kinko view drops the close-up, restoring the plain sprite and hiding the button
    /// and dial. The controls must already exist, which ItemZoom ensures.
    /// </summary>
    public void ItemDown(GameObject _obj) {
        int itemNo = _obj.GetComponentInParent<ImageInfo>().number;
        switch (itemNo) {
            case Number.Kinko:
                SetSprite(_obj, "itemkinko1");
                isKinkoCloseUp = false;
                touchkinkoBtn.SetActive(false);
                touchkinkoDial.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// サイドオブジェクトタップ時のアクション
    /// </summary>
    public void ItemAction(int _itemNo) {
        // Handles a tap on the item shown in the item view. searchNo is compared with the item
        // being examined and choiceNo with the item applied to it, and most cases move the item's
        // saved stage forward by one.
        switch (_itemNo) {
            // Eraser stages: at 1, a stage-2 ItemChork applied to it moves it to 2 and uses the
            // chork up. The next tap moves it to 3, and the one after that gives ItemCoin_Eraser
            // and removes the eraser.
            case Number.Eraser:
                //5:Eraser
                if (choiceNo == Number.Chork && searchNo == Number.Eraser &&
                    SingletonMonoBehaviour<DataManager>.Instance["ItemEraser"] == 1 && SingletonMonoBehaviour<DataManager>.Instance["ItemChork"] == 2) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Screw);
                    SingletonMonoBehaviour<DataManager>.Instance["ItemEraser"] = 2;
                    SingletonMonoBehaviour<GameManager>.Instance.UpdateItemImage("ItemEraser", Number.Eraser);
                    SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemChork", Number.Chork);
                }
                else if (SingletonMonoBehaviour<DataManager>.Instance["ItemEraser"] == 2 && searchNo == Number.Eraser) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Chork);
                    SingletonMonoBehaviour<DataManager>.Instance["ItemEraser"] = 3;
                    SingletonMonoBehaviour<GameManager>.Instance.UpdateItemImage("ItemEraser", Number.Eraser);
                }
                else if (SingletonMonoBehaviour<DataManager>.Instance["ItemEraser"] == 3 && searchNo == Number.Eraser) {
                    SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemCoin_Eraser", Number.Coin_Eraser);
                    SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemEraser", Number.Eraser);
                }
                break;
            // The switch can flip to its back only while ItemBattery is 0 or 1, but flipping back
            // to the front is always allowed.
            case Number.Switch:
                if (searchNo == Number.Switch) {
                    if (isReverseSwitch) {
                        SetSprite(SingletonMonoBehaviour<GameManager>.Instance.item[Number.Switch].GetComponent<ImageInfo>().image.gameObject, "itemswitch1");
                        isReverseSwitch = false;
                    }
                    else if (!isReverseSwitch && SingletonMonoBehaviour<DataManager>.Instance["ItemBattery"] <= 1) {
                        isReverseSwitch = true;
                        SetSprite(SingletonMonoBehaviour<GameManager>.Instance.item[Number.Switch].GetComponent<ImageInfo>().image.gameObject, "ItemSwitchBack1");
                    }
                }
                break;
            // The paper plane unfolds once, going from stage 1 to stage 2.
            case Number.PaperPlane:
                //8:PaperPlane
                if (searchNo == Number.PaperPlane && SingletonMonoBehaviour<DataManager>.Instance["ItemPaperPlane"] == 1) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Paper);
                    SingletonMonoBehaviour<DataManager>.Instance["ItemPaperPlane"] = 2;
                    SingletonMonoBehaviour<GameManager>.Instance.UpdateItemImage("ItemPaperPlane", Number.PaperPlane);
                }
                break;
            // Each capsule opens once, going from 1 to 2; stage 2 is what AquariumKey and the
            // figure slots require.
            case Number.CapsuleRed:
                if (searchNo == Number.CapsuleRed && SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Red"] == 1) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_OpenCapsule);
                    SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Red"] = 2;
                    SingletonMonoBehaviour<GameManager>.Instance.UpdateItemImage("ItemCapsule_Red", Number.CapsuleRed);
                }
                break;
            case Number.CapsuleYellow:
                if (searchNo == Number.CapsuleYellow && SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Yellow"] == 1) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_OpenCapsule);
                    SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Yellow"] = 2;
                    SingletonMonoBehaviour<GameManager>.Instance.UpdateItemImage("ItemCapsule_Yellow", Number.CapsuleYellow);
                }
                break;
            case Number.CapsuleGreen:
                if (searchNo == Number.CapsuleGreen && SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Green"] == 1) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_OpenCapsule);
                    SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Green"] = 2;
                    SingletonMonoBehaviour<GameManager>.Instance.UpdateItemImage("ItemCapsule_Green", Number.CapsuleGreen);
                }
                break;
            case Number.CapsuleBlue:
                if (searchNo == Number.CapsuleBlue && SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Blue"] == 1) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_OpenCapsule);
                    SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Blue"] = 2;
                    SingletonMonoBehaviour<GameManager>.Instance.UpdateItemImage("ItemCapsule_Blue", Number.CapsuleBlue);
                }
                break;
            case Number.Kinko:
                // The dial's drag flag is cleared on every Kinko tap, so isItemDownException stops
                // returning true. This needs touchkinkoDial, which ItemZoom creates.
                touchkinkoDial.GetComponent<DragRotateUI>().isDraging = false;
                if (searchNo == Number.Kinko) {
                    GameObject kinkobase = SingletonMonoBehaviour<GameManager>.Instance.item[Number.Kinko].GetComponent<ImageInfo>().image.gameObject;

                    ///// 初期鍵 拡大表示との切り替え
                    if (SingletonMonoBehaviour<DataManager>.Instance["ItemKinko"] == 1) {
                        if (isKinkoCloseUp) {
                            SetSprite(kinkobase, "itemkinko1");
                        }
                        else {
                            SetSprite(kinkobase, "itemkinkoup1");
                        }
                        isKinkoCloseUp = !isKinkoCloseUp;
                        touchkinkoBtn.SetActive(isKinkoCloseUp);
                        touchkinkoDial.SetActive(isKinkoCloseUp);
                    }
                    else if (SingletonMonoBehaviour<DataManager>.Instance["ItemKinko"] == 2) {
                        SetSprite(kinkobase, "itemkinko2");
                        SingletonMonoBehaviour<DataManager>.Instance["ItemKinko"] = 3;
                    }
                    else if (SingletonMonoBehaviour<DataManager>.Instance["ItemKinko"] == 3) {
                        SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemPen", Number.Pen);
                        SetSprite(kinkobase, "itemkinko3");
                        SingletonMonoBehaviour<DataManager>.Instance["ItemKinko"] = 4;
                    }
                    else if (SingletonMonoBehaviour<DataManager>.Instance["ItemKinko"] == 4) {
                        SingletonMonoBehaviour<GameManager>.Instance.GetItem("ItemRemote", Number.Remote);
                        SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemKinko", Number.Kinko);
                    }
                }
                break;
            // The paper unfolds once, going from 1 to 2; TouchkinkoBtn needs ItemPaper at 1 or
            // more.
            case Number.Paper:
                //20:Paper
                if (searchNo == Number.Paper && SingletonMonoBehaviour<DataManager>.Instance["ItemPaper"] == 1) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Paper);
                    SingletonMonoBehaviour<DataManager>.Instance["ItemPaper"] = 2;
                    SingletonMonoBehaviour<GameManager>.Instance.UpdateItemImage("ItemPaper", Number.Paper);
                }
                break;
        }
    }

    /// <summary>
    /// 水族館
    /// </summary>
    void ShowFish() {
        // Invoked by Start one second after a chapter 2 load, to show the fish container.
        fishBox.SetActive(true);
    }



    /// <summary>
    /// Invoked 2.3 s after a paid turn of the handle. It shows the first colour not yet collected,
    /// in the order red, yellow, green, blue, and fades it in over 0.1 s. If all four are
    /// collected, the old sprite stays; isShowCapsule blocks another capsule until this one is
    /// taken.
    /// </summary>
    void GetCapsule() {
        if (!isShowCapsule) {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_GachaDrop);
            if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Red"] == 0) {
                SetSprite(capsule, "capsuleRed");
            }
            else if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Yellow"] == 0) {
                SetSprite(capsule, "capsuleYellow");
            }
            else if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Green"] == 0) {
                SetSprite(capsule, "capsuleGreen");
            }
            else if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Blue"] == 0) {
                SetSprite(capsule, "capsuleBlue");
            }
            iTween.ValueTo(capsule,
                iTween.Hash(
                    "from", SingletonMonoBehaviour<GameManager>.Instance.clearColor,
                    "to", Color.white,
                    "time", 0.1f,
                    "onupdatetarget", capsule,
                    "onupdate", "ChangeColor")
            );
            isShowCapsule = true;
        }
    }

    /// <summary>
    /// Counts how many of the yellow, green and blue figures are not yet at 10 and shows count3 to
    /// count0; for example, with yellow and blue placed, 3 - 2 = 1 shows count1. At 0 an extra
    /// water sound plays, and Down for AquariumZone then ends the chapter.
    /// </summary>
    void CheckFigureSet() {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Figure);
        int _missingCount = 3;
        if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Yellow"] == 10) {
            _missingCount--;
        }
        if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Green"] == 10) {
            _missingCount--;
        }
        if (SingletonMonoBehaviour<DataManager>.Instance["ItemCapsule_Blue"] == 10) {
            _missingCount--;
        }
        SetSprite(aquariumCount, "count" + _missingCount);
        if (_missingCount == 0) {
            //すべて配置完了
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_1Water);
        }
    }

    /// <summary>
    /// Shows the opened clock, both when the pen is first used on ClockHole and when a later visit
    /// finds ItemPen at 10; the pen is used up only if it is not yet 10. For a solved puzzle, the
    /// hands go straight to 60, 0, -60 and 120 degrees, which are the dial values 5, 0, 1 and 4
    /// times -60, taken modulo 360 (-300 ≡ 60, -240 ≡ 120).
    /// </summary>
    void OpenClock() {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Key);
        if (SingletonMonoBehaviour<DataManager>.Instance["ItemPen"] != 10) {
            SingletonMonoBehaviour<GameManager>.Instance.DestroyItem("ItemPen", Number.Pen);
        }
        if (SingletonMonoBehaviour<DataManager>.Instance["SolveClockPuzzle"] == 0) {
            SetSprite(downClockOverZone, "downclock2");
        }
        else {
            img_clockHands[0].transform.localEulerAngles = new Vector3(0, 0, 60);
            img_clockHands[1].transform.localEulerAngles = new Vector3(0, 0, 0);
            img_clockHands[2].transform.localEulerAngles = new Vector3(0, 0, -60);
            img_clockHands[3].transform.localEulerAngles = new Vector3(0, 0, 120);
            if (SingletonMonoBehaviour<DataManager>.Instance["ItemCardKey"] == 0) {
                SetSprite(downClockOverZone, "downclock3");
            }
            else {
                SetSprite(downClockOverZone, "downclock4");
            }
        }
        // Whichever branch ran, the hole hotspot hides and the hollow, hands and buttons show.
        clockHole.SetActive(false);
        clockHollow.SetActive(true);
        for (int i = 0; i < img_clockHands.Length; i++) {
            img_clockHands[i].SetActive(true);
        }
        for (int i = 0; i < clockBtns.Length; i++) {
            clockBtns[i].SetActive(true);
        }
    }

    /// <summary>
    /// Builds each of the two fish only once, marked east or west, under fishBox. Start and the
    /// remote both call this, and a second call adds nothing.
    /// </summary>
    public void CreateFish() {
        if (eastFish == null) {
            eastFish = Instantiate(colorFishPrefab);
            eastFish.GetComponent<ColorFishScript>().isEastFish = true;
            eastFish.transform.SetParent(fishBox.transform);
        }
        if (westFish == null) {
            westFish = Instantiate(colorFishPrefab);
            westFish.GetComponent<ColorFishScript>().isEastFish = false;
            westFish.transform.SetParent(fishBox.transform);
        }
    }

    /// <summary>
    /// Shows only the fish of the wall being faced: east for 1 and west for 3. Facings 0 and 2
    /// leave both as they were, and the method returns at once in chapter 1 or before the fish
    /// exist.
    /// </summary>
    public void UpdateFishActive(int directionNo) {
        if (SingletonMonoBehaviour<DataManager>.Instance["PlayingChapter"] == 1) {
            return;
        }
        
        if (eastFish == null || westFish == null) {
            return;
        }

        if (directionNo == 1){
            eastFish.GetComponentInChildren<Renderer>().enabled = true;
            westFish.GetComponentInChildren<Renderer>().enabled = false;
        }
        else if (directionNo == 3){
            eastFish.GetComponentInChildren<Renderer>().enabled = false;
            westFish.GetComponentInChildren<Renderer>().enabled = true;
        }
    }

    /// <summary>
    /// Freezes play and rings the bell. After 2.2 s it fades in the south1-2 picture over 0.2 s and
    /// starts a 5 s sound fade. Three seconds later it darkens animView[1] to black over 2 s while
    /// the COMPLETE text and chapter caption fade in and the item box hides. Two seconds after
    /// that, it fades in the chapter video button and stores that coroutine on SystemManager.
    /// </summary>
    IEnumerator Chapter1FinishAnim() {
        SingletonMonoBehaviour<GameManager>.Instance.state = GameManager.State.Stop;
        SingletonMonoBehaviour<SoundManager>.Instance.PlayStopSE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Schoolbell, true);
        SetSprite(animView[0], "south1-2");
        animView[0].GetComponent<Image>().color = Color.clear;
        animView[1].GetComponent<Image>().color = Color.clear;

        yield return new WaitForSeconds(2.2f);

        animView[0].SetActive(true);
        animView[1].SetActive(true);

        iTween.ValueTo(animView[0],
                iTween.Hash(
                    "from", Color.clear,
                    "to", Color.white,
                    "time", 0.2f,
                    "onupdatetarget", animView[0],
                    "onupdate", "ChangeColor")
            );
        StartCoroutine(SingletonMonoBehaviour<SoundManager>.Instance.FadeSE(5.0f));
        yield return new WaitForSeconds(3f);

        iTween.ValueTo(animView[1],
                        iTween.Hash(
                            "from", Color.clear,
                            "to", Color.black,
                            "time", 2,
                            "onupdatetarget", animView[1],
                            "onupdate", "ChangeColor")
            );
        SingletonMonoBehaviour<GameManager>.Instance.completeText.GetComponent<Text>().text = "COMPLETE";
        // A Japanese subtitle suffix is added only when the saved Language is JP.
        string _addSubText = PlayerPrefs.GetString("Language") == "JP" ? " 〜前編〜" : string.Empty;
        SingletonMonoBehaviour<GameManager>.Instance.completeText.transform.FindChild("Sub").GetComponent<Text>().text = "CHAPTER1" + _addSubText;
        Color _chapter1CompleteTextColor;
        _chapter1CompleteTextColor = new Color();
        ColorUtility.TryParseHtmlString("#DC0075FF", out _chapter1CompleteTextColor);
        SingletonMonoBehaviour<GameManager>.Instance.completeText.transform.FindChild("Sub").GetComponent<Text>().color = _chapter1CompleteTextColor;
        SingletonMonoBehaviour<GameManager>.Instance.completeText.transform.localPosition = new Vector2(0f, 80f);
        StartCoroutine(SystemManager.FadeCanvasGrounp(SingletonMonoBehaviour<GameManager>.Instance.completeText.GetComponent<CanvasGroup>(), 0f, 2f, true));
        SingletonMonoBehaviour<GameManager>.Instance.itemBox.SetActive(false);
        yield return new WaitForSeconds(2f);

        SingletonMonoBehaviour<SystemManager>.Instance.btnChapterVideoFadeCoroutine = StartCoroutine(SystemManager.FadeCanvasGrounp(SingletonMonoBehaviour<GameManager>.Instance.btnChapterVideo.GetComponent<CanvasGroup>(), 0f, 1f, true));
    }

    /// <summary>
    /// Marks chapter 1 as cleared if it was not, freezes play and hides the west wall, laying the
    /// west2 picture under a black layer. It shows START with the chapter 2 caption and turns the
    /// view once, then raises a stone while fading it from black to white, fades in the bubble BGM
    /// and fades the old picture out. The waits total 2 + 4.2 + 3.5 + 13 = 22.7 s, after which
    /// FinishChangeRoom becomes 2 and play resumes.
    /// </summary>
    IEnumerator Chapter2StartAnim() {
        if (SingletonMonoBehaviour<DataManager>.Instance["ClearChapter"] == 0) {
            SingletonMonoBehaviour<DataManager>.Instance["ClearChapter"] = 1;
        }
        SingletonMonoBehaviour<GameManager>.Instance.state = GameManager.State.Stop;
        west.SetActive(false);
        SingletonMonoBehaviour<SoundManager>.Instance.PlayStopSE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Schoolbell, true);
        SetSprite(animView[0], "west2");
        SetSprite(animView[1], "west1");
        animView[0].GetComponent<Image>().color = Color.white;
        animView[1].GetComponent<Image>().color = Color.black;
        animView[0].SetActive(true);
        animView[1].SetActive(true);

        SingletonMonoBehaviour<GameManager>.Instance.completeText.SetActive(true);
        SingletonMonoBehaviour<GameManager>.Instance.completeText.GetComponent<Text>().text = "START";
        string _addSubText = PlayerPrefs.GetString("Language") == "JP" ? " 〜後編〜" : string.Empty;
        SingletonMonoBehaviour<GameManager>.Instance.completeText.transform.FindChild("Sub").GetComponent<Text>().text = "CHAPTER2" + _addSubText;
        Color _chapter2StartTextColor;
        _chapter2StartTextColor = new Color();
        ColorUtility.TryParseHtmlString("#0ABFF4FF", out _chapter2StartTextColor);
        SingletonMonoBehaviour<GameManager>.Instance.completeText.transform.FindChild("Sub").GetComponent<Text>().color = _chapter2StartTextColor;
        StartCoroutine(SystemManager.FadeCanvasGrounp(SingletonMonoBehaviour<GameManager>.Instance.completeText.GetComponent<CanvasGroup>(), 1.5f, 1f, false));

        // Turns the view forward once while the overlays still cover the screen.
        SingletonMonoBehaviour<GameManager>.Instance.ChangeDirection(true);

        yield return new WaitForSeconds(2f);

        // On iPad-sized screens, the stone is scaled to 0.6, moved closer, and later rises to y 4
        // instead of 3.
        if (SingletonMonoBehaviour<DontDestroyManager>.Instance.isiPadSize) {
            stone.transform.localScale = Vector3.one;
            stone.transform.localScale = stone.transform.localScale * 0.6f;
            stone.transform.localPosition = new Vector3(0f, 0.32f, -9f);
        }
        stone.SetActive(true);
        stoneMat.color = Color.black;

        iTween.ValueTo(animView[1],
                        iTween.Hash(
                            "from", Color.black,
                            "to", Color.clear,
                            "time", 0.2f,
                            "onupdatetarget", animView[1],
                            "onupdate", "ChangeColor")
            );

        yield return new WaitForSeconds(4.2f);
        animView[1].SetActive(false);
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Stone);

        float _stoneMovePosY = SingletonMonoBehaviour<DontDestroyManager>.Instance.isiPadSize ? 4f : 3f;
        iTween.MoveTo(stone, iTween.Hash(
                            "y", _stoneMovePosY,
                            "easeType", iTween.EaseType.linear,
                            "Time", 13f,
                            "delay", 2f,
                            "islocal", true
                            ));
        StartCoroutine(SingletonMonoBehaviour<SoundManager>.Instance.FadeInBGM(SingletonMonoBehaviour<SoundManager>.Instance.BGM_bubble, 13f));
        StartCoroutine(SystemManager.FadeMaterialColor(stoneMat, Color.black, Color.white, 13f));
        west.SetActive(true);
        StartCoroutine(SystemManager.FadeImage(west.GetComponent<Image>(), Color.clear, Color.white, 0f, 2f));

        yield return new WaitForSeconds(3.5f);
        iTween.ValueTo(animView[0],
                iTween.Hash(
                    "from", Color.white,
                    "to", Color.clear,
                    "time", 13f,
                    "onupdatetarget", animView[0],
                    "onupdate", "ChangeColor")
            );

        yield return new WaitForSeconds(13f);
        Destroy(stone);
        animView[0].SetActive(false);
        // Storing 2 makes Start skip this transition on later chapter 2 loads, because Start plays
        // it only while the value is 0.
        SingletonMonoBehaviour<DataManager>.Instance["FinishChangeRoom"] = 2;
        SingletonMonoBehaviour<GameManager>.Instance.state = GameManager.State.Play;
    }

    /// <summary>
    /// Marks chapter 2 as cleared and hides the item box, banner, menu and hint buttons. After 2 s
    /// it destroys the inventory icons and plays the goal picture with the sea sound as BGM. After
    /// 5.4 s more, the result buttons fade in over 2 s, and 1 s later the menu and hint button
    /// images fade from clearColor to white.
    /// </summary>
    IEnumerator Goal() {
        SingletonMonoBehaviour<DataManager>.Instance["ClearChapter"] = 2;
        SingletonMonoBehaviour<GameManager>.Instance.state = GameManager.State.Finish;
        SingletonMonoBehaviour<GameManager>.Instance.itemBox.SetActive(false);
        SingletonMonoBehaviour<AdManager>.Instance.HideBanner();
        SingletonMonoBehaviour<GameManager>.Instance.btnMenu.SetActive(false);
        SingletonMonoBehaviour<GameManager>.Instance.btnHint.SetActive(false);
        Destroy(SingletonMonoBehaviour<GameManager>.Instance.gestureImage);
        yield return new WaitForSeconds(2f);
        foreach (Transform child in SingletonMonoBehaviour<GameManager>.Instance.itemBox.transform) {
            Destroy(child.gameObject);
        }
        SetSprite(animView[0], "goal");
        animView[1].SetActive(false);
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Goal);
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(SingletonMonoBehaviour<SoundManager>.Instance.SE_Sea);

        yield return new WaitForSeconds(5.4f);
        StartCoroutine(SystemManager.FadeCanvasGrounp(resultBtns.GetComponent<CanvasGroup>(), 0f, 2f, true));

        yield return new WaitForSeconds(1f);
        StartCoroutine(SystemManager.FadeImage(SingletonMonoBehaviour<GameManager>.Instance.btnMenu.GetComponent<Image>(), SingletonMonoBehaviour<GameManager>.Instance.clearColor, Color.white, 0f, 2f));
        StartCoroutine(SystemManager.FadeImage(SingletonMonoBehaviour<GameManager>.Instance.btnHint.GetComponent<Image>(), SingletonMonoBehaviour<GameManager>.Instance.clearColor, Color.white, 0f, 2f));
    }
}
