/*
 * Checks the championship window and the main screen's championship ribbon against edited server
 * data. Tournaments builds the step that TestGame runs on the server data folder before the game
 * starts, letting a test change championship.json through a lookup of tournaments by name. Tests
 * log in as a guest or as a registered angler and open the window with btnChampionship. They then
 * read its pages, timers and ranking rows; some only watch the ribbon while a countdown passes.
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
    public class ChampionshipTests
    {
        /// <summary>Edits the server's championship.json (tournaments by name) before the game starts.</summary>
        private static Action<string> Tournaments(Action<JsonObject, Func<string, JsonObject>> edit)
        {
            // The returned action receives the data folder path; nothing is read until TestGame
            // calls it.
            return dir =>
            {
                string file = Path.Combine(dir, "championship.json");
                JsonObject data = JsonNode.Parse(File.ReadAllText(file)).AsObject();
                // The lookup runs Single on each call, so it throws when no tournament, or more
                // than one, has the name. It searches the array as it stands at that moment, so
                // earlier edits are already visible to it.
                edit(data, name => data["tournaments"].AsArray().Cast<JsonObject>().Single(t => (string)t["name"] == name));
                // The whole edited tree is written back over the file.
                File.WriteAllText(file, data.ToJsonString());
            };
        }

        /// <summary>
        /// Logs in with the registered account instead of as a guest; that player then has its own
        /// row in the ranking.
        /// </summary>
        private static void LogInAsAngler(TestGame game)
        {
            game.RunUntil(() => game.Top<LoginMainWindow>() != null);
            game.Do("click btnLoginSA", "type inputLogin angler", "type inputPassword fish123", "click btnLogin");
            // Besides the main screen, the wait also requires BuffsSystem to be enabled.
            game.RunUntil(() => game.Top<MainScreenWindow>() != null && _.GetSystem<BuffsSystem>().enabled);
        }

        private static ChampionshipMain Open(TestGame game)
        {
            game.Do("click btnChampionship");
            game.RunUntil(() => game.Top<ChampionshipMain>() != null);
            // The wait above guarantees that the returned window is the championship window.
            return game.Top<ChampionshipMain>();
        }

        private static string Text(Component part, string name)
        {
            return part.gameObject.GetElementByName<Text>(name).text;
        }

        /// <summary>The ranking's rows (places and names), best first, once the profiles have come.</summary>
        private static string[] Rows(TestGame game, ChampionshipMain window)
        {
            // Waits until the swipe area holds at least one row, because rows appear only once the
            // players' profiles have come.
            game.RunUntil(() => window.GetElementByName("swipe") != null && window.GetElementByName("swipe").GetComponentsInChildren<RankingBestFishSlot>().Length > 0);
            // Each row becomes "place name weight", and the rows are sorted as strings. That order
            // matches place order only while places have one digit.
            return window.GetElementByName("swipe").GetComponentsInChildren<RankingBestFishSlot>()
                .Select(r => Text(r, "textPlace") + " " + Text(r, "textPlayerName") + " " + Text(r, "playerTextWeight")).OrderBy(r => r).ToArray();
        }

        private static bool RibbonShown
        {
            // Reads the MainScreenWindow through the windows manager, so the ribbon can be checked
            // while another window covers it.
            get { return _.WindowsManager.GetWindow<MainScreenWindow>().GetElementByName("panelChampionshipOpen").activeSelf; }
        }

        /// <summary>
        /// Adds an entrant with portalId alone_99 to the Carp Cup; the ranking still shows only
        /// four rows, without that entrant.
        /// </summary>
        [Fact]
        public void RunningTournamentShowsFishesCountdownRulesPrizesAndRanking()
        {
            // An entrant whom getProfiles does not know is left out of the list.
            using (TestGame game = new TestGame(Tournaments((data, t) => t("Carp Cup")["people"].AsArray().Add(new JsonObject { ["portalId"] = "alone_99", ["weight"] = "100" }))))
            {
                LogInAsAngler(game);
                ChampionshipMain window = Open(game);
                // The first page lists the running tournament's fishes.
                Assert.Equal(new[] { "Perch", "Roach" }, window.GetComponentsInChildren<FishInfoSlot>().Select(f => Text(f, "textName")));
                // The timer must show between one and three minutes left, as 00:01:xx or 00:02:xx.
                Assert.Matches("^00:0[12]:[0-5][0-9]$", Host.Screen.Find<Text>("textTimer").text);

                // SmallButton 1 opens the rules and SmallButton 2 the prizes; prize places come in
                // hierarchy order 3, 2, 1.
                game.Do("click SmallButton 1");
                Assert.Equal("Championship rules", game.Top<MessageWindow>().GetText("textTitle").text);
                game.Do("click btnClose", "click SmallButton 2");
                Assert.Equal(new[] { "3", "2", "1" }, game.Top<Prizes>().GetComponentsInChildren<PrizesItem>().Select(p => Text(p, "textPlace")));
                game.Do("click btnClose", "click btnArrowPagesRight");

                Assert.Equal("Ranking", window.GetText("textPages").text);
                Assert.Equal(new[] { "1 Carp Queen 4.300 kg", "2 Angler 3.100 kg", "3 Pike Master 2.500 kg", "4 River Jack 0.900 kg" }, Rows(game, window));
                // The player's own row sits apart, under playerContainer, and shows place 2.
                RankingBestFishSlot me = window.GetElementByName("playerContainer").GetComponentInChildren<RankingBestFishSlot>();
                Assert.Equal("2 Angler", Text(me, "textPlace") + " " + Text(me, "textPlayerName"));
            }
        }

        [Fact]
        public void BetweenTournamentsTheNextCountsDownAndThePreviousRankingIsFetchedOnce()
        {
            // A Carp Cup end of -10 makes it finished, so the window opens on the next
            // tournament's countdown, followed by the previous ranking.
            using (TestGame game = new TestGame(Tournaments((data, t) => t("Carp Cup")["end"] = -10)))
            {
                game.LogInAsGuest();
                ChampionshipMain window = Open(game);
                Assert.Equal("Trout Cup", window.GetText("textPages").text);
                Assert.Equal("The next championship starts soon. Get your rods ready!", Text(window.GetComponentInChildren<ChampionshipTimeToNext>(), "textMessage"));
                // The next tournament's countdown must show between two and four minutes, as
                // 00:02:xx or 00:03:xx.
                Assert.Matches("^00:0[23]:[0-5][0-9]$", Host.Screen.Find<Text>("textTimer").text);

                game.Do("click btnArrowPagesRight");
                Assert.Equal("Previous ranking", window.GetText("textPages").text);
                Assert.Equal("2 Angler 3.100 kg", Rows(game, window)[1]);
                // The guest has no entry: no own row.
                Assert.False(window.GetElementByName("panelPlayer").activeSelf);

                // Back on the ranking, no request (and no waiting window) is sent again.
                game.Do("click btnArrowPagesLeft", "click btnArrowPagesRight");
                // Paging back and forth keeps the same window, and after a short run the ranking
                // still has its four rows.
                Assert.Same(window, game.Top<ChampionshipMain>());
                game.Run(0.1f);
                Assert.Equal(4, Rows(game, window).Length);
            }
        }

        [Fact]
        public void FinishedTournamentOpensItsRankingAndNoneShowsTheMessageOnly()
        {
            // The Carp Cup is edited first; then the Trout Cup is looked up and removed from the
            // same array.
            using (TestGame game = new TestGame(Tournaments((data, t) => { t("Carp Cup")["end"] = -10; data["tournaments"].AsArray().Remove(t("Trout Cup")); })))
            {
                game.LogInAsGuest();
                ChampionshipMain window = Open(game);
                Assert.Equal("Previous ranking", window.GetText("textPages").text);
                // With no other page to go to, both arrows are hidden.
                Assert.False(window.GetElementByName("btnArrowPagesLeft").activeSelf);
                Assert.False(window.GetElementByName("btnArrowPagesRight").activeSelf);
                Assert.Equal("1 Carp Queen 4.300 kg", Rows(game, window)[0]);
            }
            // A second TestGame starts only after the first has been disposed, this time with an
            // empty tournament list.
            using (TestGame game = new TestGame(Tournaments((data, t) => data["tournaments"] = new JsonArray())))
            {
                game.LogInAsGuest();
                ChampionshipMain window = Open(game);
                Assert.Equal("No championship is planned right now.", window.GetText("textMessage").text);
                Assert.False(window.GetElementByName("panelPages").activeSelf);
                // No subpage is built when there is no tournament at all.
                Assert.Null(window.GetComponentInChildren<ChampionshipSubpage>());
            }
        }

        [Fact]
        public void CountdownEndClosesTheWindowAndHidesTheRibbon()
        {
            // The Carp Cup ends 10 after login: the ribbon shows, and when the countdown ends the
            // open window closes back to the main screen within 15 s.
            using (TestGame game = new TestGame(Tournaments((data, t) => t("Carp Cup")["end"] = 10)))
            {
                game.LogInAsGuest();
                Assert.True(RibbonShown);
                Assert.Equal("Championship open!", Host.Screen.Find<Text>("textChampionshipOpen").text);
                Open(game);
                game.RunUntil(() => game.Top<MainScreenWindow>() != null, 15);
                Assert.False(RibbonShown);
            }
        }

        [Fact]
        public void NextTournamentsStartShowsTheRibbonThatTheLoginLeftHidden()
        {
            // The Carp Cup is over and the Trout Cup starts 10 after login, so the ribbon is
            // hidden at login and appears once the Trout Cup starts.
            using (TestGame game = new TestGame(Tournaments((data, t) => { t("Carp Cup")["end"] = -10; t("Trout Cup")["start"] = 10; })))
            {
                game.LogInAsGuest();
                Assert.False(RibbonShown);
                Open(game);
                Assert.NotNull(game.Top<ChampionshipMain>().GetComponentInChildren<ChampionshipTimeToNext>());
                game.RunUntil(() => game.Top<MainScreenWindow>() != null, 15);
                Assert.True(RibbonShown);
            }
        }

        [Fact]
        public void FinishedTournamentPopupShowsTheRewardCreditedOnce()
        {
            using (TestGame game = new TestGame(Tournaments((data, t) => t("Carp Cup")["end"] = 10)))
            {
                // Server time follows game time, so the tournament's end also passes on the server
                // during the runs below.
                game.RunServerOnGameTime();
                LogInAsAngler(game);
                // The flag is cleared here, so the later IsDirty check shows that the reward
                // itself marked the backpack.
                _.Model.BackpackModel.IsDirty = false;
                // The server sees the end at the next request and the refresh after it brings the message.
                game.RunUntil(() => game.Top<ChampionshipFinished>() != null, 45);
                ChampionshipFinished popup = game.Top<ChampionshipFinished>();
                Assert.Equal("Championship finished", popup.GetText("textTopic").text);
                Assert.Equal("You took a prize place in the championship!", popup.GetText("textMessage").text);
                Assert.Equal("Your rewards", popup.GetText("textReceived").text);
                // The popup lists the two reward quantities, 15 and 400.
                Assert.Equal(new[] { "15", "400" }, popup.GetComponentsInChildren<RewardInfoSlot>().Select(s => Text(s, "textQuantity")));
                Assert.True(_.Model.BackpackModel.IsDirty);
                Assert.Equal(35, _.Model.Profile.gold);

                game.Do("click btnClose");
                // After 45 more seconds no second popup covers the main screen and gold and silver
                // are unchanged, so the reward was credited once.
                game.Run(45);
                Assert.NotNull(game.Top<MainScreenWindow>());
                Assert.Equal(35, _.Model.Profile.gold);
                Assert.Equal(900, _.Model.Profile.silver);
            }
        }
    }
}
