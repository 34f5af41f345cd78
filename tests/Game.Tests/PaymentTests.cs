/*
 * Tests of the purchase and ad flow: each builds a fresh TestGame, logs in as a guest and drives
 * the screens with clicks in simulated time. The private helpers chain. LoggedIn edits the
 * server's copy of player.json before start, OpenPacks opens the shop from the gold panel, and
 * Paying makes both the store and the server take purchases as paid. BuyChestOfGold clicks the
 * second buy button, and Lottery closes the rating window that covers the bonus lottery. Paying
 * must come before the buy click, because an unpaid click is cancelled and leaves the gold at 20.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The server's packs: "Pouch of gold" (gold_100, 100 gold), "Chest of gold" (gold_500, 500 gold
    /// raised to 600 by a promo, with a club bonus), "Bag of gems" (gems_10). The player has 20 gold
    /// and 5 gems. Ads: interstitials every 2nd fishery change, none ever ready; rewarded for 5 gold
    /// (AdTests).
    /// </summary>
    public class PaymentTests
    {
        /// <summary>A guest on the main screen; in a club if asked.</summary>
        private static TestGame LoggedIn(bool inClub = false)
        {
            // The edit runs on the test's own copy of the server data, before the server is
            // created from it.
            TestGame game = new TestGame(data =>
            {
                // Outside a club, player.json is left as shipped.
                if (!inClub) return;
                string file = Path.Combine(data, "player.json");
                JsonObject player = JsonNode.Parse(File.ReadAllText(file)).AsObject();
                // Setting clubPersonal with a member entry makes the player a club member, which
                // is what unlocks the lottery cards.
                player["clubPersonal"] = JsonNode.Parse("{\"id\":7,\"member\":{\"type\":\"member\"}}");
                File.WriteAllText(file, player.ToJsonString());
            });
            // LogInAsGuest returns only once the main screen and its boosts are up, plus half a
            // second.
            game.LogInAsGuest();
            return game;
        }

        private static IapShopWindow OpenPacks(TestGame game)
        {
            game.Do("click goldPanel");
            // The shop may open only after a server reply, so the test waits for it, failing after
            // 30 simulated seconds.
            game.RunUntil(() => game.Top<IapShopWindow>() != null);
            return game.Top<IapShopWindow>();
        }

        private static IapShopItem Pack(IapShopWindow shop, string name)
        {
            // Single throws if no tile or more than one tile has the name; the ad tile's empty
            // name never matches a pack.
            return shop.GetComponentsInChildren<IapShopItem>().Single(item => item.GetText("textName").text == name);
        }

        /// <summary>The store and the server both take the purchase as paid (only tests do this).</summary>
        private static void Paying(TestGame game)
        {
            // Both flags are needed; with only the store paying, the server confirms nothing, as
            // the test that sends a receipt without server confirmation shows.
            UnityPurchasing.PayPurchases = true;
            game.Server.PurchasesPaid = true;
        }

        /// <summary>Buys the chest of gold, paid, and waits for the bonus lottery that its message opens.</summary>
        private static GoldpackLottery BuyChestOfGold(TestGame game)
        {
            Paying(game);
            OpenPacks(game);
            // Buy buttons count from the first pack: 1 is the pouch (gold_100), 2 is the chest
            // (gold_500).
            game.Do("click btnBuy 2");
            return Lottery(game);
        }

        /// <summary>Waits for the lottery; the rating window that a purchase also opens is closed.</summary>
        private static GoldpackLottery Lottery(TestGame game)
        {
            // A purchase opens the rating window over the lottery; closing it leaves the lottery
            // on top.
            game.RunUntil(() => game.Top<RatingWindow>() != null);
            game.Do("click btnClose");
            return game.Top<GoldpackLottery>();
        }

        private static List<string> RecordLog()
        {
            List<string> log = new List<string>();
            // The handler stays subscribed after the method returns, so every later log message,
            // from any source, is added to the list.
            Application.logMessageReceived += (message, stack, type) => log.Add(message);
            return log;
        }

        [Fact]
        public void GoldPanelListsThePacksWithPromoAndClubBonusAfterTheAdTile()
        {
            using (TestGame game = LoggedIn())
            {
                IapShopWindow shop = OpenPacks(game);
                Assert.Null(game.Top<WaitForServer>());
                // The first tile, with an empty name, is the ad tile; the pack names appear
                // upper-cased.
                Assert.Equal(new[] { "", "POUCH OF GOLD", "CHEST OF GOLD", "BAG OF GEMS" }, shop.GetComponentsInChildren<IapShopItem>().Select(i => i.GetText("textName").text));

                IapShopItem chest = Pack(shop, "CHEST OF GOLD"), pouch = Pack(shop, "POUCH OF GOLD");
                // Shown is the promo amount: 600, with 100 extra over the base 500, as
                // getGoldpackAmounts gives for a new and an old amount.
                Assert.Equal("600", chest.GetText("textAmount").text);
                Assert.Equal("+16%", chest.GetText("textPromo").text);
                Assert.Equal("+100 EXTRA", chest.GetText("textExtraAmount").text);
                Assert.Equal("$0.99", chest.GetText("textPrice").text);
                Assert.Equal("10", Pack(shop, "BAG OF GEMS").GetText("textAmount").text);
                // The pouch has neither a promo nor a club bonus, so both panels stay hidden.
                Assert.False(pouch.GetElementByName("panelPromo").activeSelf);
                Assert.False(pouch.GetElementByName("clubBonus").activeSelf);

                game.Do("click clubBonus");
                Assert.Equal("Your club gets a bonus: pick a card!", game.Top<MessageSmallWindow>().GetText("textMessage").text);
            }
        }

        [Fact]
        public void AnUnpaidPurchaseIsCancelledAndLeavesTheGold()
        {
            using (TestGame game = LoggedIn())
            {
                List<string> log = RecordLog();
                OpenPacks(game);
                game.Do("click btnBuy 1");
                // Right after the click, a wait window covers the shop until the store and server
                // answer.
                Assert.NotNull(game.Top<WaitForServer>());
                game.RunUntil(() => game.Top<IapShopWindow>() != null);

                // The cancel is seen only as an app event in the log.
                Assert.Contains("[Facebook] app event purchase_canceled", log);
                // The store saw gold_100 started but never confirmed.
                Assert.Equal(new[] { "gold_100" }, UnityPurchasing.Store.Initiated);
                Assert.Empty(UnityPurchasing.Store.Confirmed);
                // Three more seconds, and the gold is still the starting 20.
                game.Run(3f);
                Assert.Equal(20L, _.Model.Profile.GetAmount(Currency.Gold));
            }
        }

        [Fact]
        public void APaidPurchaseIsConfirmedThankedCreditedAndTheShopRenewed()
        {
            using (TestGame game = LoggedIn())
            {
                Paying(game);
                OpenPacks(game);
                game.Do("click btnBuy 2");
                game.RunUntil(() => game.Top<MessageSmallWindow>() != null);
                Assert.Equal("Item bought", game.Top<MessageSmallWindow>().GetText("textMessage").text);
                // The product is confirmed to the store only after the server has taken it as
                // paid.
                Assert.Equal(new[] { "gold_500" }, UnityPurchasing.Store.Confirmed);

                // Two seconds later the packs are asked for again: the shop closes, the store starts anew.
                StandInStore first = UnityPurchasing.Store;
                // A new store object replaces the old one, so comparing references detects the
                // restart.
                game.RunUntil(() => UnityPurchasing.Store != first);
                Assert.Null(UnityEngine.Object.FindObjectOfType<IapShopWindow>());
                // The server's message of the purchase brings the bonus lottery (under the rating window).
                GoldpackLottery lottery = Lottery(game);
                Assert.Equal("Thank you! 600 gold has been added to your account.", lottery.GetText("textAmount").text);
                // 20 starting gold plus 600 from the chest.
                Assert.Equal(620L, _.Model.Profile.GetAmount(Currency.Gold));
            }
        }
        [Fact]
        public void AClubMembersLotteryCardWinsAPrizeAndTurnsTheOthers()
        {
            using (TestGame game = LoggedIn(inClub: true))
            {
                List<string> log = RecordLog();
                GoldpackLottery lottery = BuyChestOfGold(game);
                // The lottery asks whether interstitials may show and passes the answer on.
                game.RunUntil(() => log.Contains("Changing interstitials from True to True"));
                CardController[] cards = lottery.GetComponentsInChildren<CardController>();
                Assert.All(cards, card => Assert.True(card.GetElementByName<Button>("qMark").interactable));
                Assert.Equal("Confirm", lottery.GetText("btnConfirmTxt").text);
                Assert.False(lottery.GetElementByName<Button>("btnConfirm").interactable);

                int[] prizes = { 1005, 1021, 1023 };
                // Taken before the pick, so the later check can compare the shop's amounts with
                // what they were.
                int[] shopAmounts = prizes.Select(id => _.InitialData.shop.Items[id].amount).ToArray();
                // The second card's question mark; that is cards[1].
                game.Do("click qMark 2");
                game.RunUntil(() => cards[1].GetElementByName("panelQuantity").activeSelf);
                // The sort is by text, so "10" comes before "2" and "3".
                Assert.Equal(new[] { "10", "2", "3" }, cards.Select(card => card.GetText("textQuantity").text).OrderBy(amount => amount));
                // The cards' amounts leave the shop's own amounts as they were.
                Assert.Equal(shopAmounts, prizes.Select(id => _.InitialData.shop.Items[id].amount));
                Assert.True(cards[1].GetElementByName("cardSelector").activeSelf);
                Assert.True(lottery.GetElementByName<Button>("btnConfirm").interactable);
                // Shown again after a pick, a member's cards stay open.
                lottery.gameObject.SetActive(false);
                lottery.gameObject.SetActive(true);
                Assert.True(cards[0].GetElementByName<Button>("qMark").interactable);

                game.Do("click btnConfirm");
                game.Run(0.5f);
                // Half a second after confirming, the lottery is gone from the scene.
                Assert.Null(UnityEngine.Object.FindObjectOfType<GoldpackLottery>());
            }
        }

        [Fact]
        public void WithoutAClubTheCardsStayLockedAndConfirmOffersToJoin()
        {
            using (TestGame game = LoggedIn())
            {
                GoldpackLottery lottery = BuyChestOfGold(game);
                // Without a club, no card can be picked, but the confirm button stays usable to
                // offer joining.
                Assert.All(lottery.GetComponentsInChildren<CardController>(), card => Assert.False(card.GetElementByName<Button>("qMark").interactable));
                Assert.Equal("Join a club", lottery.GetText("btnConfirmTxt").text);
                Assert.True(lottery.GetElementByName<Button>("btnConfirm").interactable);
            }
        }

        /// <summary>From the map, the continent's first fishery, travelled to.</summary>
        private static void Travel(TestGame game, string continent)
        {
            game.Do("click btnMap");
            // The map must be on top and have at least one fishery point spawned before a
            // continent is clicked.
            game.RunUntil(() => game.Top<Map>() != null && UnityEngine.Object.FindObjectOfType<FisheryPoint>() != null);
            game.Do("click map_" + continent);
            // One frame for the continent's points to appear.
            game.Run(0.1f);
            game.Do("click FisheryPoint(Clone) 1");
            game.RunUntil(() => game.Top<FisheryInfoWindow>() != null);
            // This button in the fishery info travels there and returns to the main screen.
            game.Do("click button");
            game.RunUntil(() => game.Top<MainScreenWindow>() != null);
            game.Run(0.5f);
        }

        [Fact]
        public void EverySecondFisheryChangeTriesAnInterstitialAndNoneIsReady()
        {
            using (TestGame game = LoggedIn())
            {
                Travel(game, "north-america");
                // The first change makes no ad request.
                Assert.Empty(game.Server.AdPlacements);
                Travel(game, "europe");
                Travel(game, "north-america");
                Travel(game, "europe");
                // After four changes there are two requests, on the 2nd and 4th, each recorded as
                // not ready, with its reason.
                Assert.Equal("[[false,\"FisheryChanged\"],[false,\"FisheryChanged\"]]", game.Server.AdPlacements.ToJsonString());
                Assert.IsType<MainScreenWindow>(Host.Screen.Top);
            }
        }

        [Fact]
        public void WithNoRewardedNetworkReadyItsButtonsStayHiddenAndAClickSaysSo()
        {
            // The rewarded waterfall is cut to a single network, which this test expects never to
            // be ready.
            using (TestGame game = new TestGame(TestGame.EditData("initialData.json", data => data["initSettings"]["ads"]["waterfall"]["rewarded"] = new JsonArray("tapjoy"))))
            {
                game.LogInAsGuest();
                Assert.False(game.Top<MainScreenWindow>().GetElementByName("rewardedAddIcon").activeSelf);
                // The window is opened directly with gold as the missing currency, not reached by
                // running out of money.
                BuyMoreCurrencyWindow tooPoor = _.WindowsManager.OpenWindow<BuyMoreCurrencyWindow>();
                tooPoor.fillWithData(Currency.Gold);
                Assert.False(tooPoor.GetElementByName("btnAdReward").activeSelf);
                Assert.Equal("Watch an ad and get 5 gold", tooPoor.GetText("buttonAdRewardText").text);

                // The ad button is hidden, so its handler is called directly.
                tooPoor.onAdRewardClick();
                game.Run(0.5f);
                Assert.Equal("No ad is ready right now. Try again later.", game.Top<MessageSmallWindow>().GetText("textMessage").text);
                // The click still records one placement, not ready, with its reason.
                Assert.Equal("[[false,\"BuyMoreCurrency\"]]", game.Server.AdPlacements.ToJsonString());
            }
        }

        [Fact]
        public void APacksAmountIsItsPromoOneInItsOwnCurrency()
        {
            int extra, display;
            // New gems 12 against old 10: 2 extra, 12 shown.
            PromotionsSystem.getGoldpackAmounts(JS.Serialization.Deserialize<GoldpackDTO>(JS.JSON.parse("{\"id\":\"a\",\"gems\":12,\"oldGems\":10}")), out extra, out display);
            Assert.Equal(new[] { 2, 12 }, new[] { extra, display });
            // Gems count before gold in a pack of both.
            PromotionsSystem.getGoldpackAmounts(JS.Serialization.Deserialize<GoldpackDTO>(JS.JSON.parse("{\"id\":\"b\",\"gold\":100,\"gems\":5}")), out extra, out display);
            // With both currencies, gems win: 5 shown, and 0 extra since there is no old amount.
            Assert.Equal(new[] { 0, 5 }, new[] { extra, display });
        }

        [Fact]
        public void OnlyAnOkStatusThanksOnlyOkOrDupConfirmAndAForeignReceiptIsNotSent()
        {
            using (TestGame game = LoggedIn())
            {
                // The store takes the money but the server does not confirm it: nothing is confirmed or credited.
                UnityPurchasing.PayPurchases = true;
                OpenPacks(game);
                game.Do("click btnBuy 1");
                // Three seconds for the server to answer; the shop stays on top and nothing is
                // confirmed.
                game.Run(3f);
                Assert.IsType<IapShopWindow>(Host.Screen.Top);
                Assert.Empty(UnityPurchasing.Store.Confirmed);

                // A receipt that carries another payload than its purchase started with is not sent.
                game.Server.PurchasesPaid = true;
                // The purchase is started straight on the store with a payload that no purchase of
                // the game began with.
                UnityPurchasing.Store.InitiatePurchase("gold_500", "{\"brarimexTxId\":\"forged\"}");
                game.Run(3f);
                Assert.Empty(UnityPurchasing.Store.Confirmed);
                // Still the starting 20 gold.
                Assert.Equal(20L, _.Model.Profile.GetAmount(Currency.Gold));

                PaymentsSystem payments = _.GetSystem<PaymentsSystem>();
                // A "dup" status confirms the product to the store, but no thanks message replaces
                // the shop.
                payments.CheckIfConfirmed(new CommonPurchaseBrarimexPaymentsStatus { status = "dup", product_id = "gems_10" });
                Assert.Equal(new[] { "gems_10" }, UnityPurchasing.Store.Confirmed);
                Assert.IsType<IapShopWindow>(Host.Screen.Top);
                // An "unpaid" status throws, and the store's confirmed list keeps only the gems_10
                // from the "dup".
                Assert.Throws<Exception>(() => payments.CheckIfConfirmed(new CommonPurchaseBrarimexPaymentsStatus { status = "unpaid", product_id = "gold_100" }));
                Assert.Single(UnityPurchasing.Store.Confirmed);
            }
        }
    }
}
