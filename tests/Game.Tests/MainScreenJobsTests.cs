/*
 * Exercises main-screen features after a guest login: the friends slide panel, refreshed server
 * messages, offers and chest, fishery ambient sound, idle hints, news, tutorial, analytics events,
 * chest and daily-bonus claims, the promo hub and random-item popups. Server data is changed
 * before the game starts by passing TestGame an action on its data directory, usually built by
 * TestGame.EditData, and such actions combine with +. Tests move the game forward with Run and
 * RunUntil and query the screen by element name through Shown and Text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MainScreenJobsTests
    {
        /// <summary>
        /// Changes one of the server's data files before the game starts.
        /// </summary>
        private static bool Shown(string name)
        {
            // Tests read a null result as the element not being on screen, so Shown serves both
            // for appearing and for disappearing checks.
            return Host.Screen.Find<Transform>(name) != null;
        }

        [Fact]
        public void FriendsButtonSlidesInMyAvatarAndTheAddFriendSlots()
        {
            using (TestGame game = new TestGame())
            {
                MainScreenWindow window = game.LogInAsGuest();
                // The profile button belongs to the friends panel and stays hidden until that
                // panel slides in.
                Assert.False(Shown("btnPlayerProfile"));

                game.Do("click btnFriends");
                Assert.True(Shown("btnPlayerProfile"));
                Assert.Equal("Angler", window.GetText("textPlayerName").text);
                Assert.Equal("1", window.GetElementByName("panelAvatarSlot").GetComponentInChildren<AvatarNew>().GetText("textLevel").text);
                // A guest has no friends: the reward for a first friend, then plain add-friend
                // buttons down to the bottom of the list.
                FriendsSlideSlot[] slots = window.GetElementByName("swipePanel").GetComponentsInChildren<FriendsSlideSlot>();
                Assert.Equal("+50", slots[0].GetComponentInChildren<ButtonAddFriendRewarded>().GetText("textAmount").text);
                // Comparing GetType rather than using a type test counts only plain
                // ButtonAddFriend components, and all three remaining slots must be of that exact
                // type.
                Assert.Equal(3, slots.Skip(1).Count(s => s.GetComponentInChildren<ButtonAddFriend>().GetType() == typeof(ButtonAddFriend)));

                game.Do("click btnFriends");
                // A second click slides the panel back out.
                Assert.False(Shown("btnPlayerProfile"));
            }
        }

        [Fact]
        public void RefreshBringsMessagesOffersAndTheChest()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                // Queued messages arrive with the next refresh, which MainScreenTests puts at
                // about every 21 seconds; hence the 25-second limit.
                game.Server.QueueMessage(new JsonObject { ["type"] = "SmallWithText", ["text"] = "Nice catch!" });
                game.RunUntil(() => game.Top<MessageSmallWindow>() != null, 25f);
                Assert.Equal("Nice catch!", Host.Screen.Find<Text>("textMessage").text);
                OfferDTO offer = _.GetSystem<OffersSystem>().GetMostImportant();
                Assert.Equal("starter_pack", offer.Id);
                // A day is 86400 seconds; the lower bound leaves room for the time spent since the
                // server sent the offer.
                Assert.InRange(offer.duration, 86300, 86400);
                Assert.True(_.GetSystem<ChestSystem>().chest.available);
            }
        }

        [Fact]
        public void TheFisherysAmbientPlaysFromItsDownloadedBundle()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                // Music is off on a new device; the player switches it on in the settings.
                _.GetSystem<SettingsSystem>().ChangeSetting("music_enabled", true);
                SoundSystem sound = _.GetSystem<SoundSystem>();
                game.RunUntil(() => sound.sources.Any(s => s.isPlaying));
                // Single also proves that exactly one source is playing.
                Assert.Equal("lake_birds", sound.sources.Single(s => s.isPlaying).clip.name);
            }
        }

        [Fact]
        public void AnAmbientMissingOnTheServerIsLoggedAndNothingPlays()
        {
            // The action runs on the data directory before the start and removes the ambient file,
            // so its download fails.
            using (TestGame game = new TestGame(dir => File.Delete(Path.Combine(dir, "assets", "sounds", "lake_birds.ogg"))))
            {
                bool warned = false;
                // The handler is attached before login so that it catches the download warning,
                // and |= keeps the flag set once it has been seen.
                Application.logMessageReceived += (message, stack, type) => warned |= message.StartsWith("Can't download") && message.Contains("sounds/lake_birds.ogg");
                game.LogInAsGuest();
                _.GetSystem<SettingsSystem>().ChangeSetting("music_enabled", true);
                game.RunUntil(() => warned);
                Assert.DoesNotContain(_.GetSystem<SoundSystem>().sources, s => s.isPlaying);
            }
        }

        [Fact]
        public void IdlePlayerGetsHintsInTurnAndAnActionHidesThem()
        {
            // A playerSuggestionTime of 5 shortens the idle wait before the first hint.
            using (TestGame game = new TestGame(TestGame.EditData("initialData.json", data => data["initSettings"]["playerSuggestionTime"] = 5)))
            {
                game.LogInAsGuest();
                game.RunUntil(() => Shown("textBubble"));
                Assert.Equal("Tap here to start fishing", Host.Screen.Find<Text>("textBubble").text);

                // Reading the news asks the server: an action.
                game.Do("click btnNews");
                // The click hides the bubble at once, and the hint cycle then goes on with the
                // next hint.
                Assert.False(Shown("textBubble"));
                game.RunUntil(() => Shown("textBubble"));
                Assert.Equal("Better gear waits in the shop", Host.Screen.Find<Text>("textBubble").text);

                // A click that asks nothing of the server is a touch: the bubble goes too.
                game.Do("click btnShop");
                // A short run lets the touch be handled before the check.
                game.Run(0.1f);
                Assert.False(Shown("textBubble"));
            }
        }

        [Fact]
        public void AFingerLiftedAfterTheMinigameClosedLetsTheHintsShowAgain()
        {
            using (TestGame game = new TestGame(TestGame.EditData("initialData.json", data => data["initSettings"]["playerSuggestionTime"] = 5)))
            {
                game.LogInAsGuest();
                FishingTests.CatchAFish(game);
                // The pull-out button is released and the minigame window is closed, in that
                // order; hints must still resume afterwards.
                game.Do("release buttonPullout", "click btnClose");
                game.RunUntil(() => Shown("textBubble"));
            }
        }

        [Fact]
        public void OnlyGroupAGetsHints()
        {
            Action<string> edit = TestGame.EditData("initialData.json", data => data["initSettings"]["playerSuggestionTime"] = 5);
            // Adding the two actions runs both edits: the short hint time and group B.
            using (TestGame game = new TestGame(edit + TestGame.EditData("player.json", player => player["playerSuggestionGroup"] = "B")))
            {
                game.LogInAsGuest();
                // Ten seconds is twice the edited hint time, yet group B sees no bubble.
                game.Run(10f);
                Assert.False(Shown("textBubble"));
            }
        }

        [Fact]
        public void OpeningTheNewsMarksThemRead()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                // The server data holds one unread news item.
                Assert.Equal("1", Host.Screen.Find<Text>("newMessagesText").text);
                game.Do("click btnNews");
                // The badge panel goes away once the news are opened and marked read;
                // AnyNewMessages then returns 0.
                game.RunUntil(() => !Shown("newMessagesPanel"));
                Assert.Equal(0, _.Model.News.AnyNewMessages());
            }
        }

        [Fact]
        public void NewPlayerGetsTheTutorial()
        {
            using (TestGame game = new TestGame(TestGame.EditData("player.json", player => player["tutorial"] = true)))
            {
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                game.Do("click btnLogin");
                // The tutorial lies over the main screen; its close button leaves the player there, fishing.
                game.RunUntil(() => game.Top<TutorialWindow>() != null && _.WindowsManager.GetWindow<MainScreenWindow>() != null);
                game.Do("click btnClose");
                Assert.NotNull(game.Top<MainScreenWindow>());
                FishingTests.CatchAFish(game);
            }
        }

        [Fact]
        public void MainScreenButtonsOpenTheirWindowsAndLogAFirstTimeEvent()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                // hits collects the events recorded by the analytics component. The list is
                // checked after the clicks that add to it.
                System.Collections.Generic.List<string> hits = _.Initializer.GetComponent<GoogleAnalyticsV4>().hits;
                game.Do("click btnDaily");
                Assert.NotNull(game.Top<DailyBonusPopupWindow>());
                Assert.Contains("event FirstTime/DailyButton", hits);
                // back closes each popup so that the next button can be clicked on the main
                // screen.
                game.Do("back", "click btnChest");
                game.RunUntil(() => game.Top<TreasureBoxRewardPopUp>() != null);
                game.Do("back", "click btnNews");
                Assert.Contains("event FirstTime/NewsButton", hits);
            }
        }

        private static string Text(string name)
        {
            return Host.Screen.Find<Text>(name).text;
        }

        [Fact]
        public void ClaimingTheChestCreditsItsRewardAndStartsTheNextCountdown()
        {
            using (TestGame game = new TestGame())
            {
                OpenChest(game);
                Assert.Equal("Claim", Text("textChestTimer"));
                Assert.True(Shown("glow"));
                // The first chest has no extra rewards.
                Assert.False(Shown("extraPanel"));
                // The first chest of the server data pays 50 silver.
                Assert.Equal("50", Text("textQuantity"));

                game.Do("click btnClaim");
                game.RunUntil(() => Shown("txtClaimed"));
                Assert.Equal("Claimed", Text("txtClaimed"));
                Assert.False(Shown("btnClaim"));
                game.Do("click btnClose");
                // Silver rises by the chest's 50 to 550, so the balance before the claim was 500.
                Assert.Equal("550", Text("textSilver"));
                // The next countdown starts under an hour, and the glow goes off.
                Assert.StartsWith("00:00:", Text("textChestTimer"));
                Assert.False(Shown("glow"));
                // A chest still counting down does not open.
                game.Do("click btnChest");
                Assert.NotNull(game.Top<MainScreenWindow>());
            }
        }

        /// <summary>
        /// Shared start of the chest tests: log in, click the chest button and wait for the reward
        /// popup.
        /// </summary>
        private static void OpenChest(TestGame game)
        {
            game.LogInAsGuest();
            game.Do("click btnChest");
            game.RunUntil(() => game.Top<TreasureBoxRewardPopUp>() != null);
        }

        /// <summary>The chests of the server's data, keeping only the one at the index.</summary>
        private static Action<string> OnlyChest(int index)
        {
            return TestGame.EditData("mainscreen.json", data =>
            {
                JsonArray chests = (JsonArray)data["treasureBox"]["chests"];
                // DeepClone is needed because a JsonNode that still has a parent in the old array
                // cannot be added to a new one. The whole list is replaced by a one-element array.
                data["treasureBox"]["chests"] = new JsonArray(chests[index].DeepClone());
            });
        }

        [Fact]
        public void ClaimWithExtraPaysTheFeeUnlocksTheExtraAndTheLastChestLeaves()
        {
            // Index 1 keeps the second chest of the data, the one whose extra costs 10.
            using (TestGame game = new TestGame(OnlyChest(1)))
            {
                OpenChest(game);
                Assert.Equal("10", Text("txtBtnClaimWithExtra"));
                game.Do("click btnClaimWithExtra");
                game.RunUntil(() => Shown("txtClaimed"));
                Assert.Equal("Extra rewards unlocked", Text("txtExtraRewardInfo"));
                Assert.False(Shown("padlock"));
                game.Do("click btnClose");
                Assert.Equal("15", Text("textGold"));
                Assert.Equal("6", Text("textGems"));
                // No chest is left: the server's null clears the chest and its button.
                Assert.Null(_.GetSystem<ChestSystem>().chest);
                Assert.False(Shown("btnChest"));
            }
        }

        [Fact]
        public void ClaimWithExtraShortOfCurrencyOffersToBuyMoreAndSendsNothing()
        {
            // Index 2 keeps a chest whose extra fee the guest cannot pay.
            using (TestGame game = new TestGame(OnlyChest(2)))
            {
                OpenChest(game);
                game.Do("click btnClaimWithExtra");
                Assert.NotNull(game.Top<BuyMoreCurrencyWindow>());
                // The one-second run gives any stray request time to land before the checks.
                game.Run(1f);
                game.Do("back");
                Assert.True(Shown("btnClaimWithExtra"));
                Assert.True(_.GetSystem<ChestSystem>().chest.available);
                // Gems stay at 5 and the chest stays available, so no claim reached the server.
                Assert.Equal(5L, _.Model.Profile.GetAmount(Currency.Gems));
            }
        }

        [Fact]
        public void DailyBonusShowsTheDaysRewardAfterTheClaim()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                game.Do("click btnDaily");
                // osText, the day label, appears only after the claim.
                Assert.False(Shown("osText"));
                game.Do("click okButton");
                game.RunUntil(() => Shown("osText"));
                Assert.Equal("Day 1", Text("osText"));
                game.Do("click okButton");
                Assert.NotNull(game.Top<MainScreenWindow>());
                Assert.Equal("600", Text("textSilver"));
                // The day's worms are in the backpack too.
                game.Do("click btnBackpack");
                game.RunUntil(() => game.Top<StorageMainCategories>() != null);
                // Item 1005 is checked only once the storage window is up, and it must reach 21.
                Assert.Equal(21, _.Model.BackpackModel.GetItemById(1005).amount);
            }
        }

        [Fact]
        public void LaterDaysShowAsTheFifthAndASecondClaimGetsNothing()
        {
            // The daily-bonus day is set to 7 in the server's initial data.
            using (TestGame game = new TestGame(TestGame.EditData("initialData.json", data => data["dailyBonus"]["day"] = 7)))
            {
                game.LogInAsGuest();
                game.Do("click btnDaily", "click okButton");
                game.RunUntil(() => Shown("osText"));
                // Days past the fifth share one label, Day 5+, and the fifth small reward, named
                // smallReward (4), is marked visited.
                Assert.Equal("Day 5+", Text("osText"));
                Assert.True(game.Top<DailyBonusPopupWindow>().GetElementByName("smallReward (4)").GetElementByName("visited").activeSelf);
                game.Do("click okButton", "click btnDaily", "click okButton");
                // A second claim in the same session shows no day label and leaves the gems at 7.
                game.Run(1f);
                Assert.False(Shown("osText"));
                Assert.Equal(7L, _.Model.Profile.GetAmount(Currency.Gems));
            }
        }

        [Fact]
        public void PromoHubCountsDownTheOfferAndTheDayPartItsChange()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                Assert.Equal("Offers", Text("textPromoHubInfo"));
                // The first offer of the server's data lasts a day.
                Assert.Matches("^(24:00:00|23:59:..)$", Text("textPromoHubTimer"));
                Assert.Equal("Day", Text("textPartOfDay"));
                string next = Text("textTimeToChange");
                // The time to the next part of the day starts under an hour; after two seconds the
                // text must differ, which proves it counts down.
                Assert.StartsWith("Next in 00:59:", next);
                game.Run(2f);
                Assert.NotEqual(next, Text("textTimeToChange"));
            }
        }

        [Fact]
        public void RandomItemMessageShowsTheItemOnARibbonPopup()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                game.Server.QueueMessage(new JsonObject { ["type"] = "random_item", ["topic"] = "Lucky find", ["item_id"] = 1005, ["amount"] = 3 });
                game.Server.QueueMessage(new JsonObject { ["type"] = "random_item", ["topic"] = "Second find", ["item_id"] = 1006, ["amount"] = 2 });
                // Both messages arrive with the next refresh, within 25 seconds.
                game.RunUntil(() => game.Top<RibbonBasicPopupWindow>() != null, 25f);
                Assert.Equal("Lucky find", Text("textRibbon"));
                game.RunUntil(() => Shown("textQuantity"));
                Assert.Equal("3", Text("textQuantity"));
                // BaseButton closes the ribbon popup and returns to the main screen.
                game.Do("click BaseButton");
                Assert.NotNull(game.Top<MainScreenWindow>());
                // The second message waits until the first popup is closed.
                game.RunUntil(() => game.Top<RibbonBasicPopupWindow>() != null);
                Assert.Equal("Second find", Text("textRibbon"));
            }
        }
    }
}
