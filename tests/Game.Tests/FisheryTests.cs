/*
 * Plays the fishery map, its info and requirements windows, travel, paid entry and the day-night
 * cycle through a TestGame, then checks the map markers, the fishery system and the player's
 * model. OpenMap opens the map and waits for its markers. ClickFisheryButton goes on from there to
 * a continent, a marker and the button of its info window, and the tests then wait for a
 * requirements window or the main screen. RecordChanges lists the fishery ids raised by the static
 * change event, and Shows matches an image's sprite to the texture loaded for an address.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The server's fisheries: 1 Quiet Lake (Europe, open), 2 Swift River (Europe, level 5, buy-in
    /// 50 gold), 3 Misty Bay (North America, day and night, 60 s each), 4 Pine Lake (a licence),
    /// 5 Cold Fjord (a vehicle). The player is at 1, level 1, with 20 gold and a perch caught.
    /// </summary>
    public class FisheryTests
    {
        private static Map OpenMap(TestGame game)
        {
            game.Do("click btnMap");
            // Requiring at least one marker as well as the window means callers never read an
            // empty set from Markers.
            game.RunUntil(() => game.Top<Map>() != null && Markers().Any());
            return game.Top<Map>();
        }

        private static IEnumerable<FisheryPoint> Markers()
        {
            // Unity's overloaded null check drops markers that compare equal to null, as destroyed
            // objects do.
            return Object.FindObjectsOfType<FisheryPoint>().Where(point => point != null);
        }

        private static FisheryPoint Marker(int fisheryId)
        {
            // Single also asserts that exactly one marker has that id: none, or two, throws.
            return Markers().Single(point => point.fisheryId == fisheryId);
        }

        /// <summary>Whether the image shows the picture at that address.</summary>
        private static bool Shows(Image image, string url)
        {
            Texture2D texture = null;
            // If the load has not finished when this returns, texture is still null and the answer
            // is false, so callers poll this inside RunUntil. A direct Assert on it needs the
            // picture to be loaded already.
            _.TextureManager.GetBundle(url).then(loaded => texture = loaded);
            return image.sprite != null && texture != null && image.sprite.texture == texture;
        }

        private static Image Background
        {
            // Read anew on each call from the fishery system's Fishery object.
            get { return _.GetSystem<FisherySystem>().Fishery.GetComponent<Image>(); }
        }

        /// <summary>From the map, a continent's Nth marker, its info window, its button.</summary>
        private static void ClickFisheryButton(TestGame game, string continent, int nth)
        {
            OpenMap(game);
            game.Do("click map_" + continent);
            game.Run(0.1f);
            // The number counts markers on the chosen continent, not fishery ids. In these tests
            // europe 2 is Swift River (2), and north-america 1, 2 and 3 are Misty Bay (3), Pine
            // Lake (4) and Cold Fjord (5).
            game.Do("click FisheryPoint(Clone) " + nth);
            game.RunUntil(() => game.Top<FisheryInfoWindow>() != null);
            // For an open fishery the button moves the player; for a locked one it brings up the
            // requirements window that the callers wait for.
            game.Do("click button");
        }

        private static List<int> RecordChanges()
        {
            List<int> changes = new List<int>();
            // The event is static, so the list receives every change raised after this call, in
            // order.
            FisherySystem.onFisheryChanged += changes.Add;
            return changes;
        }

        [Fact]
        public void MapOpensOnTheLastFisherysContinentWithAMarkerPerFishery()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                Map map = OpenMap(game);
                Material selected = _.GetSystem<MapSystem>().selectedButtonMaterial;
                // Only Europe's two fisheries are marked, because the map opens on the continent
                // of the player's last fishery, Quiet Lake.
                Assert.Equal(new[] { 1, 2 }, Markers().Select(point => point.fisheryId).OrderBy(id => id));
                Assert.True(Marker(1).GetElementByName("panelActive").activeSelf);
                Assert.False(Marker(1).GetElementByName("btnLocked").activeSelf);
                Assert.False(Marker(2).GetElementByName("panelActive").activeSelf);
                Assert.True(Marker(2).GetElementByName("btnLocked").activeSelf);
                // The locked Swift River draws its name with the marker's grayscale material and
                // shows its level 5 requirement to a level 1 player.
                Assert.Same(Marker(2).grayscale, Marker(2).GetText("textName").material);
                Assert.Equal("Fishery level 5", Marker(2).GetText("textLevel").text);
                // Map pixels of a 2048-high map on a 1024-high panel: (100, 200) is at (50, -100).
                Assert.Equal(new Vector2(50, -100), ((RectTransform)Marker(1).transform).anchoredPosition);
                Assert.Same(selected, map.GetElementByName<Image>("btn_europe").material);
                Image hiRes = map.GetElementByName<Image>("panelHiResMap");
                // The high-resolution picture arrives after the window opens, so the test waits
                // for its sprite before it checks the colour.
                game.RunUntil(() => hiRes.sprite != null);
                Assert.Equal(Color.white, hiRes.color);
                Sprite europe = hiRes.sprite;

                game.Do("click map_north-america");
                game.Run(0.1f);
                Assert.Equal(new[] { 3, 4, 5 }, Markers().Select(point => point.fisheryId).OrderBy(id => id));
                Assert.Null(map.GetElementByName<Image>("btn_europe").material);
                Assert.Same(selected, map.GetElementByName<Image>("btn_north-america").material);
                // The other continent's picture comes in place of the first, which is let go.
                game.RunUntil(() => hiRes.sprite != europe);
                // A destroyed texture compares equal to null only through Unity's overloaded
                // operator, which Assert.Null would not see; hence the == test.
                Assert.True(europe.texture == null);
            }
        }

        [Fact]
        public void FisheryInfoShowsItsFishWithThePointsCaughtAndEnterOrRequirements()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenMap(game);
                game.Do("click FisheryPoint(Clone) 1");
                game.RunUntil(() => game.Top<FisheryInfoWindow>() != null);
                FisheryInfoWindow window = game.Top<FisheryInfoWindow>();
                Assert.Equal("Quiet Lake", window.GetText("textFisheryName").text);
                // The perch caught counts 40 of the three fish's 300 points.
                Assert.Equal("Points: 40/300", window.GetText("textStat").text);
                Assert.Equal(3, window.GetComponentsInChildren<FishInfoSlot>().Length);
                Assert.True(window.GetElementByName("textEnter").activeSelf);
                Assert.False(window.GetElementByName("textCheckRequirements").activeSelf);

                game.Do("back");
                game.Do("click FisheryPoint(Clone) 2");
                game.RunUntil(() => game.Top<FisheryInfoWindow>() != null);
                window = game.Top<FisheryInfoWindow>();
                Assert.Equal("Swift River", window.GetText("textFisheryName").text);
                Assert.False(window.GetElementByName("textEnter").activeSelf);
                Assert.True(window.GetElementByName("textCheckRequirements").activeSelf);
            }
        }

        [Fact]
        public void TravelMovesThePlayerAndHisBackgroundAndTheMapMarksIt()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                List<int> changes = RecordChanges();
                ClickFisheryButton(game, "north-america", 1);
                // The single recorded id, 3, shows that the travel raised one change; the fishery
                // system and the saved profile both point at Misty Bay afterwards.
                game.RunUntil(() => changes.Count > 0 && game.Top<MainScreenWindow>() != null);
                Assert.Equal(new[] { 3 }, changes);
                Assert.Equal(3, _.GetSystem<FisherySystem>().CurrentFisheryId);
                Assert.Equal(3, _.Model.Profile.lastFisheryId);
                // Misty Bay starts in its day content, so its day picture becomes the background
                // once it has loaded.
                game.RunUntil(() => Shows(Background, "/fisheries/bay_day.png"));

                // The map now opens on Misty Bay's continent, Misty Bay marked.
                Map map = OpenMap(game);
                Assert.Same(_.GetSystem<MapSystem>().selectedButtonMaterial, map.GetElementByName<Image>("btn_north-america").material);
                Assert.True(Marker(3).GetElementByName("panelActive").activeSelf);
            }
        }

        [Fact]
        public void LevelLockedFisheryShowsTheNoticeAndABuyInTooDearLeavesThePlayerWhereHeIs()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                ClickFisheryButton(game, "europe", 2);
                game.RunUntil(() => game.Top<FisheryRequirementsWindow>() != null);
                FisheryRequirementsWindow window = game.Top<FisheryRequirementsWindow>();
                Assert.True(window.GetElementByName("level").activeSelf);
                // Swift River asks for level 5 and no items, which leaves the 50-gold buy-in as
                // the other way in.
                Assert.Equal("5 Required level", window.GetText("descriptionText").text);
                Assert.Empty(window.GetComponentsInChildren<RequirementsSlot>());
                Assert.Equal("50", window.GetText("textAmountToBuyIn").text);

                ProfileDTO before = _.Model.Profile;
                game.Do("click btnBuyEntrance");
                // The profile object is compared by reference, so its replacement marks the
                // purchase's answer; the extra half second gives any later step time to act before
                // the checks.
                game.RunUntil(() => _.Model.Profile != before);
                game.Run(0.5f);
                Assert.Same(window, game.Top<FisheryRequirementsWindow>());
                Assert.Equal(1, _.GetSystem<FisherySystem>().CurrentFisheryId);
                Assert.Equal(1, _.Model.Profile.lastFisheryId);
                // With 20 gold against a 50 buy-in the purchase is refused: the window stays, the
                // player stays at Quiet Lake, and the gold and the locked state are unchanged.
                Assert.Equal(20, _.Model.Profile.gold);
                Assert.False(_.Model.FisheryModel.GetFishery(2).activeForPlayer);
            }
        }

        [Fact]
        public void BuyInPaysTheGoldOpensTheFisheryAndMovesThePlayerThere()
        {
            using (TestGame game = new TestGame(data =>
            {
                string file = Path.Combine(data, "player.json");
                JsonNode player = JsonNode.Parse(File.ReadAllText(file));
                player["gold"] = 70;
                File.WriteAllText(file, player.ToJsonString());
            }))
            {
                game.LogInAsGuest();
                List<int> changes = RecordChanges();
                ClickFisheryButton(game, "europe", 2);
                game.RunUntil(() => game.Top<FisheryRequirementsWindow>() != null);
                game.Do("click btnBuyEntrance");
                game.RunUntil(() => changes.Count > 0 && game.Top<MainScreenWindow>() != null);
                Assert.Equal(new[] { 2 }, changes);
                Assert.Equal(2, _.Model.Profile.lastFisheryId);
                // 70 gold minus the 50 buy-in leaves 20.
                Assert.Equal(20, _.Model.Profile.gold);
                Assert.True(_.Model.FisheryModel.GetFishery(2).activeForPlayer);

                OpenMap(game);
                Assert.False(Marker(2).GetElementByName("btnLocked").activeSelf);
                Assert.True(Marker(2).GetElementByName("panelActive").activeSelf);
            }
        }

        [Fact]
        public void BoughtLicenceOrVehicleOpensItsFisheryAndMovesThePlayerThere()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                List<int> changes = RecordChanges();
                ClickFisheryButton(game, "north-america", 2);
                game.RunUntil(() => game.Top<FisheryRequirementsWindow>() != null);
                FisheryRequirementsWindow window = game.Top<FisheryRequirementsWindow>();
                // Pine Lake has no level requirement and no buy-in, only the licence item.
                Assert.False(window.GetElementByName("level").activeSelf);
                Assert.False(window.GetElementByName("btnBuyEntrance").activeSelf);
                RequirementsSlot licence = window.GetComponentsInChildren<RequirementsSlot>().Single();
                Assert.Equal("Pine Lake Licence", licence.GetText("textName").text);
                Assert.Equal("5", licence.GetText("textPrice").text);
                game.Do("click btnBuy");
                game.RunUntil(() => changes.Count == 1 && game.Top<MainScreenWindow>() != null);
                Assert.Equal(4, _.GetSystem<FisherySystem>().CurrentFisheryId);
                Assert.True(_.Model.FisheryModel.GetFishery(4).activeForPlayer);
                // 20 gold less the licence's 5 leaves 15.
                Assert.Equal(15, _.Model.Profile.gold);

                // The boat (300 silver) opens Cold Fjord.
                ClickFisheryButton(game, "north-america", 3);
                game.RunUntil(() => game.Top<FisheryRequirementsWindow>() != null);
                game.Do("click btnBuy");
                game.RunUntil(() => changes.Count == 2 && game.Top<MainScreenWindow>() != null);
                Assert.Equal(new[] { 4, 5 }, changes);
                Assert.Equal(5, _.Model.Profile.lastFisheryId);
                Assert.True(_.Model.FisheryModel.GetFishery(5).activeForPlayer);
                // The boat's 300 silver is taken, leaving 200.
                Assert.Equal(200, _.Model.Profile.silver);
            }
        }

        [Fact]
        public void NightComesWhenItIsDueAndTheBackgroundAndIconsFollow()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                List<int> changes = RecordChanges();
                ClickFisheryButton(game, "north-america", 1);
                game.RunUntil(() => changes.Count > 0);
                Image icon = GameObject.Find("dayOrNightIcon").GetComponent<Image>();
                Image reversed = GameObject.Find("reversedIcon").GetComponent<Image>();
                game.RunUntil(() => Shows(icon, "/fisheries/day.png") && Shows(reversed, "/fisheries/night.png"));

                // Asked once, when the 60 s of day are over: not before, and not twice.
                game.Run(55f);
                // 55 s is short of the 60 s day, so the content is still day here.
                Assert.Equal("day", _.Model.FisheryModel.GetFishery(3).currentContent.name);
                game.RunUntil(() => _.Model.FisheryModel.GetFishery(3).currentContent.name == "night", 10f);
                game.RunUntil(() => Shows(Background, "/fisheries/bay_night.png") && Shows(icon, "/fisheries/night.png") && Shows(reversed, "/fisheries/day.png"), 5f);
                // Night began after the 55 s run, so at most 5 s of icon wait plus these 50 s
                // stays inside its 60 s, and the content is still night.
                game.Run(50f);
                Assert.Equal("night", _.Model.FisheryModel.GetFishery(3).currentContent.name);
                game.RunUntil(() => _.Model.FisheryModel.GetFishery(3).currentContent.name == "day", 15f);
            }
        }

        [Fact]
        public void AChangeWhileAnotherIsPendingEndsAtTheLastChoiceOnceAndTheSameChoiceGoesAgainAfter()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                List<int> changes = RecordChanges();
                FisherySystem fisheries = _.GetSystem<FisherySystem>();
                // The second request is made while the first is pending, and the two end in a
                // single event for the last choice, Quiet Lake; the extra second of running shows
                // that no late event for Misty Bay follows.
                fisheries.ChangeFishery(3, false);
                fisheries.ChangeFishery(1, false);
                game.RunUntil(() => changes.Count > 0);
                game.Run(1f);
                Assert.Equal(new[] { 1 }, changes);
                Assert.Equal(1, fisheries.CurrentFisheryId);
                Assert.Equal(1, _.Model.Profile.lastFisheryId);
                // Shows is asserted here without a wait, so the lake picture must already be
                // loaded.
                Assert.True(Shows(Background, "/fisheries/lake.png"));

                // Asking again for the fishery the player is already at still raises a change,
                // which brings the count to two.
                fisheries.ChangeFishery(1, false);
                game.RunUntil(() => changes.Count == 2);
            }
        }

        [Fact]
        public void AnUpdatedFisheryKeepsItsPlaceAndFishAndAnUnknownOneIsRefused()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                FisheryModel model = _.Model.FisheryModel;
                FisheryDTO old = model.GetFishery(2);
                // The update carries only id, name and the active flag; the checks show that the
                // stored fishery's position and its fish list, the same list object, are kept.
                model.UpdateFishery(new FisheryDTO { id = 2, name = "Swift River", activeForPlayer = true });
                Assert.True(model.GetFishery(2).activeForPlayer);
                Assert.Equal(old.x, model.GetFishery(2).x);
                Assert.Equal(old.y, model.GetFishery(2).y);
                Assert.Same(old.fishes, model.GetFishery(2).fishes);
                // UpdateFishery refuses an unknown id with KeyNotFoundException, while the
                // continent lookup returns null for it instead.
                Assert.Throws<KeyNotFoundException>(() => model.UpdateFishery(new FisheryDTO { id = 99 }));
                Assert.Null(model.GetContinentByFishery(99));
                Assert.Equal("north-america", model.GetContinentByFishery(5).id_str);
            }
        }
    }
}
