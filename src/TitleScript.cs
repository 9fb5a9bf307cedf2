/*
 * Drives the title screen. On start it fades the shared black screen out over one second, plays
 * the title music, and labels the start button by language and by whether a chapter is in
 * progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleScript : MonoBehaviour
{
	public Text startBtnText;
	public Text chapterBtnText;

	public GameObject chapterSelectPopUp;
	public GameObject btnChapter1;
	public GameObject btnChapter2;

	private void Start()
	{
		SystemManager.Instance.blackScreen.SetActive(true);
		StartCoroutine(SystemManager.FadeCanvasGrounp(SystemManager.Instance.blackScreen.GetComponent<CanvasGroup>(), 0, 1, false));

		SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_title);

		if (PlayerPrefs.GetString("Language") == "JP")
		{
			startBtnText.text = DataManager.Instance["PlayingChapter"] == 0 ? "ゲームをはじめる" : "つづきから";
		}
		else
		{
			startBtnText.text = DataManager.Instance["PlayingChapter"] == 0 ? "START GAME" : "CONTINUE GAME";
		}

	}

	public void OpenChapterPopUp(bool _open)
	{
		SystemManager.Instance.PopUpPanel(chapterSelectPopUp, _open);
		//クリア済みかどうか
		bool isChapter1Clear = DataManager.Instance["ClearChapter"] >= 1;
		// Chapter 2 stays unclickable and dimmed to 0.2 alpha until ClearChapter reaches 1; this
		// check runs on both opening and closing.
		btnChapter2.GetComponent<Button>().enabled = isChapter1Clear;
		btnChapter2.GetComponent<CanvasGroup>().alpha = isChapter1Clear ? 1 : 0.2f;
	}
}
