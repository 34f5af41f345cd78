// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy, siblings, plain position/scale/rect values.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        Vector3 m_localPosition;
        Vector3 m_localScale = new Vector3(1f, 1f, 1f);
        Vector3 m_euler;
        Quaternion m_rotation = Quaternion.identity;

        internal virtual void CopyFrom(Transform o)
        {
            m_localPosition = o.m_localPosition; m_localScale = o.m_localScale; m_euler = o.m_euler; m_rotation = o.m_rotation;
        }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count) throw new UnityException("Transform child out of bounds");
            return m_children[index];
        }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent)) return;
            for (Transform a = p; a != null; a = a.m_parent) if (ReferenceEquals(a, this)) return;
            Vector3 world = position;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            if (worldPositionStays) position = world;
            GameObject go = gameObject;
            if (go != null && p != null && go.isAsset != p.gameObject.isAsset && !EngineLoop.Building)
            {
                // moving a tree between prefab data and the scene
                if (go.isAsset) EngineLoop.RegisterTree(go);
            }
            if (go != null) EngineLoop.Refresh(go);
        }

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.m_children) if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            List<Transform> l = m_parent.m_children;
            l.Remove(this);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        // plain values: world position = parent's world position + local position (rotation and scale ignored)
        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Vector3 position
        {
            get { Vector3 p = m_localPosition; if (m_parent != null) { Vector3 q = m_parent.position; p = new Vector3(p.x + q.x, p.y + q.y, p.z + q.z); } return p; }
            set { Vector3 q = m_parent != null ? m_parent.position : new Vector3(0f, 0f, 0f); m_localPosition = new Vector3(value.x - q.x, value.y - q.y, value.z - q.z); }
        }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        /// <summary>
        /// Setting rotation here leaves eulerAngles unchanged; in Unity both describe the same
        /// rotation, so each reflects a change made through the other.
        /// </summary>
        public Quaternion rotation { get { return m_rotation; } set { m_rotation = value; } }
        public Vector3 eulerAngles { get { return m_euler; } set { m_euler = value; m_rotation = Quaternion.Euler(value.x, value.y, value.z); } }
        /// <summary>
        /// Only the world position is subtracted, unlike Unity, which also undoes the transform's
        /// rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p) { Vector3 q = position; return new Vector3(p.x - q.x, p.y - q.y, p.z - q.z); }
        /// <summary>
        /// Unity's Translate moves along the object's own rotated axes by default; this stub adds
        /// the offset straight to localPosition with no rotation.
        /// </summary>
        public void Translate(Vector3 d) { m_localPosition = new Vector3(m_localPosition.x + d.x, m_localPosition.y + d.y, m_localPosition.z + d.z); }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        Vector2 m_anchoredPosition, m_sizeDelta = new Vector2(100f, 100f), m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f), m_pivot = new Vector2(0.5f, 0.5f);

        internal override void CopyFrom(Transform o)
        {
            base.CopyFrom(o);
            if (o is RectTransform r) { m_anchoredPosition = r.m_anchoredPosition; m_sizeDelta = r.m_sizeDelta; m_anchorMin = r.m_anchorMin; m_anchorMax = r.m_anchorMax; m_pivot = r.m_pivot; }
        }

        /// <summary>
        /// The anchored position is copied straight into localPosition, whereas in Unity the
        /// anchors, the pivot and the parent's rect also shape where it lands.
        /// </summary>
        public Vector2 anchoredPosition { get { return m_anchoredPosition; } set { m_anchoredPosition = value; localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
        public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }
        public Vector2 anchorMax { get { return m_anchorMax; } set { m_anchorMax = value; } }
        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
        public Vector2 offsetMin
        {
            get { return new Vector2(m_anchoredPosition.x - m_sizeDelta.x * m_pivot.x, m_anchoredPosition.y - m_sizeDelta.y * m_pivot.y); }
            set
            {
                Vector2 cur = offsetMin; float dx = value.x - cur.x, dy = value.y - cur.y;
                m_sizeDelta = new Vector2(m_sizeDelta.x - dx, m_sizeDelta.y - dy);
                anchoredPosition = new Vector2(m_anchoredPosition.x + dx * (1f - m_pivot.x), m_anchoredPosition.y + dy * (1f - m_pivot.y));
            }
        }
        public Vector2 offsetMax
        {
            get { return new Vector2(m_anchoredPosition.x + m_sizeDelta.x * (1f - m_pivot.x), m_anchoredPosition.y + m_sizeDelta.y * (1f - m_pivot.y)); }
            set
            {
                Vector2 cur = offsetMax; float dx = value.x - cur.x, dy = value.y - cur.y;
                m_sizeDelta = new Vector2(m_sizeDelta.x + dx, m_sizeDelta.y + dy);
                anchoredPosition = new Vector2(m_anchoredPosition.x + dx * m_pivot.x, m_anchoredPosition.y + dy * m_pivot.y);
            }
        }
        // nothing is laid out: the rect is the size delta around the pivot
        public Rect rect { get { return new Rect(-m_pivot.x * m_sizeDelta.x, -m_pivot.y * m_sizeDelta.y, m_sizeDelta.x, m_sizeDelta.y); } }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            m_sizeDelta = axis == Axis.Horizontal ? new Vector2(size, m_sizeDelta.y) : new Vector2(m_sizeDelta.x, size);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect; Vector3 p = position;
            corners[0] = new Vector3(p.x + r.x, p.y + r.y, p.z);
            corners[1] = new Vector3(p.x + r.x, p.y + r.y + r.height, p.z);
            corners[2] = new Vector3(p.x + r.x + r.width, p.y + r.y + r.height, p.z);
            corners[3] = new Vector3(p.x + r.x + r.width, p.y + r.y, p.z);
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
