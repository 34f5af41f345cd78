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
        private static Action<string> Edit(string file, Action<JsonObject> change)
        {
            return dir =>
            {
                string path = Path.Combine(dir, file);
                JsonObject data = (JsonObject)JsonNode.Parse(File.ReadAllText(path));
                change(data);
                File.WriteAllText(path, data.ToJsonString());
            };
        }

        private static bool Shown(string name)
        {
            return Host.Screen.Find<Transform>(name) != null;
        }

        [Fact]
        public void FriendsButtonSlidesInMyAvatarAndTheAddFriendSlots()
        {
            using (TestGame game = new TestGame())
            {
                MainScreenWindow window = game.LogInAsGuest();
                Assert.False(Shown("btnPlayerProfile"));

                game.Do("click btnFriends");
                Assert.True(Shown("btnPlayerProfile"));
                Assert.Equal("Angler", window.GetText("textPlayerName").text);
                Assert.Equal("1", window.GetElementByName("panelAvatarSlot").GetComponentInChildren<AvatarNew>().GetText("textLevel").text);
                // A guest has no friends: the reward for a first friend, then plain add-friend
                // buttons down to the bottom of the list.
                FriendsSlideSlot[] slots = window.GetElementByName("swipePanel").GetComponentsInChildren<FriendsSlideSlot>();
                Assert.Equal("+50", slots[0].GetComponentInChildren<ButtonAddFriendRewarded>().GetText("textAmount").text);
                Assert.Equal(3, slots.Skip(1).Count(s => s.GetComponentInChildren<ButtonAddFriend>().GetType() == typeof(ButtonAddFriend)));

                game.Do("click btnFriends");
                Assert.False(Shown("btnPlayerProfile"));
            }
        }

        [Fact]
        public void RefreshBringsMessagesOffersAndTheChest()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                game.Server.QueueMessage(new JsonObject { ["type"] = "SmallWithText", ["text"] = "Nice catch!" });
                game.RunUntil(() => game.Top<MessageSmallWindow>() != null, 25f);
                Assert.Equal("Nice catch!", Host.Screen.Find<Text>("textMessage").text);
                OfferDTO offer = _.GetSystem<OffersSystem>().GetMostImportant();
                Assert.Equal("starter_pack", offer.Id);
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
                Assert.Equal("lake_birds", sound.sources.Single(s => s.isPlaying).clip.name);
            }
        }

        [Fact]
        public void AnAmbientMissingOnTheServerIsLoggedAndNothingPlays()
        {
            using (TestGame game = new TestGame(dir => File.Delete(Path.Combine(dir, "assets", "sounds", "lake_birds.ogg"))))
            {
                bool warned = false;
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
            using (TestGame game = new TestGame(Edit("initialData.json", data => data["initSettings"]["playerSuggestionTime"] = 5)))
            {
                game.LogInAsGuest();
                game.RunUntil(() => Shown("textBubble"));
                Assert.Equal("Tap here to start fishing", Host.Screen.Find<Text>("textBubble").text);

                // Reading the news asks the server: an action.
                game.Do("click btnNews");
                Assert.False(Shown("textBubble"));
                game.RunUntil(() => Shown("textBubble"));
                Assert.Equal("Better gear waits in the shop", Host.Screen.Find<Text>("textBubble").text);
            }
        }

        [Fact]
        public void OnlyGroupAGetsHints()
        {
            Action<string> edit = Edit("initialData.json", data => data["initSettings"]["playerSuggestionTime"] = 5);
            using (TestGame game = new TestGame(edit + Edit("player.json", player => player["playerSuggestionGroup"] = "B")))
            {
                game.LogInAsGuest();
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
                Assert.Equal("1", Host.Screen.Find<Text>("newMessagesText").text);
                game.Do("click btnNews");
                game.RunUntil(() => !Shown("newMessagesPanel"));
                Assert.Equal(0, _.Model.News.AnyNewMessages());
            }
        }

        [Fact]
        public void NewPlayerGetsTheTutorial()
        {
            using (TestGame game = new TestGame(Edit("player.json", player => player["tutorial"] = true)))
            {
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                game.Do("click btnLogin");
                game.RunUntil(() => _.WindowsManager.GetWindow<TutorialWindow>() != null);
            }
        }
    }
}
