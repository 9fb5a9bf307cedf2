// Stand-in for the iTween tweening library (an outside package): MoveTo, MoveFrom, ScaleTo, ScaleFrom,
// RotateTo, ValueTo, Stop and Hash as the game calls them. Tweens really run on Time.deltaTime after
// "delay", with the named easing; keys are case-insensitive; a tween ends exactly on its target and
// its iTween component is removed then. Own code, written from the game's calls.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInExpo, easeOutExpo, easeInOutExpo, easeInBack, easeOutBack, easeInOutBack }
    public enum LoopType { none, loop, pingPong }

    internal string type;
    Hashtable args;
    float duration, delay, elapsed;
    EaseType ease = EaseType.easeOutExpo;
    LoopType loop = LoopType.none;
    bool isLocal, begun, fromMode;
    Vector3 startV, endV;
    object startO, endO;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        // An odd trailing argument is dropped here without notice, while iTween's own Hash logs an
        // error and returns null when given an odd number of arguments.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "move", false);
    public static void MoveFrom(GameObject target, Hashtable args) => Launch(target, args, "move", true);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, "scale", false);
    public static void ScaleFrom(GameObject target, Hashtable args) => Launch(target, args, "scale", true);
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, "rotate", false);
    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, "value", false);

    public static void Stop(GameObject target, string type)
    {
        foreach (var t in target.GetComponents<iTween>()) if (t.type == type) Stage.RemoveComponent(t);
    }
    public static void Stop(GameObject target)
    {
        foreach (var t in target.GetComponents<iTween>()) Stage.RemoveComponent(t);
    }

    static Hashtable Keys(Hashtable h)
    {
        if (h == null) return Hash();
        var c = Hash();
        foreach (DictionaryEntry e in h) c[e.Key] = e.Value;
        return c;
    }
    static float F(object o) => Convert.ToSingle(o);
    static T Enum<T>(object o, T fallback) where T : struct =>
        o is T t ? t : o is string s && System.Enum.TryParse(s, true, out T p) ? p : fallback;

    static void Launch(GameObject target, Hashtable raw, string type, bool from)
    {
        var a = Keys(raw);
        Stop(target, type);
        var tw = target.AddComponent<iTween>();
        tw.type = type;
        tw.args = a;
        tw.duration = a.ContainsKey("time") ? F(a["time"]) : 1f;
        tw.delay = a.ContainsKey("delay") ? F(a["delay"]) : 0f;
        tw.ease = Enum(a["easetype"], EaseType.easeOutExpo);
        tw.loop = Enum(a["looptype"], LoopType.none);
        tw.isLocal = a.ContainsKey("islocal") && (bool)a["islocal"];
        tw.fromMode = from;
        if (from) { tw.Capture(); tw.Apply(0); }
    }

    Vector3 Current()
    {
        switch (type)
        {
            case "move": return isLocal ? transform.localPosition : transform.position;
            case "scale": return transform.localScale;
            default: return isLocal ? transform.localEulerAngles : transform.eulerAngles;
        }
    }
    Vector3 Given(Vector3 v)
    {
        if (args.ContainsKey("x")) v.x = F(args["x"]);
        if (args.ContainsKey("y")) v.y = F(args["y"]);
        if (args.ContainsKey("z")) v.z = F(args["z"]);
        return v;
    }
    void Capture()
    {
        begun = true;
        if (type == "value") { startO = args["from"]; endO = args["to"]; return; }
        var now = Current();
        if (fromMode) { startV = Given(now); endV = now; }
        else { startV = now; endV = Given(now); }
        if (type == "rotate")
            for (int i = 0; i < 3; i++) endV = Set(endV, i, Get(startV, i) + Mathf.DeltaAngle(Get(startV, i), Get(endV, i)));
    }
    static float Get(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
    static Vector3 Set(Vector3 v, int i, float f) { if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f; return v; }

    void Apply(float e)
    {
        if (type == "value")
        {
            object value;
            if (startO is Color c0) { var c1 = (Color)endO; value = new Color(c0.r + (c1.r - c0.r) * e, c0.g + (c1.g - c0.g) * e, c0.b + (c1.b - c0.b) * e, c0.a + (c1.a - c0.a) * e); }
            else if (startO is Vector3 v0) value = v0 + ((Vector3)endO - v0) * e;
            else if (startO is Vector2 w0) value = w0 + ((Vector2)endO - w0) * e;
            else value = F(startO) + (F(endO) - F(startO)) * e;
            var receiver = args["onupdatetarget"] as GameObject ?? gameObject;
            if (args["onupdate"] is string m) receiver.SendMessage(m, value);
            return;
        }
        var v = startV + (endV - startV) * e;
        switch (type)
        {
            case "move": if (isLocal) transform.localPosition = v; else transform.position = v; break;
            case "scale": transform.localScale = v; break;
            default: if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
        }
    }

    void Update()
    {
        if (delay > 0) { delay -= Time.deltaTime; if (delay > 0) return; }
        if (!begun) Capture();
        elapsed += Time.deltaTime;
        float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        if (t < 1) { Apply(Ease(ease, t)); return; }
        Apply(1);
        if (loop != LoopType.none)
        {
            elapsed = 0;
            if (loop == LoopType.pingPong) { (startV, endV) = (endV, startV); (startO, endO) = (endO, startO); }
            else Apply(0);
            return;
        }
        Stage.RemoveComponent(this);
        if (args["oncomplete"] is string done) (args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(done, args["oncompleteparams"]);
    }

    static float Ease(EaseType type, float t)
    {
        const float s = 1.70158f, s2 = s * 1.525f;
        switch (type)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return 1 - (1 - t) * (1 - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
            case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
            case EaseType.easeInExpo: return (float)Math.Pow(2, 10 * (t - 1));
            case EaseType.easeOutExpo: return 1 - (float)Math.Pow(2, -10 * t);
            case EaseType.easeInOutExpo: return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, -20 * t + 10)) / 2;
            case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
            case EaseType.easeOutBack: { float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
            default:
                {
                    float u = t * 2;
                    if (u < 1) return 0.5f * (u * u * ((s2 + 1) * u - s2));
                    u -= 2;
                    return 0.5f * (u * u * ((s2 + 1) * u + s2) + 2);
                }
        }
    }
}

/// <summary>A tween call as iTweenExtention.SerialPlay takes it, e.g. iTween.RotateTo.</summary>
public delegate void iTweenAction(GameObject target, Hashtable args);

public static class iTweenExtention
{
    /// <summary>Plays the given (iTweenAction, Hashtable) pairs one after another on the target.</summary>
    public static void SerialPlay(GameObject target, params object[] actionsAndArgs)
    {
        var player = target.GetComponent<SerialTweenPlayer>() ?? target.AddComponent<SerialTweenPlayer>();
        player.StartCoroutine(Play(target, actionsAndArgs));
    }

    static IEnumerator Play(GameObject target, object[] list)
    {
        for (int i = 0; i + 1 < list.Length; i += 2)
        {
            ((iTweenAction)list[i])(target, (Hashtable)list[i + 1]);
            var tween = target.GetComponents<iTween>().LastOrDefault();
            while (tween != null) yield return null;
        }
    }
}

/// <summary>Runs SerialPlay's sequence as a coroutine on its target.</summary>
public class SerialTweenPlayer : MonoBehaviour { }
