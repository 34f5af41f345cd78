/*
 * Checks shared helpers: time and weight text, the tab panel's wrap-around paging, the rankings'
 * dev-player filter and the prefab pool's reuse of released items. The text tests first wait for
 * the login window, so the language file and settings are loaded. The last two tests build their
 * objects directly, without starting a game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The rules of the shared own code that many areas' jobs rest on.</summary>
	public class SharedCodeTests
	{
		/// <summary>
		/// 3725 seconds is 1 h 2 min 5 s, so it reads "01:02:05". Hours are not folded into days
		/// (26:00:00), negative input shows zeros, and MSTimespan lets minutes pass 60 (62:05).
		/// GetDayTime adds a day prefix only when there are whole days. The word form keeps only
		/// the two largest units, and 340 seconds ago rounds down to 5 min.
		/// </summary>
		[Fact]
		public void TimeTextsCountHoursMinutesAndDaysAndNameTheUnitsFromTheLanguageFile()
		{
			using (TestGame game = new TestGame())
			{
				game.RunUntil(() => game.Top<LoginMainWindow>() != null);
				Assert.Equal("01:02:05", Util.timestampToString(3725));
				Assert.Equal("26:00:00", Util.Timespan(new TimeSpan(26, 0, 0)));
				Assert.Equal("00:00:00", Utils.GetTimeString(-5));
				Assert.Equal("62:05", Util.MSTimespan(new TimeSpan(0, 0, 3725)));
				Assert.Equal("2d 03:04:05", Utils.GetDayTime(2 * 86400 + 3 * 3600 + 4 * 60 + 5));
				Assert.Equal("03:04:05", Utils.GetDayTime(3 * 3600 + 4 * 60 + 5));
				Assert.Equal("1h 2min", Utils.GetTimeTwoElementsWithWords(3725));
				Assert.Equal("2min 5s", Utils.GetTimeTwoElementsWithWords(125));
				Assert.Equal("5min", Util.TimeAgo(DateTime.Now.AddSeconds(-340)));
			}
		}

		/// <summary>
		/// Metric shows three decimals and the min-digits form trims them. Imperial uses about
		/// 2.2046 lb per kg: 1.5 kg gives 3.307 lb and 2.5 kg gives 5.512 lb. The lower-case
		/// getWeightStringWithMinDigits still shows three decimals for 1.0 kg.
		/// </summary>
		[Fact]
		public void WeightsShowInKilogramsOrInPoundsOnceTheUnitsSwitchIsOn()
		{
			using (TestGame game = new TestGame())
			{
				game.RunUntil(() => game.Top<LoginMainWindow>() != null);
				// Whole numbers are grams, fractions kilograms.
				Assert.Equal("1.500 kg", WeightUtil.GetWeightString(1500));
				Assert.Equal("3.750 kg", WeightUtil.GetWeightString(3.75f));
				Assert.Equal("1.5 kg", WeightUtil.GetWeightStringWithMinDigits(1500));
				Assert.Equal("Catch a fish over 2.5 kg", WeightUtil.ReplaceKgWeights("Catch a fish over 2.5 kg"));

				_.GetSystem<SettingsSystem>().ChangeSetting("use_imperial", true);
				Assert.Equal("3.307 lb", WeightUtil.GetWeightString(1500));
				Assert.Equal("2.205 lb", WeightUtil.getWeightStringWithMinDigits(1.0));
				Assert.Equal("Catch a fish over 5.512 lb", WeightUtil.ReplaceKgWeights("Catch a fish over 2.5 kg"));
			}
		}

		/// <summary>
		/// With 3 tabs, setting 0 raises 0. Decrementing from 0 wraps to 2, and incrementing from 2
		/// wraps to 0. Setting 0 again still raises the event, giving 0, 2, 0, 0.
		/// </summary>
		[Fact]
		public void TabsWrapAtBothEndsAndEverySetRaisesTheEvent()
		{
			TabsPanel tabs = new TabsPanel { numberOfTabs = 3 };
			List<int> shown = new List<int>();
			tabs.OnCurrentPageChanged += () => shown.Add(tabs.currentPage);
			tabs.currentPage = 0;
			tabs.currentPage--;
			tabs.currentPage++;
			tabs.currentPage = 0;
			Assert.Equal(new[] { 0, 2, 0, 0 }, shown);

			// No field of the players' DTOs marks a developer, so the rankings keep every player.
			LevelRankPlayerDTO[] players = { new LevelRankPlayerDTO { portalId = "a" }, new LevelRankPlayerDTO { portalId = "b" } };
			// The same array instance comes back, not a filtered copy.
			Assert.Same(players, players.FilterDevPlayers());
		}

		[Fact]
		public void ThePoolHandsOutReleasedSlotsBeforeMakingNewOnes()
		{
			EngineLoop.Reset();
			// Trace: first and second are distinct. Releasing first deactivates it and the next
			// get reactivates the same object. After releaseAll, second is destroyed, so get
			// yields first and then a newly made third instead of the destroyed one.
			PrefabPool<Text> pool = new PrefabPool<Text>(new GameObject("slot").AddComponent<Text>());
			Text first = pool.get();
			Text second = pool.get();
			Assert.NotSame(first, second);

			pool.release(first);
			Assert.False(first.gameObject.activeSelf);
			Assert.Same(first, pool.get());
			Assert.True(first.gameObject.activeSelf);

			// After releaseAll both come back; a destroyed one is skipped.
			pool.releaseAll();
			UnityEngine.Object.DestroyImmediate(second.gameObject);
			Assert.Same(first, pool.get());
			Text third = pool.get();
			Assert.NotSame(first, third);
			Assert.NotNull(third);
		}
	}
}
