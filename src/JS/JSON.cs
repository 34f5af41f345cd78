/*
 * Parses JSON text into a Data tree by recursive descent, with every step sharing one position
 * passed by reference. parse starts at 0, and ParseValue picks the value kind from the first
 * non-white character. It recurses for object members and array elements. Object keys keep their
 * first order through Data.Add, and a repeated key takes its last value. Errors are
 * FormatExceptions that carry the position and nearby text, and Quote writes strings back as
 * escaped JSON for Data.Write.
 */
using System;
using System.Globalization;
using System.Text;

namespace JS
{
	/// <summary>
	/// Parses JSON text into Data. Arrays become JS.Array and null becomes JS.Null; numbers keep
	/// their text. Malformed text throws FormatException.
	/// </summary>
	public static class JSON
	{
		public static Data parse(string text)
		{
			// Null text returns null rather than a JS.Null.
			if (text == null)
			{
				return null;
			}
			int pos = 0;
			Data result = ParseValue(text, ref pos);
			SkipWhite(text, ref pos);
			// Only whitespace may follow the value, so "1 2" fails here at position 2.
			if (pos != text.Length)
			{
				throw Error(text, pos, "unexpected text after the value");
			}
			return result;
		}

		static Data ParseValue(string s, ref int pos)
		{
			SkipWhite(s, ref pos);
			if (pos >= s.Length)
			{
				throw Error(s, pos, "unexpected end");
			}
			char c = s[pos];
			if (c == '{')
			{
				Data obj = new Data(Data.Kind.Object, null);
				pos++;
				SkipWhite(s, ref pos);
				// The empty object is handled before the loop because the loop demands a key at
				// once, so a trailing comma as in {"a":1,} fails with "expected a key".
				if (pos < s.Length && s[pos] == '}')
				{
					pos++;
					return obj;
				}
				while (true)
				{
					SkipWhite(s, ref pos);
					if (pos >= s.Length || s[pos] != '"')
					{
						throw Error(s, pos, "expected a key");
					}
					string key = ParseString(s, ref pos);
					SkipWhite(s, ref pos);
					Expect(s, ref pos, ':');
					obj.Add(key, ParseValue(s, ref pos));
					SkipWhite(s, ref pos);
					if (pos < s.Length && s[pos] == ',')
					{
						pos++;
						continue;
					}
					Expect(s, ref pos, '}');
					return obj;
				}
			}
			if (c == '[')
			{
				Array arr = new Array();
				pos++;
				SkipWhite(s, ref pos);
				if (pos < s.Length && s[pos] == ']')
				{
					pos++;
					return arr;
				}
				while (true)
				{
					// A trailing comma as in [1,] reaches ParseValue at ']', scans an empty number
					// and fails with "unexpected character".
					arr.array.Add(new Entry(ParseValue(s, ref pos)));
					SkipWhite(s, ref pos);
					if (pos < s.Length && s[pos] == ',')
					{
						pos++;
						continue;
					}
					Expect(s, ref pos, ']');
					return arr;
				}
			}
			if (c == '"')
			{
				return new Data(Data.Kind.String, ParseString(s, ref pos));
			}
			// Word matches a prefix only, so "trueish" yields true here and then fails in the
			// caller on the leftover "ish".
			if (Word(s, ref pos, "true"))
			{
				return new Data(Data.Kind.Bool, "true");
			}
			if (Word(s, ref pos, "false"))
			{
				return new Data(Data.Kind.Bool, "false");
			}
			if (Word(s, ref pos, "null"))
			{
				return new Null();
			}
			int start = pos;
			// Any run of these characters is taken, then it must parse as a double: "1e5" is kept
			// as the text "1e5", while "1-2" fails.
			while (pos < s.Length && "+-.eE0123456789".IndexOf(s[pos]) >= 0)
			{
				pos++;
			}
			string number = s.Substring(start, pos - start);
			double ignored;
			if (number.Length == 0 || !double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out ignored))
			{
				throw Error(s, start, "unexpected character");
			}
			return new Data(Data.Kind.Number, number);
		}

		static string ParseString(string s, ref int pos)
		{
			// Steps over the opening quote, which the caller has already seen.
			pos++;
			StringBuilder sb = new StringBuilder();
			while (pos < s.Length)
			{
				char c = s[pos++];
				if (c == '"')
				{
					return sb.ToString();
				}
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				// A backslash as the last character ends in the unterminated-string error.
				if (pos >= s.Length)
				{
					break;
				}
				char e = s[pos++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 't': sb.Append('\t'); break;
					case 'r': sb.Append('\r'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (pos + 4 > s.Length)
						{
							throw Error(s, pos, "bad \\u escape");
						}
						// The four hex digits become one UTF-16 unit; a non-hex digit makes
						// int.Parse throw without the position text.
						sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
						pos += 4;
						break;
					// Any other escaped character stands for itself, so \" and \\ and also \q give
					// the plain character.
					default: sb.Append(e); break;
				}
			}
			throw Error(s, pos, "unterminated string");
		}

		static bool Word(string s, ref int pos, string word)
		{
			if (string.CompareOrdinal(s, pos, word, 0, word.Length) == 0)
			{
				pos += word.Length;
				return true;
			}
			return false;
		}

		static void Expect(string s, ref int pos, char c)
		{
			if (pos >= s.Length || s[pos] != c)
			{
				throw Error(s, pos, "expected '" + c + "'");
			}
			pos++;
		}

		static void SkipWhite(string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace(s[pos]))
			{
				pos++;
			}
		}

		static FormatException Error(string s, int pos, string what)
		{
			// Takes up to 20 characters on each side, clipped to the text: at position 5 it shows
			// characters 0 to 24.
			string near = s.Substring(Math.Max(0, pos - 20), Math.Min(s.Length, pos + 20) - Math.Max(0, pos - 20));
			return new FormatException("Invalid JSON at " + pos + ": " + what + " near '" + near + "'");
		}

		internal static void Quote(StringBuilder sb, string text)
		{
			sb.Append('"');
			foreach (char c in text)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
						{
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			sb.Append('"');
		}
	}
}
