// Stand-in for UnityEngine.JsonUtility: public and [SerializeField] instance fields, nested [Serializable] classes, arrays and List<T>; missing keys keep defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    WriteObject(w, obj, obj.GetType(), 0);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Malformed text makes JsonNode.Parse throw a JsonException, not the ArgumentException
            // that Unity raises for a JSON parse error.
            JsonObject node = JsonNode.Parse(json) as JsonObject;
            if (node == null) throw new ArgumentException("JSON must represent an object type.");
            // Any type with a reachable constructor is built here, MonoBehaviour and
            // ScriptableObject subclasses included; Unity throws an ArgumentException for those
            // and expects FromJsonOverwrite instead.
            object o = Activator.CreateInstance(type, true);
            Fill(o, node);
            return o;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            // As in FromJson, malformed text surfaces as a JsonException rather than Unity's
            // ArgumentException.
            JsonObject node = JsonNode.Parse(json) as JsonObject;
            if (node == null) throw new ArgumentException("JSON must represent an object type.");
            Fill(objectToOverwrite, node);
        }

        // ---- fields ----
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            List<Type> chain = new List<Type>();
            for (Type b = t; b != null && b != typeof(object) && b != typeof(Object) && b != typeof(ValueType); b = b.BaseType) chain.Insert(0, b);
            foreach (Type b in chain)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Auto-property backing fields, whose names contain '<', are skipped even when
                    // marked [field: SerializeField]; Unity serializes those under the backing
                    // field's name.
                    if (f.IsInitOnly || f.IsNotSerialized || f.Name.Contains("<")) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Serializable(f.FieldType)) continue;
                    yield return f;
                }
        }

        static bool IsCustom(Type t) { return !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t != typeof(decimal); }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && ElementOk(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return ElementOk(t.GetGenericArguments()[0]);
            // Fields holding a UnityEngine.Object are left out of both writing and reading,
            // whereas Unity writes such a reference as an object with its instanceID and reads
            // that back.
            if (typeof(Object).IsAssignableFrom(t)) return false;
            return (t.IsSerializable || t.Namespace == "UnityEngine") && !t.IsAbstract && !typeof(IEnumerable).IsAssignableFrom(t) && t != typeof(decimal);
        }
        static bool ElementOk(Type e) { return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(e); }

        // ---- writing ----
        static void WriteObject(Utf8JsonWriter w, object o, Type t, int depth)
        {
            if (o == null) { try { o = Activator.CreateInstance(t, true); } catch (Exception) { } }
            w.WriteStartObject();
            if (depth < 10)
                foreach (FieldInfo f in Fields(t))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, o == null ? null : f.GetValue(o), f.FieldType, depth + 1);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (v == null && t.IsValueType) v = Activator.CreateInstance(t);
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(float)) { w.WriteRawValue(((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(double)) { w.WriteRawValue(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(char)) { w.WriteNumberValue((int)(char)v); return; }
            if (t.IsPrimitive) { w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null) foreach (object item in (IEnumerable)v) WriteValue(w, item, e, depth);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, v, t, depth);
        }

        // ---- reading ----
        static void Fill(object o, JsonObject node)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                JsonNode n;
                if (!node.TryGetPropertyValue(f.Name, out n)) continue;
                try
                {
                    object cur = f.GetValue(o);
                    f.SetValue(o, Read(n, f.FieldType, cur));
                }
                catch (Exception) { }
            }
        }

        static object Read(JsonNode n, Type t, object current)
        {
            if (t == typeof(string))
            {
                if (n == null) return null;
                JsonValue sv = n as JsonValue;
                if (sv == null) return current;
                return sv.GetValueKind() == JsonValueKind.String ? sv.GetValue<string>() : sv.ToJsonString();
            }
            if (t.IsPrimitive || t.IsEnum)
            {
                JsonValue v = n as JsonValue;
                if (v == null) return current;
                JsonValueKind k = v.GetValueKind();
                if (t == typeof(bool)) return k == JsonValueKind.True || (k == JsonValueKind.Number && v.GetValue<double>() != 0);
                double d;
                if (k == JsonValueKind.Number) d = v.GetValue<double>();
                else if (k == JsonValueKind.True) d = 1; else if (k == JsonValueKind.False) d = 0;
                else if (k == JsonValueKind.String && double.TryParse(v.GetValue<string>(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) { }
                else return current;
                if (t.IsEnum) return Enum.ToObject(t, (long)d);
                if (t == typeof(float)) return (float)d;
                if (t == typeof(double)) return d;
                if (t == typeof(char)) return (char)(int)d;
                return Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                JsonArray arr = n as JsonArray;
                if (arr != null) foreach (JsonNode item in arr) list.Add(Read(item, e, e.IsValueType ? Activator.CreateInstance(e) : null));
                if (!t.IsArray) return list;
                Array a = Array.CreateInstance(e, list.Count);
                list.CopyTo(a, 0);
                return a;
            }
            JsonObject obj = n as JsonObject;
            if (obj == null) return current;
            object target = current ?? Activator.CreateInstance(t, true);
            Fill(target, obj);
            return target;
        }
    }
}
