/*
 * Runs one play scene of a room-view game and is reached as a singleton by other managers. The
 * player scrolls between four direction views, zooms into objects and back out, and handles an
 * item box where one item can be examined (`searchNo`) and one can be chosen (`choiceNo`). A
 * pause/menu overlay pages between a top page, a manual and a hint collection. Hint cards are
 * unlocked through a rewarded video, and the unlock flags come from the `"Hint"` `PlayerPrefsEx`
 * array indexed by hint number. Any tween-heavy action raises the frame rate to 60 through
 * `SetFPSTimer`, and `Update` drops it back to 30 when that timer runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;


public class GameManager : SingletonMonoBehaviour<GameManager>
{
	[HeaderAttribute("Canvasオブジェクト")]
	public GameObject[] baseObj;
	/// <summary>
	/// Item box entries indexed by item number. `CreateItem` fills a slot, and `DestroyItem`
	/// destroys the object in that slot.
	/// </summary>
	public GameObject[] item;
	public GameObject scrollView;
	public GameObject completeText;
	public GameObject btnChapterVideo;
	public GameObject btnNextChapter;
	public GameObject itemBox;
	public GameObject btnMenu;
	public GameObject btnHint;
	public GameObject hintBtnExclamation;
	public GameObject btnClose;
	[HeaderAttribute("UI Canvasオブジェクト")]
	public GameObject uiCanvas;
	public GameObject scrollPanel;
	[NonSerialized]
	public GameObject gestureImage;
	[HeaderAttribute("メニュー")]
	public GameObject pauseBase;
	public GameObject menuBase;
	public GameObject unitManual;
	public GameObject unitHintCollection;
	public GameObject unitHint;
	public GameObject exclamation;
	[HeaderAttribute("ヒント")]
	public GameObject hintCard;
	public GameObject hintCardCollection;
	public GameObject[] gridCards;
	public Text hintText;
	public Image hintImage;
	public Text currentCardNoText;
	public GameObject confirmVideoBasePopUp;
	public GameObject confirmVideoOnLine;
	public GameObject confirmVideoOffLine;
	public Text confirmVideoOnLineText;
	public Text confirmVideoOffLineText;
	public GameObject confirmVideoLoadingImage;
	public GameObject nextArrow;
	public GameObject backArrow;
	/// <summary>
	/// Non-null while a card flip runs. `FlipCard` will not start a second flip, and `SelectCard`
	/// stops the running one.
	/// </summary>
	Coroutine flipCoroutine;
	Coroutine blurFadeCoroutine;
	Coroutine hintFadeCoroutine;
	/// <summary>
	/// Grows by 640 for each forward turn and shrinks by 640 for each backward turn, with no wrap.
	/// The scroll view is tweened to this value minus 320.
	/// </summary>
	int baseViewPosX;
	[HeaderAttribute("参照プレファブ")]
	public GameObject itemPrefab;
	public GameObject gridCardPrefab;
	[HeaderAttribute("参照スプライト")]
	public Sprite cardFront;
	public Sprite cardBack;
	[NonSerialized]
	public float tweenTime = 0.4f;
	[HeaderAttribute("カラー")]
	public Color touchColor = new Color(1, 1, 1, 0);
	public Color clearColor = new Color(1, 1, 1, 0);
	public Color offColor = new Color(1, 1, 1, 0.3f);
	public Color onColor = Color.white;
	[ReadOnlyAttribute]
	public bool isMenuOpen;

	public enum State
	{
		Play,
		Stop,
		Finish,
		Menu,
		Hint,
		Manual,
	}
	[ReadOnlyAttribute]
	public State state;
	[ReadOnlyAttribute]
	public int dirNo;

	public enum Direction : int
	{
		Up,
		Down,
		Left,
		Right,
	}
	[ReadOnlyAttribute]
	public GameObject currentViewObj;
	[ReadOnlyAttribute]
	public GameObject currentItemObj;
	[ReadOnlyAttribute]
	public int currentHintNo;
	[ReadOnlyAttribute]
	public float fpsTimer;//UPDATEのFPS調整用
	[ReadOnlyAttribute]
	public float hintTimer;
	/// <summary>
	/// Page of the sliding menu: 0 is the top page and 1 or 2 are sub-pages. `ScrollMenu` reaches
	/// -1 only for a moment, to close the menu.
	/// </summary>
	[ReadOnlyAttribute]
	public int menuPage;
	[ReadOnlyAttribute]
	public bool isConfirmVideoPopUpOpen;

	/// <summary>
	/// Sets up the scene once. It builds the hint grid, which `UpdateCollectionColor` and
	/// `OpenHintCollection` rely on, so those must not run before `Start`.
	/// </summary>
	void Start()
	{
		if (SingletonMonoBehaviour<DontDestroyManager>.Instance.isRedArea)
			touchColor = new Color(1, 0, 0, 0.3f);
		//アプリの対象FPSを設定
		Application.targetFrameRate = 30;
		SingletonMonoBehaviour<SystemManager>.Instance.blackScreen.SetActive(true);
		StartCoroutine(SystemManager.FadeCanvasGrounp(SingletonMonoBehaviour<SystemManager>.Instance.blackScreen.GetComponent<CanvasGroup>(), 0, 1, false));//黒スクリーン消す
		// `dirNo` holds its serialized or default value here, so the scene opens on that
		// direction's view.
		currentViewObj = baseObj[dirNo];
		state = GameManager.State.Play;
		currentHintNo = SingletonMonoBehaviour<DataManager>.Instance.GetHintNo();
		// One extra slot makes card number i sit at index i. Slot 0 stays null, and every loop
		// over the cards runs from 1 to `Value.Hint`.
		gridCards = new GameObject[Value.Hint + 1];
		for (int i = 1; i <= Value.Hint; i++)
		{
			gridCards[i] = Instantiate(gridCardPrefab);
			gridCards[i].GetComponent<CardScript>().cardNo = i;
			gridCards[i].GetComponent<CardScript>().numberText.text = "No." + i.ToString("D2");
			gridCards[i].transform.SetParent(hintCardCollection.transform);
			gridCards[i].transform.localPosition = Vector3.zero;
			gridCards[i].transform.localScale = Vector2.one;
			// Languages other than Japanese get wider letter spacing and a smaller font on every
			// grid card, and on the big hint text below.
			if (PlayerPrefs.GetString("Language") != "JP")
			{
				gridCards[i].GetComponent<CardScript>().hintText.GetComponent<LetterSpacing>().spacing = 6;
				gridCards[i].GetComponent<CardScript>().hintText.fontSize = 5;
			}
		}
		if (PlayerPrefs.GetString("Language") != "JP")
		{
			hintText.GetComponent<LetterSpacing>().spacing = 6;
			hintText.fontSize = 20;
		}
		// The UI canvas stays hidden until the pause screen or the menu fades it in.
		uiCanvas.SetActive(false);
		//ヒント広告の表示制限タイマー開始
		ResetHintTimer();
		// On iPad-sized screens the scroll panel is centred and the menu and hint buttons are
		// pulled 50 units in from their corners.
		if (SingletonMonoBehaviour<DontDestroyManager>.Instance.isiPadSize)
		{
			scrollPanel.transform.localPosition = Vector3.zero;
			btnMenu.GetComponent<RectTransform>().anchoredPosition = new Vector3(50, -50, 0);
			btnHint.GetComponent<RectTransform>().anchoredPosition = new Vector3(-50, -50, 0);
		}
	}
	/// <summary>
	/// Each frame counts down the frame-rate boost and the hint reminder, but only while each timer
	/// is above zero.
	/// </summary>
	void Update()
	{
		//タイマー系
		if ( 0 < fpsTimer)
		{
			// For example, `SetFPSTimer = 0.4f` keeps 60 fps for about 0.4 seconds of frames. The
			// frame that crosses zero sets the timer to 0 and the rate back to 30.
			fpsTimer -= Time.deltaTime;
			if (fpsTimer <= 0)
			{
				fpsTimer = 0;
				Application.targetFrameRate = 30;
			}
		}
		//ヒント広告表示
		if ( 0 < hintTimer)
		{
			// Once `hintTimer` reaches zero or below it is no longer positive, so the countdown
			// stops and the exclamation mark stays on until `ResetHintTimer`.
			hintTimer -= Time.deltaTime;
			if (hintTimer <= 0)
				hintBtnExclamation.SetActive(true);
		}
	}
	/// <summary>
	/// Restarts the 300-second wait before the hint button shows its exclamation mark. It is called
	/// at start and whenever an item is obtained.
	/// </summary>
	public void ResetHintTimer()
	{
		hintTimer = 300;
		hintBtnExclamation.SetActive(false);
	}
	/// <summary>
	/// Setting this property raises the frame rate to 60 at once and replaces any remaining boost
	/// time, even with a shorter value.
	/// </summary>
	public float SetFPSTimer
	{
		get{ return fpsTimer;}
		set
		{
			fpsTimer = value;
			Application.targetFrameRate = 60;
		}
	}
	/// <summary>
	/// When the app goes to the background it opens the pause screen. It skips that during a
	/// chapter commercial, or while `selectedHintNo` (set by `ReleaseHint` before a hint video) is
	/// non-zero.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			//ポーズメニューを開く
			if (!SingletonMonoBehaviour<SystemManager>.Instance.isChapterCommercial && SingletonMonoBehaviour<AdManager>.Instance.selectedHintNo == 0) PauseAd();
		}
	}
	/// <summary>
	/// Shows the pause screen at once, with no fades: the blur is set to its full strength of 8 and
	/// the canvas alpha to 1. Any running blur or canvas fade is stopped first, so it cannot
	/// override those values.
	/// </summary>
	public void PauseAd()
	{
		isMenuOpen = true;
		state = GameManager.State.Menu;
		// With `pauseBase` active, `ScrollMenu` ignores input. `isMenuOpen` is true, so the next
		// `OpenMenu` call closes the overlay.
		pauseBase.SetActive(true);
		menuBase.SetActive(false);
		backArrow.SetActive(false);
		nextArrow.SetActive(false);
		if (blurFadeCoroutine != null)
			StopCoroutine(blurFadeCoroutine);
		if (SystemInfo.supportsImageEffects)
		{
			Camera.main.GetComponent<Blur>().iterations = 8;
			Camera.main.GetComponent<Blur>().blurSpread = 1;
			Camera.main.GetComponent<Blur>().enabled = true;
		}
		if (hintFadeCoroutine != null)
			StopCoroutine(hintFadeCoroutine);
		uiCanvas.SetActive(true);
		uiCanvas.GetComponent<CanvasGroup>().alpha = 1;
		SingletonMonoBehaviour<AdManager>.Instance.HideBanner();
		SingletonMonoBehaviour<AdManager>.Instance.ShowRect();
	}
	/// <summary>
	/// Shows a looping swipe hint for one direction. Each case picks a start position, a target
	/// position in local space and a rotation, so a single upward arrow image can point in all four
	/// directions.
	/// </summary>
	public void ShowGesture(GameObject _parent, Direction _dir)
	{
		//既に表示していたら一度削除
		if (gestureImage != null)
			Destroy(gestureImage);
		Vector2 appearPos = Vector2.zero;
		Vector2 movePos = Vector2.zero;
		float angle = 0f;
		switch (_dir)
		{
			case Direction.Up:
			appearPos = new Vector2(160, 350);
			movePos = new Vector2(0, 105);
			angle = 0;
			break;
			case Direction.Down:
			appearPos = new Vector2(160, 80);
			movePos = new Vector2(0, -105);
			angle = 180;
			break;
			case Direction.Left:
			appearPos = new Vector2(300, 215);
			movePos = new Vector2(-105, 0);
			angle = 90;
			break;
			case Direction.Right:
			appearPos = new Vector2(20, 215);
			movePos = new Vector2(105, 0);
			angle = -90;
			break;
		}
		gestureImage = SingletonMonoBehaviour<ActionManager>.Instance.CreateUI("Image", _parent, "gestureImage", 40, 120, appearPos.x, appearPos.y, "gesture");
		gestureImage.GetComponent<Image>().raycastTarget = false;
		gestureImage.GetComponent<Image>().color = SingletonMonoBehaviour<GameManager>.Instance.clearColor;
		gestureImage.SetActive(true);
		// The move and the fade both wait 3 seconds, then repeat every 2 seconds. The fade goes
		// from white to `clearColor` through the `ChangeColor` message on the image.
		iTween.MoveTo(gestureImage, iTween.Hash("x", movePos.x, "y", movePos.y, "easeType", iTween.EaseType.easeOutQuad, "Time", 2, "delay", 3, "loopType", iTween.LoopType.loop, "islocal", true));
		iTween.ValueTo(gestureImage, iTween.Hash("from", Color.white, "to", SingletonMonoBehaviour<GameManager>.Instance.clearColor, "easeType", iTween.EaseType.easeInOutQuad, "Time", 2, "delay", 3, "loopType", iTween.LoopType.loop, "onupdatetarget", gestureImage, "onupdate", "ChangeColor"));
		gestureImage.transform.localEulerAngles = new Vector3(0, 0, angle);
	}
	/// <summary>
	/// Repaints every hint grid card from the saved unlock flags, so the `"Hint"` array needs at
	/// least `Value.Hint` + 1 entries.
	/// </summary>
	public void UpdateCollectionColor()
	{
		int[] getNos = PlayerPrefsEx.GetIntArray("Hint");
		for (int i = 1; i <= Value.Hint; i++)
		{
			gridCards[i].GetComponent<CardScript>().isFlash = false;
			// An unlocked card shows its back with the hint. The hint text `"img"` means the hint
			// is the sprite `"hint"` + number, shown at a quarter of its native size, in place of
			// text.
			if (getNos[i] == 1)
			{
				gridCards[i].GetComponent<Image>().sprite = cardBack;
				gridCards[i].GetComponent<Image>().color = Color.white;
				string text = SingletonMonoBehaviour<DataManager>.Instance.GetHintText(i);
				bool isImage = text == "img";
				if (isImage)
				{
					SingletonMonoBehaviour<ActionManager>.Instance.SetSprite(gridCards[i].GetComponent<CardScript>().hintImage.gameObject, "hint" + i);
					gridCards[i].GetComponent<CardScript>().hintImage.SetNativeSize();
					gridCards[i].GetComponent<CardScript>().hintImage.transform.localScale = Vector2.one * 0.25f;
				}
				else
					gridCards[i].GetComponent<CardScript>().hintText.text = text;
				gridCards[i].GetComponent<CardScript>().hintText.gameObject.SetActive(!isImage);
				gridCards[i].GetComponent<CardScript>().hintImage.gameObject.SetActive(isImage);
			}
			else
			{
				gridCards[i].GetComponent<Image>().sprite = cardFront;
				// For a locked card, say with `currentHintNo` 3: card 3 is white and flashing,
				// card 2 is grey, and card 5 is dark and translucent.
				if (i == currentHintNo)
				{
					gridCards[i].GetComponent<Image>().color = Color.white;
					gridCards[i].GetComponent<CardScript>().isFlash = true;
				}
				else if (i < currentHintNo)
					gridCards[i].GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f, 1f);
				else
					gridCards[i].GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.4f);
			}
			// The current hint's number is orange whether or not that card is unlocked. All other
			// numbers are white.
			if (i == currentHintNo)
			{
				Color c = new Color();
				ColorUtility.TryParseHtmlString("#FFAE00", out c);
				gridCards[i].GetComponent<CardScript>().numberText.color = c;
			}
			else
				gridCards[i].GetComponent<CardScript>().numberText.color = Color.white;
		}
	}
	/// <summary>
	/// Toggles the menu overlay. Both directions reset to page 0, start the canvas and blur fade,
	/// and boost the frame rate.
	/// </summary>
	public void OpenMenu()
	{
		isMenuOpen = !isMenuOpen;
		FadeUICanvas(isMenuOpen);
		SetFPSTimer = 0.5f;
		menuPage = 0;
		backArrow.SetActive(false);
		nextArrow.SetActive(false);
		if(isMenuOpen)
		{
			state = GameManager.State.Menu;
			menuBase.SetActive(true);
			pauseBase.SetActive(false);
			nextArrow.SetActive(true);
			unitManual.SetActive(false);
			unitHint.SetActive(false);
			unitHintCollection.SetActive(false);
			menuBase.transform.localPosition = Vector3.zero;
			// `MoveFrom` slides the menu in from x = 640 to the centre, which was set just before.
			iTween.MoveFrom(menuBase, iTween.Hash("x", 640, "easeType", iTween.EaseType.easeOutQuad, "Time", 0.5f, "islocal", true));
			SingletonMonoBehaviour<AdManager>.Instance.HideBanner();
			Debug.Log("バナー消す");
			currentHintNo = SingletonMonoBehaviour<DataManager>.Instance.GetHintNo();
			int[] getNos = PlayerPrefsEx.GetIntArray("Hint");
			// Flags the current hint with an exclamation mark while it is still locked.
			exclamation.SetActive(getNos[currentHintNo] == 0);
		}
		else
		{
			state = GameManager.State.Play;
			// On close the menu slides out to x = 640. It stays active, and the fade started above
			// hides the canvas.
			iTween.MoveTo(menuBase, iTween.Hash("x", 640, "easeType", iTween.EaseType.easeOutQuad, "Time", 0.5f, "islocal", true));
			SingletonMonoBehaviour<AdManager>.Instance.ShowBanner();
			Debug.Log("バナー表示");
			SingletonMonoBehaviour<AdManager>.Instance.HideRect();
		}
	}
	/// <summary>
	/// The state must be set before `ScrollMenu`, because the state decides the last page: 1 for
	/// the manual and 2 for hints.
	/// </summary>
	public void OpenManualPage()
	{
		state = GameManager.State.Manual;
		unitManual.SetActive(true);
		unitHint.SetActive(false);
		unitHintCollection.SetActive(false);
		ScrollMenu(true);
	}
	/// <summary>
	/// Normally called from menu page 0, so `ScrollMenu(true)` moves to page 1, where the hint grid
	/// is repainted for the current hint.
	/// </summary>
	public void OpenHintCollection()
	{
		state = GameManager.State.Hint;
		unitManual.SetActive(false);
		unitHint.SetActive(true);
		unitHintCollection.SetActive(true);
		ScrollMenu(true);
		currentHintNo = SingletonMonoBehaviour<DataManager>.Instance.GetHintNo();
		UpdateCollectionColor();
		currentCardNoText.text = "No." + currentHintNo.ToString("D2");
		hintCard.GetComponent<ImageInfo>().number = currentHintNo;
	}
	/// <summary>
	/// Expects the menu to be closed, since `OpenMenu` toggles. The first `ScrollMenu` goes from
	/// the top page into the hint collection at page 1, and the second goes to page 2. `SelectCard`
	/// then flips the card if it is unlocked.
	/// </summary>
	public void OpenHintCard()
	{
		OpenMenu();
		ScrollMenu(true);
		ScrollMenu(true);
		SelectCard(currentHintNo);
	}
	/// <summary>
	/// Moves one menu page forward or back within the limit for the current state. It does nothing
	/// while the pause screen is shown.
	/// </summary>
	public void ScrollMenu(bool _next)
	{
		if (pauseBase.activeSelf)
			return;
		int maxMenuPage = 0;
		switch(state)
		{
			case GameManager.State.Manual:
			maxMenuPage = 1;
			break;
			case GameManager.State.Hint:
			maxMenuPage = 2;
			break;
		}
		menuPage += _next ? 1 : -1;
		// On the top page the state is `Menu`, so the limit is 0. Going forward from page 0 gives
		// 1, which is clamped back to 0, and the `_next` branch below opens the hint collection.
		menuPage = Mathf.Clamp(menuPage, -1, maxMenuPage);
		backArrow.SetActive(menuPage > 0);
		// Going back from page 0 reaches -1, which closes the menu. `OpenMenu` resets `menuPage`
		// to 0, so -1 never persists.
		if(menuPage == -1)
		{
			SingletonMonoBehaviour<GameManager>.Instance.OpenMenu();
			return;
		}
		else if(menuPage == 0)
		{
			state = GameManager.State.Menu;
			currentHintNo = SingletonMonoBehaviour<DataManager>.Instance.GetHintNo();
			int[] getNos = PlayerPrefsEx.GetIntArray("Hint");
			exclamation.SetActive(getNos[currentHintNo] == 0);
			// `OpenHintCollection` calls this method again and lands on page 1. After it returns,
			// the rest of this call tweens to that same page.
			if (_next)
				OpenHintCollection();
		}
		else
			switch (state)
			{
				case GameManager.State.Hint:
					// On page 2 of the hints the next arrow is hidden, because that is the last
					// page.
					nextArrow.SetActive(menuPage == 1);
					break;
			}
		SetFPSTimer = 0.5f;
		// Each page is 640 units wide, so page 2 sits at x = -1280.
		iTween.MoveTo(menuBase, iTween.Hash("x", menuPage * -640f, "y", 0, "easeType", iTween.EaseType.easeOutQuad, "Time", 0.5f, "islocal", true));
	}
	/// <summary>
	/// Restarts the blur and canvas fades for opening or closing. Stopping the earlier coroutines
	/// keeps an old open and a new close from both driving the same values.
	/// </summary>
	public void FadeUICanvas(bool _open)
	{
		SetFPSTimer = 0.5f;
		if (blurFadeCoroutine != null)
		{
			StopCoroutine(blurFadeCoroutine);
			blurFadeCoroutine = null;
		}
		// Blur goes from 0 to 8 when opening and from 8 to 0 when closing, matching the fixed 8
		// that `PauseAd` uses.
		blurFadeCoroutine = StartCoroutine(SystemManager.FadeBlur(_open ? 0 : 8, _open ? 8 : 0, 0, 0.3f, _open));
		if (hintFadeCoroutine != null)
		{
			StopCoroutine(hintFadeCoroutine);
			hintFadeCoroutine = null;
		}
		hintFadeCoroutine = StartCoroutine(SystemManager.FadeCanvasGrounp(uiCanvas.GetComponent<CanvasGroup>(), 0, 0.5f, _open));
	}
	/// <summary>
	/// Shows one hint card. Unlocked cards flip from 265 degrees and advance a page. The current
	/// locked card advances a page showing its front. Any other locked card asks for a video.
	/// </summary>
	public void SelectCard(int _no)
	{
		Debug.Log("SelectCard" + _no);
		if(flipCoroutine != null)
		{
			StopCoroutine(flipCoroutine);
			flipCoroutine = null;
		}
		currentCardNoText.text = "No." + _no.ToString("D3");
		hintCard.GetComponent<ImageInfo>().number = _no;
		// Resets the big card to an empty front face at 0 degrees, so a flip always starts from
		// the same look.
		hintText.text = string.Empty;
		hintImage.gameObject.SetActive(false);
		hintCard.GetComponent<Image>().sprite = cardFront;
		hintCard.transform.localEulerAngles = new Vector2(0, 0);
		int[] getNos = PlayerPrefsEx.GetIntArray("Hint");
		if (getNos[_no] == 1)
		{
			FlipCard(265, 0.6f);
			ScrollMenu(true);
		}
		else if(_no == currentHintNo)
		{
			ScrollMenu(true);
		}
		else
			SingletonMonoBehaviour<GameManager>.Instance.OpenConfirmVideoPopUp(_no);
	}
	/// <summary>
	/// Toggles the video confirmation popup, so the same call both opens and closes it.
	/// </summary>
	public void OpenConfirmVideoPopUp(int _cardNo)
	{
		isConfirmVideoPopUpOpen = !isConfirmVideoPopUpOpen;
		Debug.Log("_cardNoは" + _cardNo + "isConfirmVideoPopUpOpenは" + isConfirmVideoPopUpOpen);
		if (isConfirmVideoPopUpOpen)
		{
			// A card number of 0 means no specific card, and the text then names the current hint.
			string cardNoText = currentHintNo.ToString ("D2");
			if (_cardNo != 0)
				cardNoText = _cardNo.ToString("D2");
			if (PlayerPrefs.GetString("Language") == "JP")
				confirmVideoOnLineText.text = "動画広告を見て\nヒント" + cardNoText + "を解放しますか？";
			else
				confirmVideoOnLineText.text = "Watch a video to\nget a hint No." + cardNoText + "?";

			// If a video is already loaded, the offer is shown directly. Otherwise a loading panel
			// appears while `CheckVideoPopUpConnection` tries to load one.
			if (SingletonMonoBehaviour<AdManager>.Instance.IsReadyVideo())
			{
				confirmVideoOnLine.SetActive(true);
				confirmVideoOffLine.SetActive(false);
			}
			else
			{
				confirmVideoOffLineText.text = "LOADING...";
				confirmVideoLoadingImage.GetComponent<LoadingImage>().enabled = true;
				confirmVideoOnLine.SetActive(false);
				confirmVideoOffLine.SetActive(true);
				StartCoroutine(CheckVideoPopUpConnection());
			}

		}
		SingletonMonoBehaviour<GameManager>.Instance.SetFPSTimer = 0.4f;
		SingletonMonoBehaviour<SystemManager>.Instance.PopUpPanel(confirmVideoBasePopUp, isConfirmVideoPopUpOpen);
	}
	/// <summary>
	/// Retries loading a video once. When online it requests a video, waits 5 seconds and shows
	/// either the offer or a network error. When offline it shows the error at once.
	/// </summary>
	IEnumerator CheckVideoPopUpConnection()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			SingletonMonoBehaviour<AdManager>.Instance.GetComponent<AdMob>().RequestRewardBasedVideo();
			yield return new WaitForSeconds(5.0f);
			if (SingletonMonoBehaviour<AdManager>.Instance.IsReadyVideo())
			{
				confirmVideoOnLine.SetActive(true);
				confirmVideoOffLine.SetActive(false);
			}
			else
			{
				confirmVideoOffLineText.text = "Network Error";
				confirmVideoLoadingImage.GetComponent<LoadingImage>().enabled = false;
				confirmVideoOnLine.SetActive(false);
				confirmVideoOffLine.SetActive(true);
			}
		}
		else
		{
			confirmVideoOffLineText.text = "Network Error";
			confirmVideoLoadingImage.GetComponent<LoadingImage>().enabled = false;
		}
	}
	/// <summary>
	/// Gives the ad manager the card number from the big card before the video starts, so the
	/// reward can name the hint to unlock.
	/// </summary>
	public void ReleaseHint()
	{
		SingletonMonoBehaviour<AdManager>.Instance.selectedHintNo = hintCard.GetComponent<ImageInfo>().number;
		SingletonMonoBehaviour<AdManager>.Instance.ShowVideo();
	}
	/// <summary>
	/// Flips the big card only when its hint is unlocked and no flip is running. A locked card
	/// opens the video popup instead.
	/// </summary>
	public void FlipCard(float _startAngle, float _time)
	{
		int number = hintCard.GetComponent<ImageInfo>().number;
		int[] getNos = PlayerPrefsEx.GetIntArray("Hint");
		if(getNos[number] == 0)
		{
			Debug.Log("番号" + number + "はまだ解放していない");
			SingletonMonoBehaviour<GameManager>.Instance.OpenConfirmVideoPopUp(number);
		}
		else if(flipCoroutine == null)
			flipCoroutine = StartCoroutine(Flip(_startAngle, _time));
	}
	/// <summary>
	/// Turns the card from `_startAngle` down to 180 degrees with smoothstep easing. It runs at 60
	/// fps and uses unscaled time, so time scale does not affect it.
	/// </summary>
	IEnumerator Flip(float _startAngle, float _time)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Flip);
		float tick = 0;
		float angle = _startAngle;
		bool isFlip = false;
		Application.targetFrameRate = 60;
		while(tick <= _time)
		{
			hintCard.transform.localEulerAngles = new Vector2(0, angle);
			float progress = tick / _time;
        	// Smoothstep: at half time (0.3 of 0.6 seconds) progress 0.5 gives 0.5, so the angle
        	// is halfway from 265 to 180, which is 222.5.
        	float normalizedMove = progress * progress * (3f - 2f * progress);
			angle = Mathf.Lerp(_startAngle, 180, normalizedMove);
			// The back and hint content are swapped in once, the first time the angle is 270 or
			// less. With a start of 265 that happens on the first frame.
			if(angle <= 270 && !isFlip)
			{
				hintCard.GetComponent<Image>().color = Color.white;
				hintCard.GetComponent<Image>().sprite = cardBack;
				string text = SingletonMonoBehaviour<DataManager>.Instance.GetHintText(hintCard.GetComponent<ImageInfo>().number);
				bool isImage = text == "img";
				if (isImage)
				{
					SingletonMonoBehaviour<ActionManager>.Instance.SetSprite(hintImage.gameObject, "hint" + hintCard.GetComponent<ImageInfo>().number);
					hintImage.SetNativeSize();
				}
				else
					hintText.text = text;
				hintText.gameObject.SetActive(!isImage);
				hintImage.gameObject.SetActive(isImage);

				isFlip = true;
			}
			tick += Time.unscaledDeltaTime;
			yield return null;
		}
		Application.targetFrameRate = 30;
		// The loop can end short of full progress, so the card is set to exactly 180 degrees at
		// the end.
		hintCard.transform.localEulerAngles = new Vector2(0, 180);
	}
	/// <summary>
	/// Turns the view. Forward lowers `dirNo` and wraps below Up to Right, and backward wraps past
	/// Right to Up. For example, from 0 going forward `dirNo` becomes 3, `baseViewPosX` becomes 640
	/// and the scroll target is x = 320.
	/// </summary>
	public void ChangeDirection(bool _next)
	{
		dirNo += _next ? -1 : 1;
		if(dirNo < 0)
			dirNo = (int)Direction.Right;
		else if(dirNo > (int)Direction.Right)
			dirNo = (int)Direction.Up;
		currentViewObj = baseObj[dirNo];
		baseViewPosX += _next ? 640 : -640;
		SetFPSTimer = tweenTime;
		iTween.MoveTo(scrollView, iTween.Hash("x", baseViewPosX - 320, "y", 0, "easeType", iTween.EaseType.easeOutQuad, "Time", tweenTime, "islocal", true));
		SingletonMonoBehaviour<ActionManager>.Instance.AfterChangeDirException(_next);
	}
	/// <summary>
	/// Zooms an object to fill the view. It is ignored if the object is already the current view or
	/// `ActionManager` reports an exception for it.
	/// </summary>
	public void CloseUp(GameObject _obj)
	{
		if (currentViewObj == _obj)
			return;
		if (SingletonMonoBehaviour<ActionManager>.Instance.isZoomException(_obj))
			return;

		SingletonMonoBehaviour<ActionManager>.Instance.ChangeActiveChildren(_obj, true);
		SingletonMonoBehaviour<ActionManager>.Instance.Zoom(_obj);
		SetFPSTimer = tweenTime;
		iTween.MoveTo(_obj, iTween.Hash("x", 0, "y", 0, "easeType", iTween.EaseType.easeOutQuad, "Time", tweenTime, "islocal", true));
		iTween.ScaleTo(_obj, iTween.Hash("x", 1, "y", 1, "easeType", iTween.EaseType.easeOutQuad, "Time", tweenTime, "islocal", true));
		iTween.ValueTo(_obj, iTween.Hash("from", clearColor, "to", onColor, "time", tweenTime, "onupdatetarget", _obj, "onupdate", "ChangeColor"));
		// Moving it last among its siblings draws it on top of them while it is enlarged.
		_obj.transform.SetAsLastSibling ();
		currentViewObj = _obj;
	}
	/// <summary>
	/// Returns a zoomed object to the position and scale stored in its `ImageInfo` in half the
	/// tween time. The current view then becomes its parent, so nested close-ups back out one level
	/// at a time.
	/// </summary>
	public void CloseDown(GameObject _obj)
	{
		if (SingletonMonoBehaviour<ActionManager>.Instance.isDownException(_obj))
			return;
		SingletonMonoBehaviour<ActionManager>.Instance.Down(_obj.name);
		Vector3 pos = _obj.GetComponent<ImageInfo>().pos;
		Vector3 scale = _obj.GetComponent<ImageInfo>().scale;
		SetFPSTimer = tweenTime;
		// Stops the running colour tween from `CloseUp` so it cannot keep writing over the fade to
		// `touchColor`.
		iTween.Stop(_obj, "value");
		iTween.MoveTo(_obj, iTween.Hash("x", pos.x, "y", pos.y, "easeType", iTween.EaseType.easeOutQuad, "Time", tweenTime / 2, "islocal", true));
		iTween.ScaleTo(_obj, iTween.Hash("x", scale.x, "y", scale.y, "easeType", iTween.EaseType.easeOutQuad, "Time", tweenTime / 2, "islocal", true));
		iTween.ValueTo(_obj, iTween.Hash("from", onColor, "to", touchColor, "time", tweenTime / 2, "onupdatetarget", _obj, "onupdate", "ChangeColor"));
		SingletonMonoBehaviour<ActionManager>.Instance.ChangeActiveChildren(_obj, false);

		currentViewObj = _obj.transform.parent.gameObject;
	}
	/// <summary>
	/// Marks the item as owned (state 1), adds it to the box and examines it straight away without
	/// the hold sound. Getting an item also restarts the hint reminder.
	/// </summary>
	public void GetItem(string _itemName, int _itemNo)
	{
		SingletonMonoBehaviour<DataManager>.Instance[_itemName] = 1;
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Get);
		GameObject imageObj = CreateItem(_itemName, _itemNo).GetComponent<ImageInfo>().image.gameObject;
		HoldItem (imageObj, false);
		ResetHintTimer();
	}
	/// <summary>
	/// The grid layout is enabled so the new entry is placed in the next cell, then turned off
	/// after 1 second, presumably so the layout stops repositioning entries while they are tweened.
	/// </summary>
	public GameObject CreateItem(string _itemName, int _itemNo)
	{
		itemBox.GetComponent<GridLayoutGroup>().enabled = true;
		GameObject obj = Instantiate (itemPrefab);
		// The slot must be filled before `UpdateItemImage`, which reads the object back from
		// `item[_itemNo]`.
		item[_itemNo] = obj;
		obj.name = _itemName;
		obj.transform.SetParent(itemBox.transform);
		obj.transform.localScale = new Vector3(1, 1, 1);
		Vector3 localPos = obj.GetComponent<RectTransform>().localPosition;
		localPos.z = 0;
		obj.GetComponent<RectTransform>().localPosition = localPos;
		ImageInfo imageInfo = obj.GetComponent<ImageInfo>();
		imageInfo.number = _itemNo;
		UpdateItemImage(_itemName, _itemNo);
		GameObject imageObj = imageInfo.image.gameObject;
		imageObj.GetComponent<Image>().color = clearColor;
		// A 600-unit image scaled by 1/7 shows as a thumbnail of about 86 units. `HoldItem` scales
		// it to 1 to examine it, and `DownItem` scales it back.
		imageObj.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 600f);
		imageObj.GetComponent<RectTransform>().localScale = new Vector2(1f / 7f, 1f / 7f);
		imageObj.SetActive(true);
		iTween.ValueTo(imageObj, iTween.Hash("from", clearColor, "to", offColor, "time", tweenTime, "onupdatetarget", imageObj.transform.parent.gameObject, "onupdate", "ChangeColor"));
		Invoke(nameof(GridLayoutOff), 1f);
		return obj;
	}
	void GridLayoutOff()
	{
		itemBox.GetComponent<GridLayoutGroup>().enabled = false;
	}
	/// <summary>
	/// Examines one item at a time. If another item is being examined it is put down first, and
	/// `searchNo` 0 means none is.
	/// </summary>
	public void HoldItem(GameObject _imageObj, bool _isHoldSE)
	{
		int number = _imageObj.GetComponentInParent<ImageInfo>().number;
		if (SingletonMonoBehaviour<ActionManager>.Instance.searchNo != number)
		{
			if(_isHoldSE)
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_SearchOn);
			if(SingletonMonoBehaviour<ActionManager>.Instance.searchNo != 0)
				foreach (Transform itemObj in itemBox.transform)
					if (itemObj.GetComponent<ImageInfo>().number == SingletonMonoBehaviour<ActionManager>.Instance.searchNo)
						DownItem(itemObj.GetComponent<ImageInfo>().image.gameObject);
			SingletonMonoBehaviour<ActionManager>.Instance.searchNo = number;
			SetFPSTimer = tweenTime;
			// `islocal` is false here, so the image moves to the world origin and not to the
			// centre of its cell.
			iTween.MoveTo(_imageObj, iTween.Hash("x", 0, "y", 0, "easeType", iTween.EaseType.easeOutQuad, "Time", tweenTime, "islocal", false));
			iTween.ScaleTo(_imageObj, iTween.Hash("x", 1, "y", 1, "easeType", iTween.EaseType.easeOutQuad, "Time", tweenTime, "islocal", true));
			//選択中じゃなければ
			if (number != SingletonMonoBehaviour<ActionManager>.Instance.choiceNo)
				iTween.ValueTo(_imageObj, iTween.Hash("from", offColor, "to", onColor, "time", tweenTime, "onupdatetarget", _imageObj.transform.parent.gameObject, "onupdate", "ChangeColor"));
			SingletonMonoBehaviour<ActionManager>.Instance.ChangeActiveChildren(_imageObj, true);
			SingletonMonoBehaviour<ActionManager>.Instance.ItemZoom(_imageObj);
			currentItemObj = _imageObj;
		}
	}
	/// <summary>
	/// Puts the examined item back into its cell at thumbnail scale. `currentItemObj` is cleared
	/// even when the item was not the one being examined.
	/// </summary>
	public void DownItem(GameObject _imageObj)
	{
		if (SingletonMonoBehaviour<ActionManager>.Instance.isItemDownException(_imageObj.transform.parent.gameObject))
			return;
		SingletonMonoBehaviour<ActionManager>.Instance.Down(_imageObj.transform.parent.name);
		int number = _imageObj.GetComponentInParent<ImageInfo>().number;
		if (SingletonMonoBehaviour<ActionManager>.Instance.searchNo == number)
		{
			SingletonMonoBehaviour<ActionManager>.Instance.searchNo = 0;
			SetFPSTimer = tweenTime;
			iTween.MoveTo(_imageObj, iTween.Hash("x", 0, "y", 0, "easeType", iTween.EaseType.easeOutQuad, "Time", tweenTime, "islocal", true));
			iTween.ScaleTo(_imageObj, iTween.Hash("x", 1f / 7f, "y", 1f / 7f, "easeType", iTween.EaseType.easeOutQuad, "Time", tweenTime, "islocal", true));
			//選択中じゃなければ
			if (number != SingletonMonoBehaviour<ActionManager>.Instance.choiceNo)
				iTween.ValueTo(_imageObj, iTween.Hash("from", onColor, "to", offColor, "time", tweenTime, "onupdatetarget", _imageObj.transform.parent.gameObject, "onupdate", "ChangeColor"));
			SingletonMonoBehaviour<ActionManager>.Instance.ChangeActiveChildren(_imageObj, false);
			SingletonMonoBehaviour<ActionManager>.Instance.ItemDown(_imageObj);
		}
		currentItemObj = null;
	}
	/// <summary>
	/// The sprite name is the item name followed by its state number, so an item in state 1 uses
	/// its name plus "1".
	/// </summary>
	public void UpdateItemImage(string _itemName, int _itemNo)
	{
		GameObject obj = item[_itemNo];
		Image image = obj.GetComponent<ImageInfo>().image;
		int itemState = SingletonMonoBehaviour<DataManager>.Instance[_itemName];
		string path = _itemName + itemState;
		SingletonMonoBehaviour<ActionManager>.Instance.SetSprite(image.gameObject, path);
	}
	/// <summary>
	/// State 10 marks the item as used up. The choice and the examination are cleared if they point
	/// at this item, then its object is destroyed.
	/// </summary>
	public void DestroyItem(string _itemName, int _itemNo)
	{
		SingletonMonoBehaviour<DataManager>.Instance[_itemName] = 10;
		if(SingletonMonoBehaviour<ActionManager>.Instance.choiceNo == _itemNo)
			SingletonMonoBehaviour<ActionManager>.Instance.choiceNo = 0;
		if(SingletonMonoBehaviour<ActionManager>.Instance.searchNo == _itemNo)
			SingletonMonoBehaviour<ActionManager>.Instance.searchNo = 0;
		Destroy(item[_itemNo]);
	}
	/// <summary>
	/// A tap on an item does one of three things. On the item being examined it runs the item's
	/// action. On the chosen item it unchooses it. On any other item it chooses it and dims the
	/// rest.
	/// </summary>
	public void TapItem(GameObject _imageObj)
	{
		int number = _imageObj.GetComponentInParent<ImageInfo>().number;
		//調べ中なら
		if (SingletonMonoBehaviour<ActionManager>.Instance.searchNo == number)
			SingletonMonoBehaviour<ActionManager>.Instance.ItemAction(number);
		//スプライトが既にオンなら
		else if (SingletonMonoBehaviour<ActionManager>.Instance.choiceNo == number && SingletonMonoBehaviour<ActionManager>.Instance.searchNo != number)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Choice[0]);
			SingletonMonoBehaviour<ActionManager>.Instance.choiceNo = 0;
			if (SingletonMonoBehaviour<ActionManager>.Instance.searchNo != number)
				_imageObj.GetComponent<Image>().color = offColor;
		}
		//このスプライトじゃないなら
		else if (SingletonMonoBehaviour<ActionManager>.Instance.choiceNo != number && SingletonMonoBehaviour<ActionManager>.Instance.searchNo != number)
		{
			// `Random.Range` on ints excludes the upper bound, so the sound comes from `SE_Choice`
			// indexes 1 to 6. Index 0 is kept for unchoosing.
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Choice[UnityEngine.Random.Range(1, 7)]);
			SingletonMonoBehaviour<ActionManager>.Instance.choiceNo = number;
			foreach (Transform itemObj in itemBox.transform)
				if (itemObj.GetComponent<ImageInfo>().number != SingletonMonoBehaviour<ActionManager>.Instance.searchNo)
					itemObj.GetComponent<ImageInfo>().image.color = offColor;
			_imageObj.GetComponent<Image>().color = onColor;
		}
	}
}
