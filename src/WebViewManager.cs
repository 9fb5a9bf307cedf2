/*
 * Runs the app's web views. In the Title scene it shows a top banner and an icon banner, but only
 * when the device is not flagged iPad-size and the network is reachable. In Main it preloads a
 * full-screen walkthrough page, which OpenWebView slides in from the right once loaded. All views
 * share OnReceivedMessage, and closing the full view from the page or through a "close" message
 * also calls GameManager.PauseAd.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WebViewManager : SingletonMonoBehaviour<WebViewManager>
{
	UniWebView fullView;
	UniWebView[] bannerView;
	bool isWebViewReady;

	// Use this for initialization
	void Start()
	{
		//読み込まれているシーンを確認
		Scene loadScene = SceneManager.GetActiveScene();

		switch (loadScene.name)
		{
			case "Title":
				// On iPad-size screens no banners are made and bannerView stays null, which
				// CloseBannerView checks for.
				if (DontDestroyManager.Instance.isiPadSize)
				{
					Debug.Log("アスペクト比が足りないためトップバナーは表示しません");
					return;
				}
				//インターネットに繋がっていたら
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{
					//バナー表示
					bannerView = new UniWebView[0];
					DisplayBannerView(DataManager.Instance.url_topBanner, TopBannerInsets());
					DisplayBannerView(DataManager.Instance.url_iconBanner, IconBannerInsets());
				}
				break;
			case "Main":
				PrepareFullView();
				break;
		}

	}
	#region バナー広告
	public void DisplayBannerView(string _url, UniWebViewEdgeInsets _insets)
	{
		// Both banners look up the same name, so they become two UniWebView components on one
		// GameObject.
		GameObject go = GameObject.Find("bannerView");
		if (go == null)
		{
			go = new GameObject("bannerView");
		}
		var _bannerView = go.AddComponent<UniWebView>();
		_bannerView.OnReceivedMessage += OnReceivedMessage;
		_bannerView.SetBackgroundColor(Color.clear);
		_bannerView.insets = _insets;
		_bannerView.OnLoadComplete += (UniWebView view, bool success, string errorMessage) =>
		{
			if (success)
			{
				// A banner is shown only after its page loads; a failed load leaves it hidden and
				// only logged.
				_bannerView.Show();
				Debug.Log("ウェブビューを表示");
			}
			else
			{
				Debug.Log("ウェブビューが表示できません: " + errorMessage);
			}
		};
		_bannerView.Load(_url);

		System.Array.Resize(ref bannerView, bannerView.Length + 1);
		bannerView[bannerView.Length - 1] = _bannerView;
	}
	// 指定されたウェブビューを非表示
	public void CloseBannerView()
	{
		if (bannerView != null)
		{
			for (int i = 0; i < bannerView.Length; i++)
			{
				if (bannerView[i] != null)
				{
					// Banners are hidden, not destroyed.
					bannerView[i].Hide();
				}
			}
		}
	}
	#endregion
	#region フルスクリーンビュー
	private void PrepareFullView()
	{
		GameObject go = GameObject.Find("fullView");
		if (go == null)
		{
			go = new GameObject("fullView");
		}
		fullView = go.AddComponent<UniWebView>();
		fullView.OnReceivedMessage += OnReceivedMessage;

		fullView.insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
		fullView.OnLoadComplete += (UniWebView view, bool success, string errorMessage) =>
		{
			if (success)
			{
				isWebViewReady = true;
			}
			else
			{
				Debug.Log("ウェブビューが表示できません: " + errorMessage);
			}
		};

		fullView.OnWebViewShouldClose += (UniWebView view) =>
		{
			// Returning false keeps the view and its loaded page; it is hidden to the right
			// instead, so OpenWebView can show it again.
			fullView.Hide(true, UniWebViewTransitionEdge.Right, 0.4f, () =>
			{
				Debug.Log("Hide Finished.");
			});
			fullView.HideToolBar(true);

			GameManager.Instance.PauseAd();
			//trueで閉じる falseで閉じない
			return false;
		};
		fullView.Load(DataManager.Instance.url_walkthrough);
	}
	public void OpenWebView()
	{
		// Until a load has succeeded, this call only reloads the page. The page appears on a later
		// call, once OnLoadComplete has set the flag.
		if (isWebViewReady)
		{
			fullView.Show(true, UniWebViewTransitionEdge.Right, 0.4f, () =>
			{
				Debug.Log("Show Finished.");
			});
			fullView.ShowToolBar(true);
			Debug.Log("ウェブビューを表示");
		}
		else
		{
			fullView.Load(DataManager.Instance.url_walkthrough);
		}
	}
	#endregion
	// バナーサイズ
	public UniWebViewEdgeInsets TopBannerInsets()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Banner height scales a 640x150 layout to the screen width, and the bottom inset
			// keeps the banner at the top. On a 1080x1920 screen, 1080/640*150 gives 253, so the
			// inset is 1667, or (1920-253)/2 = 833 on iPhone.
			return new UniWebViewEdgeInsets(0, 0, (Screen.height - (int)(Screen.width / 640f * 150f)) / 2, 0);
		}
		return new UniWebViewEdgeInsets(0, 0, Screen.height - (int)(Screen.width / 640f * 150f), 0);
	}
	public UniWebViewEdgeInsets IconBannerInsets()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// The icon banner is 120 high in the same layout and sits at the bottom via the top
			// inset. On 1080x1920 it is 202 high with an inset of 1718, halved on iPhone.
			return new UniWebViewEdgeInsets((Screen.height - (int)(Screen.width / 640f * 120f)) / 2, 0, 0, 0);
		}
		return new UniWebViewEdgeInsets(Screen.height - (int)(Screen.width / 640f * 120f), 0, 0, 0);
	}
	/// <summary>
	/// メッセージを受け取ったコールバック
	/// </summary>
	private void OnReceivedMessage(UniWebView _webView, UniWebViewMessage message)
	{
		switch (message.path)
		{
			case "open":
				// An "open" message appends its url argument to a fixed prefix and opens the
				// result outside the app; "close" hides the full view exactly as
				// OnWebViewShouldClose does.
				string url = message.args["url"];
				Debug.Log(url);
				Application.OpenURL("https://goo.gl/" + url);
				break;
			case "close":
				fullView.Hide(true, UniWebViewTransitionEdge.Right, 0.4f, () =>
				{
					Debug.Log("Hide Finished.");
				});
				fullView.HideToolBar(true);
				GameManager.Instance.PauseAd();
				break;
			default:
				break;
		}
	}
}
