/*
 * Drives the running game through TestGame and checks how boosts behave on screen and in the
 * model. Each UI fact starts its own TestGame in a using block and logs in as a guest. It then
 * sends commands through Do, such as "click name n" and "back", and waits with RunUntil for a
 * window or model value before asserting. TimeLeft and SecondsLeft read a boost icon's timer,
 * UseFromBackpack walks the backpack menus, and PullOutEarly chains that with the net's early-pull
 * dialog. The last two facts call BuffsModel and BuffType.GetIdForBackpack with no game running;
 * the final one changes the static fishing mode and restores it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BoostTests
    {
        /// <summary>The time left that the boost icon shows, or null while it shows none.</summary>
        private static string TimeLeft(string icon)
        {
            // The timer text sits under the icon's panelBg child, so that panel's activeSelf
            // decides whether a timer is shown at all.
            GameObject panel = Host.Screen.Find<BuffIcon>(icon).GetElementByName("panelBg");
            // Callers test for null, not an empty string, to mean that no boost is running; while
            // the panel is hidden its leftover text is never read.
            return panel.activeSelf ? panel.GetText("textTime").text : null;
        }

        /// <summary>
        /// Parses the icon text as a TimeSpan, so "00:00:44" gives 44, and the cast drops any
        /// fraction. Call it only once TimeLeft is non-null, because TimeSpan.Parse throws on null.
        /// </summary>
        private static int SecondsLeft(string icon)
        {
            return (int)TimeSpan.Parse(TimeLeft(icon)).TotalSeconds;
        }

        /// <summary>Opens the backpack at a category (and subcategory) and uses the nth item there.</summary>
        private static void UseFromBackpack(TestGame game, string category, int item = 1)
        {
            game.Do("click btnBackpack");
            // The category buttons are clicked only after StorageMainCategories is on top, so they
            // exist when Do looks them up by name.
            game.RunUntil(() => game.Top<StorageMainCategories>() != null);
            // Each comma-separated part becomes its own click. For example, "btnCategory 1,
            // btnSubCategory 8" gives "click btnCategory 1" and then "click btnSubCategory 8";
            // Trim removes the space after the comma.
            game.Do(category.Split(',').Select(c => "click " + c.Trim()).ToArray());
            // With the default item of 1 this sends "click btnUse 1", which uses the first item on
            // the page now shown.
            game.Do("click btnUse " + item);
        }

        /// <summary>
        /// Main category 1, subcategory 8 is the same place, "mc1sc8", that GetIdForBackpack gives
        /// for nets in normal fishing mode.
        /// </summary>
        private const string Nets = "btnCategory 1, btnSubCategory 8";

        /// <summary>Lays the nth net of the backpack (1 the big one, 2 the small one), pulls it out at
        /// once for its price and waits for the catch; returns the price's message and button text.</summary>
        private static string[] PullOutEarly(TestGame game, int net)
        {
            UseFromBackpack(game, Nets, net);
            // Waits for the net icon's timer, so the click below lands on a net that is already
            // running.
            game.RunUntil(() => TimeLeft("btnBuffNet") != null);
            game.Do("click btnBuffNet");
            game.RunUntil(() => game.Top<EndNetFishingMessageWindow>() != null);
            // Both texts are read here, while the price dialog is still the top window; after the
            // confirm click the catch window takes its place.
            EndNetFishingMessageWindow price = game.Top<EndNetFishingMessageWindow>();
            string[] texts = { price.GetText("textMessage").text, price.GetText("textConfirm").text };
            game.Do("click btnConfirm");
            // Returns only once the catch window is up, so callers can read the catches straight
            // away.
            game.RunUntil(() => game.Top<NetFishingContentWindow>() != null);
            return texts;
        }

        /// <summary>
        /// Reads through _ on every access, so lambdas given to RunUntil see values changed by
        /// later replies.
        /// </summary>
        private static ProfileDTO Profile
        {
            get { return _.Model.Profile; }
        }

        /// <summary>
        /// Uses the first item of backpack category 2, which starts the xp boost, and then follows
        /// that boost's timer on its icon.
        /// </summary>
        [Fact]
        public void AUsedBoostShowsItsTimeLeftEachSecond()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                Assert.Null(TimeLeft("btnBuffXp"));
                UseFromBackpack(game, "btnCategory 2");
                // Using an item closes the backpack, which leaves the main screen on top.
                Assert.NotNull(game.Top<MainScreenWindow>());

                game.RunUntil(() => TimeLeft("btnBuffXp") != null);
                int left = SecondsLeft("btnBuffXp");
                // The timer is first read a few frames after the boost starts, so a range of 43 to
                // 45 s is accepted instead of one exact value.
                Assert.InRange(left, 43, 45);
                game.Run(2f);
                // Two seconds of game time must take exactly two off the shown value, for example
                // 44 then 42.
                Assert.Equal(left - 2, SecondsLeft("btnBuffXp"));
                // Only the used boost's icon gets a timer; the food icon stays empty.
                Assert.Null(TimeLeft("btnBuffFood"));
            }
        }

        /// <summary>
        /// The xp boost, whose timer starts near 44 s, ends within the 50 s allowed here. The same
        /// item is then used again from the ended notice, and the groundbait is bought back.
        /// </summary>
        [Fact]
        public void AnExpiredBoostIsUsedAgainFromTheBackpackOrBoughtAgain()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                UseFromBackpack(game, "btnCategory 2");
                game.RunUntil(() => game.Top<BuffEndedWindow>() != null, 50f);
                BuffEndedWindow ended = game.Top<BuffEndedWindow>();
                Assert.Equal("Experience Elixir has worn off.", ended.GetText("msgText").text);
                // For the xp boost the notice shows the use panel and hides the buy panel; the
                // groundbait below gets the price and buy button instead.
                Assert.True(ended.GetElementByName("usePanel").activeSelf);
                Assert.False(ended.GetElementByName("buyPanel").activeSelf);
                game.Do("click btnUse");
                // A reading above 40 s can only come from a freshly started timer.
                game.RunUntil(() => TimeLeft("btnBuffXp") != null && SecondsLeft("btnBuffXp") > 40);

                // The only groundbait is used: once over it is offered for its price.
                UseFromBackpack(game, "btnCategory 1, btnSubCategory 5");
                // The groundbait is given up to 40 s to run out.
                game.RunUntil(() => game.Top<BuffEndedWindow>() != null, 40f);
                ended = game.Top<BuffEndedWindow>();
                Assert.Equal("Groundbait is used up.", ended.GetText("msgText").text);
                // The price of 60 comes with the silver icon, so it is paid in silver.
                Assert.Equal("60", ended.GetText("priceText").text);
                Assert.True(ended.GetElementByName("silverIcon").activeSelf);
                game.Do("click btnBuy");
                // Silver falls by the 60 shown, from 500 to 440. The guest's 500 also matches the
                // net test, where 500 + 40 + 30 + 55 gives 625.
                game.RunUntil(() => Profile.silver == 440);
                // A reading above 25 s marks the bought groundbait as running again.
                game.RunUntil(() => TimeLeft("btnBuffFood") != null && SecondsLeft("btnBuffFood") > 25);
            }
        }

        /// <summary>
        /// Shortens the licence to 20 s in boosts.json before the game starts. The fact buys the
        /// licence of the second fishery point in north america and checks that the expiry notice
        /// sends the player back.
        /// </summary>
        [Fact]
        public void AnEndedLicenceTakesThePlayerToTheFirstFisheryWhenItsNoticeCloses()
        {
            using (TestGame game = new TestGame(TestGame.EditData("boosts.json", data => data["durations"]["licence"] = 20)))
            {
                game.LogInAsGuest();
                game.Do("click btnMap");
                // Also waits for a FisheryPoint under the map, so that the region click finds the
                // points already built.
                game.RunUntil(() => game.Top<Map>() != null && game.Top<Map>().GetComponentInChildren<FisheryPoint>() != null);
                game.Do("click map_north-america");
                // A tenth of a second of game time lets the region click take effect before the
                // second point clone is clicked.
                game.Run(0.1f);
                game.Do("click FisheryPoint(Clone) 2");
                game.RunUntil(() => game.Top<FisheryInfoWindow>() != null);
                game.Do("click button");
                game.RunUntil(() => game.Top<FisheryRequirementsWindow>() != null);
                game.Do("click btnBuy");
                // Buying moves the player to fishery 4 and starts the licence timer; the fact
                // waits for both, because the 20 s expiry runs from here.
                game.RunUntil(() => _.GetSystem<FisherySystem>().CurrentFisheryId == 4 && TimeLeft("btnBuffLicence") != null);
                // The 40 s limit leaves room beyond the 20 s licence.
                game.RunUntil(() => game.Top<BuffEndedWindow>() != null, 40f);
                Assert.Equal("Your Pine Lake Licence has expired.", game.Top<BuffEndedWindow>().GetText("msgText").text);
                game.Do("click btnClose");
                // The player is moved only after the notice is closed, so the fact waits for
                // fishery id 1 after the close click.
                game.RunUntil(() => _.GetSystem<FisherySystem>().CurrentFisheryId == 1);
            }
        }

        /// <summary>
        /// Without a club, the club strength icon opens the backpack with a join prompt; the food
        /// icon then opens a new backpack on groundbait.
        /// </summary>
        [Fact]
        public void TappingABoostIconAsksToJoinAClubOrOpensTheBackpackAtTheBoost()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                game.Do("click btnBuffClubStrength");
                // The top window is read right after the click, with no wait.
                Backpack backpack = game.Top<Backpack>();
                Assert.Equal("Join a club to get club boosts", backpack.GetText("textCategoryName").text);
                Assert.True(backpack.GetElementByName("btnJoinClub").activeInHierarchy);

                game.Do("back", "click btnBuffFood");
                // The reference check makes the wait end on the newly opened backpack, not on the
                // one from the first click.
                game.RunUntil(() => game.Top<Backpack>() != null && game.Top<Backpack>() != backpack);
                Assert.Equal("Groundbait", game.Top<Backpack>().GetText("textCategoryName").text);
                // The groundbait page holds exactly one slot, item 1023.
                Assert.Equal(new[] { 1023 }, game.Top<Backpack>().GetComponentsInChildren<BackpackSlot>().Select(s => s.getID()));
            }
        }

        /// <summary>
        /// Pulls out the big net at once. The dialog gives the rate and the total: 1 h left at 2
        /// gold an hour makes 2 gold.
        /// </summary>
        [Fact]
        public void ANetPulledOutEarlyCostsItsPriceAndShowsTheCatch()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                Assert.Equal(new[] { "The net is not ready yet.\nEach 1 h left costs 2 gold: 2 in all.", "Pull out for 2" }, PullOutEarly(game, 1));

                NetContentFishInfoSlotWindow[] catches = game.Top<NetFishingContentWindow>().GetComponentsInChildren<NetContentFishInfoSlotWindow>();
                // The big net yields three catches, each with its weight and silver value.
                Assert.Equal(new[] { "0.980 kg", "0.560 kg", "1.250 kg" }, catches.Select(c => c.GetText("textFishWeight").text));
                Assert.Equal(new[] { "40", "30", "55" }, catches.Select(c => c.GetText("textSilver").text));
                // Silver rises by the catches, 40 + 30 + 55 = 125, taking 500 to 625. Gold falls
                // by the price, 20 - 2 = 18.
                game.RunUntil(() => Profile.silver == 625);
                Assert.Equal(18, Profile.gold);
                Assert.Equal(60, Profile.exp);
                // Once pulled, the net no longer appears in BuffsModel.
                Assert.Null(_.Model.BuffsModel.get(BuffType.net));
            }
        }

        /// <summary>
        /// Lays the small net and lets it ripen, with the server clock following game time.
        /// </summary>
        [Fact]
        public void ANetTellsItIsReadyAndComesOutByItselfOnlyOverTheMainScreen()
        {
            using (TestGame game = new TestGame())
            {
                // Server time follows the game's runs, so the net's readiness on the server keeps
                // pace with the Run calls below.
                game.RunServerOnGameTime();
                game.LogInAsGuest();
                UseFromBackpack(game, Nets, 2);
                game.RunUntil(() => TimeLeft("btnBuffNet") != null);
                // While the net is running, the main screen offers btnEndNet; once the net is
                // ready that button is gone and pulling is allowed.
                Assert.True(Host.Screen.Find<Transform>("btnEndNet") != null);
                game.RunUntil(() => game.Top<MessageSmallWindow>() != null, 25f);
                Assert.Equal("Your net is ready! Pull it out before the fish go bad.", game.Top<MessageSmallWindow>().GetText("textMessage").text);
                Assert.True(_.Model.BuffsModel.netPullingAllowed);
                Assert.Null(Host.Screen.Find<Transform>("btnEndNet"));

                // Its time runs out while the message is up: the net waits for the main screen.
                game.Run(22f);
                // After 22 s the message is still up and the net buff is still in the model, so
                // nothing was pulled while the message covered the main screen.
                Assert.NotNull(game.Top<MessageSmallWindow>());
                Assert.NotNull(_.Model.BuffsModel.get(BuffType.net));
                game.Do("click btnCloseSmallMessage");
                // Closing the message is enough: the catch window appears within 3 s without a
                // click on the net.
                game.RunUntil(() => game.Top<NetFishingContentWindow>() != null, 3f);
                Assert.Equal(2, game.Top<NetFishingContentWindow>().GetComponentsInChildren<NetContentFishInfoSlotWindow>().Length);
                Assert.False(_.Model.BuffsModel.netPullingAllowed);
                // A net that is ready comes out free.
                game.RunUntil(() => Profile.silver == 540);
                // Gold stays at 20 because a ready net has no price.
                Assert.Equal(20, Profile.gold);
            }
        }

        /// <summary>
        /// Opens the info of the second catch from the small net, pulled out early, and pays gold
        /// to skip its training.
        /// </summary>
        [Fact]
        public void SkippingAFishTrainingEndsIt()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                PullOutEarly(game, 2);
                game.Do("click btnInfo 2");
                FishInfoWindow info = game.Top<FishInfoWindow>();
                Assert.Equal("Roach", info.GetText("textName").text);
                // The training time reads just under two hours, because it is taken a few seconds
                // after the catch.
                Assert.StartsWith("01:59:5", info.GetText("textTrainingTime").text);
                Assert.Equal("3", info.GetText("textSkipPrice").text);

                game.Do("click btnSkipTraining");
                Assert.Equal("Skip the training?", game.Top<EndFishTrainingMessageWindow>().GetText("textTitle").text);
                game.Do("click btnConfirm");
                // The reply shows the price taken: of 20 gold, 2 for the net and 3 for the skip.
                game.RunUntil(() => Profile.gold == 15);
                // The skip keeps the same FishInfoWindow instance on top; its timer field is set
                // to -1 and the training panel hides afterwards.
                Assert.Same(info, game.Top<FishInfoWindow>());
                Assert.Equal(-1, info.timer);
                game.RunUntil(() => !info.GetElementByName("panelTraining").activeSelf);

                // Shown again, the fish has no training left.
                game.Do("back", "click btnInfo 2");
                Assert.False(game.Top<FishInfoWindow>().GetElementByName("panelTraining").activeSelf);
            }
        }

        /// <summary>
        /// Works on BuffsModel directly, with no game, storing the boosts in a BuffsDTO through the
        /// IDictDAO interface.
        /// </summary>
        [Fact]
        public void BuffsModelRemovesOneTypeAndKnowsTheTypeNames()
        {
            BuffsModel model = new BuffsModel();
            BuffsDTO buffs = new BuffsDTO();
            BuffDTO food = new BuffDTO { item = new ShopItemDTO { id = 1, type = "seaFood" } };
            ((IDictDAO)buffs).setField(BuffType.food, food);
            ((IDictDAO)buffs).setField(BuffType.xp, new BuffDTO { item = new ShopItemDTO { id = 2, type = "xp" } });
            model.setBuffs(buffs);
            // Food is marked inactive here, so the final assert can show that setBuffs resets the
            // flag.
            model.setActive(food, false);
            Assert.False(model.isActive(food));

            // removeBuff takes the item's type string ("seaFood"). The food entry goes while xp
            // stays, and a type never set, such as sonar, reads as null.
            model.removeBuff(food.item.type);
            Assert.Null(model.get(BuffType.food));
            Assert.NotNull(model.get(BuffType.xp));
            Assert.Null(model.get(BuffType.sonar));
            // An unknown string maps to BuffType._null_ instead of throwing; a known name maps to
            // its member.
            Assert.Equal(BuffType._null_, model.strToBuffType("wzmacniacz"));
            Assert.Equal(BuffType.clubStrength, model.strToBuffType("clubStrength"));

            // New boosts from the server are all active again.
            model.setBuffs(new BuffsDTO());
            Assert.True(model.isActive(food));
        }

        /// <summary>
        /// GetIdForBackpack depends on the static ProfileModel.currentFishingMode, so the fact sets
        /// each mode in turn.
        /// </summary>
        [Fact]
        public void FoodAndNetsAreLookedUpInTheBackpackByFishingMode()
        {
            // The mode is saved here and restored in finally because it is static and other tests
            // read it.
            FishingMode mode = ProfileModel.currentFishingMode;
            try
            {
                ProfileModel.currentFishingMode = FishingMode.NORMAL;
                // Ids pair by position with the types below; in normal mode, xp, strength and
                // sonar share "mc5sc1".
                Assert.Equal(new[] { "mc1sc8", "mc1sc5", "mc5sc1", "mc5sc1", "mc7sc1", "mc1sc7", "mc1sc6", "mc5sc1" },
                    new[] { BuffType.net, BuffType.food, BuffType.xp, BuffType.strength, BuffType.clubStrength, BuffType.quickcatch, BuffType.licence, BuffType.sonar }.Select(t => t.GetIdForBackpack()));
                // Chum has no place in the backpack, so its id is null.
                Assert.Null(BuffType.chum.GetIdForBackpack());
                ProfileModel.currentFishingMode = FishingMode.SPINNING;
                // Spinning moves food and nets to category 2, and sea moves nets to category 3,
                // while xp stays at "mc5sc1".
                Assert.Equal("mc2sc5", BuffType.food.GetIdForBackpack());
                Assert.Equal("mc2sc7", BuffType.net.GetIdForBackpack());
                ProfileModel.currentFishingMode = FishingMode.SEA;
                Assert.Equal("mc3sc7", BuffType.net.GetIdForBackpack());
                Assert.Equal("mc5sc1", BuffType.xp.GetIdForBackpack());
                ProfileModel.currentFishingMode = null;
                // With no mode set, the call throws NullReferenceException.
                Assert.Throws<NullReferenceException>(() => BuffType.food.GetIdForBackpack());
            }
            finally
            {
                ProfileModel.currentFishingMode = mode;
            }
        }
    }
}
