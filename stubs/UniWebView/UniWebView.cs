// Plain stand-in for the UniWebView plug-in (a web view): no page is drawn. Load reports
// OnLoadComplete on the next frame (success unless offline); Show and Hide call their completion
// callbacks; a page's message (e.g. uniwebview://open?url=abc) reaches OnReceivedMessage through
// Receive, and the view's own close button through Close.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UniWebViewTransitionEdge { None, Top, Left, Bottom, Right }

public struct UniWebViewEdgeInsets
{
    public int top, left, bottom, right;
    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) { top = aTop; left = aLeft; bottom = aBottom; right = aRight; }
}

public struct UniWebViewMessage
{
    public string rawMessage { get; }
    public string scheme { get; }
    public string path { get; }
    public Dictionary<string, string> args { get; }

    /// <summary>Parses scheme://path?key=value&amp;key=value.</summary>
    public UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        args = new Dictionary<string, string>();
        int sep = rawMessage.IndexOf("://", StringComparison.Ordinal);
        scheme = sep < 0 ? "" : rawMessage.Substring(0, sep);
        string rest = sep < 0 ? rawMessage : rawMessage.Substring(sep + 3);
        int q = rest.IndexOf('?');
        path = Uri.UnescapeDataString(q < 0 ? rest : rest.Substring(0, q)).TrimEnd('/');
        if (q < 0) return;
        foreach (var pair in rest.Substring(q + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
            args[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
        }
    }
}

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    public UniWebViewEdgeInsets insets;
    public string url { get; private set; }
    public bool isShowing { get; private set; }
    public bool toolBarShowing { get; private set; }
    public Color backgroundColor { get; private set; } = Color.white;

    public void SetBackgroundColor(Color color) => backgroundColor = color;
    public void Load(string aUrl)
    {
        url = aUrl;
        Stage.Later(() =>
        {
            bool online = Application.internetReachability != NetworkReachability.NotReachable;
            OnLoadComplete?.Invoke(this, online, online ? null : "The Internet connection appears to be offline.");
        });
    }
    /// <summary>
    /// The fade, edge and duration are ignored, here and in Hide, and finishAction runs at once,
    /// while the real view runs it after its transition ends.
    /// </summary>
    public void Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        isShowing = true;
        finishAction?.Invoke();
    }
    public void Hide(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        isShowing = false;
        finishAction?.Invoke();
    }
    public void ShowToolBar(bool animate) => toolBarShowing = true;
    public void HideToolBar(bool animate) => toolBarShowing = false;

    /// <summary>A message sent by the page, such as uniwebview://close.</summary>
    public void Receive(string rawMessage) => OnReceivedMessage?.Invoke(this, new UniWebViewMessage(rawMessage));
    /// <summary>The view's own close button: hidden and destroyed unless a handler returns false.</summary>
    public void Close()
    {
        if (OnWebViewShouldClose == null || OnWebViewShouldClose(this)) { isShowing = false; Destroy(this); }
    }
}
