// Stand-in for the game's server: the championship (tournaments by the clock, their rankings and
// the reward of a tournament the player entered).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        // championship.json: the messages and the tournaments, their start and end in seconds from
        // the first look at them (the first login) by the server's clock, their fishes, rewards by
        // place and entrants.
        private JsonObject championship;
        private DateTimeOffset championshipOrigin;
        // "tournament name/portal id" of the rewards already credited.
        private readonly HashSet<string> championshipPaid = new HashSet<string>();

        private void LoadChampionship()
        {
            if (championship != null) return;
            championship = (JsonObject)Load("championship.json");
            championshipOrigin = Clock();
        }

        private IEnumerable<JsonObject> Tournaments
        {
            get { LoadChampionship(); return championship["tournaments"].AsArray().Cast<JsonObject>(); }
        }

        private int ChampionshipNow
        {
            get { LoadChampionship(); return (int)(Clock() - championshipOrigin).TotalSeconds; }
        }

        private JsonObject Running(int now)
        {
            return Tournaments.FirstOrDefault(t => (int)t["start"] <= now && now < (int)t["end"]);
        }

        private JsonObject LastFinished(int now)
        {
            return Tournaments.Where(t => (int)t["end"] <= now).OrderBy(t => (int)t["end"]).LastOrDefault();
        }

        // The entrants by weight, heaviest first, with their places, levels and countries.
        private List<JsonObject> Ranking(JsonObject tournament)
        {
            var people = tournament["people"].AsArray().Cast<JsonObject>().OrderByDescending(p => int.Parse((string)p["weight"])).ToList();
            var ranked = new List<JsonObject>();
            foreach (JsonObject person in people)
            {
                string id = (string)person["portalId"];
                JsonObject account = accounts.OfType<JsonObject>().FirstOrDefault(a => (string)a["id"] == id);
                JsonObject profile = account == null ? new JsonObject { ["level"] = 1, ["countryCode"] = "" } : Profile(account, false);
                ranked.Add(new JsonObject
                {
                    ["portalId"] = id,
                    ["level"] = profile["level"].ToString(),
                    ["countryCode"] = (string)profile["countryCode"],
                    ["weight"] = (string)person["weight"],
                    ["place"] = (ranked.Count + 1).ToString()
                });
            }
            return ranked;
        }

        // ChampionshipDTO of one tournament (null: none, the message only).
        private JsonObject ChampionshipInfo(int status, JsonObject tournament, int now, string message)
        {
            var reply = new JsonObject { ["status"] = status, ["message"] = message, ["people"] = new JsonArray() };
            if (tournament == null) return reply;
            List<JsonObject> ranking = Ranking(tournament);
            string me = caller == null ? null : (string)caller["id"];
            reply["people"] = new JsonArray(ranking.Select(p => (JsonNode)p.DeepClone()).ToArray());
            reply["info"] = new JsonObject
            {
                ["me"] = ranking.FirstOrDefault(p => (string)p["portalId"] == me)?.DeepClone(),
                ["rewards"] = tournament["rewards"].DeepClone(),
                ["toEnd"] = Math.Max(0, (int)tournament["end"] - now),
                ["toStart"] = Math.Max(0, (int)tournament["start"] - now),
                ["rbName"] = (string)tournament["name"],
                ["fishes"] = new JsonArray(tournament["fishes"].AsArray().Select(f => (JsonNode)new JsonObject { ["id"] = (int)f }).ToArray())
            };
            return reply;
        }

        // 1 running; 3 a next one to come (after the last finished); 2 all finished; 0 none.
        [Handles("getChampionshipInfo")]
        private JsonNode GetChampionshipInfo(JsonArray args)
        {
            int now = ChampionshipNow;
            JsonObject running = Running(now);
            if (running != null) return Repo(ChampionshipInfo(1, running, now, ""));
            JsonObject next = Tournaments.Where(t => (int)t["start"] > now).OrderBy(t => (int)t["start"]).FirstOrDefault();
            if (next != null) return Repo(ChampionshipInfo(3, next, now, (string)championship["nextMessage"]));
            JsonObject last = LastFinished(now);
            if (last != null) return Repo(ChampionshipInfo(2, last, now, ""));
            return Repo(ChampionshipInfo(0, null, now, (string)championship["noneMessage"]));
        }

        // The ranking of the last finished tournament.
        [Handles("getPrevChampionshipInfo")]
        private JsonNode GetPrevChampionshipInfo(JsonArray args)
        {
            int now = ChampionshipNow;
            return Repo(ChampionshipInfo(2, LastFinished(now), now, ""));
        }

        // Each finished tournament that the player entered credits the reward of the place once and
        // queues its message; the initial data says whether one is running.
        [SideFields]
        private void SettleChampionships(string method, JsonObject reply)
        {
            int now = ChampionshipNow;
            if (method == "getInitialData")
                reply["repository"]["initSettings"]["isChampionship"] = Running(now) != null;
            if (caller == null) return;
            string me = (string)caller["id"];
            foreach (JsonObject tournament in Tournaments.Where(t => (int)t["end"] <= now))
            {
                JsonObject entry = Ranking(tournament).FirstOrDefault(p => (string)p["portalId"] == me);
                if (entry == null || !championshipPaid.Add((string)tournament["name"] + "/" + me)) continue;
                int place = int.Parse((string)entry["place"]);
                var message = new JsonObject { ["type"] = "championship", ["action"] = "end", ["topic"] = "fls.championship.end.topic", ["message"] = "fls.championship.end.message", ["place"] = place };
                JsonObject reward = tournament["rewards"].AsArray().Cast<JsonObject>().FirstOrDefault(r => (int)r["place"] == place);
                if (reward != null)
                    foreach (var field in reward.Where(f => f.Key != "place"))
                    {
                        Credit(field.Key, (int)field.Value);
                        message[field.Key] = (int)field.Value;
                    }
                QueueMessage(message);
            }
        }
    }
}
