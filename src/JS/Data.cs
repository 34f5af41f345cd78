using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace JS
{
	/// <summary>
	/// A parsed JSON value. Objects, strings, numbers and booleans are plain Data; arrays are
	/// JS.Array and null is JS.Null. Numbers keep their text, so AsString gives their digits.
	/// </summary>
	public class Data
	{
		internal enum Kind { Object, String, Number, Bool, Array, Null }

		internal readonly Kind kind;
		internal readonly string text;
		internal readonly Dictionary<string, Data> props;
		internal readonly List<string> keys;

		internal Data(Kind kind, string text)
		{
			this.kind = kind;
			this.text = text;
			if (kind == Kind.Object)
			{
				props = new Dictionary<string, Data>();
				keys = new List<string>();
			}
		}

		internal void Add(string key, Data value)
		{
			if (!props.ContainsKey(key))
			{
				keys.Add(key);
			}
			props[key] = value;
		}

		/// <summary>
		/// The value under the key; a missing key (or a non-object) gives JS.Null.
		/// </summary>
		public Data this[string key]
		{
			get
			{
				Data value;
				return props != null && key != null && props.TryGetValue(key, out value) ? value : new Null();
			}
		}

		/// <summary>
		/// The array element at the index; out of range (or a non-array) gives JS.Null.
		/// </summary>
		public Data this[int index]
		{
			get
			{
				Array arr = this as Array;
				return arr != null && index >= 0 && index < arr.array.Count ? arr.array[index].data : new Null();
			}
		}

		public bool HasProperty(string key)
		{
			return props != null && key != null && props.ContainsKey(key);
		}

		public Data ReadProperty(string key)
		{
			return this[key];
		}

		public Entry GetProperty(string key)
		{
			return new Entry(this[key]);
		}

		public bool IsNull { get { return kind == Kind.Null; } }

		public bool IsNullValue { get { return kind == Kind.Null; } }

		public bool IsString { get { return kind == Kind.String; } }

		/// <summary>
		/// Strings give their value, numbers their digits, booleans "true"/"false", null gives
		/// null, objects and arrays their JSON text.
		/// </summary>
		public string AsString()
		{
			switch (kind)
			{
				case Kind.String:
				case Kind.Number:
				case Kind.Bool:
					return text;
				case Kind.Null:
					return null;
				default:
					return ToString();
			}
		}

		/// <summary>
		/// Numbers and numeric strings; a fraction is cut off; true is 1; null and false are 0.
		/// </summary>
		public int AsInt32()
		{
			switch (kind)
			{
				case Kind.Null:
					return 0;
				case Kind.Bool:
					return text == "true" ? 1 : 0;
				case Kind.Number:
				case Kind.String:
					int i;
					if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
					{
						return i;
					}
					return (int)double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
				default:
					throw new InvalidCastException("JSON value is not a number: " + ToString());
			}
		}

		/// <summary>
		/// Booleans; a number is true when not zero; the strings "true" and "1" are true.
		/// </summary>
		public bool AsBool()
		{
			switch (kind)
			{
				case Kind.Bool:
					return text == "true";
				case Kind.Number:
					return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture) != 0;
				case Kind.String:
					return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
				case Kind.Null:
					return false;
				default:
					throw new InvalidCastException("JSON value is not a boolean: " + ToString());
			}
		}

		public static explicit operator bool(Data d)
		{
			return d != null && d.AsBool();
		}

		public static explicit operator string(Data d)
		{
			return d == null ? null : d.AsString();
		}

		public static explicit operator int(Data d)
		{
			return d == null ? 0 : d.AsInt32();
		}

		/// <summary>
		/// JSON text; strings keep their quotes.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal virtual void Write(StringBuilder sb)
		{
			switch (kind)
			{
				case Kind.String:
					JSON.Quote(sb, text);
					break;
				case Kind.Object:
					sb.Append('{');
					for (int i = 0; i < keys.Count; i++)
					{
						if (i > 0) sb.Append(',');
						JSON.Quote(sb, keys[i]);
						sb.Append(':');
						props[keys[i]].Write(sb);
					}
					sb.Append('}');
					break;
				default:
					sb.Append(text);
					break;
			}
		}
	}

	/// <summary>
	/// One slot of a JSON array (or a looked-up property) holding its value in .data.
	/// </summary>
	public class Entry
	{
		public readonly Data data;

		public Entry(Data data)
		{
			this.data = data;
		}
	}

	public class Array : Data
	{
		public readonly List<Entry> array = new List<Entry>();

		internal Array() : base(Kind.Array, null)
		{
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < array.Count; i++)
			{
				if (i > 0) sb.Append(',');
				array[i].data.Write(sb);
			}
			sb.Append(']');
		}
	}

	public class Null : Data
	{
		public Null() : base(Kind.Null, "null")
		{
		}
	}
}
