/*
 * Drives the shop, backpack, gifting and club-strength screens of a running TestGame through
 * clicks, then checks what the windows and the player's profile show. Every game-based test logs
 * in as a guest on a fresh game that its using block disposes, so no test sees another's
 * purchases. Helpers find one slot by its price text or item id and click a named button inside
 * that slot; other clicks go through game.Do by button name. Some tests rewrite JSON files in the
 * game's data folder before start to set up a case, and one calls BackpackSystem.GetDiference
 * directly without a game.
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
    public class ShopTests
    {
        /// <summary>The shop's slot (ShopSlot or PackageSlot) that shows this price.</summary>
        private static T Slot<T>(WindowComponent shop, string price) where T : WindowElement
        {
            // Single throws when no slot of type T, or more than one, has a Text named price with
            // exactly this text, so prices looked up by a test must be unique on the open page;
            // for example "500" picks the golden rod and "400" the carbon one.
            return shop.GetComponentsInChildren<T>().Single(s => s.GetComponentsInChildren<Text>().Any(t => t.name == "price" && t.text == price));
        }

        private static BackpackSlot BackpackSlot(int itemId)
        {
            // Searches only the top window's slots and matches by item id; Single throws if the id
            // is not shown or is shown twice, so a missing item fails the test at the lookup.
            return Host.Screen.Top.GetComponentsInChildren<BackpackSlot>().Single(s => s.getID() == itemId);
        }

        private static void Click(Component part, string button)
        {
            // Looks the button up under the given part and invokes its onClick listeners directly,
            // so a buy button is pressed in one chosen slot even though every slot has a button of
            // the same name.
            part.gameObject.GetElementByName<Button>(button).onClick.Invoke();
        }

        private static void OpenBackpack(TestGame game, int category = 1)
        {
            game.Do("click btnBackpack");
            // The category click is sent only once the backpack's category window is on top;
            // category 1 is the default, and other tests pass 3 or 4.
            game.RunUntil(() => game.Top<StorageMainCategories>() != null);
            game.Do("click btnCategory " + category);
        }

        private static ProfileDTO Profile
        {
            // Evaluated on every read, so asserts made after a purchase or equip see whatever
            // profile object is current at that moment.
            get { return _.Model.Profile; }
        }

        [Fact]
        public void ShopShowsPricesPadlockAndSoldOut()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                game.Do("click btnShop", "click btnCategory", "click btnSubCategory 1");

                Shop shop = game.Top<Shop>();
                Assert.Equal("Rods", shop.GetText("textCategoryName").text);
                // The currency views show the guest's starting amounts in order; the first is
                // silver, as the purchase test sees it fall from 500 to 485.
                Assert.Equal(new[] { "500", "20", "5" }, shop.GetComponentsInChildren<PlayersCurrencyView>().Select(v => v.Amount.text));
                ShopSlot golden = Slot<ShopSlot>(shop, "500"), carbon = Slot<ShopSlot>(shop, "400"), spinning = Slot<ShopSlot>(shop, "300");
                Assert.False(golden.GetElementByName("panelPadlock").activeSelf);
                Assert.False(golden.GetElementByName("panelPermanentlyBought").activeSelf);
                Assert.True(carbon.GetElementByName("panelPadlock").activeSelf);
                // A rod is held once: the one in the backpack is sold out.
                Assert.True(spinning.GetElementByName("panelPermanentlyBought").activeSelf);

                // Buying a locked item opens a message naming the required level instead of the
                // item's info window.
                Click(carbon, "btnBuy");
                Assert.Equal("Your level is too low. Required level 5", game.Top<MessageSmallWindow>().GetText("textMessage").text);
            }
        }

        [Fact]
        public void GoingBackFromTheShopShowsTheWindowsBelowAgain()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                // Three fullscreen windows: the lowest is hidden until the top one closes.
                game.Do("click btnShop", "click btnCategory", "click btnSubCategory 4");
                Assert.False(_.WindowsManager.GetWindow<ShopMainCategories>().gameObject.activeSelf);
                // Each back closes the top window and reactivates the one below: first the shop
                // categories, then the main screen.
                game.Do("back");
                Assert.True(_.WindowsManager.GetWindow<ShopMainCategories>().gameObject.activeSelf);
                game.Do("back");
                Assert.True(_.WindowsManager.GetWindow<MainScreenWindow>().gameObject.activeSelf);
            }
        }

        [Fact]
        public void BuyingTakesThePriceAndTheBoughtItemIsUsed()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                game.Do("click btnShop", "click btnCategory", "click btnSubCategory 4");
                Shop shop = game.Top<Shop>();
                // The bait priced 15 opens its info window before anything is paid.
                Click(Slot<ShopSlot>(shop, "15"), "btnBuy");
                Assert.Equal("Maggots", game.Top<ShopItemInfo>().GetText("textName").text);

                game.Do("click btnBuySilver");
                // Runs the game until the bought-info window is on top; only then are the amounts
                // checked.
                game.RunUntil(() => game.Top<ShopItemBoughtInfo>() != null);
                // Worked example: 500 silver minus the price of 15 gives 485, both in the profile
                // and in the first currency view.
                Assert.Equal(485, Profile.silver);
                Assert.Equal("485", shop.GetComponentsInChildren<PlayersCurrencyView>()[0].Amount.text);
                game.Do("click btnUse");
                // Using the new bait equips it; 1013 is the id that shows as Maggots in the reward
                // test below.
                Assert.Equal(1013, Profile.lastBait.id);
            }
        }

        [Fact]
        public void TooLittleMoneyBuysNothing()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                game.Do("click btnShop", "click btnCategory", "click btnSubCategory 1");
                // The golden rod at 500 is bought with gold while the guest holds only 20.
                Click(Slot<ShopSlot>(game.Top<Shop>(), "500"), "btnBuy");
                game.Do("click btnBuyGold");
                // After the failed attempt the item info window is on top again, and another half
                // second gives any late purchase result time to arrive before the checks.
                game.RunUntil(() => game.Top<ShopItemInfo>() != null);
                game.Run(0.5f);
                // Gold stays at 20 and no bought window was created.
                Assert.Equal(20, Profile.gold);
                Assert.Null(_.WindowsManager.GetWindow<ShopItemBoughtInfo>());
            }
        }

        [Fact]
        public void ARestrictedItemSellsOutWithItsLastPurchase()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                game.Do("click btnShop", "click btnCategory", "click btnSubCategory 3");
                // The lucky hook at 30 is not yet sold out.
                ShopSlot luckyHook = Slot<ShopSlot>(game.Top<Shop>(), "30");
                Assert.False(luckyHook.GetElementByName("panelPermanentlyBought").activeSelf);
                Click(luckyHook, "btnBuy");
                // The info window is kept before buying so the assertion below inspects the same
                // instance after the purchase.
                ShopItemInfo info = game.Top<ShopItemInfo>();
                game.Do("click btnBuySilver");
                game.RunUntil(() => game.Top<ShopItemBoughtInfo>() != null);

                // This purchase uses up the allowed amount, so the slot now shows sold out and the
                // info window hides its buying context.
                Assert.True(luckyHook.GetElementByName("panelPermanentlyBought").activeSelf);
                Assert.False(info.GetElementByName("shopItemContext").activeSelf);
            }
        }

        [Fact]
        public void UsingARodFromTheBackpackEquipsItAndSwitchesTheFishingMode()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                // A fresh guest starts in normal mode.
                Assert.Same(FishingMode.NORMAL, ProfileModel.currentFishingMode);
                OpenBackpack(game);
                game.Do("click btnSubCategory 1");
                // The pointer marks the equipped rod, 1001 at start.
                Assert.True(BackpackSlot(1001).GetElementByName("pointer").activeSelf);
                Assert.False(BackpackSlot(1002).GetElementByName("pointer").activeSelf);

                Click(BackpackSlot(1002), "btnUse");
                Assert.NotNull(game.Top<MainScreenWindow>());
                Assert.Equal(1002, Profile.lastRod.id);
                Assert.Same(FishingMode.SPINNING, ProfileModel.currentFishingMode);
                // Worms and the small hook are for float fishing only.
                Assert.Null(Profile.lastBait);
                Assert.Null(Profile.lastHook);
                Assert.Equal(1003, Profile.lastLine.id);

                // Reopening the backpack shows the pointer moved from 1001 to 1002.
                OpenBackpack(game);
                game.Do("click btnSubCategory 1");
                Assert.True(BackpackSlot(1002).GetElementByName("pointer").activeSelf);
                Assert.False(BackpackSlot(1001).GetElementByName("pointer").activeSelf);
            }
        }

        [Fact]
        public void ItemDetailsFromTheBackpackAndFromAReward()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenBackpack(game);
                game.Do("click btnSubCategory 4");
                // The info button of worms (1005) opens item info with the backpack quantity of 20
                // and a use button.
                Click(BackpackSlot(1005), "btnInfo");
                ShopItemInfo info = game.Top<ShopItemInfo>();
                Assert.Equal("Worms", info.GetText("textName").text);
                Assert.Equal("20", info.GetText("textQuantity").text);
                Assert.True(info.GetElementByName("btnUse").activeSelf);
                game.Do("back");

                // A reward slot added to the backpack is filled with item 1013 and quantity 3;
                // clicking it opens item info showing the reward's quantity, not a backpack count.
                RewardInfoSlot reward = game.Top<Backpack>().gameObject.AddSubWindow<RewardInfoSlot>();
                reward.FillWithData(_.Model.ShopModel.GetItemById(1013), new ItemContextInfo(), true, 3);
                reward.GetComponent<Button>().onClick.Invoke();
                Assert.Equal("Maggots", game.Top<ShopItemInfo>().GetText("textName").text);
                Assert.Equal("3", game.Top<ShopItemInfo>().GetText("textQuantity").text);
            }
        }

        [Fact]
        public void AskingTheClubForStrengthShowsTheTimeToTheNextRequest()
        {
            using (TestGame game = new TestGame(data =>
            {
                // Runs on the data folder before the game starts: player.json gets a club member
                // whose strength buff has zero points and no pending request, so the ask button is
                // offered.
                string file = Path.Combine(data, "player.json");
                JsonNode player = JsonNode.Parse(File.ReadAllText(file));
                player["clubPersonal"] = JsonNode.Parse("{\"id\":7,\"member\":{\"type\":\"member\"},\"buff\":{\"points\":0,\"request\":null}}");
                File.WriteAllText(file, player.ToJsonString());
            }))
            {
                game.LogInAsGuest();
                OpenBackpack(game, 4);
                Backpack backpack = game.Top<Backpack>();
                Assert.Equal("Club strength", backpack.GetText("textCategoryName").text);
                game.Do("click askForBonusButton");
                // Asking replaces the backpack with a new instance, so the test waits for a
                // different top Backpack and then reads the new one.
                game.RunUntil(() => game.Top<Backpack>() != null && game.Top<Backpack>() != backpack);

                backpack = game.Top<Backpack>();
                Assert.False(backpack.GetElementByName("askForBonusButton").activeSelf);
                Assert.True(backpack.GetElementByName("alreadyAskedForBonus").activeSelf);
                // After 1.5 seconds the timer must start with 00:59:5, that is between 59:50 and
                // 59:59 left.
                game.Run(1.5f);
                Assert.StartsWith("00:59:5", backpack.GetText("textTimer").text);
            }
        }

        [Fact]
        public void ABoostBoughtForAFisheryIsPaidAndReported()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                BuyButtonComponent bought = null;
                // The handler keeps the buy button passed to OnBuySuccessfull, which carries the
                // fishery the boost was bought for.
                ShopSystem.OnBuySuccessfull += button => bought = button;
                FisheryDTO fishery = _.Model.FisheryModel.GetFishery(1);
                // Opens the info of item 1021 for fishery 1 directly, without going through the
                // shop windows.
                _.GetSystem<ShopSystem>().OpenItemInfo(_.Model.ShopModel.GetItemById(1021), new ItemContextBuy(), true, fishery);
                game.Do("click btnBuySilver");

                // Success and the money change are awaited separately: the reported button must
                // hold the same fishery object, and silver falls from 500 to 450.
                game.RunUntil(() => bought != null);
                Assert.Same(fishery, bought.FisheryToChange);
                game.RunUntil(() => Profile.silver == 450);
            }
        }

        [Fact]
        public void AShopPackageIsPaidInChips()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                game.Do("click btnShop", "click btnCategory 3");
                // Category 3 lists packages, found by price as PackageSlot rather than ShopSlot.
                Click(Slot<PackageSlot>(game.Top<Shop>(), "10"), "btnBuy");
                Assert.Equal("Festival Worms", game.Top<ShopPackageInfo>().GetText("textName").text);

                game.Do("click btnBuy");
                // Payment is checked through the profile's chip count, which must reach 20.
                game.RunUntil(() => Profile.chip == 20);
                // The package is held in the backpack's chip offers.
                game.Do("back", "back", "back");
                // After returning through the opened windows, backpack category 3 shows item 1030
                // with quantity 5.
                OpenBackpack(game, 3);
                Assert.Equal("5", BackpackSlot(1030).GetText("textQuantity").text);
            }
        }

        [Fact]
        public void GiftingShowsEachGiftableItemWithAGiftButton()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                // Gifting to "friend" opens one item info window per giftable item, stacked,
                // listed as Worms then Maggots.
                _.GetSystem<GiftingSystem>().OpenGifting("friend");
                game.RunUntil(() => game.Top<ShopItemInfo>() != null);

                Assert.Equal(new[] { "Worms", "Maggots" }, _.WindowsManager.GetWindows<ShopItemInfo>().Select(w => w.GetText("textName").text));
                Assert.True(game.Top<ShopItemInfo>().GetElementByName("giftItemContext").activeSelf);
                // Sending closes only one gift window; the wait ends when one item info remains
                // and it is on top.
                game.Do("click btnSend");
                game.RunUntil(() => _.WindowsManager.GetWindows<ShopItemInfo>().Length == 1 && game.Top<ShopItemInfo>() != null);
            }
        }

        [Fact]
        public void BackpackDifferenceListsNewAndGrownItems()
        {
            // Worked example: item 1 grows from 2 to 5 and item 4 is new, so both are listed; item
            // 2 is unchanged and item 3, gone from after, is not listed.
            BackpackDTO before = new BackpackDTO(), after = new BackpackDTO();
            before.Items[1] = new ShopItemDTO { id = 1, amount = 2 };
            before.Items[2] = new ShopItemDTO { id = 2, amount = 5 };
            before.Items[3] = new ShopItemDTO { id = 3, amount = 1 };
            after.Items[1] = new ShopItemDTO { id = 1, amount = 5 };
            after.Items[2] = new ShopItemDTO { id = 2, amount = 5 };
            after.Items[4] = new ShopItemDTO { id = 4, amount = 1 };

            Assert.Equal(new List<int> { 1, 4 }, BackpackSystem.GetDiference(before, after));
        }

        [Fact]
        public void ABackpackListForTheFisheryLeavesTheBackpackWhole()
        {
            using (TestGame game = new TestGame(data =>
            {
                string file = Path.Combine(data, "initialData.json");
                JsonNode initialData = JsonNode.Parse(File.ReadAllText(file));
                // Before start, the first fishery's fishType in initialData.json is set to
                // ["normal"].
                initialData["fisheries"][0]["fishType"] = new JsonArray("normal");
                File.WriteAllText(file, initialData.ToJsonString());
            }))
            {
                game.LogInAsGuest();
                OpenBackpack(game);
                // The opened list shows only rod 1001, while the model's subcategory still holds
                // both 1001 and 1002, so the filtering leaves the stored list whole.
                _.GetSystem<BackpackSystem>().openItemList("mc1sc1", false);

                Assert.Equal(new[] { 1001 }, game.Top<Backpack>().GetComponentsInChildren<BackpackSlot>().Select(s => s.getID()));
                Assert.Equal(new[] { 1001, 1002 }, _.Model.BackpackModel.GetShopSubCatById("mc1sc1").items);
            }
        }
    }
}
