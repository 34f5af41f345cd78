using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EventTests
    {
        private static ProfileDTO Profile
        {
            get { return _.Model.Profile; }
        }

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
            return _.WindowsManager.GetWindow<HubSplash>().GetComponentsInChildren<EventHubElement>().Single(c => c.TextHeader.text == name.ToUpper());
        }

        /// <summary>Clicks, as a player would, the button of that name inside a part of the top window.</summary>
        private static void ClickIn(TestGame game, Component part, string button)
        {
            Button target = part.GetComponentsInChildren<Button>().First(b => b.name == button);
            game.Do("click " + button + " " + (Host.Screen.Top.GetComponentsInChildren<Button>().Where(b => b.name == button).ToList().IndexOf(target) + 1));
        }

        /// <summary>Opens the event from its card in the hub and waits for its window.</summary>
        private static T Open<T>(TestGame game, string name) where T : WindowComponent
        {
            ClickIn(game, Card(name), "btnTakePart");
            game.RunUntil(() => game.Top<T>() != null);
            return game.Top<T>();
        }

        /// <summary>Joins the event from its card, paying the fee, and waits until the card shows it.</summary>
        private static void Join(TestGame game, string name)
        {
            ClickIn(game, Card(name), "btnTakePart");
            game.Do("click btnYes");
            game.RunUntil(() => Card(name).TextTakePart.text == "Take part!");
        }

        /// <summary>The top window's small buttons (ranking, prizes, ...) in the order of their icons.</summary>
        private static void ClickSmall(TestGame game, Component part, int nth)
        {
            ClickIn(game, part.GetComponentsInChildren<SmallButton>().ElementAt(nth - 1), "SmallButton");
        }

        private static string[] Texts(Component part, string name)
        {
            return part.GetComponentsInChildren<Text>().Where(t => t.name == name).Select(t => t.text).ToArray();
        }

        [Fact]
        public void TheHubShowsEachEventsStateFeeAndDays()
        {
            using (TestGame game = new TestGame())
            {
                HubSplash hub = OpenHub(game);
                Assert.Equal("FISH EVENTS", hub.TextTitle.text);
                Assert.Equal(15, hub.GetComponentsInChildren<EventHubElement>().Length);

                EventHubElement spring = Card("Spring Festival"), summer = Card("Summer Festival"), winter = Card("Winter Cup");
                Assert.Matches("^Ends in 4[67]:[0-5][0-9]:[0-5][0-9]$", spring.TextFinish.text);
                Assert.Equal("Take part for 5 gold", spring.TextTakePart.text);
                Assert.True(spring.CurrencyTakePart.gameObject.activeSelf);
                Assert.Matches("^Starts in 2[34]:", summer.TextFinish.text);
                Assert.False(summer.TakePart.activeSelf);
                Assert.Equal(_.GetSystem<LockitSystem>().GetLockit("fls.championship.finished"), winter.TextFinish.text);
                Assert.Equal("See results", winter.TextTakePart.text);
                // A joined event's card asks to take part, with no fee, and names the day that is on.
                Assert.Equal("Take part!", Card("Lake Album").TextTakePart.text);
                Assert.Equal(new[] { "Day 2" }, Texts(Card("Lake Album"), "textDate"));
                Assert.Empty(Texts(spring, "textDate"));
                Assert.False(Card("Pike Sprint").DaysPanel.gameObject.activeSelf);

                // The countdowns run on.
                game.Run(60);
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
                Assert.Equal("5", game.Top<YesNoCurrencyWindow>().GetText("currencyAmount").text);
                game.Do("click btnYes");
                game.RunUntil(() => Card("Spring Festival").TextTakePart.text == "Take part!");
                Assert.Equal(15, Profile.gold);
                Assert.False(Card("Spring Festival").CurrencyTakePart.gameObject.activeSelf);

                // The lottery is joined by asking for it.
                Join(game, "Golden Draw");
                Assert.Equal(450, Profile.silver);
            }
        }

        [Fact]
        public void APlayerOutsideTheLevelsGetsAMessageAndPaysNothing()
        {
            using (TestGame game = new TestGame())
            {
                OpenHub(game);
                ClickIn(game, Card("Night Perch"), "btnTakePart");
                Assert.Equal("Your level is too low", game.Top<MessageSmallWindow>().GetText("textMessage").text);
                game.Run(1);
                Assert.Equal(500, Profile.silver);
                Assert.Equal("Take part for 50 silver", Card("Night Perch").TextTakePart.text);
            }
        }

        [Fact]
        public void WithoutTheFeeThePlayerDoesNotJoin()
        {
            using (TestGame game = new TestGame(data => System.IO.File.WriteAllText(System.IO.Path.Combine(data, "player.json"),
                System.IO.File.ReadAllText(System.IO.Path.Combine(data, "player.json")).Replace("\"gold\": 20", "\"gold\": 3"))))
            {
                OpenHub(game);
                ClickIn(game, Card("Spring Festival"), "btnTakePart");
                game.Do("click btnYes");
                game.Run(1);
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
                game.RunUntil(() => seasonal.GetComponentsInChildren<EventQuestsTaskSlot>().Length == 3);
                string[] shades = Texts(seasonal, "text");
                Assert.Matches("^Ends in <color=orange>4[67]:", shades[0]);
                Assert.Equal("Your score: 0, to the next reward: 100", shades[1]);
                Assert.Equal(new[] { "Catch 5 roach", "Fish at Quiet Lake", "Score 50 points with any rod" },
                    Texts(seasonal, "textDescription").OrderBy(t => t));
                Assert.Equal(new[] { "Quiet Lake" }, Texts(seasonal, "textFisheryName"));
                Assert.Equal(new[] { "Tue" }, Texts(seasonal, "textDate"));

                ClickSmall(game, seasonal, 1);
                game.RunUntil(() => game.Top<FullscreenWithContentConnector>() != null);
                // Worms for 10 silver, the spoon lure for 2 gold.
                Assert.Equal(new[] { "10", "2" }, Texts(game.Top<FullscreenWithContentConnector>(), "price").OrderBy(n => n));
                game.Do("click buttonBack");

                ClickSmall(game, seasonal, 2);
                game.RunUntil(() => game.Top<EventRanking>() != null && Texts(game.Top<EventRanking>(), "playerTextWeight").Length == 3);
                Assert.Equal("3", game.Top<EventRanking>().GetElementByName("panelMe").GetComponentInChildren<RankingBestFishSlot>().GetText("textPlace").text);
                Assert.Equal(new[] { "0 pts", "120 pts", "450 pts" }, Texts(game.Top<EventRanking>(), "playerTextWeight").OrderBy(t => t.Length).ThenBy(t => t));
                game.Do("back");

                ClickSmall(game, seasonal, 3);
                EventProgressWindow progress = game.Top<EventProgressWindow>();
                Assert.Equal("100 points to the next reward", progress.GetText("textYourScoreDesc").text);
                Assert.Equal(new[] { "Level 1" }, Texts(progress, "textLevel"));
            }
        }
    }
}
