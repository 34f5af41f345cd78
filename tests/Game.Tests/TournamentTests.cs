/*
 * Opens the tournament window from the main screen or from a message and compares its ranking rows
 * as strings. Rows reads four named texts from each ranking slot, joins them with spaces and sorts
 * the lines; JoinOffered reports whether the join button is active. One test joins as a guest,
 * catches a fish through FishingTests.CatchAFish and reopens the window to see the new points and
 * weight; another rewrites messages.json so a pending tournament message shows after login.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TournamentTests
    {
        /// <summary>The window's rows, best first: place, name, points and best weight.</summary>
        private static string[] Rows(TestGame game)
        {
            // Rows are sorted as strings, not by place number, so a place of 10 or more would sort
            // before 2; with places 1 to 4 the last row is place 4.
            return game.Top<TournamentWindow>().GetComponentsInChildren<RankingBestFishSlot>()
                .Select(r => string.Join(" ", new[] { "textPlace", "textPlayerName", "playerTextWeight", "textPoints" }.Select(n => r.gameObject.GetElementByName<Text>(n).text)))
                .OrderBy(r => r).ToArray();
        }

        private static bool JoinOffered
        {
            // Finds the window through the window manager rather than as the top window and reads
            // whether btnJoin is active.
            get { return _.WindowsManager.GetWindow<TournamentWindow>().GetElementByName("btnJoin").activeSelf; }
        }

        private static void Open(TestGame game, string button)
        {
            game.Do("click " + button);
            // Returns only once a TournamentWindow is on top.
            game.RunUntil(() => game.Top<TournamentWindow>() != null);
        }

        [Fact]
        public void TheTournamentButtonShowsTheEntrantsWithThePlayersOwnRow()
        {
            using (TestGame game = new TestGame())
            {
                // A player already entered sees his own row at place 2 and no join button.
                game.LogInAs("angler");
                Open(game, "btnTournament");
                Assert.Equal(new[] { "1 Carp Queen 210 pts 4.300 kg", "2 Angler 120 pts 3.100 kg", "3 Pike Master 90 pts 2.500 kg" }, Rows(game));
                Assert.False(JoinOffered);
            }
        }

        [Fact]
        public void APlayerNotTakingPartJoinsAndHisCatchCounts()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                Open(game, "btnTournament");
                Assert.Equal(3, Rows(game).Length);
                Assert.True(JoinOffered);

                game.Do("click btnJoin");
                // The wait ends when the window is on top and the join button is gone; the player
                // is then added last with zero points and weight.
                game.RunUntil(() => game.Top<TournamentWindow>() != null && !JoinOffered);
                Assert.Equal("4 Angler 0 pts 0.000 kg", Rows(game).Last());

                game.Do("click btnClose");
                FishingTests.CatchAFish(game);
                // The outcome window's weight text is kept so the reopened ranking must show the
                // same text, with the catch worth 10 points.
                string weight = game.Top<OutcomeWindow>().GetText("textFishWeight").text;
                game.Do("release buttonPullout", "click btnClose");
                Open(game, "btnTournament");
                Assert.Equal("4 Angler 10 pts " + weight, Rows(game).Last());
            }
        }

        [Fact]
        public void TheTournamentMessageGoesToTheTournament()
        {
            // A pending tournament start message put in messages.json before start appears after
            // login in a go-to window whose button opens the tournament.
            JsonArray pending = new JsonArray(new JsonObject { ["type"] = "tournament", ["action"] = "start", ["topic"] = "Tournament", ["message"] = "It has started" });
            using (TestGame game = new TestGame(TestGame.EditData("messages.json", data => data["pending"] = pending)))
            {
                game.LogInAsGuest();
                game.RunUntil(() => game.Top<MessageGoTo>() != null);
                Assert.Equal("It has started", game.Top<MessageGoTo>().GetText("textMessage").text);
                Open(game, "btnGoTo");
                Assert.Equal(3, Rows(game).Length);
            }
        }
    }
}
