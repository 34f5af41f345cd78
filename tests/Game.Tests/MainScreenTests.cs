/*
 * Checks the main screen against the server's own data. A guest login must show the currencies,
 * level and fishery from player.json, load the fishery picture and start the refresher without
 * logging errors. Other tests cover the texture manager's per-address caching and its failure
 * handling, delivery of a dispatched profile to the model and the top panel, and the Shorten
 * format for amounts. The server data is read straight from the data directory, so the expected
 * values follow any change made to it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MainScreenTests
    {
        [Fact]
        public void GuestReachesTheMainScreenWithHisCurrenciesAndFishery()
        {
            using (TestGame game = new TestGame())
            {
                List<string> errors = new List<string>();
                bool refreshed = false;
                // The handler collects errors and exceptions and notes any message starting with
                // REFRESH:.
                Application.logMessageReceived += (message, stack, type) =>
                {
                    if (type == LogType.Error || type == LogType.Exception) errors.Add(message);
                    refreshed |= message.StartsWith("REFRESH:");
                };
                // The expected values come from player.json under the server folder of the game's
                // data directory.
                JsonNode player = JsonNode.Parse(File.ReadAllText(Path.Combine(game.DataDir, "server", "player.json")));
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                Host.Screen.Execute("click btnLogin", game.Run);
                game.RunUntil(() => game.Top<MainScreenWindow>() != null);
                // The buffs of the fishery come last; the window fills its texts on its first frame.
                game.RunUntil(() => _.GetSystem<BuffsSystem>().enabled);
                // Half a second lets the window fill its texts after the buffs arrive.
                game.Run(0.5f);

                MainScreenWindow window = game.Top<MainScreenWindow>();
                // Currencies go through the same Shorten format the window uses; the level is
                // shown in full.
                Assert.Equal(((int)player["silver"]).Shorten(), window.GetText("textSilver").text);
                Assert.Equal(((int)player["gold"]).Shorten(), window.GetText("textGold").text);
                Assert.Equal(((int)player["gems"]).Shorten(), window.GetText("textGems").text);
                Assert.Equal(((int)player["level"]).ToString(), window.GetText("textLevelValue").text);
                Assert.Equal((int)player["lastFisheryId"], _.GetSystem<FisherySystem>().CurrentFisheryId);
                // The fishery's picture (2 x 2 in the server data) is the background.
                Image background = _.GetSystem<FisherySystem>().Fishery.GetComponent<Image>();
                // The picture arrives later, so the test waits for a sprite before it checks the
                // width.
                game.RunUntil(() => background.sprite != null);
                Assert.Equal(2, background.sprite.texture.width);

                // The refresher asks for the server's messages about every 21 seconds.
                game.RunUntil(() => refreshed, 25f);
                // No error or exception may be logged between login and the first refresh.
                Assert.Empty(errors);
            }
        }

        [Fact]
        public void PicturesLoadOncePerAddressAndAFailedOneKeepsTheImage()
        {
            using (TestGame game = new TestGame())
            {
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                List<string> warnings = new List<string>();
                Application.logMessageReceived += (message, stack, type) =>
                {
                    if (type == LogType.Warning) warnings.Add(message);
                };
                Image first = new GameObject("first").AddComponent<Image>();
                Image second = new GameObject("second").AddComponent<Image>();
                // first starts with a blank sprite so that a replacement can be detected; a failed
                // load must leave that sprite in place.
                Sprite blank = first.sprite = new Sprite();

                // The warning names the path with /assets in front of the given path.
                _.TextureManager.SetTexture(first.gameObject, "/fisheries/none.png");
                game.RunUntil(() => warnings.Exists(w => w.Contains("/assets/fisheries/none.png")));
                Assert.Same(blank, first.sprite);

                // A ":hash" after the file name is not part of the address.
                _.TextureManager.SetTexture(first, "/fisheries/lake.png:1a2b");
                game.RunUntil(() => first.sprite != blank);
                Assert.Equal(2, first.sprite.texture.width);
                _.TextureManager.SetTexture(second, "/fisheries/lake.png:1a2b");
                // The second image gets the same texture straight away, with no wait, because that
                // address has already been loaded.
                Assert.Same(first.sprite.texture, second.sprite.texture);
            }
        }

        [Fact]
        public void DispatchedProfileReachesItsSubscribedHandlerAndTheTopPanel()
        {
            using (TestGame game = new TestGame())
            {
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                Host.Screen.Execute("click btnLogin", game.Run);
                game.RunUntil(() => game.Top<MainScreenWindow>() != null);
                JsonObject player = (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(game.DataDir, "server", "player.json")));
                // The edited silver of 12399 should show as 12.3K once the profile is dispatched.
                player["silver"] = 12399;
                ProfileDTO profile = JS.Serialization.Deserialize<ProfileDTO>(JS.JSON.parse(player.ToJsonString()));
                _.MessageDispatcher.DispatchMessage(BRARIMEX.MessageType.GET_PLAYER_INFO, profile);
                // The model holds the dispatched instance itself.
                Assert.Same(profile, _.Model.Profile);
                Assert.Equal("12.3K", game.Top<MainScreenWindow>().GetText("textSilver").text);
            }
        }

        [Theory]
        [InlineData(9999, "9999")]
        [InlineData(12399, "12.3K")]
        [InlineData(1500000, "1.5M")]
        [InlineData(-25000, "-25K")]
        [InlineData(int.MaxValue, "2.1B")]
        public void ShortenKeepsSmallAmountsAndCutsLargeOnesToOneDecimal(int amount, string shown)
        {
            // 12399 gives 12.3K, so the decimal is cut, not rounded (rounding would give 12.4K).
            // 9999 stays whole, -25000 drops the .0 to give -25K, and int.MaxValue, 2147483647,
            // gives 2.1B.
            Assert.Equal(shown, amount.Shorten());
        }
    }
}
