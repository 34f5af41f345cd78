/*
 * Drives the game's event screens end to end, as a player would. Each test starts a TestGame,
 * sometimes after editing its data files, logs in as a guest, opens the events hub and clicks
 * through cards, dialogs and event windows with command strings, then asserts on the texts shown
 * and on the profile's gold, silver and knowledge. The helpers find a hub card by its upper-cased
 * header and turn a button found inside one part of the screen into a numbered click command for
 * the whole top screen. Before each assertion they wait with RunUntil for the window or the server
 * answer it depends on. Card, Join and Open look the hub window up, so they only work after
 * OpenHub has run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.RoomTests;

namespace Game.Tests
{
    public class EventTests
    {
        /// <summary>
        /// Assertions read gold, silver and knowledge through this after each action, so they see
        /// the profile as it is at that moment.
        /// </summary>
        private static ProfileDTO Profile
        {
            get { return _.Model.Profile; }
        }

        /// <summary>
        /// Every test but the duel one starts here. It logs in as a guest, presses the hub's button
        /// and waits for the HubSplash window before returning it.
        /// </summary>
        private static HubSplash OpenHub(TestGame game)
        {
            game.LogInAsGuest();
            game.Do("click btnEvent");
            game.RunUntil(() => game.Top<HubSplash>() != null);
            return game.Top<HubSplash>();
        }

        /// <summary>The hub's card of the event of that name.</summary>
        private static EventHubElement Card(string name)
        {
            // The window manager is asked instead of game.Top, so a card can still be found while
            // a dialog such as the fee question is on top of the hub. The header shows the name in
            // capitals, and Single throws when no card or more than one card has that header.
            return _.WindowsManager.GetWindow<HubSplash>().GetComponentsInChildren<EventHubElement>().Single(c => c.TextHeader.text == name.ToUpper());
        }

        /// <summary>Clicks, as a player would, the button of that name inside a part of the top window.</summary>
        private static void ClickIn(TestGame game, Component part, string button)
        {
            // The first button with that name inside the given part is the one the player means,
            // for example the btnTakePart of a single card.
            Button target = part.GetComponentsInChildren<Button>().First(b => b.name == button);
            // The command names the button and its 1-based position among the top screen's buttons
            // of the same name. For example, if the wanted card is third among the hub's cards,
            // the command is "click btnTakePart 3".
            game.Do("click " + button + " " + (Host.Screen.Top.GetComponentsInChildren<Button>().Where(b => b.name == button).ToList().IndexOf(target) + 1));
        }

        /// <summary>Opens the event from its card in the hub and waits for its window.</summary>
        private static T Open<T>(TestGame game, string name) where T : WindowComponent
        {
            // On a card that is joined, ended or free, this button opens the event's window
            // directly with no fee dialog, as JoinedEndedAndBlackjackEventsOpenWithNoFee shows.
            ClickIn(game, Card(name), "btnTakePart");
            game.RunUntil(() => game.Top<T>() != null);
            return game.Top<T>();
        }

        /// <summary>Joins the event from its card, paying the fee, and waits until the card shows it.</summary>
        private static void Join(TestGame game, string name)
        {
            ClickIn(game, Card(name), "btnTakePart");
            // Accepts the fee dialog, a YesNoCurrencyWindow, that the take-part button brings up
            // for an event that has not been joined.
            game.Do("click btnYes");
            // "Take part!" is the text a joined card shows, so the wait ends once the server has
            // accepted the join and the hub has been refreshed.
            game.RunUntil(() => Card(name).TextTakePart.text == "Take part!");
        }

        /// <summary>The top window's small buttons (ranking, prizes, ...) in the order of their icons.</summary>
        private static void ClickSmall(TestGame game, Component part, int nth)
        {
            // nth is 1-based, so ClickSmall(game, w, 1) clicks the first SmallButton in the
            // window's hierarchy order.
            ClickIn(game, part.GetComponentsInChildren<SmallButton>().ElementAt(nth - 1), "SmallButton");
        }

        [Fact]
        public void TheHubShowsEachEventsStateFeeAndDays()
        {
            using (TestGame game = new TestGame())
            {
                HubSplash hub = OpenHub(game);
                // The hub is expected to list 17 event cards from the test data, and each card is
                // looked up below by its name.
                Assert.Equal("FISH EVENTS", hub.TextTitle.text);
                Assert.Equal(17, hub.GetComponentsInChildren<EventHubElement>().Length);

                EventHubElement spring = Card("Spring Festival"), summer = Card("Summer Festival"), winter = Card("Winter Cup");
                // 46 or 47 hours are both accepted, so the check still passes however far the
                // clock has moved since the data was set up.
                Assert.Matches("^Ends in 4[67]:[0-5][0-9]:[0-5][0-9]$", spring.TextFinish.text);
                Assert.Equal("Take part for 5 gold", spring.TextTakePart.text);
                Assert.True(spring.CurrencyTakePart.gameObject.activeSelf);
                // An event that has not started shows when it starts and hides its take-part
                // control entirely.
                Assert.Matches("^Starts in 2[34]:", summer.TextFinish.text);
                Assert.False(summer.TakePart.activeSelf);
                // An ended event's countdown is replaced by the localized text for that key, and
                // its button offers the results.
                Assert.Equal(_.GetSystem<LockitSystem>().GetLockit("fls.championship.finished"), winter.TextFinish.text);
                Assert.Equal("See results", winter.TextTakePart.text);
                // A joined event's card asks to take part, with no fee, and names the day that is on.
                Assert.Equal("Take part!", Card("Lake Album").TextTakePart.text);
                Assert.Equal(new[] { "Day 2" }, Texts(Card("Lake Album"), "textDate"));
                Assert.Empty(Texts(spring, "textDate"));
                // Pike Sprint, unlike Lake Album, keeps its days panel hidden on the card.
                Assert.False(Card("Pike Sprint").DaysPanel.gameObject.activeSelf);

                // The countdowns run on.
                game.Run(60);
                // After the game runs on, the Pike Sprint countdown must read 1:58 or 1:59
                // remaining, which proves the text is refreshed and not fixed when the hub opens.
                Assert.Matches("^Ends in 01:5[89]:", Card("Pike Sprint").TextFinish.text);
            }
        }

        [Fact]
        public void JoiningAnEventTakesItsFee()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                ClickIn(game, Card("Spring Festival"), "btnTakePart");
                // The fee dialog shows the amount before anything is paid: 5 for Spring Festival.
                Assert.Equal("5", game.Top<YesNoCurrencyWindow>().GetText("currencyAmount").text);
                game.Do("click btnYes");
                game.RunUntil(() => Card("Spring Festival").TextTakePart.text == "Take part!");
                // The profile starts with 20 gold, so paying the 5-gold fee leaves 15.
                Assert.Equal(15, Profile.gold);
                // Once the event is joined, the card's currency icon is hidden together with the
                // fee text.
                Assert.False(Card("Spring Festival").CurrencyTakePart.gameObject.activeSelf);

                // The lottery is joined by asking for it.
                Join(game, "Golden Draw");
                // The silver goes from the starting 500 to 450, so the lottery's fee is 50 silver.
                Assert.Equal(450, Profile.silver);
            }
        }

        [Fact]
        public void AnEventWithNoEntryFeeIsJoinedForNothing()
        {
            // Spring Festival's "entry" key is removed from events.json before the game starts, so
            // the event has no fee defined.
            using (TestGame game = new TestGame(TestGame.EditData("events.json", data =>
                data["events"].AsArray().Single(e => (string)e["name"] == "Spring Festival").AsObject().Remove("entry"))))
            {
                OpenHub(game);
                ClickIn(game, Card("Spring Festival"), "btnTakePart");
                // With no fee, the dialog still appears and shows 0.
                Assert.Equal("0", game.Top<YesNoCurrencyWindow>().GetText("currencyAmount").text);
                game.Do("click btnYes");
                // The card shows a day once the event is joined, so this waits for the join to
                // finish.
                game.RunUntil(() => Texts(Card("Spring Festival"), "textDate").Any());
                // The gold stays at the starting 20.
                Assert.Equal(20, Profile.gold);
            }
        }

        [Fact]
        public void APlayerOutsideTheLevelsGetsAMessageAndPaysNothing()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                ClickIn(game, Card("Pro Sprint"), "btnTakePart");
                // The level check happens before the fee dialog, so the player only sees a
                // message.
                Assert.Equal("Your level is too low", game.Top<MessageSmallWindow>().GetText("textMessage").text);
                game.Run(1);
                // Running one more step makes sure no late payment arrives; the silver stays at
                // 500 and the card still asks for its fee.
                Assert.Equal(500, Profile.silver);
                Assert.Equal("Take part for 50 silver", Card("Pro Sprint").TextTakePart.text);
            }
        }

        [Fact]
        public void WithoutTheFeeThePlayerDoesNotJoin()
        {
            // player.json is rewritten as text so the player holds 3 gold, less than the 5-gold
            // fee. The Replace needs the exact "\"gold\": 20" spelling in the file; if it does not
            // match, the file is left unchanged.
            using (TestGame game = new TestGame(data => System.IO.File.WriteAllText(System.IO.Path.Combine(data, "player.json"),
                System.IO.File.ReadAllText(System.IO.Path.Combine(data, "player.json")).Replace("\"gold\": 20", "\"gold\": 3"))))
            {
                OpenHub(game);
                ClickIn(game, Card("Spring Festival"), "btnTakePart");
                game.Do("click btnYes");
                game.Run(1);
                // The payment fails, so the gold stays at 3 and the card still shows the fee,
                // meaning the event was not joined.
                Assert.Equal(3, Profile.gold);
                Assert.Equal("Take part for 5 gold", Card("Spring Festival").TextTakePart.text);
            }
        }

        [Fact]
        public void ASeasonalEventShowsTheDaysTasksPromotionRankingAndRewards()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                Join(game, "Spring Festival");
                EventSeasonalMainConnector seasonal = Open<EventSeasonalMainConnector>(game, "Spring Festival");
                // The tasks come from the server after the window opens, so the test waits until
                // all three task slots exist.
                game.RunUntil(() => seasonal.GetComponentsInChildren<EventQuestsTaskSlot>().Length == 3);
                string[] shades = Texts(seasonal, "text");
                // The first text is the countdown with its number in a color tag; the second is
                // the score line, 0 points with 100 to go.
                Assert.Matches("^Ends in <color=orange>4[67]:", shades[0]);
                Assert.Equal("Your score: 0, to the next reward: 100", shades[1]);
                Assert.Equal(new[] { "Catch 5 roach", "Fish at Quiet Lake", "Score 50 points with any rod" },
                    Texts(seasonal, "textDescription").OrderBy(t => t));
                Assert.Equal(new[] { "Quiet Lake" }, Texts(seasonal, "textFisheryName"));
                // Each task's progress, sorted as strings: 0 of 1, 10 of 50 points, and 2 of 5.
                Assert.Equal(new[] { "0/1 pcs", "10/50 pts", "2/5 pcs" }, Texts(seasonal, "textStatus").OrderBy(t => t));
                Assert.Equal(new[] { "Tue" }, Texts(seasonal, "textDate"));

                // The first small button opens the recommended items as a fullscreen list, which
                // is closed with its own back button.
                ClickSmall(game, seasonal, 1);
                game.RunUntil(() => game.Top<FullscreenWithContentConnector>() != null);
                // Worms for 10 silver, the spoon lure for 2 gold.
                Assert.Equal(new[] { "10", "2" }, Texts(game.Top<FullscreenWithContentConnector>(), "price").OrderBy(n => n));
                game.Do("click buttonBack");

                // The second small button opens the ranking. The wait needs three rows, so that
                // the player's own row in panelMe is filled in when its place is read.
                ClickSmall(game, seasonal, 2);
                game.RunUntil(() => game.Top<EventRanking>() != null && Texts(game.Top<EventRanking>(), "playerTextWeight").Length == 3);
                Assert.Equal("3", game.Top<EventRanking>().GetElementByName("panelMe").GetComponentInChildren<RankingBestFishSlot>().GetText("textPlace").text);
                // Sorting by length and then by text puts these unpadded numbers in numeric order:
                // 0, 120, 450.
                Assert.Equal(new[] { "0 pts", "120 pts", "450 pts" }, Texts(game.Top<EventRanking>(), "playerTextWeight").OrderBy(t => t.Length).ThenBy(t => t));
                game.Do("back");

                // The third small button opens the progress window. Its 100 points to the next
                // reward match the score line above, and its first reward sits at level 1.
                ClickSmall(game, seasonal, 3);
                EventProgressWindow progress = game.Top<EventProgressWindow>();
                Assert.Equal("100 points to the next reward", progress.GetText("textYourScoreDesc").text);
                Assert.Equal(new[] { "Level 1" }, Texts(progress, "textLevel"));
            }
        }

        [Fact]
        public void JoinedEndedAndBlackjackEventsOpenWithNoFee()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                // Winter Cup has ended and was not joined, yet it still opens, with all its days
                // unclickable.
                EventSeasonalMainConnector ended = Open<EventSeasonalMainConnector>(game, "Winter Cup");
                Assert.Equal("Winter Cup", ended.GetText("textTitle").text);
                // A player who did not take part sees its days locked.
                Assert.All(ended.GetComponentsInChildren<OneDay>(), day => Assert.False(day.GetComponent<Button>().enabled));
                // Each window is closed before the next card is used, because Card looks up the
                // hub window.
                game.Do("back");
                Assert.Equal("Lake Album", Open<EventAlbumMainConnector>(game, "Lake Album").GetText("textTitle").text);
                game.Do("back");
                Assert.Equal("Card Night", Open<EventBlackjackMainConnector>(game, "Card Night").GetText("textTitle").text);
                // Opening the three events did not spend any of the starting 20 gold or 500
                // silver.
                Assert.Equal(20, Profile.gold);
                Assert.Equal(500, Profile.silver);
            }
        }

        [Fact]
        public void AShortEventShowsItsTaskRecommendedItemsRankingAndPrizes()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                Join(game, "Pike Sprint");
                // Joining Pike Sprint took 100 of the starting 500 silver.
                Assert.Equal(400, Profile.silver);
                EventShortMainConnector shortEvent = Open<EventShortMainConnector>(game, "Pike Sprint");
                Assert.Equal(new[] { "Catch the heaviest pike" }, Texts(shortEvent, "textDescription"));
                // The spoon lure for 2 gold, the lucky hook for 30 silver.
                Assert.Equal(new[] { "2", "30" }, Texts(shortEvent, "price").OrderBy(p => p));

                ClickSmall(game, shortEvent, 1);
                EventRanking ranking = game.Top<EventRanking>();
                // Three player names are shown in all. Two of them are inside rankingContent, and
                // reversing those gives Pike Master before Carp Queen.
                game.RunUntil(() => Texts(ranking, "textPlayerName").Length == 3);
                Assert.Equal(new[] { "Pike Master", "Carp Queen" }, Texts(ranking.GetElementByName("rankingContent").transform, "textPlayerName").Reverse());
                game.Do("back");

                // The second small button of a short event opens the prizes, which list places 1
                // and 2.
                ClickSmall(game, shortEvent, 2);
                game.RunUntil(() => game.Top<Prizes>() != null);
                Assert.Equal(new[] { "1", "2" }, Texts(game.Top<Prizes>(), "textPlace").OrderBy(p => p));
            }
        }

        [Fact]
        public void AnAlbumEventShowsTheDaysFishWithTheirPointsAndTheDaysTips()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                EventAlbumMainConnector album = Open<EventAlbumMainConnector>(game, "Lake Album");
                // The album's fish arrive after the window opens, so the test waits for all three
                // before reading them.
                game.RunUntil(() => Texts(album, "fishName").Length == 3);
                // The day's total adds up the fish: one has 60 of 80 points and two have 0 of 80,
                // which gives 60 of 3 × 80 = 240.
                Assert.Equal("Points today: 60 / 240", album.GetText("PointsText").text);
                Assert.Equal(new[] { "Bass", "Cod", "Perch" }, Texts(album, "fishName").OrderBy(n => n));
                Assert.Equal(new[] { "0 / 80", "0 / 80", "60 / 80" }, Texts(album, "pointsText").OrderBy(n => n));

                // The tips are the day's shown: the small hook for 20 silver.
                ClickSmall(game, album, 1);
                game.RunUntil(() => game.Top<FullscreenWithContentConnector>() != null);
                // The tips list holds only one item, the small hook for 20.
                Assert.Equal(new[] { "20" }, Texts(game.Top<FullscreenWithContentConnector>(), "price"));
                game.Do("click buttonBack");

                ClickSmall(game, album, 2);
                game.RunUntil(() => game.Top<EventRanking>() != null && Texts(game.Top<EventRanking>(), "playerTextWeight").Length == 2);
                // The album's ranking has two rows, and the player is first.
                Assert.Equal("1", game.Top<EventRanking>().GetElementByName("panelMe").GetComponentInChildren<RankingBestFishSlot>().GetText("textPlace").text);
            }
        }

        [Fact]
        public void ADonationGivesItsPointsAndTheDonateEventShowsLevelRankingAndReward()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                EventDonateWindow donate = Open<EventDonateWindow>(game, "Harvest Donations");
                // The window asks for the items that can be donated, so the test waits for both
                // slots before clicking the second, the small hooks.
                game.RunUntil(() => donate.GetComponentsInChildren<DonateItemSlot>().Length == 2);
                Assert.Equal("83%", donate.progressText.text);
                // Maggots for 25 points, small hooks for 5.
                ClickIn(game, donate.GetComponentsInChildren<DonateItemSlot>()[1], "btnDonate");
                // Do runs its commands in order. Two clicks on "more" raise the amount from 1 to
                // 3, and at 5 points each that is 15.
                game.Do("click btnMore", "click btnMore");
                Assert.Equal("15 pts (x3)", game.Top<DonateItemsWindow>().valueText.text);
                game.Do("click btnDonate");
                // The points go from 250 to 265 after the 15-point donation, and the progress
                // moves from 83% to 88%.
                game.RunUntil(() => donate.currentPointsValue.text.Trim() == "265 pts");
                Assert.Equal("88%", donate.progressText.text);
                // The hooks held drop to 7 after three were given, so the donation also removed
                // the items.
                game.RunUntil(() => donate.GetComponentsInChildren<DonateItemSlot>().Any(s => s.amount.text == "7"));

                // The badge opens the reward popup for level 2. Back closes it, and the podium
                // then opens the ranking, where the player is first of two.
                game.Do("click btnBadge");
                Assert.Equal("Level 2", game.Top<DonateEventRewardPopUp>().GetText("textLevel").text);
                game.Do("back", "click btnPodium");
                game.RunUntil(() => game.Top<EventRanking>() != null && Texts(game.Top<EventRanking>(), "playerTextWeight").Length == 2);
                Assert.Equal("1", game.Top<EventRanking>().GetElementByName("panelMe").GetComponentInChildren<RankingBestFishSlot>().GetText("textPlace").text);
            }
        }

        [Fact]
        public void TheDonatedAmountStaysBetweenOneAndTheAmountHeld()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                EventDonateWindow donate = Open<EventDonateWindow>(game, "Harvest Donations");
                game.RunUntil(() => donate.GetComponentsInChildren<DonateItemSlot>().Length == 2);
                ClickIn(game, donate.GetComponentsInChildren<DonateItemSlot>()[0], "btnDonate");
                // The amount starts at 1, and clicking "less" keeps it at 1, so the maggots still
                // show 25 points for one.
                game.Do("click btnLess");
                Assert.Equal("25 pts (x1)", game.Top<DonateItemsWindow>().valueText.text);
                // Twelve clicks on "more" would go past what the player holds, but the amount
                // stops at 10, which gives 250 points.
                for (int i = 0; i < 12; i++) game.Do("click btnMore");
                Assert.Equal("250 pts (x10)", game.Top<DonateItemsWindow>().valueText.text);
            }
        }

        [Fact]
        public void ALotteryTicketIsPaidAndTheWinnersOfADrawShowTheirRewards()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                Join(game, "Golden Draw");
                LotteryEventWindow lottery = Open<LotteryEventWindow>(game, "Golden Draw");
                // The ticket count comes from the server, so the test waits for "0" before buying.
                game.RunUntil(() => lottery.yourTicketsText.text == "Your tickets: 0");
                Assert.Equal("1000", lottery.cashRewardText.text);
                game.Do("click btnBuyTicket");
                game.RunUntil(() => lottery.yourTicketsText.text == "Your tickets: 1");
                // One ticket costs 10 silver, taking the 450 left after the fee down to 440; with
                // one ticket bought, four more may be bought that day.
                Assert.Equal(440, Profile.silver);
                Assert.Equal("You can buy 4 more", lottery.howMuchYouCanBuyText.text);
                ClickSmall(game, lottery, 1);
                // Before the draw, the winners button only shows a message. The two backs close
                // the message and the lottery window.
                Assert.Equal("The winners are known after the draw", game.Top<MessageSmallWindow>().GetText("textMessage").text);
                game.Do("back", "back");

                lottery = Open<LotteryEventWindow>(game, "Silver Draw");
                // Silver Draw has already been drawn, so its winners list can be opened and has
                // two names.
                game.RunUntil(() => lottery.timeToLotteryText.text == "Drawn");
                ClickSmall(game, lottery, 1);
                game.RunUntil(() => game.Top<LotteryEventRanking>() != null && Texts(game.Top<LotteryEventRanking>(), "playerNameText").Length == 2);
                Assert.Equal(new[] { "Carp Queen", "Pike Master" }, Texts(game.Top<LotteryEventRanking>(), "playerNameText").OrderBy(n => n));
                // A winner with no club.
                RankingSlot carpQueen = game.Top<LotteryEventRanking>().GetComponentsInChildren<RankingSlot>().Single(r => Texts(r, "playerNameText")[0] == "Carp Queen");
                ClickIn(game, carpQueen, "SmallButton");
                // Her rewards are listed in order: 400, then 2.
                Assert.Equal(new[] { "400", "2" }, Texts(game.Top<LotteryRewardedAvatar>(), "textQuantity"));
            }
        }

        [Fact]
        public void ALotterysWinnersShowAfterADuelInTheSameSession()
        {
            // The player's level is raised to 10 in player.json. The test then fights a duel
            // through RoomTests.Duel before it opens the lottery.
            using (TestGame game = new TestGame(TestGame.EditData("player.json", p => p["level"] = 10)))
            {
                game.RunServerOnGameTime();
                game.LogInAsGuest();
                // The duel's panel looks up both players' profiles twice at once: each is kept once.
                RoomTests.Duel(game);
                game.Do("click btnSurrender", "click btnYes");
                // RunUntil's second argument allows the duel's result window more time to appear
                // than the default wait.
                game.RunUntil(() => game.Top<DuelResult>() != null, 30);
                game.Do("click btnClose", "click btnEvent");
                game.RunUntil(() => game.Top<HubSplash>() != null);
                LotteryEventWindow lottery = Open<LotteryEventWindow>(game, "Silver Draw");
                game.RunUntil(() => lottery.timeToLotteryText.text == "Drawn");
                ClickSmall(game, lottery, 1);
                // The winners' list must still fill with its two names after the duel has looked
                // up profiles in the same session.
                game.RunUntil(() => game.Top<LotteryEventRanking>() != null && Texts(game.Top<LotteryEventRanking>(), "playerNameText").Length == 2);
            }
        }

        [Fact]
        public void TicketsStopAtTheDaysLimit()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                Join(game, "Golden Draw");
                LotteryEventWindow lottery = Open<LotteryEventWindow>(game, "Golden Draw");
                for (int i = 1; i <= 5; i++)
                {
                    // Each purchase waits until the previous one has been counted, so every click
                    // is made against the updated ticket count. i is only read while the loop is
                    // still on its own iteration.
                    game.RunUntil(() => lottery.yourTicketsText.text == "Your tickets: " + (i - 1));
                    game.Do("click btnBuyTicket");
                }
                game.RunUntil(() => lottery.yourTicketsText.text == "Your tickets: 5");
                game.Run(1);
                // After five tickets the daily limit is reached and the button stops responding.
                // 450 minus 5 × 10 leaves 400 silver.
                Assert.False(lottery.buyTicketButton.interactable);
                Assert.Equal(400, Profile.silver);
            }
        }

        [Fact]
        public void ABlackjackEventShowsItsRoomsRankingAndChipShop()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                EventBlackjackMainConnector blackjack = Open<EventBlackjackMainConnector>(game, "Card Night");
                Assert.Equal(new[] { "Beginners' table", "High table" }, Texts(blackjack, "title").OrderBy(t => t));
                // The score and chip lines keep their color tags. The order is fixed here, not
                // sorted.
                Assert.Equal(new[] { "Your score: <color=orange>40</color>", "Your chips: <color=orange>30</color>" }, Texts(blackjack, "text"));
                BlackjackRoomSlot high = blackjack.GetComponentsInChildren<BlackjackRoomSlot>().Single(r => r.title.text == "High table");
                // The high table needs a higher level, so only a message appears and no room is
                // entered.
                ClickIn(game, high, "btnPlay");
                Assert.Equal("Your level is too low", game.Top<MessageSmallWindow>().GetText("textMessage").text);
                game.Do("back");

                ClickSmall(game, blackjack, 1);
                // The wait lasts until the loaded ranking includes Pike Master, and then the
                // player's own row shows second place.
                game.RunUntil(() => game.Top<EventBlackjackRank>() != null && Texts(game.Top<EventBlackjackRank>(), "playerNameText").Contains("Pike Master"));
                Assert.Equal("2", game.Top<EventBlackjackRank>().GetElementByName("me").GetComponent<RankingSlot>().GetText("placeText").text);
                game.Do("back");

                // The third small button opens the shop on its chip category with three packages.
                // The two backs close the shop and the event window.
                ClickSmall(game, blackjack, 3);
                game.RunUntil(() => game.Top<Shop>() != null);
                Assert.Equal("Chip offers", game.Top<Shop>().GetText("textCategoryName").text);
                Assert.Equal(3, game.Top<Shop>().GetComponentsInChildren<PackageSlot>().Length);
                game.Do("back", "back");

                blackjack = Open<EventBlackjackMainConnector>(game, "High Stakes");
                // High Stakes has no open tables, so its notice is visible and shows that text.
                Assert.Equal("No tables are open", blackjack.GetElementByName("noRoomsInfo").GetComponentInChildren<Text>().text);
                Assert.True(blackjack.GetElementByName("noRoomsInfo").activeSelf);
            }
        }

        [Fact]
        public void AMagazineEventTrainsSkipsAndExchangesAndShowsTheMagazinesToRead()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                Join(game, "Reading Week");
                EventMagazineWindow magazine = Open<EventMagazineWindow>(game, "Reading Week");
                // The day's three fish containers arrive from the server before any of their
                // buttons are read.
                game.RunUntil(() => magazine.GetComponentsInChildren<MagazineEventOpenedContainer>().Length == 3);
                Assert.Equal("Train fish to earn points", magazine.dayController.infoRibbon.text);
                MagazineEventOpenedContainer[] fish = magazine.GetComponentsInChildren<MagazineEventOpenedContainer>();
                // One fish offers an exchange worth 18 knowledge and two offer training; sorting
                // makes the check independent of layout.
                Assert.Equal(new[] { "Exchange: 18", "Train", "Train" }, fish.Select(f => Texts(f, "textTrain")[0]).OrderBy(t => t));

                // Pike has no training left: its 6 tokens give 18 knowledge.
                ClickIn(game, fish.Single(f => Texts(f, "textTrain")[0] == "Exchange: 18"), "btnTrain");
                // The exchange turns 6 tokens into 18 knowledge, 3 per token, and the same fish
                // then offers an exchange of 0.
                game.RunUntil(() => Profile.knowledge == 18 && magazine.GetComponentsInChildren<MagazineEventOpenedContainer>().Any(f => Texts(f, "textTrain")[0] == "Exchange: 0"));
                // Perch has 12 of the 10 tokens its training takes.
                ClickIn(game, magazine.GetComponentsInChildren<MagazineEventOpenedContainer>().Single(f => Texts(f, "content").Contains("12/10")), "btnTrain");
                // After training, the fish's button becomes a skip. Clicking OneDay reloads the
                // day so that the new button text appears.
                game.Run(1);
                game.Do("click OneDay");
                game.RunUntil(() => magazine.GetComponentsInChildren<MagazineEventOpenedContainer>().Any(f => Texts(f, "textTrain")[0] == "Skip for 2"));
                ClickIn(game, magazine.GetComponentsInChildren<MagazineEventOpenedContainer>().Single(f => Texts(f, "textTrain")[0] == "Skip for 2"), "btnTrain");
                game.Run(1);
                game.Do("click OneDay");
                // After the training and the skip, the event's points read 40.
                game.RunUntil(() => magazine.currentPointsValue.text.Trim() == "40 pts");

                game.Do("click btnPodium");
                game.RunUntil(() => game.Top<EventRanking>() != null && Texts(game.Top<EventRanking>(), "playerTextWeight").Length == 3);
                // The podium's ranking has three rows, and the player is second.
                Assert.Equal("2", game.Top<EventRanking>().GetElementByName("panelMe").GetComponentInChildren<RankingBestFishSlot>().GetText("textPlace").text);
                game.Do("back", "back");

                magazine = Open<EventMagazineWindow>(game, "Study Month");
                // Study Month is a reading day, so it shows two magazine containers in place of
                // fish.
                game.RunUntil(() => magazine.GetComponentsInChildren<MagazineEventItemContainer>().Length == 2);
                Assert.Equal("Read magazines to earn points", magazine.dayController.infoRibbon.text);
                // Each magazine's points and how many were read.
                Assert.Equal(new[] { "20 pts", "1", "30 pts", "0" }, magazine.GetComponentsInChildren<MagazineEventItemContainer>().SelectMany(c => Texts(c, "content")));
            }
        }

        [Fact]
        public void TheRankingShowsRulesAndPrizesAndTheProgressMarksTheRewardsThatHaveAType()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                EventAlbumMainConnector album = Open<EventAlbumMainConnector>(game, "Lake Album");
                ClickSmall(game, album, 2);
                game.RunUntil(() => game.Top<EventRanking>() != null);
                EventRanking ranking = game.Top<EventRanking>();
                // The ranking's info and rewards controls are SmallButtons inside named elements,
                // so each is clicked within its element.
                ClickIn(game, ranking.GetElementByName("infoButton").transform, "SmallButton");
                Assert.Equal("Catch the day's fish to fill the album.", game.Top<MessageWindow>().GetText("textMessage").text);
                game.Do("back");
                ClickIn(game, ranking.GetElementByName("rewardsButton").transform, "SmallButton");
                Assert.Equal(new[] { "1" }, Texts(game.Top<Prizes>(), "textPlace"));
                game.Do("back", "back");

                // 120 points: past the first two rewards (the first has no type, so no mark), the third is next.
                ClickSmall(game, album, 3);
                EventProgressWindow progress = game.Top<EventProgressWindow>();
                // At 120 points, with the third reward at 200, 80 points are left to go.
                Assert.Equal("80 points to the next reward", progress.GetText("textYourScoreDesc").text);
                Assert.Equal(2, progress.GetElementByName("bar").GetComponentsInChildren<EventPrizePoint>().Length);
                // Each click on the right arrow pages the bar, and the test waits one step before
                // reading the points label now shown.
                game.Do("click btnRight");
                game.Run(1);
                Assert.Equal(new[] { "200pts" }, Texts(progress.GetElementByName("bar").transform, "pointsText"));
                game.Do("click btnRight");
                game.Run(1);
                Assert.Equal(new[] { "100pts" }, Texts(progress.GetElementByName("bar").transform, "pointsText"));
            }
        }

        [Fact]
        public void TheDaysPanelSelectsTheDayThatIsOn()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                // As the window opens, while its day is asked for.
                ClickIn(game, Card("Lake Album"), "btnTakePart");
                // The window exists before its day has come back from the server; WaitForServer
                // being on top proves that this check runs during that wait.
                game.RunUntil(() => _.WindowsManager.GetWindow<EventAlbumMainConnector>() != null);
                Assert.NotNull(game.Top<WaitForServer>());
                OneDay[] days = _.WindowsManager.GetWindow<EventAlbumMainConnector>().GetComponentsInChildren<OneDay>();
                // The second day, which the hub card showed as Day 2, is already drawn as pressed,
                // and the first day as not pressed.
                Assert.Equal(days[1].pressedColor, days[1].GetText("textDate").color);
                Assert.Equal(days[0].unpressedColor, days[0].GetText("textDate").color);
            }
        }

        [Fact]
        public void AnEndedMagazineEventOpensAndTellsThatItIsOver()
        {
            // Study Month's end is set to -60 in events.json, so the event is already over when
            // the game starts.
            using (TestGame game = new TestGame(TestGame.EditData("events.json", data =>
                data["events"].AsArray().Single(e => (string)e["name"] == "Study Month")["end"] = -60)))
            {
                OpenHub(game);
                List<string> exceptions = new List<string>();
                // Every exception written to Unity's log from now on is collected, so the test can
                // assert that opening the ended event logged none.
                Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Exception) exceptions.Add(message); };
                // No day is on, so no day's items are asked for.
                ClickIn(game, Card("Study Month"), "btnTakePart");
                game.RunUntil(() => game.Top<MessageSmallWindow>() != null);
                // With no day on, only this message is shown.
                Assert.Equal("The event is over", game.Top<MessageSmallWindow>().GetText("textMessage").text);
                Assert.Empty(exceptions);
            }
        }

        [Fact]
        public void WhenAMagazineEventsDayEndsItsWindowOpensOnTheNextDay()
        {
            // Reading Week's begin and end are rewritten to -80 and 120, so its day ends while the
            // test runs. The Replace only takes effect if that exact JSON text is in the file.
            using (TestGame game = new TestGame(data => System.IO.File.WriteAllText(System.IO.Path.Combine(data, "events.json"),
                System.IO.File.ReadAllText(System.IO.Path.Combine(data, "events.json")).Replace("\"name\": \"Reading Week\", \"background\": \"/events/banner.png\", \"begin\": -3600, \"end\": 169200",
                    "\"name\": \"Reading Week\", \"background\": \"/events/banner.png\", \"begin\": -80, \"end\": 120"))))
            {
                // The test waits for the event's day to change while the game runs, and like the
                // duel test it calls RunServerOnGameTime first.
                game.RunServerOnGameTime();
                OpenHub(game);
                Join(game, "Reading Week");
                EventMagazineWindow magazine = Open<EventMagazineWindow>(game, "Reading Week");
                game.RunUntil(() => magazine.dayController.infoRibbon.text == "Train fish to earn points");
                // The window must be a different instance from the one first opened, so this
                // proves the window was reopened on the next day rather than updated in place; the
                // test allows up to 60 for it.
                game.RunUntil(() => game.Top<EventMagazineWindow>() != magazine && game.Top<EventMagazineWindow>() != null
                    && game.Top<EventMagazineWindow>().dayController.infoRibbon.text == "Read magazines to earn points", 60);
                Assert.Equal(new[] { "Day 2" }, Texts(game.Top<EventMagazineWindow>(), "textDate"));
            }
        }
    }
}
