// Stand-in for UnityEngine.GameObject: components, activation, hierarchy lookups, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool isAsset;   // prefab data / being built: not a scene object, no lifecycle
        /// <summary>
        /// This stub accepts any string as a tag, and CompareTag is a plain string comparison.
        /// Unity throws when a tag that is not defined in the project's tag list is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { EngineLoop.Register(this); }
        internal GameObject(string name, bool asset, bool rect)
        {
            this.name = name;
            isAsset = asset;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            components.Add(m_transform);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_transform; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || destroyed) return false;
                for (Transform t = m_transform; t != null; t = t.m_parent) if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }

        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            EngineLoop.Refresh(this);
        }

        // ---- components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_transform is RectTransform)) UseRectTransform();
                return m_transform;
            }
            if (type.Namespace == "UnityEngine.UI" && !(m_transform is RectTransform)) UseRectTransform();
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            components.Add(c);
            EngineLoop.Refresh(c);
            return c;
        }
        internal void UseRectTransform()
        {
            Transform old = m_transform;
            RectTransform rt = new RectTransform();
            rt.m_gameObject = this;
            rt.CopyFrom(old);
            rt.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            foreach (Transform ch in old.m_children) { rt.m_children.Add(ch); ch.m_parent = rt; }
            old.m_children.Clear();
            components[components.IndexOf(old)] = rt;
            m_transform = rt;
            old.destroyed = true;
        }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t && Alive(c)) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c) && Alive(c)) return c; return null; }
        public T[] GetComponents<T>() { List<T> r = new List<T>(); foreach (Component c in components) if (c is T t && Alive(c)) r.Add(t); return r.ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { foreach (T t in Walk<T>(includeInactive)) return t; return default(T); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return new List<T>(Walk<T>(includeInactive)).ToArray(); }
        public T GetComponentInParent<T>() { return GetComponentInParent<T>(true); }
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!includeInactive && !t.m_gameObject.activeInHierarchy && !isAsset) continue;
                T r = t.m_gameObject.GetComponent<T>();
                if (r != null) return r;
            }
            return default(T);
        }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent) { Component c = t.m_gameObject.GetComponent(type); if (c != null) return c; }
            return null;
        }

        // depth-first, self first; inactive objects (and their subtrees) skipped unless includeInactive
        internal IEnumerable<T> Walk<T>(bool includeInactive)
        {
            if (!includeInactive && !isAsset && !activeInHierarchy) yield break;
            if (!includeInactive && isAsset && !m_activeSelf) yield break;
            foreach (Component c in components.ToArray()) if (c is T t && Alive(c)) yield return t;
            foreach (Transform ch in m_transform.m_children.ToArray())
                foreach (T t in ch.m_gameObject.Walk<T>(includeInactive)) yield return t;
        }

        // ---- messages
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (MonoBehaviour mb in Walk<MonoBehaviour>(false)) any |= DeliverTo(mb, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver! (" + name + ")");
        }
        internal bool Deliver(string methodName, object value)
        {
            bool any = false;
            // Components on an inactive GameObject receive the message here too. Unity does not
            // send SendMessage to inactive objects.
            foreach (Component c in components.ToArray()) if (c is MonoBehaviour mb && Alive(mb)) any |= DeliverTo(mb, methodName, value);
            return any;
        }
        internal static bool DeliverTo(MonoBehaviour mb, string methodName, object value)
        {
            MethodInfo m = Messages.FindForMessage(mb.GetType(), methodName, value);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            Messages.Call(m, mb, args);
            return true;
        }

        // ---- lookup
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (slash < 0) { if (go.name == first) return go; continue; }
                if (go.m_transform.m_parent != null || go.name != first) continue;
                Transform t = go.m_transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
