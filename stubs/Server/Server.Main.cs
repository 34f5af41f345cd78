// Stand-in for the game's server: the main screen's messages (initial data, profile, refresh, news,
// daily bonus, offers).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        [Handles("getInitialData")]
        private JsonNode GetInitialData(JsonArray args)
        {
            var repo = (JsonObject)initialData.DeepClone();
            repo["profile"] = player.DeepClone();
            // The account's friends (other accounts or the clubs' anglers), as the game knows them, by their album points.
            repo["friends"] = new JsonArray(caller["friends"].AsArray().Select(id => Account((string)id)).Where(a => a != null).OrderByDescending(a => Points((string)a["id"]))
                .Select(a => (JsonNode)new JsonObject { ["portalId"] = (string)a["id"], ["level"] = (int)Profile(a, false)["level"], ["countryCode"] = "pl", ["pointsEarned"] = (int?)a["pointsEarned"] ?? 0 }).ToArray());
            return new JsonObject { ["repository"] = repo };
        }

        [Handles("getPlayerInfo")]
        private JsonNode GetPlayerInfo(JsonArray args)
        {
            return Repo(player.DeepClone());
        }

        [Handles("refreshMessages")]
        private JsonNode RefreshMessages(JsonArray args)
        {
            var reply = new JsonObject();
            if (pendingMessages.Count > 0)
            {
                reply["oneOnOneMessages"] = new JsonArray(pendingMessages.Select(m => m.DeepClone()).ToArray());
                pendingMessages.Clear();
                // A result that credited the player (a tournament's, a duel's, a watched ad's) brings
                // his new state along.
                if (reply["oneOnOneMessages"].AsArray().Any(m => new[] { "championship", "duel_finished", "advertisement" }.Contains((string)m["type"])))
                    WithPlayer(reply);
            }
            return reply;
        }

        [Handles("newsRead")]
        private JsonNode NewsRead(JsonArray args)
        {
            return Repo(initialData["news"].DeepClone());
        }

        // The day's bonus (mainscreen.json, the last one for later days), once: the initial data's
        // dailyBonus is no longer active after it; a second claim gets nothing.
        [Handles("applyDailyBonus")]
        private JsonNode ApplyDailyBonus(JsonArray args)
        {
            JsonObject state = (JsonObject)initialData["dailyBonus"];
            if (!(bool)state["active"]) return Repo(new JsonObject { ["currencies"] = new JsonObject(), ["items"] = new JsonArray() });
            JsonArray days = (JsonArray)MainScreenData["dailyBonus"];
            JsonObject reward = (JsonObject)days[Math.Min((int)state["day"], days.Count) - 1];
            Grant(reward);
            state["active"] = false;
            return WithPlayer(Repo(reward.DeepClone()));
        }

        // The running offers, each with its seconds left from the first time they were sent.
        private JsonArray offers;

        [SideFields]
        private void Offers(string method, JsonObject reply)
        {
            if (offers == null)
            {
                offers = (JsonArray)MainScreenData["offers"].DeepClone();
                foreach (JsonNode offer in offers) offer["ends"] = Now() + (int)offer["duration"];
            }
            var running = new JsonArray();
            foreach (JsonNode offer in offers.Where(o => (long)o["ends"] > Now()))
            {
                JsonObject sent = (JsonObject)offer.DeepClone();
                sent["duration"] = (long)sent["ends"] - Now();
                sent.Remove("ends");
                running.Add(sent);
            }
            reply["offers"] = running;
        }

        [Handles("reportApps")]
        private JsonNode ReportApps(JsonArray args)
        {
            return Repo(new JsonObject { ["success"] = true });
        }
    }
}
