/*
 * Wraps GameManager.baseObj pages in an endless horizontal strip. The pages start side by side,
 * 640 units apart. Each frame, whichever page has scrolled out on one side is moved to the far end
 * of the other. diffPreFramePosition and currentItemNo track how far the strip has been recycled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/**
 * 無限スクロールを実現するクラス
 */
public class InfinityScroll : UIBehaviour {

	/** アイテムリスト */
	[System.NonSerialized]
	public LinkedList<RectTransform> itemList = new LinkedList<RectTransform>();
	/** アイテム幅 */
	private float itemWidth = 640f;
	/** レクトトランスフォーム */
	private RectTransform rectTransform;

	/** 前フレームの座標 */
	protected float diffPreFramePosition;
	/** 現在のアイテム番号 */
	protected int currentItemNo;

	/**
	 * スタート
	 */
	protected override void Start() {
		// レクトトランスフォーム取得
		rectTransform = GetComponent<RectTransform>();

		// 1ページ目をリストに追加
		for (int i = 0; i < SingletonMonoBehaviour<GameManager>.Instance.baseObj.Length; i++)
		{
			RectTransform rt = SingletonMonoBehaviour<GameManager>.Instance.baseObj[i].GetComponent<RectTransform>();
			// Page i starts at x = 640 × i, so three pages sit at 0, 640 and 1280.
			rt.anchoredPosition = new Vector2(itemWidth * i, 0f);
			itemList.AddLast(rt);
			rt.gameObject.SetActive(true);
		}
	}

	/**
	 * 更新
	 */
	void Update() {

		// 左の制限を超えたら
		while (this.rectTransform.anchoredPosition.x - diffPreFramePosition < -itemWidth * 2f) {
			// 前の座標を移動
			diffPreFramePosition -= itemWidth;

			// 先頭アイテム取得
			RectTransform item = itemList.First.Value;
			// 先頭アイテムを削除してリスト末尾に追加
			itemList.RemoveFirst();
			itemList.AddLast(item);

			// 先頭アイテムを末尾に追加
			float posX = itemWidth * SingletonMonoBehaviour<GameManager>.Instance.baseObj.Length + itemWidth * currentItemNo;
			// With 3 pages and no shift yet, content at x = −1300 is below −1280. The first page
			// moves to 640 × (3 + 0) = 1920, and the offset becomes −660.
			item.anchoredPosition = new Vector2(posX, 0f);
			// アイテム番号加算
			currentItemNo++;
		}
		// 右の制限を超えたら
		while (this.rectTransform.anchoredPosition.x - diffPreFramePosition > -itemWidth) {
			// 前の座標を移動
			diffPreFramePosition += itemWidth;

			// 末尾アイテム取得
			RectTransform item = itemList.Last.Value;
			// 末尾アイテムを削除してリスト先頭に追加
			itemList.RemoveLast();
			itemList.AddFirst(item);

			// アイテム番号減算
			currentItemNo--;

			// 末尾アイテムを先頭に追加
			float posX = itemWidth * currentItemNo;
			// The last page moves just before the first. If content starts at x = 0, this runs
			// once on the first frame and puts a page at −640.
			item.anchoredPosition = new Vector2(posX, 0f);
		}

	}

}
