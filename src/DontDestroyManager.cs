/*
 * Keeps one object alive across scene loads that records the screen shape and holds the ad ratio
 * dictionary that other scripts read. The first Awake sets a static flag and marks the object
 * DontDestroyOnLoad, and any later copy destroys itself. Start rebuilds adVideoDic from text
 * cached in PlayerPrefs, then, when a network is reachable, downloads the text in a coroutine and
 * caches and rebuilds it when it is new or changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DontDestroyManager : SingletonMonoBehaviour<DontDestroyManager>
{
    // サーバーのURL
    public static string MivanixServerPath = "https://www.adserver.example/app/";

    public bool isRedArea;     //赤色超過か

    public const string AD_VIDEO = "AD_VIDEO";

    /// <summary>
    /// Static, so it outlives destroyed copies and scene loads; it is never reset, so only the
    /// first instance is kept.
    /// </summary>
    private static bool created;     // DataManager が作成されたかどうかのフラグ

    [ReadOnly] public bool isiPadSize;

    [Header("広告データ")]
    public Dictionary<string, int> adVideoDic;

    void Awake()
    {
        // DataManager が作成されていたら
        if (created)
        {
            // 自身を破棄
            Destroy(this.gameObject);
            Debug.Log("DataManagerのAwake(前シーンからのデータ保持)");
        }
        else
        {
            // isiPadSize と設定
            float screenRatio = (float)Screen.height / Screen.width;

            // Height over width: 1920 by 1080 gives about 1.78 and false, 2048 by 1536 gives about
            // 1.33 and true; exactly 1.5, or any landscape ratio below 1, also counts as iPad
            // size.
            if (screenRatio > 1.5f)
            {
                isiPadSize = false;     // iPhoneなど
            }
            else
            {
                isiPadSize = true;     // iPad
            }

            created = true;
            DontDestroyOnLoad(this.gameObject);     // 指定したゲームオブジェクトをシーン切替時に破棄しない

            Debug.Log("DataManagerのAwake(初回、データを取得)");
        }
    }

    private void Start()
    {
        CheckAdNum();
    }

    // 広告数取得
    #region 
    private void CheckAdNum()
    {
        // Runs before the download so a cached dictionary is ready even offline; without cached
        // text adVideoDic stays null.
        ConvertDictionary(AD_VIDEO);
        // オンラインなら確認
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Debug.Log("広告比率取得（オンライン）");

            StartCoroutine(CheckAdNumCoroutine("video", AD_VIDEO));
        }
    }


    // コルーチン　広告ファイル取得
    // _fileName ファイル名
    // _key 辞書などに入れる際のキー
    private IEnumerator CheckAdNumCoroutine(string _fileName, string _key)
    {
        using (WWW www = new WWW(MivanixServerPath + "admin/" + _fileName))
        {
            yield return www;
            if (www.error == null)
            {
                // ゲーム起動１回目
                if (!PlayerPrefs.HasKey(_key))
                {
                    // Stored before conversion because ConvertDictionary reads PlayerPrefs, not
                    // the downloaded text.
                    PlayerPrefs.SetString(_key, www.text);
                    Debug.Log("初回、広告番号をネットから取得" + www.text);
                    // 辞書に変換
                    ConvertDictionary(_key);
                }
                else if (www.text != PlayerPrefs.GetString(_key))
                {
                    PlayerPrefs.SetString(_key, www.text);
                    Debug.Log("広告番号を更新" + www.text);
                    // 辞書に変換
                    ConvertDictionary(_key);
                }
                else
                {
                    Debug.Log("広告番号に変更がないため、何もしない" + www.text);
                }
            }
        }
    }
    #endregion

    private void ConvertDictionary(string _key)
    {
        string getAdString = PlayerPrefs.GetString(_key);

        // admob:50|amazon:25 のように key:数値 を | で区切った文字列
        string[] nums = getAdString.Split('|');

        // Fewer than two parts means the whole text is ignored, so a single entry such as
        // admob:100 leaves the previous dictionary in place.
        if (nums.Length >= 2)
        {
            // 辞書を作る
            Dictionary<string, int> AdDic = new Dictionary<string, int>();

            // 辞書に登録
            for (int i = 0; i < nums.Length; i++)
            {
                // key名
                string[] part = nums[i].Split(':');
                string key = part[0];
                // A part that is not name:number, such as the empty part after a trailing
                // separator, is skipped, so bad server text cannot stop a later start; a repeated
                // name keeps its last count.
                int num;
                if (part.Length < 2 || !int.TryParse(part[1], out num))
                {
                    continue;
                }

                AdDic[key] = num;
            }

            switch (_key)
            {
                
                case AD_VIDEO:
                    // Replaced whole rather than merged, so names missing from the new text
                    // disappear.
                    adVideoDic = AdDic;                   
                    break;
            }
        }
    }
}
