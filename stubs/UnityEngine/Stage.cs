// Stand-in for the Unity player's frame loop (not a Unity API): the example and the tests register
// scene builders, step frames, and press, move and release the pointer or a key. It runs the
// MonoBehaviour life cycle, coroutines, Invoke, end-of-frame Destroy and SceneManager.LoadScene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Stage
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float at; }

        internal static List<Transform> roots = new List<Transform>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Pending> invokes = new List<Pending>();
        static List<Action> later = new List<Action>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pendingScene;
        static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static string SceneName { get; private set; } = "";
        public static bool QuitRequested { get; internal set; }
        public static List<string> OpenedURLs { get; } = new List<string>();
        public const float FrameTime = 1f / 30f;

        /// <summary>Registers the code that builds a scene, as Unity loads it from its file.</summary>
        public static void Register(string scene, Action builder) => builders[scene] = builder;

        /// <summary>Forgets every object and timer, as a fresh start of the app does (saved prefs stay on disk).</summary>
        public static void Reset()
        {
            foreach (var g in Hierarchy().ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            roots.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); later.Clear();
            pendingScene = null; SceneName = ""; QuitRequested = false; OpenedURLs.Clear();
            Time.Reset(); Input.Reset();
            PlayerPrefs.Load();
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
            GoogleMobileAds.Api.AdView.views.Clear();
            UnityEngine.Advertisements.Advertisement.nextResult = UnityEngine.Advertisements.ShowResult.Finished;
        }

        /// <summary>Loads a scene at once (the app's first scene), then runs one frame.</summary>
        public static void Start(string scene) { Load(scene); Step(); }

        internal static void RequestLoad(string scene) => pendingScene = scene;
        internal static void Later(Action a) => later.Add(a);

        static void Load(string scene)
        {
            foreach (var t in roots.ToList().Where(t => !t.gameObject.keep)) DestroyNow(t.gameObject);
            SceneName = scene;
            building = true;
            try { builders[scene](); }
            finally { building = false; }
            foreach (var g in Hierarchy().ToList()) if (g.activeInHierarchy) WakeOwn(g);
            FlushDestroys();
        }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Step(float dt = FrameTime)
        {
            Time.Advance(dt);
            var now = later; later = new List<Action>();
            foreach (var a in now) a();
            // One snapshot serves both passes: what is added during Start starts next frame.
            var behaviours = Behaviours().ToList();
            foreach (var b in behaviours)
                if (!b.started && !b.destroyed && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours)
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
            foreach (var c in coroutines.ToList()) Resume(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var p in invokes.ToList())
            {
                if (p.owner.destroyed) { invokes.Remove(p); continue; }
                if (Time.time + 1e-4f < p.at) continue;
                invokes.Remove(p);
                FindMethod(p.owner.GetType(), p.method)?.Invoke(p.owner, null);
            }
            FlushDestroys();
            Input.EndFrame();
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; Load(s); }
        }

        /// <summary>Runs frames for the given number of seconds.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Step();
        }

        public static void Press(float x, float y) { Input.pointer = new Vector3(x, y, 0); Input.held = true; Input.down = true; Step(); }
        public static void Move(float x, float y) { Input.pointer = new Vector3(x, y, 0); Step(); }
        public static void Release() { Input.held = false; Input.up = true; Step(); }
        public static void Key(KeyCode key)
        {
            Input.keys.Add(key); Input.keysDown.Add(key); Step();
            Input.keys.Remove(key); Input.keysUp.Add(key); Step();
        }
        /// <summary>Tells every behaviour that the app goes to the background (true) or comes back.</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in Behaviours().ToList()) if (b.isActiveAndEnabled) Call(b, "OnApplicationPause", paused);
        }

        /// <summary>Every live object in hierarchy order (later draws on top).</summary>
        public static IEnumerable<GameObject> Hierarchy() => roots.ToList().SelectMany(t => Subtree(t.gameObject));
        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            if (g.destroyed) yield break;
            yield return g;
            foreach (var c in g.transform.children.ToList()) foreach (var d in Subtree(c.gameObject)) yield return d;
        }
        static IEnumerable<MonoBehaviour> Behaviours() => Hierarchy().SelectMany(g => g.components.OfType<MonoBehaviour>());

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }
        internal static void Call(Component c, string name, object arg = null)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // Awake and OnEnable for what has just become active (deferred while a scene is built).
        internal static void Wake(GameObject g)
        {
            if (building) return;
            foreach (var d in Subtree(g).Where(x => x.activeInHierarchy).ToList()) WakeOwn(d);
        }
        static void WakeOwn(GameObject g)
        {
            foreach (var c in g.components.ToList()) WakeComponent(c);
        }
        internal static void WakeComponent(Component c)
        {
            if (building || !(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken) { b.awoken = true; if (c is MonoBehaviour) Call(c, "Awake"); }
            if (b.enabled && c is MonoBehaviour && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in list)
                {
                    if (o.destroyed) continue;
                    if (o is GameObject g) DestroyNow(g);
                    else if (o is Component c) RemoveComponent(c);
                    else o.destroyed = true;
                }
            }
        }
        internal static void RemoveComponent(Component c)
        {
            if (c.destroyed) return;
            DestroyComponent(c);
            c.gameObject.components.Remove(c);
        }
        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b && b.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
        }
        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var d in Subtree(g).ToList())
            {
                foreach (var c in d.components.ToList()) DestroyComponent(c);
                d.destroyed = true;
            }
            if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform); else roots.Remove(g.transform);
        }

        // Coroutines: run to the next yield; null waits a frame, WaitForSeconds scaled time,
        // a WWW until done, a Coroutine until it ends, an IEnumerator runs nested.
        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { c.done = true; Debug.LogException(e); return; }
                if (!more) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
                var y = top.Current;
                if (y is IEnumerator e2) { c.stack.Push(e2); continue; }
                c.waiting = y;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }
        static void Resume(Coroutine c)
        {
            if (c.done) return;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            if (c.startFrame == Time.frameCount) return;
            switch (c.waiting)
            {
                case WaitForSeconds _ when Time.time + 1e-4f < c.resumeAt: return;
                case WWW w when !w.isDone: return;
                case Coroutine o when !o.done: return;
            }
            c.waiting = null;
            Advance(c);
        }

        // Instantiate: a deep copy of a GameObject, its children and components; fields that
        // pointed inside the original point at the copies.
        internal static Object Clone(Object original)
        {
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(go, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component) Repoint(pair.Value, map);
            copy.name = go.name + "(Clone)";
            Wake(copy);
            return original is GameObject ? copy : (Object)map[original];
        }
        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = (GameObject)src.CloneShallow();
            g.components = new List<Component>();
            g.keep = false;
            map[src] = g;
            foreach (var c in src.components)
            {
                var cc = (Component)c.CloneShallow();
                cc.Reown(g);
                if (cc is Behaviour b) { b.awoken = false; b.started = false; }
                g.components.Add(cc);
                map[c] = cc;
            }
            g.transform = (Transform)map[src.transform];
            g.transform.children = new List<Transform>();
            g.transform.parentT = parent;
            if (parent != null) parent.children.Add(g.transform); else roots.Add(g.transform);
            foreach (var ch in src.transform.children) CopyTree(ch.gameObject, g.transform, map);
            return g;
        }
        static void Repoint(object target, Dictionary<object, object> map)
        {
            for (var t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "children" || f.Name == "parentT") continue;
                    var v = f.GetValue(target);
                    if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(target, n);
                    else if (v is UnityEngine.Events.UnityEvent ev) f.SetValue(target, ev.Rebind(map));
                    else if (v is Array a && !(v is string))
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var ne)) copy.SetValue(ne, i);
                        f.SetValue(target, copy);
                    }
                }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt) { frameCount++; unscaledDeltaTime = dt; deltaTime = dt * timeScale; time += deltaTime; unscaledTime += dt; }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0; timeScale = 1; }
    }

    public enum KeyCode { None, Escape, LeftArrow, RightArrow, Return, Space }

    public static class Input
    {
        internal static Vector3 pointer;
        internal static bool held, down, up;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition => pointer;
        /// <summary>
        /// Only button 0 is ever reported as pressed, released or held here. Unity also reports the
        /// right (1) and middle (2) buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        internal static void EndFrame() { down = up = false; keysDown.Clear(); keysUp.Clear(); }
        internal static void Reset() { EndFrame(); held = false; keys.Clear(); pointer = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are settable here, with fixed defaults that tests can change. Unity's
        /// Screen.width and Screen.height are read-only and report the real window or display size.
        /// </summary>
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
    }

    public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, OSXEditor }
    public enum SystemLanguage { Japanese, English, French, German, Chinese, Korean, Spanish, Unknown }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
        /// <summary>
        /// platform, systemLanguage and internetReachability have setters here so tests can choose
        /// them. In Unity all three are read-only and report the device the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = 30;
        public static string streamingAssetsPath { get; set; } = "StreamingAssets";
        public static string temporaryCachePath { get; set; } = System.IO.Path.GetTempPath();
        public static string persistentDataPath
        {
            get => dataPath;
            // Setting the path also calls PlayerPrefs.Load. Unity's persistentDataPath has no
            // setter.
            set { dataPath = value; PlayerPrefs.Load(); }
        }
        /// <summary>
        /// Nothing is opened. The URL is printed and added to Stage.OpenedURLs, whereas Unity hands
        /// it to the system browser or the app registered for it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); Stage.OpenedURLs.Add(url); }
        /// <summary>
        /// Only sets the flag that tests read. Unity's Application.Quit shuts the player down, and
        /// in the editor it is ignored.
        /// </summary>
        public static void Quit() { Stage.QuitRequested = true; }
    }

    public static class SystemInfo { public static bool supportsImageEffects => true; }
    /// <summary>
    /// Always reports success without clearing anything. Unity's CleanCache returns false when the
    /// cache is in use.
    /// </summary>
    public static class Caching { public static bool CleanCache() => true; }

    public interface ILogger { bool logEnabled { get; set; } }
    public static class Debug
    {
        class Logger : ILogger { public bool logEnabled { get; set; } = true; }
        public static ILogger logger { get; } = new Logger();
        public static ILogger unityLogger => logger;
        /// <summary>
        /// Output goes to the console, not to Unity's log. When logEnabled is false, Log,
        /// LogWarning and LogError print nothing.
        /// </summary>
        public static void Log(object message) { if (logger.logEnabled) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (logger.logEnabled) Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { if (logger.logEnabled) Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public static class Resources
    {
        /// <summary>The art is missing: a blank placeholder sprite named after the asset.</summary>
        public static Object Load(string path, Type systemTypeInstance) =>
            systemTypeInstance == typeof(Sprite) ? new Sprite { name = path.Substring(path.LastIndexOf('/') + 1) } : null;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name { get; internal set; } }
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Stage.SceneName };
        public static void LoadScene(string sceneName) => Stage.RequestLoad(sceneName);
    }
}
