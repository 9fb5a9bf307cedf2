// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events): graphics with rects, raycasts topmost first, Buttons and Toggles clicked by a
// press and release on the same one, and a grid layout. Written from what the game's scripts call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
        // Instantiate re-points listeners on the original's objects at the copy's, as Unity's
        // serialized listeners are.
        internal UnityEvent Rebind(Dictionary<object, object> map)
        {
            var copy = (UnityEvent)System.Activator.CreateInstance(GetType());
            foreach (var c in calls)
                copy.calls.Add(c.Target != null && map.TryGetValue(c.Target, out var t)
                    ? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), t, c.Method) : c);
            return copy;
        }
    }
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg) { foreach (var c in calls.ToList()) c(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
    }

    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IClickable { void Click(); }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentSystem;
        GameObject pressed;
        public static EventSystem current
        {
            get { if (currentSystem == null) currentSystem = FindObjectOfType<EventSystem>(); return currentSystem; }
            set => currentSystem = value;
        }
        void OnEnable() { currentSystem = this; }

        /// <summary>Every active Graphic taking raycasts whose rect holds the point, topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            var world = new Vector3(eventData.position.x - Screen.width / 2f, eventData.position.y - Screen.height / 2f, 0);
            // Hits are ordered only by reverse hierarchy order and tested against screen-centred
            // rects; Unity's EventSystem asks each canvas's raycaster and sorts the results by
            // sorting layer, sorting order and depth.
            var hits = Stage.Hierarchy().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<UnityEngine.UI.Graphic>())
                .Where(gr => gr.enabled && gr.raycastTarget && gr.rectTransform.Contains(world))
                .Select(gr => new RaycastResult { gameObject = gr.gameObject }).Reverse();
            raycastResults.AddRange(hits);
        }

        GameObject Clickable()
        {
            var list = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, list);
            if (list.Count == 0) return null;
            for (var t = list[0].gameObject.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<IClickable>() != null) return t.gameObject;
            return null;
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0)) pressed = Clickable();
            if (Input.GetMouseButtonUp(0))
            {
                var target = Clickable();
                if (target != null && target == pressed) target.GetComponent<IClickable>().Click();
                pressed = null;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = sprite.size; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IClickable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
        /// <summary>
        /// Click stands in for the pointer handling of Unity's Button, which has no Click method;
        /// here it is reached only by a press and release over the same object through
        /// EventSystem.Update.
        /// </summary>
        public void Click() { if (enabled && interactable && gameObject.activeInHierarchy) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IClickable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        public ToggleEvent onValueChanged { get; } = new ToggleEvent();
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
        public void Click() { if (enabled && interactable && gameObject.activeInHierarchy) isOn = !isOn; }
    }

    /// <summary>While enabled, lays its active children out row by row in cells from its top left.</summary>
    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; } = Vector2.zero;

        /// <summary>
        /// The cells are placed again every frame in Update, with no padding, start corner, child
        /// alignment or constraint count; Unity's GridLayoutGroup applies those and lays out only
        /// when the layout is rebuilt.
        /// </summary>
        void Update()
        {
            var rt = (RectTransform)transform;
            var size = rt.sizeDelta;
            int columns = Mathf.Clamp((int)((size.x + spacing.x) / (cellSize.x + spacing.x)), 1, int.MaxValue);
            float left = -rt.pivot.x * size.x, top = (1 - rt.pivot.y) * size.y;
            int i = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                int row = i / columns, col = i % columns;
                i++;
                if (child is RectTransform crt) crt.sizeDelta = cellSize;
                child.localPosition = new Vector3(left + col * (cellSize.x + spacing.x) + cellSize.x / 2,
                    top - row * (cellSize.y + spacing.y) - cellSize.y / 2, child.localPosition.z);
            }
        }
    }

    /// <summary>Plain stand-in for the letter-spacing mesh effect: keeps its spacing.</summary>
    public class LetterSpacing : UIBehaviour
    {
        public float spacing { get; set; }
    }
}
