/*
 * Runs a logged-in test game through the rewarded-ad flows by issuing host commands (clicks and
 * back) and advancing game time, then checks the screens, the gold label and the ad placements
 * that the test server recorded. LoggedIn can edit the server data before a guest login and then
 * runs one second of game time. The other helpers read whether the main screen's ad icon is
 * active, open the reward popup and press watch, or parse the gold label. Each test disposes its
 * game through using.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Rewarded ads: Heyzap has one once fetched; the server's reward is 5 gold, three times a day
    /// (payments.json), told in the next refresh. The player has 20 gold.
    /// </summary>
    public class AdTests
    {
        private static TestGame LoggedIn(System.Action<string> editServerData = null)
        {
            TestGame game = new TestGame(editServerData);
            game.LogInAsGuest();
            game.Run(1f);
            return game;
        }

        private static bool IconShown(TestGame game)
        {
            return _.WindowsManager.GetWindow<MainScreenWindow>().GetElementByName("rewardedAddIcon").activeSelf;
        }

        private static void WatchFromMainScreen(TestGame game)
        {
            game.Do("click rewardedAddIcon");
            game.RunUntil(() => game.Top<AdRewardsPopUp>() != null);
            game.Do("click btnWatch");
            game.Run(0.5f);
        }

        private static int Gold(TestGame game)
        {
            // int.Parse throws FormatException if the label holds anything but a plain integer.
            return int.Parse(Host.Screen.Find<Text>("textGold").text);
        }

        [Fact]
        public void TheMainScreenIconListsTheRewardAndPlaysTheAd()
        {
            using (TestGame game = LoggedIn())
            {
                List<string> log = new List<string>();
                // Collects every log message so that the test can later find the Heyzap listener's
                // completion line.
                Application.logMessageReceived += (message, stack, type) => log.Add(message);
                Assert.True(IconShown(game));
                game.Do("click rewardedAddIcon");
                game.Run(0.5f);
                Assert.Equal(new[] { "5" }, game.Top<AdRewardsPopUp>().GetComponentsInChildren<RewardInfoSlot>().Select(s => s.GetText("textQuantity").text));

                game.Do("click btnWatch");
                game.Run(0.5f);
                Assert.IsType<MainScreenWindow>(Host.Screen.Top);
                // One pair in the recorded placements means exactly one ad was shown, requested
                // from the MainScreen placement.
                Assert.Equal("[[true,\"MainScreen\"]]", game.Server.AdPlacements.ToJsonString());
                Assert.Contains(log, m => m.StartsWith("Heyzap Ad Listener caught an event: incentivized_result_complete"));
                Assert.True(IconShown(game));
            }
        }

        [Fact]
        public void EachWatchedAdIsCreditedAndShownInAResult()
        {
            using (TestGame game = LoggedIn())
            {
                // Runs twice, at gold 20 and 25: the label still shows 20 while the result is open
                // and 25 after closing it, then 25 and 30 on the second pass.
                for (int gold = 20; gold < 30; gold += 5)
                {
                    WatchFromMainScreen(game);
                    Assert.Equal(gold, Gold(game));
                    game.RunUntil(() => game.Top<AdRewardsResult>() != null);
                    Assert.Equal("5", Host.Screen.Find<Text>("textQuantity").text);
                    game.Do("click btnClose");
                    Assert.Equal(gold + 5, Gold(game));
                }
            }
        }

        [Fact]
        public void TheTooPoorWindowAndTheGoldPacksAdTileWatchTheSameAd()
        {
            // The player starts with 5 gold here, so the too-poor window offers its ad button.
            using (TestGame game = LoggedIn(TestGame.EditData("player.json", player => player["gold"] = 5)))
            {
                game.Do("click btnFriends", "click btnPlayerProfile");
                game.RunUntil(() => game.Top<ProfileCategories>() != null);
                game.Do("click btnLeft", "click btnLeft");
                game.Run(0.5f);
                game.Do("click btnAddSlots", "click btnOk", "click btnAdReward");
                game.Run(0.5f);
                game.Do("back", "click goldPanel");
                game.RunUntil(() => game.Top<IapShopWindow>() != null);
                game.Do("click btnRewardAd");
                game.Run(0.5f);

                // Two pairs, in order: the first ad came from the too-poor window and the second
                // from the shop tile.
                Assert.Equal("[[true,\"BuyMoreCurrency\"],[true,\"IapShop\"]]", game.Server.AdPlacements.ToJsonString());
                // Two ads at 5 gold each take the starting 5 gold to 15.
                game.RunUntil(() => _.Model.Profile.gold == 15);
            }
        }

        [Fact]
        public void WhenTheDaysAdsAreUsedUpTheBanknoteIconsHide()
        {
            // With one ad allowed per day, the single ad watched in the shop uses the day up.
            using (TestGame game = LoggedIn(TestGame.EditData("payments.json", data => data["adsPerDay"] = 1)))
            {
                game.Do("click goldPanel");
                game.RunUntil(() => game.Top<IapShopWindow>() != null);
                game.Do("click btnRewardAd");
                game.Run(0.5f);
                Assert.Equal(3, game.Top<IapShopWindow>().GetComponentsInChildren<IapShopItem>().Length);

                game.Do("back");
                // Two seconds of game time give the main screen time to refresh before the icon is
                // read.
                game.Run(2f);
                Assert.False(IconShown(game));
            }
        }
    }
}
