/*
 * Walks a guest player through the promotion hub in a simulated game: it opens the hub from its
 * icon and pages between the two offers, lets a server-pushed promopack message open the hub on
 * one offer, and runs the store purchase flow first unpaid and then paid. The two helpers read a
 * text and an element's active flag from whichever PromotionHub is the top window, so callers
 * first wait until the hub is on top.
 */
using System.Text.Json.Nodes;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The server's offers (mainscreen.json): "Starter pack" (a day, 50 gold and 500 silver) and
    /// "Weekend pack" (two days, 10 gems). The player has 20 gold and 5 gems.
    /// </summary>
    public class PromotionHubTests
    {
        /// <summary>The hub's text of that name.</summary>
        private static string Hub(TestGame game, string name)
        {
            // Returns the displayed string of the hub's Text child with that name, read at call
            // time, so repeated calls see the timer change.
            return game.Top<PromotionHub>().GetText(name).text;
        }

        private static bool HubShows(TestGame game, string name)
        {
            return game.Top<PromotionHub>().GetElementByName(name).activeSelf;
        }

        [Fact]
        public void TheOffersIconOpensTheFirstOfferAndThePagesTurnToTheNext()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                game.Do("click btnPromoHub");
                Assert.Equal("Starter pack", Hub(game, "textTopic"));
                Assert.Equal("Gold and silver to start with", Hub(game, "textMessage"));
                string left = Hub(game, "textTimer");
                // The starter pack lasts a day, so the timer reads 24:00:00, or 23:59:xx if a
                // second of simulated time has already passed before the read.
                Assert.Matches("^(24:00:00|23:59:..)$", left);
                // The first offer is page one, so there is no page to the left.
                Assert.False(HubShows(game, "btnArrowPagesLeft"));
                game.Run(2f);
                // After two simulated seconds the countdown text must differ.
                Assert.NotEqual(left, Hub(game, "textTimer"));

                game.Do("click btnArrowPagesRight");
                Assert.Equal("Weekend pack", Hub(game, "textTopic"));
                // The weekend pack lasts two days, hence 48:00:00 or just under.
                Assert.Matches("^(48:00:00|47:59:..)$", Hub(game, "textTimer"));
                // With two offers the second page is the last one and hides the right arrow.
                Assert.False(HubShows(game, "btnArrowPagesRight"));
                game.Do("click btnArrowPagesLeft");
                Assert.Equal("Starter pack", Hub(game, "textTopic"));
            }
        }

        [Fact]
        public void APromopackMessageOpensTheHubOnItsOffer()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                game.Server.QueueMessage(new JsonObject { ["type"] = "promopack", ["id"] = "weekend_pack", ["topic"] = "A gift for you",
                    ["message"] = "Ten gems, this weekend only", ["duration"] = 3600 });
                // The queued message reaches the game on a later server exchange, so this waits up
                // to 25 simulated seconds for the hub to appear.
                game.RunUntil(() => game.Top<PromotionHub>() != null, 25f);
                Assert.Equal("A gift for you", Hub(game, "textTopic"));
                Assert.Equal("Ten gems, this weekend only", Hub(game, "textMessage"));
                // The message's own topic, text and duration replace the catalogue's: 3600 seconds
                // shows as 01:00:00.
                Assert.Equal("01:00:00", Hub(game, "textTimer"));
                // A hub opened for a single offer shows neither page arrow.
                Assert.False(HubShows(game, "btnArrowPagesLeft") || HubShows(game, "btnArrowPagesRight"));
            }
        }

        [Fact]
        public void AnOfferLeftUnpaidCreditsNothingAndOncePaidItsRewardIsCredited()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                game.Do("click btnPromoHub", "click btnArrowPagesRight");
                // The buy button is only pressed once the store knows the product.
                game.RunUntil(() => UnityPurchasing.Store.products.WithID("weekend_pack") != null);
                game.Do("click btnBuy");
                Assert.NotNull(game.Top<WaitForServer>());
                game.RunUntil(() => game.Top<PromotionHub>() != null);
                Assert.Equal(new[] { "weekend_pack" }, UnityPurchasing.Store.Initiated);
                game.Run(3f);
                // Three seconds after an unpaid purchase was started, the gems are still the
                // starting 5.
                Assert.Equal(5L, _.Model.Profile.GetAmount(Currency.Gems));

                UnityPurchasing.PayPurchases = true;
                // From here on both the store and the game server treat purchases as paid.
                game.Server.PurchasesPaid = true;
                game.Do("click btnBuy");
                game.RunUntil(() => game.Top<MessageSmallWindow>() != null);
                Assert.Equal("Item bought", game.Top<MessageSmallWindow>().GetText("textMessage").text);
                Assert.Equal(new[] { "weekend_pack" }, UnityPurchasing.Store.Confirmed);
                // The weekend pack's 10 gems on top of 5 give 15, and the gold stays at the
                // starting 20.
                game.RunUntil(() => _.Model.Profile.GetAmount(Currency.Gems) == 15L);
                Assert.Equal(20L, _.Model.Profile.GetAmount(Currency.Gold));
            }
        }
    }
}
