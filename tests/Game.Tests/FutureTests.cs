/*
 * These unit tests check Future and CachedFuture callbacks, and the Reflections helpers, without
 * starting a game.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class FutureTests
	{
		[Fact]
		public void ThenAfterFinishFiresAtOnce()
		{
			Future<string> f = new Future<string>();
			f.finish("done");
			string got = null;
			// then returns the same future, and a callback added after finish runs at once.
			Assert.Same(f, f.then(s => got = s));
			Assert.Equal("done", got);
		}

		[Fact]
		public void FinishFiresEachRegisteredCallbackOnce()
		{
			Future<int> f = new Future<int>();
			List<int> calls = new List<int>();
			Assert.Same(f, f.then(v => calls.Add(v)).then(v => calls.Add(v * 10)));
			Assert.Empty(calls);
			f.finish(2);
			// The second finish has no effect.
			f.finish(3);
			Assert.Equal(new[] { 2, 20 }, calls);
		}

		[Fact]
		public void CancelDropsTheCallbacks()
		{
			Future<int> f = new Future<int>();
			int calls = 0;
			f.then(v => calls++);
			// Callbacks registered both before and after cancel stay uncalled.
			f.cancel();
			f.finish(1);
			f.then(v => calls++);
			Assert.Equal(0, calls);
		}

		[Fact]
		public void CachedFutureMergesTheCache()
		{
			List<string> cache = new List<string> { "a", "b" };
			CachedFuture<string> f = new CachedFuture<string>();
			List<string> got = null;
			Future<List<string>> same = f.useCache(cache).then(l => got = l);
			Assert.IsType<CachedFuture<string>>(same);
			// The result is the cache followed by the new items not already in it: "a" appears
			// once. The cache list itself stays unchanged.
			f.finish(new List<string> { "c", "a" });
			Assert.Equal(new[] { "a", "b", "c" }, got);
			Assert.Equal(new[] { "a", "b" }, cache);

			CachedFuture<string> early = new CachedFuture<string>();
			// The merge also happens when the cache is given after the future has finished.
			early.finish(new List<string> { "x" });
			early.useCache(cache).then(l => got = l);
			Assert.Equal(new[] { "a", "b", "x" }, got);
		}

		[Fact]
		public void ThenWithAnOwnerSkipsADestroyedOwner()
		{
			UnityEngine.GameObject alive = new UnityEngine.GameObject(), dead = new UnityEngine.GameObject();
			// Unity's overloaded equality treats a destroyed object as null. The callback owned by
			// the destroyed object is skipped.
			UnityEngine.Object.DestroyImmediate(dead);
			Future<int> f = new Future<int>();
			List<string> calls = new List<string>();
			f.then(alive, v => calls.Add("alive")).then(dead, v => calls.Add("dead"));
			f.finish(1);
			Assert.Equal(new[] { "alive" }, calls);
		}

		abstract class Base { }
		class Left : Base { }
		class Right : Left { static void Hidden() { } }
		class Open<T> : Base { }

		[Fact]
		public void ReflectionsFindConcreteSubclassesAndDeclaredMethods()
		{
			// The abstract Base and the generic Open<T> are left out, while the indirect subclass
			// Right is included. GetMethods finds Right's private static Hidden and leaves out the
			// inherited ToString.
			Assert.Equal(new[] { typeof(Left), typeof(Right) }, Reflections.GetSubclassesOf<Base>().OrderBy(t => t.Name));
			Assert.Contains(Reflections.GetMethods(typeof(Right)), m => m.Name == "Hidden");
			Assert.DoesNotContain(Reflections.GetMethods(typeof(Right)), m => m.Name == "ToString");
		}
	}
}
