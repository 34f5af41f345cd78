/*
 * Checks the JS library's parser and its reflection-based Serialization.Deserialize against small
 * nested types. Keys bind only to public members of exactly the same name, and each value is
 * converted to that member's type. IDictDAO types also receive, through setField, any key that
 * names a member of their key enum and matches no regular member. Parsed Data also writes itself
 * back out as compact JSON text.
 */
using System;
using System.Collections.Generic;
using JS;
using Xunit;

namespace Game.Tests
{
	public class JsonTests
	{
		enum Kind { normal, spinning, sea }
		/// <summary>
		/// Task and Net are nested targets for arrays, lists and enum conversion.
		/// </summary>
		class Task { public int id; public Kind kind; }
		class Net { public int item; }

		/// <summary>
		/// Quest covers case-sensitive matching (the field Status against the status setter), a
		/// static and a readonly field, initialised members and an object-typed slot.
		/// </summary>
		class Quest
		{
			public static int shared = 7;
			public readonly int fixedValue = 1;
			public int id; public long big; public string Status; public object extra; public Task[] tasks;
			public string name = "initial";
			public List<Task> more = new List<Task>();
			public Dictionary<string, int> counts;
			public List<string> statusCalls = new List<string>();
			/// <summary>
			/// Write-only property that records each value it receives, so tests can see whether
			/// and how often the setter ran.
			/// </summary>
			public string status { set { statusCalls.Add(value); } }
		}

		/// <summary>
		/// Buffs names Kind as its dictionary keys and string as their value type; setField stores
		/// whatever arrives, null included.
		/// </summary>
		class Buffs : IDictDAO
		{
			public int now;
			public Dictionary<Kind, object> set = new Dictionary<Kind, object>();
			public Net normal { set { set[Kind.normal] = value; } }
			Type IDictDAO.getDictFieldNames() { return typeof(Kind); }
			Type IDictDAO.getDictValueType() { return typeof(string); }
			void IDictDAO.setField(Enum name, object value) { set[(Kind)name] = value; }
		}

		static Quest Parse(string json) { return Serialization.Deserialize<Quest>(JSON.parse(json)); }

		[Fact]
		public void KeysBindToMembersOfExactlyTheirName()
		{
			// NAME and nope match nothing, and shared is static so it stays 7, but the readonly
			// fixedValue is still written with 5.
			Quest q = Parse("{\"Status\":\"a\",\"status\":\"b\",\"NAME\":\"x\",\"nope\":1,\"shared\":1,\"fixedValue\":5}");
			Assert.Equal("a", q.Status);
			Assert.Equal(new[] { "b" }, q.statusCalls);
			Assert.True(q.name == "initial" && Quest.shared == 7 && q.fixedValue == 5);
		}

		[Fact]
		public void SettersRunButNeverWithNull()
		{
			Assert.Equal(new[] { "s" }, Parse("{\"status\":\"s\"}").statusCalls);
			// A JSON null skips a setter, yet it still writes null into a plain field.
			Assert.Empty(Parse("{\"status\":null}").statusCalls);
			Assert.Null(Parse("{\"name\":null}").name);
		}

		[Fact]
		public void AbsentKeysKeepInitialisers()
		{
			Quest q = Parse("{\"id\":3}");
			Assert.True(q.id == 3 && q.name == "initial" && q.more.Count == 0 && q.tasks == null);
		}

		[Fact]
		public void ValuesConvertToTheMemberTypes()
		{
			// "12" becomes the int 12, and the number 12345678901 becomes the string "12345678901"
			// for name but a long for big.
			Quest q = Parse("{\"id\":\"12\",\"name\":12345678901,\"big\":12345678901,\"extra\":{\"a\":[1]},"
				+ "\"tasks\":[{\"id\":1,\"kind\":\"sea\"},{\"id\":2,\"kind\":1}],\"more\":[{\"id\":3}],\"counts\":{\"x\":2}}");
			Assert.Equal(12, q.id);
			Assert.Equal("12345678901", q.name);
			Assert.Equal(12345678901L, q.big);
			Assert.Equal("{\"a\":[1]}", Assert.IsAssignableFrom<Data>(q.extra).ToString());
			// An enum accepts its member name (sea) or its index (1 gives spinning).
			Assert.Equal(new[] { Kind.sea, Kind.spinning }, System.Array.ConvertAll(q.tasks, t => t.kind));
			Assert.Equal(3, q.more[0].id);
			Assert.Equal(2, q.counts["x"]);
			Assert.True(Serialization.Deserialize<bool>(JSON.parse("true")));
			Assert.IsType<Nothing>(Serialization.Deserialize(typeof(Nothing), JSON.parse("{}")));
		}

		[Fact]
		public void ParsingGivesArraysNullsAndJsonText()
		{
			Data d = JSON.parse("{\"list\":[\"a\",2],\"none\":null,\"n\":42,\"s\":\"q\\\"t\",\"b\":true}");
			Assert.IsType<JS.Array>(d["list"]);
			Assert.Equal("a", ((JS.Array)d["list"]).array[0].data.AsString());
			Assert.Equal(2, (int)d["list"][1]);
			Assert.IsType<Null>(d["none"]);
			Assert.True(d["none"].IsNullValue && d.HasProperty("none"));
			// A missing key yields an entry whose data is a null value rather than a C# null, yet
			// HasProperty reports false; an explicit null counts as present.
			Assert.True(d.GetProperty("missing").data.IsNullValue && !d.HasProperty("missing"));
			Assert.Equal("42", d["n"].AsString());
			Assert.Equal("q\"t", (string)d["s"]);
			Assert.True(d["s"].IsString && (bool)d["b"] && d["b"].AsBool());
			// ReadProperty returns the raw JSON of the value, with its quotes and escape included.
			Assert.Equal("\"q\\\"t\"", d.ReadProperty("s").ToString());
			Assert.Equal("{\"list\":[\"a\",2],\"none\":null,\"n\":42,\"s\":\"q\\\"t\",\"b\":true}", d.ToString());
			Assert.Null(JSON.parse(null));
			Assert.Throws<FormatException>(() => JSON.parse("{\"a\":}"));
		}

		[Fact]
		public void JsNullDeserializesToNull()
		{
			// A JS null becomes null for a class and the default 0 for int.
			Assert.Null(Serialization.Deserialize(typeof(Quest), JSON.parse("null"), "Quest"));
			Assert.Null(Serialization.Deserialize<Quest>(new Null()));
			Assert.Equal(0, Serialization.Deserialize<int>(new Null()));
		}

		[Fact]
		public void DictKeysGoToSetFieldButRegularMembersWin()
		{
			// now and the normal property are regular members and take their keys. sea and
			// spinning go to setField, spinning with null. other names no Kind member and is
			// dropped, so set ends up with three entries.
			Buffs b = Serialization.Deserialize<Buffs>(JSON.parse("{\"now\":5,\"normal\":{\"item\":9},\"sea\":\"url\",\"spinning\":null,\"other\":1}"));
			Assert.Equal(5, b.now);
			Assert.Equal(9, Assert.IsType<Net>(b.set[Kind.normal]).item);
			Assert.Equal("url", b.set[Kind.sea]);
			Assert.True(b.set.ContainsKey(Kind.spinning) && b.set[Kind.spinning] == null);
			Assert.Equal(3, b.set.Count);
		}
	}
}
