/*
 * These xUnit tests drive a whole TestGame, with its server started on a copied data folder,
 * through the fishing flow: float and spinning catches, a full reel with no bite, retrying a fish
 * that got away, cancelling, magic fish, the equipment backpack, gear checks, minigame wins and
 * losses, and the mapping of item types to subcategories. Game and SpinningGame pass a callback
 * that edits the copied JSON files before the server starts. Edit and Item read and rewrite those
 * files. Each test first logs in, then clicks and runs simulated frames until a condition holds.
 * The Profile and FishingSystem properties read shared static state, so the tests depend on
 * TestGame turning off parallel runs.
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
    public class FishingTests
    {
        /// <summary>
        /// Read anew on every access, so each assertion sees the profile the model holds at that
        /// moment rather than one captured earlier.
        /// </summary>
        private static ProfileDTO Profile
        {
            get { return _.Model.Profile; }
        }

        /// <summary>
        /// Looked up again on every access, so it always refers to the system of the game that is
        /// currently running.
        /// </summary>
        private static FishingSystem FishingSystem
        {
            get { return _.GetSystem<FishingSystem>(); }
        }

        /// <summary>A game whose server data file is first changed.</summary>
        private static TestGame Game(string file = null, Action<JsonNode> edit = null)
        {
            // Game() with no arguments leaves the stock data unchanged. TestGame runs this
            // callback on the copied server folder before it starts the server, so the edit is in
            // place for the first request.
            return new TestGame(data => { if (file != null) Edit(data, file, edit); });
        }

        /// <summary>The player fishes with a spinning rod, a reel and a lure, which the backpack holds.</summary>
        private static TestGame SpinningGame(Action<JsonNode> minigame = null)
        {
            // Equips the player's rod, reel and lure slots with full copies of the shop's items
            // 1002, 1009 and 1006. It empties the hook and bait slots and puts one of the reel and
            // one of the lure in the backpack. After login this setup puts the game in SPINNING
            // mode, as the spinning test asserts.
            return new TestGame(data =>
            {
                Edit(data, "player.json", player =>
                {
                    player["lastRod"] = Item(data, 1002);
                    player["lastReel"] = Item(data, 1009);
                    player["lastLure"] = Item(data, 1006);
                    // The chained assignment writes JSON null into both keys, so only the spinning
                    // gear is equipped.
                    player["lastHook"] = player["lastBait"] = null;
                });
                // Backpack counts are keyed by the item id written as a string.
                Edit(data, "shop.json", shop => { shop["backpack"]["1009"] = 1; shop["backpack"]["1006"] = 1; });
                // The callback receives the "minigame" object of fishing.json and changes its keys
                // in place. For example, AFullReelWithoutABiteCastsAgain sets t1 to 1000.
                if (minigame != null) Edit(data, "fishing.json", fishing => minigame(fishing["minigame"]));
            });
        }

        /// <summary>
        /// Parses the whole file, lets the callback change the parsed tree in place and writes it
        /// back as compact JSON. Replacing the root inside the callback would have no effect,
        /// because only this node is written.
        /// </summary>
        private static void Edit(string data, string file, Action<JsonNode> edit)
        {
            JsonNode node = JsonNode.Parse(File.ReadAllText(Path.Combine(data, file)));
            edit(node);
            File.WriteAllText(Path.Combine(data, file), node.ToJsonString());
        }

        /// <summary>The shop's item.</summary>
        private static JsonNode Item(string data, int id)
        {
            // Rereads initialData.json on every call and takes the first entry of shop.all with a
            // matching id. First throws if no entry matches. DeepClone is needed because the found
            // node still belongs to its array: System.Text.Json refuses to attach a node that
            // already has a parent, so assigning it to player["lastRod"] would throw.
            return JsonNode.Parse(File.ReadAllText(Path.Combine(data, "initialData.json")))["shop"]["all"].AsArray().First(i => (int)i["id"] == id).DeepClone();
        }

        /// <summary>The pull-out button, once shown: a bite, or the reel ready.</summary>
        private static bool PulloutShown()
        {
            // Used as a RunUntil condition. It becomes true as soon as an element named
            // buttonPullout is on the screen.
            return Host.Screen.Find<Transform>("buttonPullout") != null;
        }

        /// <summary>Casts, waits for the bite and pulls until the outcome shows.</summary>
        internal static void CatchAFish(TestGame game)
        {
            // The order matters: the pull-out button exists only after the cast and the bite. If
            // the bite or the outcome never comes, RunUntil fails the test after its default of 30
            // simulated seconds.
            game.Do("click btnStartFishing");
            game.RunUntil(PulloutShown);
            game.Do("hold buttonPullout");
            game.RunUntil(() => game.Top<OutcomeWindow>() != null);
        }

        [Fact]
        public void FloatFishingCatchesAFishForABaitWithExpAndSilver()
        {
            using (TestGame game = Game())
            {
                game.LogInAsGuest();
                game.Do("click btnStartFishing");
                // The minigame window is on top straight after the click, before any frame has
                // run.
                Assert.NotNull(game.Top<MiniGameWindow>());
                // The cast animation ends: the float is on the water.
                game.RunUntil(() => FishingSystem.rodBehavior.FloatObject.activeSelf);
                game.RunUntil(PulloutShown);
                game.Do("hold buttonPullout");
                game.RunUntil(() => game.Top<OutcomeWindow>() != null);

                // A successful catch on the stock data yields a Perch, and its weight text ends in
                // " kg".
                Assert.Equal("Perch", game.Top<OutcomeWindow>().GetText("textFishName").text);
                Assert.EndsWith(" kg", game.Top<OutcomeWindow>().GetText("textFishWeight").text);
                // Silver is waited for because it changes only when the server's reply arrives.
                // Experience and the bait count are asserted right after, so they are expected to
                // be updated by then. One cast leaves 19 baits.
                game.RunUntil(() => Profile.silver == 510);
                Assert.Equal(20, Profile.exp);
                Assert.Equal(19, Profile.lastBait.amount);
                // The rod's object is hidden once the outcome window shows.
                Assert.False(FishingSystem.rodBehavior.gameObject.activeSelf);
            }
        }

        [Fact]
        public void SpinningReelsInUntilABiteAndCatchesAFish()
        {
            using (TestGame game = SpinningGame())
            {
                game.LogInAsGuest();
                // Assert.Same compares references, so currentFishingMode must be the very SPINNING
                // instance, which is set by the login with spinning gear equipped.
                Assert.Same(FishingMode.SPINNING, ProfileModel.currentFishingMode);
                CatchAFish(game);

                Assert.IsType<SpinningFishing>(FishingSystem.fishingMethod);
                Assert.Equal("Pike", game.Top<OutcomeWindow>().GetText("textFishName").text);
                game.RunUntil(() => Profile.silver == 525);
                // Unlike the bait in the float test, the lure's count stays at 1 after the catch.
                Assert.Equal(1, Profile.lastLure.amount);
            }
        }

        [Fact]
        public void AFullReelWithoutABiteCastsAgain()
        {
            // t1 = 1000 makes the reel fill with no bite. Holding the button then ends in a new
            // cast, not in an outcome window.
            using (TestGame game = SpinningGame(minigame => minigame["t1"] = 1000))
            {
                game.LogInAsGuest();
                game.Do("click btnStartFishing");
                game.RunUntil(PulloutShown);
                game.Do("hold buttonPullout");
                game.RunUntil(() => FishingSystem.fishingMethod.chapter == Fishing.Chapter.CastingRod);

                // The cast's end sends the lure out again; the player must press anew.
                game.RunUntil(() => FishingSystem.fishingMethod.chapter == Fishing.Chapter.WaitingForFish);
                // After the recast, neither the earlier hold nor the reel's progress carries over.
                Assert.False(FishingSystem.fishingMethod.isPulling);
                Assert.Equal(0f, FishingSystem.rodBehavior.progress);
            }
        }

        [Fact]
        public void RetryingAFishThatGotAwayCostsGoldAndCatchesIt()
        {
            using (TestGame game = Game())
            {
                game.LogInAsGuest();
                // No hold is issued, so the frames run on until the fish escapes and the failed
                // window opens.
                game.Do("click btnStartFishing");
                // No pull after the bite: the fish gets away.
                game.RunUntil(() => game.Top<OutcomeFailedWindow>() != null);
                Assert.Equal("Perch", game.Top<OutcomeFailedWindow>().GetText("textFishName").text);
                // The failed window shows the retry price as the text "10".
                Assert.Equal("10", game.Top<OutcomeFailedWindow>().GetText("textPrice").text);

                game.Do("click btnRetry");
                Assert.NotNull(game.Top<MiniGameWindow>());
                // The retry charge shows in the profile only after the server's reply, hence the
                // wait. The minigame window is already on top beforehand.
                game.RunUntil(() => Profile.gold == 10);
                game.RunUntil(PulloutShown);
                game.Do("hold buttonPullout");
                game.RunUntil(() => game.Top<OutcomeWindow>() != null);
                Assert.Equal("Perch", game.Top<OutcomeWindow>().GetText("textFishName").text);
                // A retry takes no bait.
                Assert.Equal(19, Profile.lastBait.amount);
            }
        }

        [Fact]
        public void TooLittleGoldForARetryShowsTheTooPoorWindow()
        {
            // Gold is set to 5, below the retry price of 10 seen in the previous test.
            using (TestGame game = Game("player.json", player => player["gold"] = 5))
            {
                game.LogInAsGuest();
                game.Do("click btnStartFishing");
                game.RunUntil(() => game.Top<OutcomeFailedWindow>() != null);
                game.Do("click btnRetry");

                // The too-poor window opens over the failed window, which stays open beneath it.
                // No minigame starts, and a further simulated second leaves the gold at 5.
                Assert.NotNull(game.Top<BuyMoreCurrencyWindow>());
                Assert.NotNull(_.WindowsManager.GetWindow<OutcomeFailedWindow>());
                Assert.Null(_.WindowsManager.GetWindow<MiniGameWindow>());
                game.Run(1f);
                Assert.Equal(5, Profile.gold);
            }
        }

        [Fact]
        public void CancellingRetrievesTheLineWithoutAWindow()
        {
            using (TestGame game = Game())
            {
                game.LogInAsGuest();
                game.Do("click btnStartFishing");
                game.RunUntil(PulloutShown);
                // Cancel is clicked after the pull-out button appears, that is, after the bait has
                // gone out.
                game.Do("click cancel");

                // Cancelling still uses up the bait.
                game.RunUntil(() => Profile.lastBait.amount == 19);
                // The extra second gives any late window time to appear, so the following null
                // checks show that none opened.
                game.Run(1f);
                Assert.NotNull(game.Top<MainScreenWindow>());
                Assert.Null(_.WindowsManager.GetWindow<OutcomeFailedWindow>());
                Assert.Null(_.WindowsManager.GetWindow<MessageSmallWindow>());
                Assert.Equal(Fishing.Chapter.NotFishing, FishingSystem.fishingMethod.chapter);
            }
        }

        [Fact]
        public void AChosenMagicFishIsTheOneThatBites()
        {
            using (TestGame game = new TestGame(data =>
            {
                // Equips item 1014 as the bait and puts five of it in the backpack. The magic-fish
                // button and the chooser below depend on this bait.
                Edit(data, "player.json", player => player["lastBait"] = Item(data, 1014));
                Edit(data, "shop.json", shop => shop["backpack"]["1014"] = 5);
            }))
            {
                MainScreenWindow main = game.LogInAsGuest();
                Assert.True(main.GetElementByName("btnMagicFish").activeSelf);
                game.Do("click btnMagicFish");
                ChooseMagicFishWindow choose = game.Top<ChooseMagicFishWindow>();
                Assert.Equal("Magic Worms", choose.GetText("textTitle").text);
                // Only the fishery's float fish: the pike takes a lure.
                Assert.Equal(new[] { "Perch", "Roach" }, choose.GetComponentsInChildren<ChooseMagicFishSlot>().Select(s => s.GetText("textName").text));

                // Clicks the second slot, Roach. The chooser closes, and the next catch lands that
                // fish.
                game.Do("click ChooseMagicFishSlot 2");
                Assert.Equal(102, Profile.lastParametersForMagicItems);
                Assert.Null(_.WindowsManager.GetWindow<ChooseMagicFishWindow>());
                CatchAFish(game);
                Assert.Equal("Roach", game.Top<OutcomeWindow>().GetText("textFishName").text);
            }
        }

        [Fact]
        public void AnEquipmentIconOpensTheBackpackAtItsSlotForTheMode()
        {
            using (TestGame game = Game())
            {
                MainScreenWindow main = game.LogInAsGuest();
                // Clicking the rod icon in normal mode opens the backpack on the "Rods" category,
                // with the subcategories window also open.
                game.Do("click eq_rod");
                game.RunUntil(() => game.Top<Backpack>() != null);
                Assert.Equal("Rods", game.Top<Backpack>().GetText("textCategoryName").text);
                Assert.NotNull(_.WindowsManager.GetWindow<StorageSubCategories>());
                // Finds the slot holding item 1002 and invokes its btnUse directly. Single fails
                // the test unless exactly one such slot exists.
                game.Top<Backpack>().GetComponentsInChildren<BackpackSlot>().Single(s => s.getID() == 1002).gameObject.GetElementByName<Button>("btnUse").onClick.Invoke();

                // Equipping that rod switches the main screen to the spinning gear panel. There,
                // the rod's frame is active and the reel's is not, and the reel icon opens the
                // "Reels" category.
                GameObject spinning = main.GetElementByName("panelSpinningEq");
                Assert.True(spinning.activeSelf);
                Assert.True(spinning.GetElementByName("eq_rod").GetElementByName("frame").activeSelf);
                Assert.False(spinning.GetElementByName("eq_reel").GetElementByName("frame").activeSelf);
                game.Do("click eq_reel");
                game.RunUntil(() => game.Top<Backpack>() != null);
                Assert.Equal("Reels", game.Top<Backpack>().GetText("textCategoryName").text);
            }
        }

        [Fact]
        public void EquippedGearStaysOverTheProfileOfAReplyUntilFishingSendsIt()
        {
            using (TestGame game = Game())
            {
                game.LogInAsGuest();
                game.Do("click eq_bait");
                game.RunUntil(() => game.Top<Backpack>() != null);
                // Uses the first backpack slot of the bait category, which equips item 1013.
                game.Do("click btnUse 1");
                Assert.Equal(1013, Profile.lastBait.id);
                // The chest's reply brings the server's profile, with the worms it knows.
                game.Do("click btnChest");
                game.RunUntil(() => game.Top<TreasureBoxRewardPopUp>() != null);
                game.Do("click btnClaim");
                // Silver is waited for so the chest's reply has surely been applied. The locally
                // chosen bait 1013 still stands after it.
                game.RunUntil(() => Profile.silver == 550);
                Assert.Equal(1013, Profile.lastBait.id);
                // Fishing sends the maggots: the profile of the next reply has them, one used.
                game.Do("click btnClose");
                CatchAFish(game);
                // The catch sends the chosen bait with the cast. The following reply shows item
                // 1013 with one used, leaving 9.
                game.RunUntil(() => Profile.lastBait.amount == 9);
                Assert.Equal(1013, Profile.lastBait.id);
            }
        }

        [Fact]
        public void WithoutBaitNothingBitesAndADepletedBaitAsksForAnother()
        {
            // With zero bait, the message appears at once with no frames run, and the rod is never
            // shown.
            using (TestGame game = Game("player.json", player => player["lastBait"]["amount"] = 0))
            {
                game.LogInAsGuest();
                game.Do("click btnStartFishing");
                Assert.Equal("Nothing bites", game.Top<MessageSmallWindow>().GetText("textMessage").text);
                Assert.False(FishingSystem.rodBehavior.gameObject.activeSelf);
            }
            // The player's bait is gone from the backpack, unknown to the profile.
            using (TestGame game = Game("shop.json", shop => shop["backpack"].AsObject().Remove("1005")))
            {
                game.LogInAsGuest();
                game.Do("click btnStartFishing");
                game.RunUntil(() => game.Top<MessageSmallWindow>() != null);
                Assert.Equal("Select a bait", game.Top<MessageSmallWindow>().GetText("textMessage").text);
                Assert.False(FishingSystem.rodBehavior.gameObject.activeSelf);
            }
        }

        [Fact]
        public void FishingIsPossibleOnlyWithTheGearOfTheMode()
        {
            using (TestGame game = Game())
            {
                game.LogInAsGuest();
                // The shop model is taken once so that full items can be looked up by id for the
                // equipment slots below.
                ShopModel shop = _.Model.ShopModel;
                // Each step changes the in-memory profile or mode and calls isFishingPossible
                // directly, with no frames run. In normal mode, an empty bait or a missing hook
                // blocks fishing. Spinning needs rod, reel and lure together, and removing the
                // reel blocks it again.
                Assert.True(FishingSystem.isFishingPossible());
                Profile.lastBait.amount = 0;
                Assert.False(FishingSystem.isFishingPossible());
                Profile.lastBait.amount = 1;
                Profile.lastHook = null;
                Assert.False(FishingSystem.isFishingPossible());

                // Normal gear does not fish in another mode.
                ProfileModel.currentFishingMode = FishingMode.SPINNING;
                Assert.False(FishingSystem.isFishingPossible());
                Profile.lastRod = shop.GetItemById(1002);
                Profile.lastReel = shop.GetItemById(1009);
                Assert.False(FishingSystem.isFishingPossible());
                Profile.lastLure = shop.GetItemById(1006);
                Assert.True(FishingSystem.isFishingPossible());
                Profile.lastReel = null;
                Assert.False(FishingSystem.isFishingPossible());

                // Halloween mode is refused with the gear equipped at this point.
                ProfileModel.currentFishingMode = FishingMode.HALLOWEEN;
                Assert.False(FishingSystem.isFishingPossible());
            }
        }

        [Fact]
        public void TheFightIsWonAtFullProgressAndLostWhenTheArcLeavesItsRange()
        {
            // Progress and arc pass their ends on the same frame: the catch wins.
            using (TestGame game = Game("fishing.json", fishing => { fishing["minigame"]["v2"] = 50; fishing["minigame"]["v3"] = 50; }))
            {
                game.LogInAsGuest();
                // Setting both v2 and v3 to 50 is expected to end in a catch. CatchAFish fails the
                // test if no outcome window appears.
                CatchAFish(game);
            }
            // Pulling too hard breaks the line.
            using (TestGame game = Game("fishing.json", fishing => fishing["minigame"]["v2"] = 50))
            {
                game.LogInAsGuest();
                game.Do("click btnStartFishing");
                game.RunUntil(PulloutShown);
                game.Do("hold buttonPullout");
                game.RunUntil(() => game.Top<OutcomeFailedWindow>() != null);
            }
            // Letting go during the fight lets the fish pull the arc out.
            using (TestGame game = Game())
            {
                game.LogInAsGuest();
                game.Do("click btnStartFishing");
                game.RunUntil(PulloutShown);
                game.Do("hold buttonPullout");
                // The release comes only once the fight has begun, so the arc's later drop comes
                // from the released button.
                game.RunUntil(() => FishingSystem.fishingMethod.chapter == Fishing.Chapter.FightingWithFish);
                game.Do("release buttonPullout");
                // The arc is first awaited below 40, then the failed window, so the arc's fall is
                // seen before the loss.
                game.RunUntil(() => FishingSystem.fishingMethod.minigameArc < 40);
                game.RunUntil(() => game.Top<OutcomeFailedWindow>() != null);
            }
        }

        [Fact]
        public void EquipmentSubcategoriesFollowTheMode()
        {
            // GetSubCategoryByItemType depends on the static current mode, so the mode is set
            // here. Earlier tests may have left it changed, and this test builds no game. In
            // normal mode the reel shares the line's subcategory sc2.
            ProfileModel.currentFishingMode = FishingMode.NORMAL;
            Assert.Equal(new[] { "sc1", "sc2", "sc3", "sc4", "sc2" }, new[] { "rod", "line", "hook", "bait", "reel" }.Select(Equipment.GetSubCategoryByItemType));
            Assert.Equal("mc1", FishingMode.mainCategories[FishingMode.NORMAL]);

            // A spinning line is a sea line: the line sits where float fishing has its hooks.
            ProfileModel.currentFishingMode = FishingMode.SPINNING;
            // In spinning mode, the line moves to sc3, the subcategory where normal mode has
            // hooks. A licence type belongs to no subcategory and gives null.
            Assert.Equal(new[] { "sc1", "sc2", "sc3", "sc4" }, new[] { "spinning", "reel", "line", "lure" }.Select(Equipment.GetSubCategoryByItemType));
            Assert.Equal("mc2", FishingMode.mainCategories[FishingMode.SPINNING]);
            Assert.Null(Equipment.GetSubCategoryByItemType(ItemType.LICENCE));
        }
    }
}
