// Stand-in for the Unity engine's object model (UnityEngine): Object with Unity's null semantics,
// GameObject, Component, Behaviour, MonoBehaviour with its life cycle, coroutines and Invoke.
// Written from what the game's scripts call; the frame loop that drives it is Stage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;
        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) { if (!IsNull(obj)) Stage.destroyQueue.Add(obj); }
        /// <summary>
        /// The delay is ignored: the object is queued like an immediate Destroy, while Unity
        /// destroys it after t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t) => Destroy(obj);
        /// <summary>
        /// Any object is kept by marking its root; Unity honours this only for a root GameObject or
        /// a component on one, and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj is Component c ? c.gameObject : obj as GameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Stage.Clone(original);
        public static Object Instantiate(Object original) => Stage.Clone(original);
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) =>
            Stage.Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        internal Object CloneShallow() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;
        public Transform transform { get; internal set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            Stage.roots.Add(transform);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components)
                if (t == typeof(RectTransform)) transform.BecomeRect(); else AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (!before && activeInHierarchy) Stage.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(type) && !(transform is RectTransform))
                transform.BecomeRect();
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            if (activeInHierarchy) Stage.WakeComponent(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => (T)(object)Stage.Subtree(this).Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent(typeof(T))).FirstOrDefault(c => c != null);
        /// <summary>
        /// Inactive objects are searched too; Unity's GetComponentInParent skips inactive ones
        /// unless asked to include them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default;
        }

        /// <summary>
        /// Only a plain name matches; Unity's Find also accepts a slash-separated path.
        /// </summary>
        public static GameObject Find(string name) => Stage.Hierarchy().FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// A method that no component has is passed over silently, while Unity's SendMessage by
        /// default requires a receiver and logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
            {
                var m = Stage.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
        public void SendMessage(string methodName) => SendMessage(methodName, null);
    }

    public class Component : Object
    {
        GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        internal virtual void Attach(GameObject go) { owner = go; go.components.Add(this); }
        internal void Reown(GameObject go) { owner = go; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                // Disabling never calls OnDisable here, and neither does deactivating the object,
                // unlike Unity.
                if (isEnabled == value) return;
                isEnabled = value;
                if (value && awoken && gameObject.activeInHierarchy) Stage.Call(this, "OnEnable");
            }
        }
        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float resumeAt;
        internal int startFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, startFrame = Time.frameCount };
            c.stack.Push(routine);
            Stage.coroutines.Add(c);
            Stage.Advance(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() { foreach (var c in Stage.coroutines.Where(c => c.owner == (object)this)) c.done = true; }
        public void Invoke(string methodName, float time) =>
            Stage.invokes.Add(new Stage.Pending { owner = this, method = methodName, at = Time.time + time });
        public static void print(object message) => Debug.Log(message);
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
