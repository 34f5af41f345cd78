using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace JS
{
	/// <summary>
	/// Fills DTOs from Data, without attributes:
	/// - a JSON key binds to the public instance field, or the property with a public setter, of
	///   exactly that name (case-sensitive), readonly fields too (OfferDTO's are filled so); static
	///   and const members are skipped;
	/// - the JSON keys are iterated, so absent keys keep their initialisers and unknown keys are
	///   ignored;
	/// - setters run (they are part of the DTO's contract) but never get null: a null value for a
	///   property is skipped, a null for a field is stored (value-type fields are left alone);
	/// - JS.Null gives null; object and Data targets keep the Data itself;
	/// - numbers and strings convert both ways; enums bind by name or by number;
	/// - IDictDAO: keys not bound to a regular member that name a value of getDictFieldNames() are
	///   deserialized to getDictValueType() and passed to setField (null included).
	/// </summary>
	public static class Serialization
	{
		static readonly Dictionary<Type, Dictionary<string, MemberInfo>> membersCache = new Dictionary<Type, Dictionary<string, MemberInfo>>();

		public static T Deserialize<T>(Data data)
		{
			object result = Deserialize(typeof(T), data, null);
			return result == null ? default(T) : (T)result;
		}

		/// <summary>
		/// name only labels error messages (the response type or the JSON key).
		/// </summary>
		public static object Deserialize(Type type, Data data, string name = null)
		{
			if (data == null || data.IsNull)
			{
				return null;
			}
			if (type == typeof(object) || typeof(Data).IsAssignableFrom(type))
			{
				if (!type.IsInstanceOfType(data))
				{
					throw Mismatch(type, data, name);
				}
				return data;
			}
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type == typeof(string))
			{
				return data.AsString();
			}
			if (type == typeof(bool))
			{
				return data.AsBool();
			}
			if (type.IsEnum)
			{
				return ToEnum(type, data, name);
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				return ToNumber(type, data, name);
			}
			if (type == typeof(Nothing))
			{
				return new Nothing();
			}
			if (type.IsArray)
			{
				IList items = ToList(typeof(List<>).MakeGenericType(type.GetElementType()), data, name);
				System.Array arr = System.Array.CreateInstance(type.GetElementType(), items.Count);
				items.CopyTo(arr, 0);
				return arr;
			}
			if (type.IsGenericType)
			{
				Type def = type.GetGenericTypeDefinition();
				Type[] args = type.GetGenericArguments();
				if (def == typeof(List<>) || (type.IsInterface && args.Length == 1 && type.IsAssignableFrom(typeof(List<>).MakeGenericType(args))))
				{
					return ToList(typeof(List<>).MakeGenericType(args), data, name);
				}
				if (def == typeof(Dictionary<,>))
				{
					return ToDictionary(type, args[0], args[1], data, name);
				}
			}
			if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(List<>))
			{
				// A list type of its own (AlbumContinentFishDTO : List<FishDTO>).
				return ToList(type, data, name);
			}
			if (data.kind != Data.Kind.Object)
			{
				throw Mismatch(type, data, name);
			}
			return Fill(type, data);
		}

		static object Fill(Type type, Data data)
		{
			object target = Create(type);
			Dictionary<string, MemberInfo> members = Members(type);
			HashSet<string> bound = new HashSet<string>();
			foreach (string key in data.keys)
			{
				MemberInfo member;
				if (!members.TryGetValue(key, out member))
				{
					continue;
				}
				FieldInfo field = member as FieldInfo;
				if (field != null)
				{
					object value = Deserialize(field.FieldType, data.props[key], key);
					if (value == null && field.FieldType.IsValueType && Nullable.GetUnderlyingType(field.FieldType) == null)
					{
						continue;
					}
					field.SetValue(target, value);
				}
				else
				{
					PropertyInfo property = (PropertyInfo)member;
					object value = Deserialize(property.PropertyType, data.props[key], key);
					if (value == null)
					{
						continue;
					}
					try
					{
						property.SetValue(target, value);
					}
					catch (TargetInvocationException e)
					{
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
				}
				bound.Add(key);
			}
			IDictDAO dict = target as IDictDAO;
			if (dict != null)
			{
				Type names = dict.getDictFieldNames();
				Type valueType = dict.getDictValueType();
				foreach (string key in data.keys)
				{
					if (!bound.Contains(key) && Enum.IsDefined(names, key))
					{
						dict.setField((Enum)Enum.Parse(names, key), Deserialize(valueType, data.props[key], key));
					}
				}
			}
			return target;
		}

		static object Create(Type type)
		{
			if (type.IsAbstract || type.IsInterface)
			{
				throw new InvalidCastException("Cannot deserialize into abstract type " + type.FullName);
			}
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				try
				{
					return Activator.CreateInstance(type, true);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		/// <summary>
		/// Public instance fields and properties with a public setter, by exact
		/// name; a derived class's member wins over a base one of the same name.
		/// </summary>
		static Dictionary<string, MemberInfo> Members(Type type)
		{
			lock (membersCache)
			{
				Dictionary<string, MemberInfo> members;
				if (membersCache.TryGetValue(type, out members))
				{
					return members;
				}
				members = new Dictionary<string, MemberInfo>();
				const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(flags))
					{
						if (!f.IsLiteral && !members.ContainsKey(f.Name))
						{
							members.Add(f.Name, f);
						}
					}
					foreach (PropertyInfo p in t.GetProperties(flags))
					{
						if (p.GetSetMethod(false) != null && p.GetIndexParameters().Length == 0 && !members.ContainsKey(p.Name))
						{
							members.Add(p.Name, p);
						}
					}
				}
				membersCache[type] = members;
				return members;
			}
		}

		static IList ToList(Type listType, Data data, string name)
		{
			Array arr = data as Array;
			if (arr == null)
			{
				throw Mismatch(listType, data, name);
			}
			Type element = (listType.IsGenericType ? listType : listType.BaseType).GetGenericArguments()[0];
			IList list = (IList)Activator.CreateInstance(listType);
			foreach (Entry entry in arr.array)
			{
				object value = Deserialize(element, entry.data, name);
				list.Add(value == null && element.IsValueType ? Activator.CreateInstance(element) : value);
			}
			return list;
		}

		static object ToDictionary(Type type, Type keyType, Type valueType, Data data, string name)
		{
			if (data.kind != Data.Kind.Object)
			{
				throw Mismatch(type, data, name);
			}
			IDictionary dict = (IDictionary)Activator.CreateInstance(type);
			foreach (string key in data.keys)
			{
				object k = keyType == typeof(string) ? key : Deserialize(keyType, JSON.parse(JSONKey(key)), name);
				dict[k] = Deserialize(valueType, data.props[key], key);
			}
			return dict;
		}

		static string JSONKey(string key)
		{
			double ignored;
			return double.TryParse(key, NumberStyles.Float, CultureInfo.InvariantCulture, out ignored) ? key : "\"" + key.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}

		static object ToEnum(Type type, Data data, string name)
		{
			if (data.kind == Data.Kind.Number)
			{
				return Enum.ToObject(type, Convert.ToInt64(ToNumber(typeof(long), data, name)));
			}
			string text = data.AsString();
			if (Enum.IsDefined(type, text))
			{
				return Enum.Parse(type, text);
			}
			try
			{
				return Enum.Parse(type, text, true);
			}
			catch (ArgumentException)
			{
				throw new ArgumentException("Unknown " + type.Name + " value '" + text + "'" + (name == null ? "" : " in " + name));
			}
		}

		static object ToNumber(Type type, Data data, string name)
		{
			if (data.kind == Data.Kind.Bool)
			{
				return Convert.ChangeType(data.AsBool() ? 1 : 0, type, CultureInfo.InvariantCulture);
			}
			if (data.kind != Data.Kind.Number && data.kind != Data.Kind.String)
			{
				throw Mismatch(type, data, name);
			}
			string text = data.text.Trim();
			if (text.Length == 0)
			{
				return Activator.CreateInstance(type);
			}
			if (type == typeof(float) || type == typeof(double))
			{
				return Convert.ChangeType(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
			}
			decimal d = decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
			return Convert.ChangeType(decimal.Truncate(d), type, CultureInfo.InvariantCulture);
		}

		static InvalidCastException Mismatch(Type type, Data data, string name)
		{
			string json = data.ToString();
			if (json.Length > 200)
			{
				json = json.Substring(0, 200) + "...";
			}
			return new InvalidCastException("Cannot deserialize " + json + " into " + type.FullName + (name == null ? "" : " (" + name + ")"));
		}
	}
}
