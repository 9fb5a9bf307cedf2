/*
 * Turns presses of the primary mouse button or touch into gestures each frame. On press it fixes
 * the frontmost UI object under the pointer. While the press is held, the first large enough
 * movement becomes a horizontal flick or a vertical swipe, and 0.4 s without such movement becomes
 * a hold. Release with none of these is a tap. Each gesture is dispatched by the touched object's
 * tag to GameManager or ActionManager. isFlick and isHold latch so one press yields one gesture;
 * Init clears them at press and release.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using UnityStandardAssets.ImageEffects;
using System.Linq;

public class TouchManager : SingletonMonoBehaviour<TouchManager>
{
	/// <summary>
	/// isFlick is set by flicks and by both swipes; together with isHold it stops further gesture
	/// checks and the tap until the next press.
	/// </summary>
	[ReadOnly]
	public bool isFlick;          // flick状態を表すbool値
	[ReadOnly]
	public bool isHold;          // hold状態を表すbool値
	[ReadOnly]
	public GameObject touchObj;
	[ReadOnly]
	public bool noTouchSE;

	private Vector3 touchDownPos; //タップした位置を保存する
	private Vector3 swipeDist;    // swipeの移動量
	/// <summary>
	/// Set in Start to a twentieth of the screen width: 54 px on a 1080-px-wide screen.
	/// </summary>
	private float swipeThreshold;   // swipeを認識するのに必要な移動距離
	private float holdTimer;

	[SerializeField] private ParticleSystem tapEffect;
	[SerializeField] private Camera particleCamera;

	private void TapEffect()
	{
		Vector3 pos = particleCamera.ScreenToWorldPoint(Input.mousePosition + particleCamera.transform.forward * 10);   // タップした位置をワールド座標に変換
		tapEffect.transform.position = pos;  //エフェクトをワールド座標に配置
		tapEffect.Emit(1);         // パーティクル出現
	}
	void Start()
	{
		swipeThreshold = Screen.width / 20f;
	}

	void Update()
	{
		// Input is ignored entirely in the Stop and Finish states, releases included.
		if (GameManager.Instance.state == GameManager.State.Stop || GameManager.Instance.state == GameManager.State.Finish)
			return;

		// タップを始めた瞬間
		if (Input.GetMouseButtonDown(0))
		{
			Init();
			touchDownPos = Input.mousePosition;
			// The touched object is fixed for the whole press. A press that hits no UI object
			// gives null, which disables flick, swipe, hold and tap.
			touchObj = GetUIObject(touchDownPos);
		}

		if (Input.GetMouseButton(0))
		{
			if (isFlick == false && isHold == false && touchObj != null)
			{
				// 移動量 = マウスの現在位置(Input.mousePosition) - タッチし始めた位置(touchDownPos)
				this.swipeDist = Input.mousePosition - this.touchDownPos;

				// Horizontal movement is checked first, so a diagonal drag past the threshold is a
				// flick. On a 1080-px screen, moving 60 px left and 70 px down calls Flick(false).
				// Screen y grows upward, so a negative y means a downward swipe.
				if (Mathf.Abs(swipeDist.x) > this.swipeThreshold)
				{
					//右フリック
					Flick(swipeDist.x >= 0);
				}
				else if (swipeDist.y < -this.swipeThreshold)    //swipeしていて、左右の移動量が認識できる数値より大きくなくて、縦の移動が認識できる数値より小さかったら
				{
					//スワイプ：下みたいな
					SwipeDown(touchObj);
				}
				else if (swipeDist.y > this.swipeThreshold)
				{
					//スワイプ：上
					SwipeUp(touchObj);
				}
				else
				{
					// タッチしている時間
					holdTimer += Time.deltaTime;
					if (holdTimer >= 0.4f)
					{
						//長押し判定
						Hold();
					}
				}
			}

			if (isHold)
			{
				//ドラッグ中、カーソル下にアイテムがあればそのアイテムをホールドする
				GameObject obj = GetUIObject(Input.mousePosition);
				// While a hold lasts, any item dragged over is held too, unless it carries an
				// iTween component, meaning it is still tweening.
				if (obj != null && obj.tag == "Item" && !obj.GetComponent<iTween>())
				{
					GameManager.Instance.HoldItem(obj, true);
				}
			}
		}

		// タップを離すと行う処理
		if (Input.GetMouseButtonUp(0))
		{
			// A tap needs no latched gesture and horizontal drift under the threshold; swipeDist
			// is the value from the last held frame.
			if (isFlick == false && isHold == false && touchObj != null && Mathf.Abs(this.swipeDist.x) < this.swipeThreshold)
			{
				Tap();
			}
			Init();
		}
	}

	void Init()
	{
		this.isFlick = false;
		this.isHold = false;
		this.touchObj = null;
		this.holdTimer = 0;
	}

	void Flick(bool _toRight)
	{
		Debug.Log((_toRight ? "右" : "左") + "フリック");
		this.isFlick = true;

		// UI flicks scroll the menu opposite to the flick direction, and Edge flicks open the
		// menu, both regardless of searchNo. Scene objects ignore flicks while searchNo is
		// non-zero.
		switch (this.touchObj.tag)
		{
			case "UI":
				GameManager.Instance.ScrollMenu(!_toRight);
				break;
			case "Edge":
				GameManager.Instance.OpenMenu();
				break;
			default:
				if (ActionManager.Instance.searchNo != 0)
					return;

				if (this.touchObj.tag == "Action")
				{
					if (GameManager.Instance.currentViewObj.tag == "Flick")
					{
						// In a Flick view, an Action child is swapped for its parent, and a flick on
						// it turns the view as a flick on the wall does.
						this.touchObj = this.touchObj.transform.parent.gameObject;
						if (this.touchObj.tag == "Flick")
							GameManager.Instance.ChangeDirection(_toRight);
					}
					else
					{
						ActionManager.Instance.Flick(this.touchObj, _toRight);
					}
				}
				else
				{
					// Outside a Flick view, flicks on non-Action objects do nothing. A Zoom child
					// stands in for its parent, so flicking on it still turns a Flick view.
					if (GameManager.Instance.currentViewObj.tag != "Flick")
						return;

					if (this.touchObj.tag == "Zoom")
						this.touchObj = this.touchObj.transform.parent.gameObject;

					if (this.touchObj.tag == "Flick")
					{
						this.isFlick = true;
						GameManager.Instance.ChangeDirection(_toRight);
					}
				}
				break;
		}
	}

	void Tap()
	{
		// noTouchSE is cleared before dispatch; if it is true afterwards, the touch sound is
		// skipped once and the flag is cleared again.
		noTouchSE = false;
		Debug.Log(touchObj.name + "(" + touchObj.tag + ")をタップ");

		TapEffect();
		if (this.touchObj.tag == "Item")
		{
			GameManager.Instance.TapItem(this.touchObj);
		}
		else if (this.touchObj.tag == "ItemAction")
		{
			ActionManager.Instance.Action(this.touchObj);
		}
		else if (this.touchObj.tag == "UI")
		{
			switch (this.touchObj.name)
			{
				case "HintCard":
					GameManager.Instance.FlipCard(360, 2);
					break;
			}
		}
		else
		{
			// Item, ItemAction and UI taps always run. Other tags are ignored during a search or
			// when the object is not under the current view.
			if (ActionManager.Instance.searchNo != 0)
				return;

			if (!this.touchObj.transform.IsChildOf(GameManager.Instance.currentViewObj.transform))
				return;

			switch (this.touchObj.tag)
			{
				case "Zoom":
					GameManager.Instance.CloseUp(this.touchObj);
					break;
				case "Action":
					ActionManager.Instance.Action(this.touchObj);
					break;
			}
		}

		if (noTouchSE)
		{
			noTouchSE = false;
		}
		else
		{
			SoundManager.Instance.PlaySE(SoundManager.Instance.SE_Touch);
		}
	}

	// 下スワイプ→下向かせる
	// 上スワイプ→ズームやアクション
	void SwipeDown(GameObject _obj)
	{
		Debug.Log("スワイプダウン" + _obj);
		this.isFlick = true;

		GameObject parentObj = GameManager.Instance.currentViewObj;

		if (this.touchObj.tag == "UI")
		{
			GameManager.Instance.OpenMenu();
			return;
		}

		// While an item is shown, it replaces the current view as the object the swipe must land
		// on or inside.
		if (GameManager.Instance.currentItemObj != null)
		{
			parentObj = GameManager.Instance.currentItemObj;
		}
		if (_obj != parentObj && !_obj.transform.IsChildOf(parentObj.transform))
		{
			return;
		}

		// A down swipe on an item acts only during a search, and on a zoom only outside one; other
		// parent tags do nothing.
		switch (parentObj.tag)
		{
			case "Item":
				if (ActionManager.Instance.searchNo != 0)
				{
					SoundManager.Instance.PlaySE(SoundManager.Instance.SE_SearchOff);

					GameManager.Instance.DownItem(parentObj);
				}
				break;
			case "Zoom":
				if (ActionManager.Instance.searchNo == 0)
				{
					GameManager.Instance.CloseDown(parentObj);
				}
				break;
		}
	}

	void SwipeUp(GameObject _obj)
	{
		Debug.Log("スワイプアップ" + _obj);
		this.isFlick = true;

		GameObject parentObj = GameManager.Instance.currentViewObj;

		// Only objects inside the current view count, and only outside a search; ActionManager
		// receives the object's name, not the object.
		if (_obj != parentObj && !_obj.transform.IsChildOf(parentObj.transform))
		{
			return;
		}
		if (ActionManager.Instance.searchNo == 0)
		{
			ActionManager.Instance.Up(_obj.name);
		}
	}

	void Hold()
	{
		Debug.Log("ホールド");
		this.isHold = true;

		// Other tags still set isHold, which blocks the tap and enables the drag-hold of items in
		// Update.
		switch (this.touchObj.tag)
		{
			case "Item":
				GameManager.Instance.HoldItem(this.touchObj, true);
				break;
			case "Action":
				ActionManager.Instance.Hold(this.touchObj);
				break;
		}
	}

	//ヒットオブジェクトが何らかのUIだった時にGameObjectを返す
	GameObject GetUIObject(Vector2 _pos)
	{
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		pointer.position = _pos;
		List<RaycastResult> result = new List<RaycastResult>();
		// pointer(タップした位置の座標)配下のUIを探索して、resultに見つかったものを詰める.
		EventSystem.current.RaycastAll(pointer, result);

		// UIの部品数が0より大きければ、何らかの部品がヒットしている.
		if (0 < result.Count)
		{
			// RaycastAll sorts its results, so index 0 is the frontmost hit.
			return result[0].gameObject;
		}
		// どのUIもヒットしなかった場合はnullを返す.
		return null;
	}
}
