// Stand-in for Unity's Transform and RectTransform (UnityEngine): the hierarchy, local and world
// position, rotation and scale, and the UI rect with one anchor point. A root object with a
// RectTransform is a canvas: its origin is the screen centre, one unit a pixel, y up.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPos = Vector3.zero;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (parentT != null) parentT.children.Remove(this); else Stage.roots.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this); else Stage.roots.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScl = new Vector3(ps.x != 0 ? ws.x / ps.x : ws.x, ps.y != 0 ? ws.y / ps.y : ws.y, ps.z != 0 ? ws.z / ps.z : ws.z);
            }
        }

        public bool IsChildOf(Transform t)
        {
            for (var c = this; c != null; c = c.parentT) if (c == t) return true;
            return false;
        }
        public void SetAsLastSibling()
        {
            var list = parentT != null ? parentT.children : Stage.roots;
            list.Remove(this);
            list.Add(this);
        }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string n) => Find(n);

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
            return parentT == null ? inParent : parentT.TransformPoint(inParent);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 inParent = parentT == null ? w : parentT.InverseTransformPoint(w);
            Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPos);
            return new Vector3(v.x / localScl.x, v.y / localScl.y, localScl.z != 0 ? v.z / localScl.z : 0);
        }

        // Adding a UI component swaps the plain Transform for a RectTransform, as Unity does.
        internal void BecomeRect()
        {
            var r = new RectTransform { parentT = parentT, children = children, localPos = localPos, localRot = localRot, localScl = localScl };
            var go = gameObject;
            r.Reown(go);
            go.components[go.components.IndexOf(this)] = r;
            go.transform = r;
            var list = parentT != null ? parentT.children : Stage.roots;
            list[list.IndexOf(this)] = r;
            foreach (var c in children) c.parentT = r;
            destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 anchorPoint = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// anchorMin and anchorMax share one stored point, so setting either one moves both. Unity
        /// keeps them separate, so a rect whose anchors stretch across its parent cannot be built
        /// here.
        /// </summary>
        public Vector2 anchorMin { get => anchorPoint; set => anchorPoint = value; }
        public Vector2 anchorMax { get => anchorPoint; set => anchorPoint = value; }

        Vector2 AnchorRef() => parentT is RectTransform p
            ? new Vector2((anchorPoint.x - p.pivot.x) * p.sizeDelta.x, (anchorPoint.y - p.pivot.y) * p.sizeDelta.y)
            : Vector2.zero;
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPos.x, localPos.y) - AnchorRef();
            set { var a = AnchorRef() + value; localPos = new Vector3(a.x, a.y, localPos.z); }
        }

        /// <summary>True when the world point lies inside this rect.</summary>
        internal bool Contains(Vector3 world)
        {
            Vector3 p = InverseTransformPoint(world);
            float x0 = -pivot.x * sizeDelta.x, y0 = -pivot.y * sizeDelta.y;
            return p.x >= x0 && p.x <= x0 + sizeDelta.x && p.y >= y0 && p.y <= y0 + sizeDelta.y;
        }
        /// <summary>The rect's centre in world (canvas) units (the example taps there).</summary>
        public Vector3 WorldCentre() => TransformPoint(new Vector3((0.5f - pivot.x) * sizeDelta.x, (0.5f - pivot.y) * sizeDelta.y, 0));
    }
}
