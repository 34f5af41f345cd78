// Stand-in for Unity's prefab deserialisation: builds a view (prefab data, JSON) into an asset GameObject tree.
//
// VIEW FORMAT  (<Resources>/<path>.prefab, UTF-8 JSON; one node is the root):
//   node      = { "name": "LoginMainWindow",            (default: the file name for the root, "GameObject" otherwise)
//                 "active": true,                        (default true)
//                 "tag": "MainCamera",                   (optional)
//                 "components": [ component, ... ],
//                 "children":   [ node, ... ] }
//   component = { "type": "UnityEngine.UI.Text" | "Text" | "LoginMainWindow",   (full name, else short name, any loaded assembly)
//                 "enabled": true,                        (Behaviours; default true)
//                 "fields": { "<name>": value, ... } }
//     Fields are set by name: an instance field (public or [SerializeField] on game types; any field on stand-in types),
//     else a settable instance property (e.g. Text.text, RectTransform.sizeDelta).
//     A component of type "RectTransform"/"Transform" sets values on the node's own transform (every node has a RectTransform).
//   value     = string | number | bool | null
//             | enum by name ("MiddleCenter") or number
//             | [ value, ... ]                     -> T[] or List<T>
//             | { "<field>": value, ... }          -> a [Serializable] class or struct (Vector2 {"x":1,"y":2}), or Dictionary<string,T>
//             | [1, 2]                             -> a struct of numbers (fields in declaration order), e.g. Vector2
//             | "@"  "@child/sub"  "@child/sub:Type" -> for a UnityEngine.Object field: a reference inside this view,
//                                                     by path from the root; ":Type" picks a component (full or short
//                                                     name); without it a Component field gets the first component of
//                                                     the field's type, a GameObject field the object itself.
//             | "Some/Resource/Path"              -> for a UnityEngine.Object field: Resources.Load(path, fieldType)
//                                                     (another view, a text asset, or a blank Sprite/Texture/...).
//   UnityEvent fields (Button.onClick, Toggle.onValueChanged, ...) take persistent listeners:
//             [ { "target": "@path:Type", "method": "onGuestClick", "arg": value (optional) }, ... ]
//     target "@path" without ":Type" means the GameObject; the method may be non-public; with "arg" it must take one
//     parameter, without it either none or the event's own arguments. An "arg" "@path[:Type]" is an object in this view.
//   Animator: field "triggerEvents": { "Close": ["FinishedClosing"] } - after SetTrigger("Close"), the next frame sends
//     FinishedClosing to the Animator's GameObject (see Animator); "enableEvents": ["onCastEnd"] - sent the frame after
//     the Animator is switched on (its default state's animation ends).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static GameObject Build(string json, string path)
        {
            bool was = EngineLoop.Building;
            EngineLoop.Building = true;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                {
                    List<Action> fieldSetters = new List<Action>();
                    GameObject root = null;
                    root = BuildNode(doc.RootElement.Clone(), null, System.IO.Path.GetFileName(path), () => root, fieldSetters, path);
                    foreach (Action a in fieldSetters) a();
                    return root;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("View " + path + " could not be loaded: " + e.Message);
                return null;
            }
            finally { EngineLoop.Building = was; }
        }

        static GameObject BuildNode(JsonElement node, Transform parent, string defaultName, Func<GameObject> root, List<Action> setters, string view)
        {
            string name = node.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName;
            GameObject go = new GameObject(name, true, true);
            if (node.TryGetProperty("active", out JsonElement act)) go.m_activeSelf = act.GetBoolean();
            if (node.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (parent != null) { go.m_transform.m_parent = parent; parent.m_children.Add(go.m_transform); }
            if (node.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement ce in comps.EnumerateArray())
                {
                    string tn = ce.GetProperty("type").GetString();
                    Type t = FindType(tn, typeof(Component));
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError("View " + view + ": unknown component type " + tn); continue; }
                    Component c = go.AddComponent(t);
                    if (ce.TryGetProperty("enabled", out JsonElement en) && c is Behaviour b) b.m_enabled = en.GetBoolean();
                    if (ce.TryGetProperty("fields", out JsonElement fields))
                        setters.Add(() => { foreach (JsonProperty p in fields.EnumerateObject()) SetMember(c, p.Name, p.Value, root(), view); });
                }
            if (node.TryGetProperty("children", out JsonElement kids))
                foreach (JsonElement k in kids.EnumerateArray()) BuildNode(k, go.m_transform, "GameObject", root, setters, view);
            return go;
        }

        internal static Type FindType(string name, Type preferBase)
        {
            lock (types)
            {
                string key = name + "|" + preferBase;
                if (types.TryGetValue(key, out Type t)) return t;
                Type shortMatch = null;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a.IsDynamic) continue;
                    Type[] all;
                    try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = Array.FindAll(e.Types, x => x != null); }
                    foreach (Type x in all)
                    {
                        if (x.FullName == name) { t = x; break; }
                        if (x.Name == name && (shortMatch == null || preferBase.IsAssignableFrom(x) && !preferBase.IsAssignableFrom(shortMatch))) shortMatch = x;
                    }
                    if (t != null) break;
                }
                t = t ?? shortMatch;
                if (t != null) types[key] = t;
                return t;
            }
        }

        static void SetMember(object target, string name, JsonElement value, GameObject root, string view)
        {
            try
            {
                for (Type t = target.GetType(); t != null; t = t.BaseType)
                {
                    FieldInfo f = t.GetField(name, Inst | BindingFlags.DeclaredOnly);
                    if (f == null || f.IsInitOnly) continue;
                    if (!f.IsPublic && f.DeclaringType.Assembly != typeof(Object).Assembly && f.GetCustomAttribute<SerializeField>() == null)
                    { Debug.LogError("View " + view + ": " + t.Name + "." + name + " is not serialized (needs public or [SerializeField])"); return; }
                    f.SetValue(target, Convert(value, f.FieldType, f.GetValue(target), root, view)); return;
                }
                PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, p.CanRead ? p.GetValue(target) : null, root, view)); return; }
                if (p != null && p.CanRead && typeof(UnityEventBase).IsAssignableFrom(p.PropertyType)) { Convert(value, p.PropertyType, p.GetValue(target), root, view); return; }
                Debug.LogError("View " + view + ": " + target.GetType().Name + " has no field or property " + name);
            }
            catch (Exception e)
            {
                Debug.LogError("View " + view + ": cannot set " + target.GetType().Name + "." + name + ": " + e.Message);
            }
        }

        static object Convert(JsonElement v, Type type, object existing, GameObject root, string view)
        {
            Type under = Nullable.GetUnderlyingType(type);
            if (under != null) return v.ValueKind == JsonValueKind.Null ? null : Convert(v, under, null, root, view);
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                UnityEventBase ev = existing as UnityEventBase ?? (UnityEventBase)SerializedFields.New(type);
                foreach (JsonElement l in v.EnumerateArray())
                {
                    Object target = Resolve(l.GetProperty("target").GetString(), typeof(Object), root, view);
                    bool hasArg = l.TryGetProperty("arg", out JsonElement arg);
                    object argument = !hasArg ? null : arg.ValueKind == JsonValueKind.String && arg.GetString().StartsWith("@") ? Resolve(arg.GetString(), typeof(Object), root, view) : Plain(arg);
                    ev.AddPersistentListener(target, l.GetProperty("method").GetString(), argument, hasArg);
                }
                return ev;
            }
            if (typeof(Object).IsAssignableFrom(type) || type == typeof(object) && v.ValueKind == JsonValueKind.String && v.GetString().StartsWith("@"))
            {
                string s = v.GetString();
                if (s.StartsWith("@")) return Resolve(s, type == typeof(object) ? typeof(Object) : type, root, view);
                return Resources.Load(s, type);
            }
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            if (type.IsPrimitive || type == typeof(decimal))
                return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? (object)v.GetString() : v.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type == typeof(object)) return Plain(v);
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                List<object> items = new List<object>();
                foreach (JsonElement e in v.EnumerateArray()) items.Add(Convert(e, et, null, root, view));
                Array a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(type);
                foreach (JsonElement e in v.EnumerateArray()) l.Add(Convert(e, type.GetGenericArguments()[0], null, root, view));
                return l;
            }
            if (typeof(IDictionary).IsAssignableFrom(type) && type.IsGenericType)
            {
                IDictionary d = (IDictionary)Activator.CreateInstance(type);
                Type kt = type.GetGenericArguments()[0], vt = type.GetGenericArguments()[1];
                foreach (JsonProperty p in v.EnumerateObject())
                    d[kt == typeof(string) ? p.Name : System.Convert.ChangeType(p.Name, kt, CultureInfo.InvariantCulture)] = Convert(p.Value, vt, null, root, view);
                return d;
            }
            object o = existing != null && !type.IsValueType ? existing : SerializedFields.New(type);
            if (v.ValueKind == JsonValueKind.Array && type.IsValueType)
            {
                FieldInfo[] fs = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i = 0;
                foreach (JsonElement e in v.EnumerateArray()) { if (i >= fs.Length) break; fs[i].SetValue(o, Convert(e, fs[i].FieldType, null, root, view)); i++; }
                return o;
            }
            foreach (JsonProperty p in v.EnumerateObject()) SetMember(o, p.Name, p.Value, root, view);
            return o;
        }

        static object Plain(JsonElement v)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.String: return v.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number: return v.TryGetInt32(out int i) ? (object)i : (float)v.GetDouble();
                case JsonValueKind.Null: return null;
                default: return v.GetRawText();
            }
        }

        // "@", "@a/b", "@a/b:Type"
        static Object Resolve(string reference, Type fieldType, GameObject root, string view)
        {
            string r = reference.Substring(1);
            string typeName = null;
            int colon = r.LastIndexOf(':');
            if (colon >= 0) { typeName = r.Substring(colon + 1); r = r.Substring(0, colon); }
            Transform t = r.Length == 0 ? root.m_transform : root.m_transform.Find(r);
            if (t == null) { Debug.LogError("View " + view + ": no object at " + reference); return null; }
            GameObject go = t.m_gameObject;
            if (typeName != null)
            {
                Type ct = FindType(typeName, typeof(Component));
                Component c = ct == null ? null : go.GetComponent(ct);
                if (c == null) Debug.LogError("View " + view + ": no component " + typeName + " at " + reference);
                return c;
            }
            if (fieldType == typeof(Object) || fieldType == typeof(GameObject)) return go;
            if (typeof(Component).IsAssignableFrom(fieldType))
            {
                Component c = go.GetComponent(fieldType);
                if (c == null) Debug.LogError("View " + view + ": no " + fieldType.Name + " at " + reference);
                return c;
            }
            return go;
        }
    }
}
