// Stand-in for Unity's Instantiate: copies a GameObject tree and its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Which fields Unity would serialize. Game types: public or [SerializeField] instance fields that are not
    // [NonSerialized], readonly, or of a type Unity cannot serialize (delegates, dictionaries...). Stand-in types
    // (this assembly) keep their state in plain fields: all of them except [NonSerialized] and delegates.
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static FieldInfo[] Fields(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out FieldInfo[] r)) return r;
                List<FieldInfo> l = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                     && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform) && t != typeof(RectTransform); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Flags))
                        if (IsSerialized(f)) l.Add(f);
                return cache[type] = l.ToArray();
            }
        }
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsStatic || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return Serializable(f.FieldType);
        }
        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsGenericTypeDefinition || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsSerializable || t.Assembly == typeof(Object).Assembly;
        }
        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return c != null ? c.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null) return CloneLoose(original);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy;
            bool was = EngineLoop.Building;
            EngineLoop.Building = true;
            try
            {
                copy = CopyTree(srcRoot, map, pairs);
                copy.name = srcRoot.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
                if (parent != null) copy.m_transform.SetParent(parent, worldStays);
                if (pos.HasValue) copy.m_transform.position = pos.Value;
                if (rot.HasValue) copy.m_transform.rotation = rot.Value;
            }
            finally { EngineLoop.Building = was; }
            bool asset = parent != null && parent.gameObject.isAsset;
            if (!asset && !was) { EngineLoop.RegisterTree(copy); EngineLoop.Refresh(copy); }
            if (original is GameObject) return copy;
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, true, src.m_transform is RectTransform);
            go.m_activeSelf = src.m_activeSelf; go.tag = src.tag; go.hideFlags = src.hideFlags;
            go.m_transform.CopyFrom(src.m_transform);
            map[src] = go; map[src.m_transform] = go.m_transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || !Object.Alive(c)) continue;
                Component n = (Component)SerializedFields.New(c.GetType());
                n.m_gameObject = go;
                if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
                go.components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in src.m_transform.m_children)
            {
                GameObject cc = CopyTree(ch.m_gameObject, map, pairs);
                cc.m_transform.m_parent = go.m_transform;
                go.m_transform.m_children.Add(cc.m_transform);
            }
            return go;
        }

        static Object CloneLoose(Object original)
        {
            Object n = (Object)SerializedFields.New(original.GetType());
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { { original, n } };
            CopyFields(original, n, map);
            n.name = original.name + "(Clone)";
            return n;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields.Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            if (depth > 10) return null;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(CopyValue(e, map, depth + 1));
                return r;
            }
            if (v is IDictionary d)
            {
                IDictionary r = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d) r[e.Key] = CopyValue(e.Value, map, depth + 1);
                return r;
            }
            if (!SerializedFields.Serializable(t)) return v;
            object n = SerializedFields.New(t);
            CopyFields(v, n, map);
            return n;
        }
    }
}
