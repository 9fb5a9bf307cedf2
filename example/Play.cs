// Typed touches: one command a line, each followed by enough frames for the game to react.
// Screen coordinates are pixels from the bottom left, as Unity's Input.mousePosition.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Play
{
    /// <summary>
    /// Seconds of frames run after each touch, key, pause change and web message, so that the
    /// game's reaction has played out before the next command reads the screen.
    /// </summary>
    public const float ReactSeconds = 0.6f;

    /// <summary>Active objects named NAME, or PARENT/NAME; NAME:K picks the K-th object of that name in
    /// hierarchy order, counting the hidden ones too, so that numbering stays fixed.</summary>
    public static List<GameObject> FindAll(string spec)
    {
        // A trailing :K counts as an index only if the colon is not first and the rest is an
        // integer: "btnChapter1:1" gives k = 1 and spec "btnChapter1", while "a:b" stays a whole
        // name.
        int k = -1, colon = spec.LastIndexOf(':');
        if (colon > 0 && int.TryParse(spec.Substring(colon + 1), out int n)) { k = n; spec = spec.Substring(0, colon); }
        var parts = spec.Split('/');
        // Parts are matched from the last one upwards, so "ChapterPopUp/btnChapter1" needs a
        // btnChapter1 with that direct parent, and the path need not reach the root.
        var found = Stage.Hierarchy().Where(g => Matches(g.transform, parts, parts.Length - 1)).ToList();
        // The index is applied before the active filter, so a K that lands on a hidden object
        // gives an empty list, not the next active one.
        return (k < 0 ? found : found.Skip(k).Take(1)).Where(g => g.activeInHierarchy).ToList();
    }
    /// <summary>
    /// Each step checks parts[i] against t and parts[i - 1] against its parent; running out of
    /// parents first fails the match.
    /// </summary>
    static bool Matches(Transform t, string[] parts, int i) =>
        t != null && t.name == parts[i] && (i == 0 || Matches(t.parent, parts, i - 1));

    /// <summary>The topmost active object of that name (the last one drawn).</summary>
    public static GameObject Find(string spec) => FindAll(spec).LastOrDefault();

    /// <summary>
    /// Adds half the screen to the world centre, taking world units as pixels with the origin at
    /// the screen centre: on 640x1136, (0, 250) gives (320, 818).
    /// </summary>
    public static Vector2 ScreenPoint(GameObject g)
    {
        Vector3 w = g.transform is RectTransform rt ? rt.WorldCentre() : g.transform.position;
        return new Vector2(w.x + Screen.width / 2f, w.y + Screen.height / 2f);
    }
    static bool OnScreen(Vector2 p) => p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
    /// <summary>
    /// The cast throws for objects without a RectTransform, so the where command checks first;
    /// absolute values keep mirrored scales positive.
    /// </summary>
    public static Vector2 ScreenSize(GameObject g)
    {
        var rt = (RectTransform)g.transform;
        Vector3 s = rt.lossyScale;
        return new Vector2(Math.Abs(rt.sizeDelta.x * s.x), Math.Abs(rt.sizeDelta.y * s.y));
    }

    /// <summary>
    /// Two tokens that start with a number make a point; otherwise a[i] names an object, and with
    /// no tokens left the point is the screen centre. "tap 100 200" taps (100, 200), but "tap 100"
    /// alone looks for an object named 100.
    /// </summary>
    static Vector2 Point(string[] a, int i)
    {
        if (a.Length > i + 1 && float.TryParse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
            return new Vector2(x, float.Parse(a[i + 1], CultureInfo.InvariantCulture));
        if (a.Length > i)
        {
            // Program prints the message of an ArgumentException and the session goes on.
            var g = Find(a[i]) ?? throw new ArgumentException("no active object named " + a[i]);
            var p = ScreenPoint(g);
            if (!OnScreen(p)) throw new ArgumentException(a[i] + " is off the screen");
            return p;
        }
        return new Vector2(Screen.width / 2f, Screen.height / 2f);
    }

    /// <summary>
    /// Press and release both go in before any frame runs, so the game sees a tap with no movement
    /// in between.
    /// </summary>
    public static void Tap(Vector2 p) { Stage.Press(p.x, p.y); Stage.Release(); Stage.Run(ReactSeconds); }
    public static void Tap(string name) => Tap(Point(new[] { name }, 0));
    /// <summary>
    /// Half a second of frames between press and release makes this a long press.
    /// </summary>
    public static void Hold(Vector2 p) { Stage.Press(p.x, p.y); Stage.Run(0.5f); Stage.Release(); Stage.Run(ReactSeconds); }
    public static void Swipe(string dir, Vector2 from)
    {
        // Any direction other than up, down or left means right. "swipe down" from (320, 568)
        // moves through (320, 468) to (320, 368).
        var d = dir == "up" ? new Vector2(0, 200) : dir == "down" ? new Vector2(0, -200) : dir == "left" ? new Vector2(-200, 0) : new Vector2(200, 0);
        Drag(from, from + d * 0.5f, from + d);
    }
    /// <summary>
    /// Needs at least one point: the first is pressed, each later one is a move, and the release
    /// comes after the last.
    /// </summary>
    public static void Drag(params Vector2[] points)
    {
        Stage.Press(points[0].x, points[0].y);
        foreach (var p in points.Skip(1)) Stage.Move(p.x, p.y);
        Stage.Release();
        Stage.Run(ReactSeconds);
    }

    /// <summary>Runs one typed command; false when the session ends.</summary>
    public static bool Run(string line)
    {
        // A null separator array splits on any whitespace; RemoveEmptyEntries drops the gaps
        // between runs of spaces.
        var a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing and keep the session running.
        if (a.Length == 0 || a[0].StartsWith("#")) return true;
        switch (a[0])
        {
            case "tap": Tap(Point(a, 1)); break;
            case "hold": Hold(Point(a, 1)); break;
            case "swipe": Swipe(a[1], Point(a, 2)); break;
            case "drag":
                var pts = new List<Vector2>();
                // Tokens are read in pairs: "drag 100 200 300 400" gives (100, 200) and then (300,
                // 400).
                for (int i = 1; i + 1 < a.Length; i += 2) pts.Add(Point(a, i));
                Drag(pts.ToArray());
                break;
            case "where":
                // Reversed so that the topmost object, the one Find and tap would pick, is printed
                // first; non-UI objects get size 0x0.
                foreach (var g in FindAll(a[1]).AsEnumerable().Reverse())
                {
                    Vector2 c = ScreenPoint(g), s = g.transform is RectTransform ? ScreenSize(g) : Vector2.zero;
                    Console.WriteLine($"{Path(g)} at {c.x:F0} {c.y:F0} size {s.x:F0}x{s.y:F0}");
                }
                break;
            // Only Escape is sent, whatever follows the command.
            case "key": Stage.Key(KeyCode.Escape); Stage.Run(ReactSeconds); break;
            case "wait": Stage.Run(float.Parse(a[1], CultureInfo.InvariantCulture)); break;
            case "background": Stage.Pause(true); Stage.Run(ReactSeconds); break;
            case "foreground": Stage.Pause(false); Stage.Run(ReactSeconds); break;
            // Changes reachability only; no frames run until the next command.
            case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
            case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
            case "web":
                // A missing object gives an empty array, so only the frames run; any word other
                // than close is handed to Receive.
                foreach (var view in GameObject.Find(a[1])?.GetComponents<UniWebView>() ?? new UniWebView[0])
                    if (a[2] == "close") view.Close(); else view.Receive(a[2]);
                Stage.Run(ReactSeconds);
                break;
            case "screen": Console.Write(Shown()); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
        // The session also ends once Stage reports a quit request.
        return !Stage.QuitRequested;
    }

    /// <summary>
    /// Builds the full path from the root, which FindAll accepts back as a spec.
    /// </summary>
    static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

    /// <summary>The shown UI objects in draw order, then the BGM, the web views and the ads showing.</summary>
    public static string Shown()
    {
        var sb = new System.Text.StringBuilder();
        sb.AppendLine("scene " + Stage.SceneName);
        foreach (var g in Stage.Hierarchy().Where(g => g.activeInHierarchy))
        {
            var gr = g.GetComponent<Graphic>();
            if (gr == null || !gr.enabled) continue;
            float alpha = gr.color.a;
            // Multiplies in every CanvasGroup alpha up to the root: an Image at 0.6 under a group
            // at 0.5 prints a=0.30.
            for (var t = g.transform; t != null; t = t.parent) alpha *= t.gameObject.GetComponent<CanvasGroup>()?.alpha ?? 1;
            string text = gr is Text tx ? tx.text.Replace("\n", " ") : "";
            string sprite = gr is Image im && im.sprite != null ? im.sprite.name : "";
            // Skipped when nearly invisible, when the centre is off the screen, or when a Text has
            // no words.
            if (alpha <= 0.01f || !OnScreen(ScreenPoint(g)) || (gr is Text && text == "")) continue;
            // Replace narrows the gaps that an empty sprite or text leaves, and TrimEnd drops the
            // trailing space.
            sb.AppendLine($"  {g.name} [{g.tag}] {sprite} {(text != "" ? "\"" + text + "\"" : "")} a={alpha:F2}".Replace("  ", " ").TrimEnd());
        }
        // With no SoundManager the line reads BGM none.
        var bgm = SoundManager.Instance?.audioBGM;
        sb.AppendLine("BGM " + (bgm != null && bgm.isPlaying ? bgm.clip.name : "none"));
        // Web views are gathered from the whole hierarchy, which also counts hidden objects.
        foreach (var v in Stage.Hierarchy().SelectMany(g => g.GetComponents<UniWebView>()).Where(v => v.isShowing))
            sb.AppendLine("web view " + v.name + " showing " + v.url);
        // Any ad that is neither a banner nor an interstitial is listed as a rectangle.
        foreach (var ad in GoogleMobileAds.Api.AdView.Showing)
            sb.AppendLine("ad " + (ad is GoogleMobileAds.Api.BannerView ? "banner" : ad is GoogleMobileAds.Api.InterstitialAd ? "interstitial" : "rectangle") + " showing");
        return sb.ToString();
    }
}
