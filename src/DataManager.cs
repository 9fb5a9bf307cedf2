/*
 * Keeps game progress in PlayerPrefs and drives chapter starts, sharing and hints. Awake seeds the
 * hint array and the language once; the string indexer reads and writes integer flags and creates
 * a missing key as 0. StartGame wipes progress except the language, the hints and the cleared
 * chapter, seeds the flags for the chosen chapter, fades to black and loads the Main scene.
 * GetHintNo walks the progress flags in a fixed order to find the first unfinished step, and
 * GetHintText turns that step number into localized text or an image marker.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DataManager : SingletonMonoBehaviour<DataManager>
{
    /// <summary>
    /// NonSerialized keeps these fields out of scene data, so the values assigned in code are the
    /// ones used at runtime.
    /// </summary>
    [System.NonSerialized]
    public string url_walkthrough = "https://studio.example/cubicroom2/walkthrough";
    [System.NonSerialized]
    public string url_topBanner = "https://studio.example/cubicroom/top_banner";
    [System.NonSerialized]
    public string url_iconBanner = "https://studio.example/cubicroom/icon_banner";

    void Awake()
    {
        // The hint array gets Value.Hint + 1 = 17 slots, so hint numbers 1 to 16 from GetHintNo
        // index it directly; it is created only once and DeleteAllData carries it over afterwards.
        if (!PlayerPrefs.HasKey(Flag.Hint))
        {
            int[] intArray = new int[Value.Hint + 1];
            PlayerPrefsEx.SetIntArray(Flag.Hint, intArray);
        }

        //言語選択
        if (!PlayerPrefs.HasKey(Flag.Language))
        {
            // Language is chosen only on first run: a Japanese system language stores "JP" and any
            // other stores "EN"; an existing choice is never overwritten here.
            SystemLanguage language = Application.systemLanguage;

            switch (language)
            {
                case SystemLanguage.Japanese:
                    PlayerPrefs.SetString(Flag.Language, "JP");
                    break;
                default:
                    PlayerPrefs.SetString(Flag.Language, "EN");
                    break;
            }
        }
    }
    // ====================================================================================================================
    public int this[string key]
    {
        get
        {
            // Reading a missing key writes 0 before returning it, so a read alone creates the key;
            // GetHintNo therefore leaves every flag it reaches stored afterwards.
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 0);
            }
            return PlayerPrefs.GetInt(key);
        }
        set
        {
            PlayerPrefs.SetInt(key, value);
        }
    }

    public void StartGame(int _chapter)
    {
        // StartCoroutine runs the coroutine at once up to its first yield, so the data wipe and
        // chapter flags are already written when StartGame returns; the scene load follows 1.5 s
        // later.
        StartCoroutine(StartGameCoroutine(_chapter));
    }

    IEnumerator StartGameCoroutine(int _chapter)
    {
        //バナー非表示
        SingletonMonoBehaviour<WebViewManager>.Instance.CloseBannerView();
        //ゲームスタート音
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Get);
        //初期化及びゲーム開始
        switch (_chapter)
        {
            //★【重要】ゲーム開始・再開時初期化データ--------------------------------------

            case 1:
                // Chapter 1 starts from a full wipe with only PlayingChapter set; every other flag
                // then reads back as 0 through the indexer.
                DeleteAllData();
                // シーン再開時データ引継 ---------------------
                SingletonMonoBehaviour<DataManager>.Instance[Flag.PlayingChapter] = 1;//ゲーム開始 \\ 動画広告 後半フラグ
                // ---------------------
                break;

            case 2:
                // Chapter 2 seeds the chapter 1 results directly, and items set to 10 count as
                // done for GetHintNo, so a fresh chapter 2 save passes hints 1 to 11 and lands on
                // hint 12, because ItemKinko is 1 and hint 12 applies while it is 1 or less.
                DeleteAllData();
                // シーン再開時データ引継 ---------------------
                //Coin
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCoin_ExitMark] = 10;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCoin_Desk] = 10;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCoin_Eraser] = 10;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCoin_Drawer] = 10;
                //Item
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemEraser] = 10;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemSwitch] = 10;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemBroom] = 10;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemPaperPlane] = 10;
                //Capsule
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCapsule_Red] = 10;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCapsule_Yellow] = 10;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCapsule_Green] = 10;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCapsule_Blue] = 10;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemKinko] = 1; //カウントの関係で1
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemBattery] = 10;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemChork] = 10;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemPen] = 0;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemRemote] = 0;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCardKey] = 0;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemBombe] = 0; //金庫解錠
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemPaper] = 0; //チャプター2 財布　日誌
                //Flag
                SingletonMonoBehaviour<DataManager>.Instance[Flag.ConfirmLuminous] = 1;
                SingletonMonoBehaviour<DataManager>.Instance[Flag.TurnOnBlackLight] = 1;
                // ---------------------
                // 違うチャプターのデータ ---------------------
                SingletonMonoBehaviour<DataManager>.Instance[Flag.PlayingChapter] = 2;
                // ---------------------
                break;
        }
        //フェードアウト
        StartCoroutine(SystemManager.FadeCanvasGrounp(SingletonMonoBehaviour<SystemManager>.Instance.blackScreen.GetComponent<CanvasGroup>(), 0f, 1f, true));
        // The fade is started without waiting on it; this fixed 1.5 s wait holds the scene load
        // back, and a chapter number other than 1 or 2 reaches here with no data changed.
        yield return new WaitForSeconds(1.5f);

        // LoadScene replaces the current scene, so Main is loaded again even when it is already
        // open and restarts with the newly written flags.
        SceneManager.LoadScene("Main");
    }
    // ====================================================================================================================
    // ★【重要】 全データ削除メソッド ---------------------
    public void DeleteAllData()
    {
        // The three kept values are read before DeleteAll and written back after it; the hint
        // array is carried through GetString and SetString.
        string language = PlayerPrefs.GetString(Flag.Language);
        string hint = PlayerPrefs.GetString(Flag.Hint);
        int clear = PlayerPrefs.GetInt(Flag.ClearChapter);

        // DeleteAll clears every key, including Language and Hint, which Awake only creates when
        // missing, so without the restore below they would be gone until the next Awake.
        PlayerPrefs.DeleteAll();

        PlayerPrefs.SetString(Flag.Language, language);
        PlayerPrefs.SetString(Flag.Hint, hint);
        PlayerPrefs.SetInt(Flag.ClearChapter, clear);
    }
    // ---------------------

    public void Share()
    {
        StartCoroutine(Share("脱出ゲーム「CUBIC ROOM2」脱出成功！", "https://share.example/cubicroom2", Application.streamingAssetsPath + "/escape.jpg"));
    }
    /// <summary>
    /// The image is read through WWW from the streaming assets path and copied to the temporary
    /// cache, so the share call gets a plain file path; the bytes are written only after the
    /// request finishes.
    /// </summary>
    IEnumerator Share(string text, string url, string streamAssetsImagePath)
    {
        var www = new WWW(streamAssetsImagePath);
        yield return www;
        string imagePath = Application.temporaryCachePath + "/escape.jpg";
        System.IO.File.WriteAllBytes(imagePath, www.bytes);
        www.Dispose();
        SocialConnector.SocialConnector.Share(text, url, imagePath);
    }

    public int GetHintNo()
    {
        // Conditions are tested in game order and the first unmet one wins, with 16 when all pass.
        // Example: a chapter 1 save with ItemCoin_ExitMark at 0 returns 1 whatever the later flags
        // hold.
        int hintNo = 1;
        if (SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCoin_ExitMark] == 0)
        {
            hintNo = 1;// 金
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemPaperPlane] == 0)
        {
            hintNo = 2; // 紙
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.ConfirmLuminous] == 0)
        {
            hintNo = 3; // 天井
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemSwitch] <= 1)
        {
            // Here and for chalk, kinko and pen the test is at most 1 rather than equal to 0, so a
            // stored value of 1 still counts as unfinished.
            hintNo = 4; // 箱
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.TurnOnBlackLight] == 0)
        {
            hintNo = 5; // 天井
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemPaperPlane] != 10)
        {
            // PaperPlane is checked twice: 0 gives hint 2, and any other value that is not 10
            // gives hint 6.
            hintNo = 6; // ポスター
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCoin_Drawer] == 0)
        {
            hintNo = 7; // 金
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemChork] <= 1)
        {
            hintNo = 8; // チョーク
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCoin_Eraser] == 0)
        {
            hintNo = 9; // 金
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCapsule_Red] != 10)
        {
            hintNo = 10; // 水の底
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCapsule_Yellow] != 10 ||
           SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCapsule_Green] != 10 ||
          SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemCapsule_Blue] != 10)
        {
            // One hint covers the three remaining capsules and applies while any of them is not
            // yet 10.
            hintNo = 11; // 水の底
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemKinko] <= 1)
        {
            hintNo = 12; // 手帳
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemRemote] != 10)
        {
            hintNo = 13; // 映写機
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.SolveColorPuzzle] == 0)
        {
            hintNo = 14; // パズル
        }
        else if (SingletonMonoBehaviour<DataManager>.Instance[Flag.ItemPen] <= 1)
        {
            hintNo = 15; // 分針
        }
        else
        {
            hintNo = 16; // ヒントゲット
        }
        return hintNo;
    }

    public string GetHintText(int no)
    {
        // A number outside 1 to 16 matches no case and returns text still set to string.Empty.
        string text = string.Empty;

        switch (no)
        {
            case 1://金
                // Each localized hint passes the English text first and the Japanese text second
                // to StringLocalizeText.
                text = SingletonMonoBehaviour<SystemManager>.Instance.StringLocalizeText("The pictograph has a coin.", "金の仮面を\n引き剥がせ");
                break;
            case 2://紙
                text = SingletonMonoBehaviour<SystemManager>.Instance.StringLocalizeText("Use a broomstick\nto get a paperplane.", "天を突き\nカミを落とせ");
                break;
            case 3://天井
                text = SingletonMonoBehaviour<SystemManager>.Instance.StringLocalizeText("Seek out a sign in the dark.", "暗闇に浮かぶ\nみちしるべ");
                break;
            case 4://箱
                text = SingletonMonoBehaviour<SystemManager>.Instance.StringLocalizeText("Supply an electric\nbattery to blackbox.", "黒き者に力を");
                break;
            case 5://天井
                text = SingletonMonoBehaviour<SystemManager>.Instance.StringLocalizeText("Turn the blacklight on\nin the dark.", "青の光が\n闇を照らす");
                break;
            case 6://ポスター
                // Hints 6, 14 and 16 return the marker "img" instead of text, the same in both
                // languages.
                text = "img";
                break;
            case 7://金
                text = SingletonMonoBehaviour<SystemManager>.Instance.StringLocalizeText("3rd coin is in a drawer.", "第三の金貨は\n未だ引き出しに眠る");
                break;
            case 8://チョーク
                text = SingletonMonoBehaviour<SystemManager>.Instance.StringLocalizeText("Search a chalk carefully.", "純白の装いで\n貴方を欺く");
                break;
            case 9://金
                text = SingletonMonoBehaviour<SystemManager>.Instance.StringLocalizeText("Last coin is in a\nblackboard eraser.", "最後の金貨は\n清掃人の懐に");
                break;
            case 10://水の底
                text = SingletonMonoBehaviour<SystemManager>.Instance.StringLocalizeText("unlock the water tank.", "錠の在り処は\n水の上");
                break;
            case 11://水中模型
                text = SingletonMonoBehaviour<SystemManager>.Instance.StringLocalizeText("Set up the miniature\nin the water tank.", "状況を\n再現せよ");
                break;
            case 12://手帳
                text = SingletonMonoBehaviour<SystemManager>.Instance.StringLocalizeText("The paper tell\nHow to unlock a cash box.", "紙が示すは\n解錠の流れ");
                break;
            case 13://映写機
                text = SingletonMonoBehaviour<SystemManager>.Instance.StringLocalizeText("Boot up a projector.", "映写機を\n起動せよ");
                break;
            case 14://パズル
                text = "img";
                break;
            case 15://分針
                text = SingletonMonoBehaviour<SystemManager>.Instance.StringLocalizeText("Open the clock\nby use lead of a ballpoint.", "必要なものは\n貴方の有する\nその中身");
                break;
            case 16://ヒントゲット
                text = "img";
                break;
        }
        return text;
    }
}
