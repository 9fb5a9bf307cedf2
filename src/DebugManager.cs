/*
 * In Awake, sets Unity's default logger and the active state of each non-null debug object from
 * isDebug; ChangeRedArea copies a toggle's state into DontDestroyManager.isRedArea.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugManager : MonoBehaviour
{
    public bool isDebug;

    public GameObject[] debugObj;

    void Awake()
    {
        Debug.logger.logEnabled = isDebug;

        // 最終ビルド時には、デバッグ用オブジェクトを非表示にする
        for (int i = 0; i < debugObj.Length; i++)
        {
            if (debugObj[i] != null)
            {
                debugObj[i].SetActive(isDebug);
            }
        }
    }

    //レッドエリアの切り替え
    #region 
    public void ChangeRedArea(Toggle _toggle)
    {
        SingletonMonoBehaviour<DontDestroyManager>.Instance.isRedArea = _toggle.isOn;
    }
    #endregion
}
