/*
 * Holds app-wide helpers. Update turns the Escape or left-arrow key into a back action: it first
 * closes the chapter popup or the menu, and only then offers the quit panel. PopUpPanel animates
 * popups whose parent carries a CanvasGroup. The static coroutines fade colour, alpha, time scale
 * and camera blur. Their fade loops step by unscaled time, so they keep running while
 * Time.timeScale is lowered, including by FadeTimeScale itself. The Title branch expects a
 * TitleScript on this same GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using UnityEngine.EventSystems;
using System;
using UnityEngine.Advertisements;

public class SystemManager : SingletonMonoBehaviour<SystemManager>
{
	public GameObject QuitAppPopUp;
	public GameObject blackScreen;

	/// <summary>
	/// Set only in ChapterCommercial, just before an ad video is shown; nothing in this class
	/// clears it.
	/// </summary>
	[ReadOnly]
	public bool isChapterCommercial;
	/// <summary>
	/// Lets ChapterCommercial stop a running fade of the chapter video button; it must hold the
	/// Coroutine returned by StartCoroutine for that stop to take effect.
	/// </summary>
	public Coroutine btnChapterVideoFadeCoroutine;

	void Update()
	{
		//スマホのバックボタン=Esc
		if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.LeftArrow))
		{
			//読み込まれているシーンを確認
			Scene loadScene = SceneManager.GetActiveScene();

			// Only the Title and Main scenes react; in any other scene the back key does nothing.
			switch (loadScene.name)
			{
				case "Title":
					// GetComponent searches this GameObject, so the Title scene needs TitleScript
					// beside SystemManager. The popup's parent is the overlay that PopUpPanel
					// toggles, so its active state tells whether the chapter list is open.
					if (GetComponent<TitleScript>().chapterSelectPopUp.transform.parent.gameObject.activeSelf)
					{
						GetComponent<TitleScript>().OpenChapterPopUp(false);
					}
					else
					{
						OpenQuitAppPanel(true);
					}
					break;
				case "Main":
					// While the menu is open, the key goes to GameManager.OpenMenu instead, so the
					// quit panel appears only with the menu closed.
					if (GameManager.Instance.isMenuOpen)
					{
						GameManager.Instance.OpenMenu();
					}
					else
					{
						OpenQuitAppPanel(true);
					}
					break;
			}
		}
	}

	public void QuitApp()
	{
		//アプリケーション終了
		Application.Quit();
	}
	public void OpenQuitAppPanel(bool open)
	{
		// With no quit popup assigned, the back key does nothing in that scene.
		if (QuitAppPopUp == null)
		{
			return;
		}
		if (open)
		{
			PopUpPanel(QuitAppPopUp, true);
		}
		else
		{
			PopUpPanel(QuitAppPopUp, false);
		}
	}
	public void DebugDeleteAll()
	{
		//プレイヤーデータのリセット
		PlayerPrefs.DeleteAll();
		// Clears both saved preferences and the asset-bundle cache.
		Caching.CleanCache();
	}
	public void ChapterCommercial()
	{
		//フェードをキャンセルする
		if (btnChapterVideoFadeCoroutine != null)
		{
			//ボタンをフェードアウトしている場合は終了する
			StopCoroutine(btnChapterVideoFadeCoroutine);
		}
		// Both the completion text and the button are hidden before either branch runs, so neither
		// stays on screen during the ad or the game start.
		GameManager.Instance.completeText.SetActive(false);
		GameManager.Instance.btnChapterVideo.SetActive(false);

		//広告視聴が完了していればすぐにスタートする
		if (AdManager.Instance.IsReadyVideo())
		{
			// The flag is raised before ShowVideo. When no video is ready, the game starts at once
			// through StartGame(2) and the flag is left as it was.
			isChapterCommercial = true;
			AdManager.Instance.ShowVideo();
		}
		else
		{
			DataManager.Instance.StartGame(2);
		}
	}
	public void GoToTitle()
	{
		SceneManager.LoadScene("Title");
	}
	public void GoToMain()
	{
		SceneManager.LoadScene("Main");
	}

	public void OpenURL(string _url)
	{
		Application.OpenURL(_url);
	}

	//ヒットオブジェクトが何らかのUIだった時
	public static bool IsHitUI()
	{
		// Casts at the pointer position through every raycaster of the current EventSystem; any
		// hit counts, not only interactive elements.
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		pointer.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> result = new List<RaycastResult>();
		// pointer(タップした位置の座標)配下のUIを探索して、resultに見つかったものを詰める.
		EventSystem.current.RaycastAll(pointer, result);

		// UIの部品数が0より大きければ、何らかの部品がヒットしている.
		return (0 < result.Count);
	}

	// Rotation関数で滑らかに対象物を捉え続ける処理
	public static void SmoothLookAt(Transform target, Transform self, float smooth)
	{
		var lookPos = target.position - self.position;
		var rotation = Quaternion.LookRotation(lookPos);
		// Time.deltaTime * smooth is the fraction of the remaining turn covered this frame. With
		// smooth 5 at 50 fps it is 0.1, so each frame closes a tenth of the gap and the turn eases
		// out. With timeScale 0 it stops turning.
		self.rotation = Quaternion.Slerp(self.rotation, rotation, Time.deltaTime * smooth);
	}

	public static void SmoothLookAtUnscale(Transform target, Transform self, float smooth)
	{
		var lookPos = target.position - self.position;
		var rotation = Quaternion.LookRotation(lookPos);
		// Driven by unscaled time, so unlike SmoothLookAt it keeps turning while timeScale is 0.
		self.rotation = Quaternion.Slerp(self.rotation, rotation, Time.unscaledDeltaTime * smooth);
	}

	public string StringLocalizeText(string en, string jp)
	{
		// English is the default: any saved language other than "JP", including none saved,
		// returns en.
		string localizeText = en;
		switch (PlayerPrefs.GetString("Language"))
		{
			case "JP":
				localizeText = jp;
				break;
			case "EN":
				localizeText = en;
				break;
		}
		return localizeText;
	}

	// ポップアップ
	public void PopUpPanel(GameObject popup, bool _isOpen)
	{
		if (_isOpen)
		{
			popup.transform.parent.gameObject.SetActive(true);
			popup.transform.parent.gameObject.GetComponent<CanvasGroup>().alpha = 1;
			// Scale is reset to one first because ScaleFrom jumps to 0.8 and animates back to the
			// current scale. A popup last closed is left at 0.8 and would otherwise never grow
			// back.
			popup.transform.localScale = Vector3.one;
			iTween.ScaleFrom(popup, iTween.Hash("x", 0.8, "y", 0.8, "z", 0.8, "time", 0.4, "easeType", "easeOutBack"));
		}
		else
		{
			// The popup shrinks in 0.2 s while its parent fades over 0.4 s; FadeCanvasGrounp then
			// deactivates the parent and restores its alpha to 1.
			iTween.ScaleTo(popup, iTween.Hash("x", 0.8, "y", 0.8, "z", 0.8, "time", 0.2, "easeType", "easeOutQuad"));
			StartCoroutine(SystemManager.FadeCanvasGrounp(popup.transform.parent.gameObject.GetComponent<CanvasGroup>(), 0, 0.4f, false));
		}
	}

	// https://unity3d.com/jp/learn/tutorials/topics/web/getting-set-online
	IEnumerator GetTime()
	{
		string url = "https://time-server.example/admin/time.php";
		WWW www = new WWW(url);

		yield return www;

		if (www.error == null)
		{
			Debug.Log(www.text);
		}
	}

	#region 汎用

	// コルーチン編
	// 画像を変更
	public static IEnumerator DelayChangeImage(GameObject _obj, string _imageName, float _waitTime)
	{
		// WaitForSeconds runs on scaled time, so this delay, like the initial waits of the fade
		// coroutines, does not elapse while Time.timeScale is 0.
		yield return new WaitForSeconds(_waitTime);
		ActionManager.Instance.SetSprite(_obj, _imageName);
	}

	// 効果音を再生
	public static IEnumerator DelayPlaySE(AudioClip _clip, float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);
		SoundManager.Instance.PlaySE(_clip);
	}

	// フェードしながら色を変更(マテリアル)
	public static IEnumerator FadeMaterialColor(Material _mat, Color _fromColor, Color _toColor, float fadeTime)
	{
		float time = 0;
		// Elapsed time is unscaled, so the fade continues during slow motion. With fadeTime 0.5,
		// the colour is halfway after 0.25 s. The final assignment makes the end colour exact,
		// because the last loop step usually stops short of t = 1.
		while (time <= fadeTime)
		{
			_mat.color = Color.Lerp(_fromColor, _toColor, time / fadeTime);
			time += Time.unscaledDeltaTime;
			yield return null;
		}
		_mat.color = _toColor;
	}

	// フェードしながら色を変更(画像)
	public static IEnumerator FadeImage(Image _image, Color _fromColor, Color _toColor, float waitTime, float fadeTime)
	{
		yield return new WaitForSeconds(waitTime);

		float time = 0;
		// The start colour is applied before activation, so the image never shows its old colour
		// for a frame.
		_image.color = _fromColor;
		_image.gameObject.SetActive(true);
		while (time <= fadeTime)
		{
			_image.color = Color.Lerp(_fromColor, _toColor, time / fadeTime);
			time += Time.unscaledDeltaTime;
			yield return null;
		}
		_image.color = _toColor;

	}

	// アニメーションしながら表示して消す(ポップアップ)
	// FadeCanvasGrounp(Image_Text(botanFrame), 0f, 0.5f, true)...フェードイン(テキストも一緒に表示)
	public static IEnumerator FadeCanvasGrounp(CanvasGroup _canvasGroup, float waitTime, float fadeTime, bool display)
	{
		yield return new WaitForSeconds(waitTime);

		float time = 0;
		// With display true, alpha fades from 0 to 1; with false, from 1 to 0. The object is
		// activated in both cases, so a fade-out of an inactive group still plays.
		_canvasGroup.alpha = display ? 0f : 1f;
		_canvasGroup.gameObject.SetActive(true);
		while (time <= fadeTime)
		{
			_canvasGroup.alpha = Mathf.Lerp(display ? 0f : 1f, display ? 1f : 0f, time / fadeTime);
			time += Time.unscaledDeltaTime;
			yield return null;
		}
		// Ending a hide with alpha 1 means a later plain SetActive(true) shows the group fully
		// opaque.
		_canvasGroup.gameObject.SetActive(display);
		_canvasGroup.alpha = 1f;
	}

	// アニメーションしながら表示して消す(ポップアップ)
	// FadeText(Text_Text(botanFrame), 0f, 0.5f, true)...フェードイン(テキストも一緒に表示)
	public static IEnumerator FadeText(Text _text, float waitTime, float fadeTime, bool display)
	{
		yield return new WaitForSeconds(waitTime);

		float time = 0;
		// Only alpha changes. RGB is read back each frame, so colour set elsewhere during the fade
		// is kept, and the text is restored to alpha 1 at the end even when hidden.
		_text.color = new Color(_text.color.r, _text.color.g, _text.color.b, display ? 0 : 1);
		_text.gameObject.SetActive(true);
		while (time <= fadeTime)
		{
			_text.color = new Color(_text.color.r, _text.color.g, _text.color.b, Mathf.Lerp(display ? 0f : 1f, display ? 1f : 0f, time / fadeTime));
			time += Time.unscaledDeltaTime;
			yield return null;
		}
		if (display)
		{
			_text.color = new Color(_text.color.r, _text.color.g, _text.color.b, 1);
		}
		else
		{
			_text.gameObject.SetActive(false);
			_text.color = new Color(_text.color.r, _text.color.g, _text.color.b, 1);
		}
	}

	// フェードしながら時間の流れを変更
	public static IEnumerator FadeTimeScale(float _fromValue, float _toValue, float _waitTime, float _fadeTime)
	{
		yield return new WaitForSeconds(_waitTime);

		float time = 0;
		while (time <= _fadeTime)
		{
			// Time scale and BGM pitch follow one curve: going from 1 to 0.2 over 1 s, both are
			// 0.6 after 0.5 s. Unscaled time is required, since scaled time would stop advancing
			// once the scale reached 0.
			Time.timeScale = Mathf.Lerp(_fromValue, _toValue, time / _fadeTime);
			SoundManager.Instance.audioBGM.pitch = Mathf.Lerp(_fromValue, _toValue, time / _fadeTime);
			time += Time.unscaledDeltaTime;
			yield return null;
		}
		Time.timeScale = _toValue;
		SoundManager.Instance.audioBGM.pitch = _toValue;
	}
	// フェードしながらブラーの調整
	public static IEnumerator FadeBlur(int _fromValue, int _toValue, float _waitTime, float _fadeTime, bool display)
	{
		// Without image-effect support nothing happens, not even the wait. Otherwise the main
		// camera must carry a Blur component.
		if (SystemInfo.supportsImageEffects)
		{
			yield return new WaitForSeconds(_waitTime);
			float time = 0;
			Camera.main.GetComponent<Blur>().enabled = true;
			while (time <= _fadeTime)
			{
				// The cast truncates: going from 0 to 3, the halfway point gives 1.5 and so 1
				// iteration. Meanwhile blurSpread runs from 0 to 1 when displaying and from 1 to 0
				// otherwise.
				Camera.main.GetComponent<Blur>().iterations = (int)Mathf.Lerp(_fromValue, _toValue, time / _fadeTime);
				Camera.main.GetComponent<Blur>().blurSpread = Mathf.Lerp(display ? 0f : 1f, display ? 1f : 0f, time / _fadeTime);
				time += Time.unscaledDeltaTime;
				yield return null;
			}
			Camera.main.GetComponent<Blur>().iterations = _toValue;
			Camera.main.GetComponent<Blur>().blurSpread = display ? 1f : 0f;
			// After a fade-out the Blur component is left disabled; SetBlur toggles the same
			// component instantly without any fade.
			if (display == false)
				Camera.main.GetComponent<Blur>().enabled = false;
		}
	}

	// ブラーの調整
	public void SetBlur(bool display)
	{
		if (SystemInfo.supportsImageEffects)
		{
			Camera.main.GetComponent<Blur>().enabled = display;
		}
	}
	#endregion
}
