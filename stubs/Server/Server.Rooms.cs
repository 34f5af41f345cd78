// Stand-in for the game's server: duels (the queue, the running duel, its result, the ranking and
// the leagues) and the blackjack event's rooms (the queue, the running room, its results), by the
// server's clock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        // rooms.json: "blackjack", a room's length, the weight limit (g) and the rivals who take the
        // other seats in turn (each one's catch); "duels", a duel's length, its two fish, the items
        // recommended for it, the opponents paired in turn (each one's catch of each fish, kg; the
        // standalone accounts for a standalone player, the clubs' anglers for the others), what
        // each result gives, the opponents met before and the player's duel stats.
        private JsonObject roomsData;
        // Checks of the duel queue so far (-1: not in it); the running duel and when it ends.
        private int duelChecks = -1;
        private JsonObject duel;
        private long duelEnds;
        private int duelsPaired;
        // The blackjack room that the player sits at: its template and event (events.json), the seats
        // (the player's entry first), when it started (null while it waits for players).
        private JsonObject table;

        private JsonObject RoomsData
        {
            get { return roomsData ?? (roomsData = (JsonObject)Load("rooms.json")); }
        }

        private JsonObject Duels
        {
            get { return (JsonObject)RoomsData["duels"]; }
        }

        private JsonObject Blackjack
        {
            get { return (JsonObject)RoomsData["blackjack"]; }
        }

        private static JsonObject RoomStatus(string status, bool cleanup = false)
        {
            return Repo(new JsonObject { ["status"] = status, ["cleanup"] = cleanup });
        }

        private long TableEnds
        {
            get { return (long)table["started"] + (int)Blackjack["duration"]; }
        }

        // A seat: the player's (nothing caught yet) or a rival's (his catch from the data).
        private JsonObject Seat(string portalId, JsonObject rival = null)
        {
            JsonObject seat = Avatar(portalId);
            seat["forfeit"] = false;
            seat["entries"] = rival == null ? new JsonArray() : rival["entries"].DeepClone();
            seat["result"] = new JsonObject { ["score"] = rival == null ? 0 : (int)rival["score"], ["weight"] = (int)Blackjack["limit"] };
            return seat;
        }

        // [templateId]: the first check seats the player for the room's fee; each later one seats the
        // next rival, and with capacity.min seats the room starts. Once its time is up the room ends.
        [Handles("checkBlackjackRoom")]
        private JsonNode CheckBlackjackRoom(JsonArray args)
        {
            if (table == null)
            {
                string id = (string)args[0];
                JsonObject ev = AllEvents.FirstOrDefault(e => (string)e["type"] == "blackjack" && e["templates"].AsArray().Any(t => (string)t["id"] == id));
                JsonObject template = ev == null ? null : (JsonObject)ev["templates"].AsArray().First(t => (string)t["id"] == id);
                if (template == null || !Pay((string)template["fee"]["currency"], (int)template["fee"]["value"])) return RoomStatus("removed", true);
                table = new JsonObject { ["template"] = template.DeepClone(), ["event"] = (int)ev["id"], ["seats"] = new JsonArray(Seat((string)caller["id"])), ["started"] = null };
                return WithPlayer(RoomStatus("idle"));
            }
            JsonArray seats = table["seats"].AsArray();
            if (table["started"] == null)
            {
                JsonObject rival = (JsonObject)Blackjack["rivals"][seats.Count - 1];
                seats.Add(Seat((string)rival["portalId"], rival));
                if (seats.Count < (int)table["template"]["capacity"]["min"]) return RoomStatus("idle");
                table["started"] = Now();
                return RoomStatus("ready");
            }
            if (TableEnds > Now()) return RoomStatus("ongoing");
            EndTable();
            return WithPlayer(RoomStatus("finished", true));
        }

        // [templateId]: out of the queue before the room starts, with the fee back.
        [Handles("leaveBlackjackRoom")]
        private JsonNode LeaveBlackjackRoom(JsonArray args)
        {
            if (table != null && table["started"] == null)
            {
                Credit((string)table["template"]["fee"]["currency"], (int)table["template"]["fee"]["value"]);
                table = null;
            }
            return WithPlayer(RoomStatus("removed", true));
        }

        // [templateId]: the player gives up the running room.
        [Handles("forfeitBlackjackRoom")]
        private JsonNode ForfeitBlackjackRoom(JsonArray args)
        {
            if (table != null && table["started"] != null) table = null;
            return RoomStatus("removed", true);
        }

        // The room ends: its results wait for the player (a "blackjack_room_finished_message"); the
        // heaviest catch within the limit wins the template's prize, which also counts for the event.
        private void EndTable()
        {
            JsonArray seats = table["seats"].AsArray();
            JsonObject me = (JsonObject)seats[0];
            JsonObject[] ranked = seats.Cast<JsonObject>().Where(e => (int)e["result"]["score"] <= (int)e["result"]["weight"]).OrderByDescending(e => (int)e["result"]["score"]).ToArray();
            JsonObject ev = AllEvents.First(e => (int)e["id"] == (int)table["event"]);
            JsonObject reward = new JsonObject();
            if (ranked.Length > 0 && ranked[0] == me)
            {
                reward = (JsonObject)table["template"]["prize"].DeepClone();
                foreach (KeyValuePair<string, JsonNode> currency in reward) Credit(currency.Key, (int)currency.Value);
                ev["score"] = Score(ev) + ((int?)reward[(string)ev["resources"]] ?? 0);
            }
            QueueMessage(new JsonObject
            {
                ["type"] = "blackjack_room_finished_message",
                ["event_id"] = (int)ev["id"],
                ["name"] = (string)ev["name"],
                ["reward"] = reward,
                ["entry"] = me.DeepClone(),
                ["entries"] = new JsonObject
                {
                    ["list"] = new JsonArray(ranked.Select(e => e.DeepClone()).ToArray()),
                    ["eliminated"] = new JsonArray(seats.Cast<JsonObject>().Except(ranked).Select(e => e.DeepClone()).ToArray())
                }
            });
            table = null;
        }

        // The duel ranking of the given type: the other accounts (friends: the caller's) and the
        // caller, by elo, each with his place.
        private JsonObject DuelsRank(string type)
        {
            IEnumerable<JsonObject> others = accounts.OfType<JsonObject>().Where(a => !IsMe((string)a["id"]));
            if (type == "friends") others = others.Where(a => caller["friends"].AsArray().Any(id => (string)id == (string)a["id"]));
            List<JsonObject> players = others.Select(a => Avatar((string)a["id"])).Append(Avatar((string)caller["id"]))
                .OrderByDescending(p => (int)p["elo"]).ToList();
            for (int i = 0; i < players.Count; i++)
            {
                players[i]["place"] = i + 1;
                players[i]["score"] = (int)players[i]["elo"];
                players[i]["type"] = "points";
            }
            return new JsonObject { ["me"] = players.First(p => IsMe((string)p["portalId"])).DeepClone(), ["players"] = new JsonArray(players.ToArray()) };
        }

        [Handles("getDuelsQueue")]
        private JsonNode GetDuelsQueue(JsonArray args)
        {
            JsonObject stats = (JsonObject)Duels["stats"];
            int rank = (int)DuelsRank("global")["me"]["place"];
            if ((int)stats["best"] == 0 || rank < (int)stats["best"]) stats["best"] = rank;
            return WithPlayer(Repo(new JsonObject
            {
                ["opponents"] = new JsonArray(Duels["met"].AsArray().Select(id => (JsonNode)Avatar((string)id)).ToArray()),
                ["stats"] = new JsonObject { ["rank"] = rank, ["best"] = (int)stats["best"], ["wins"] = (int)stats["wins"] }
            }));
        }

        // The queue: searching at the first check, waiting for the opponent paired at the second,
        // then ready, and the duel starts.
        [Handles("checkQueueStatus")]
        private JsonNode CheckQueueStatus(JsonArray args)
        {
            if (duel == null && ++duelChecks >= 2)
            {
                // Each backend's players meet only each other: the client looks a standalone id up only
                // from a standalone login, and the other ids only from the others.
                bool standalone = ((string)caller["id"]).Contains("alone");
                List<JsonNode> opponents = Duels["opponents"].AsArray().Where(o => ((string)o["portalId"]).Contains("alone") == standalone).ToList();
                JsonObject opponent = (JsonObject)opponents[duelsPaired++ % opponents.Count];
                JsonArray course = Duels["course"].AsArray();
                duel = new JsonObject
                {
                    ["mode"] = "duel",
                    ["status"] = "started",
                    ["participants"] = new JsonObject
                    {
                        ["me"] = new JsonObject { ["avatar"] = Avatar((string)caller["id"]), ["course"] = new JsonArray(course.Select(id => (JsonNode)new JsonObject { ["id"] = (int)id, ["score"] = 0.0 }).ToArray()) },
                        ["opponent"] = new JsonObject { ["avatar"] = Avatar((string)opponent["portalId"]), ["course"] = new JsonArray(course.Select((id, i) => (JsonNode)new JsonObject { ["id"] = (int)id, ["score"] = (double)opponent["scores"][i] }).ToArray()) }
                    },
                    ["recommended"] = Duels["recommended"].DeepClone()
                };
                duelEnds = Now() + (int)Duels["duration"];
                duelChecks = -1;
            }
            return Repo(new JsonObject { ["state"] = duel != null ? 2 : duelChecks });
        }

        [Handles("leaveQueue")]
        private JsonNode LeaveQueue(JsonArray args)
        {
            duelChecks = -1;
            return Repo(new JsonObject { ["state"] = 4 });
        }

        // The running duel's course marks, for each fish, who caught the heavier one.
        private void MarkCourse()
        {
            JsonArray mine = duel["participants"]["me"]["course"].AsArray(), theirs = duel["participants"]["opponent"]["course"].AsArray();
            for (int i = 0; i < mine.Count; i++)
            {
                int diff = ((double)mine[i]["score"]).CompareTo((double)theirs[i]["score"]);
                mine[i]["status"] = diff > 0 ? "win_fish" : diff < 0 ? "lose_fish" : "draw_fish";
                theirs[i]["status"] = diff < 0 ? "win_fish" : diff > 0 ? "lose_fish" : "draw_fish";
            }
        }

        private static double Sum(JsonNode participant)
        {
            return participant["course"].AsArray().Sum(c => (double)c["score"]);
        }

        // The duel ends: its result waits for the player (a "duel_finished" message, which brings
        // his profile along), with the elo and duel points that it gives; a full bar of points makes
        // the league's reward ready.
        private void EndDuel(bool forfeit)
        {
            MarkCourse();
            JsonObject me = (JsonObject)duel["participants"]["me"], opponent = (JsonObject)duel["participants"]["opponent"];
            me["forfeit"] = forfeit;
            int diff = forfeit ? -1 : Sum(me).CompareTo(Sum(opponent));
            string result = diff > 0 ? "win_duel" : diff < 0 ? "lose_duel" : "draw_duel";
            JsonObject gives = (JsonObject)Duels["results"][result];
            player["elo"] = Math.Max(0, (int)player["elo"] + (int)gives["elo"]);
            JsonObject duels = (JsonObject)player["duels"], points = (JsonObject)duels["points"];
            points["current"] = Math.Min((int)points["limit"], (int)points["current"] + (int)gives["duels"]);
            duels["rewardReady"] = (int)points["current"] >= (int)points["limit"];
            if (diff > 0) Duels["stats"]["wins"] = (int)Duels["stats"]["wins"] + 1;
            string opponentId = (string)opponent["avatar"]["portalId"];
            JsonArray met = Duels["met"].AsArray();
            foreach (JsonNode old in met.Where(id => (string)id == opponentId).ToList()) met.Remove(old);
            met.Insert(0, opponentId);
            if (met.Count > 5) met.RemoveAt(5);
            QueueMessage(new JsonObject
            {
                ["type"] = "duel_finished",
                ["result"] = result,
                ["elo_diff"] = (int)gives["elo"],
                ["reward"] = new JsonObject { ["duels"] = (int)gives["duels"] },
                ["me"] = me.DeepClone(),
                ["opponent"] = opponent.DeepClone()
            });
            duel = null;
        }

        [Handles("forfeitDuel")]
        private JsonNode ForfeitDuel(JsonArray args)
        {
            if (duel != null) EndDuel(true);
            return Repo(new JsonObject());
        }

        // The duel is over once its time is up.
        [Handles("checkDuelStatus")]
        private JsonNode CheckDuelStatus(JsonArray args)
        {
            if (duel != null && duelEnds <= Now()) EndDuel(false);
            return Repo(new JsonObject());
        }

        // The reward of the player's league (the last elo bucket that he reached), once the bar of
        // duel points is full; the bar starts again.
        [Handles("claimDuelReward")]
        private JsonNode ClaimDuelReward(JsonArray args)
        {
            JsonObject duels = (JsonObject)player["duels"];
            if ((bool)duels["rewardReady"])
            {
                JsonObject league = initialData["buckets"]["elo"].AsArray().Cast<JsonObject>().OrderBy(b => (int)b["since"]).Last(b => (int)b["since"] <= (int)player["elo"]);
                foreach (KeyValuePair<string, JsonNode> currency in (JsonObject)league["rewards"]) Credit(currency.Key, (int)currency.Value);
                duels["points"]["current"] = 0;
                duels["rewardReady"] = false;
            }
            return WithPlayer(Repo(new JsonObject()));
        }

        [Handles("getDuelsRank")]
        private JsonNode GetDuelsRank(JsonArray args)
        {
            return Repo(DuelsRank(args.Count > 0 ? (string)args[0] : "global"));
        }

        // The leagues (elo buckets), the player's one occupied.
        [Handles("getDuelsBuckets")]
        private JsonNode GetDuelsBuckets(JsonArray args)
        {
            JsonObject[] leagues = initialData["buckets"]["elo"].AsArray().Cast<JsonObject>().OrderBy(b => (int)b["since"]).ToArray();
            JsonObject mine = leagues.Last(b => (int)b["since"] <= (int)player["elo"]);
            return Repo(new JsonArray(leagues.Select(b => (JsonNode)new JsonObject { ["id"] = (int)b["id"], ["occupied"] = b == mine }).ToArray()));
        }

        // While a blackjack room or a duel runs, every reply carries it (seconds left by the server's
        // clock). A fish caught in a room adds its weight to the player's score (over the limit he is
        // out: a "blackjack_room_lose_message"); one caught in a duel counts for the course if heavier
        // than the one before. The duel icon is open from its level.
        [SideFields]
        private void RoomsFields(string method, JsonObject reply)
        {
            JsonObject caught = method == "finishFishing" ? reply["repository"]["caughtFish"] as JsonObject : null;
            if (duel != null && caught != null)
                foreach (JsonNode fish in duel["participants"]["me"]["course"].AsArray().Where(c => (int)c["id"] == (int)caught["fishId"]))
                    fish["score"] = Math.Max((double)fish["score"], (int)caught["fishWeight"] / 1000.0);
            bool playing = table != null && table["started"] != null;
            if (playing && caught != null && TableEnds > Now())
            {
                JsonObject me = (JsonObject)table["seats"][0];
                me["entries"].AsArray().Add(new JsonObject { ["id"] = (int)caught["fishId"], ["weight"] = (int)caught["fishWeight"] / 1000.0 });
                me["result"]["score"] = (int)me["result"]["score"] + (int)caught["fishWeight"];
                if ((int)me["result"]["score"] > (int)me["result"]["weight"])
                {
                    JsonObject ev = AllEvents.First(e => (int)e["id"] == (int)table["event"]);
                    QueueMessage(new JsonObject { ["type"] = "blackjack_room_lose_message", ["event_id"] = (int)ev["id"], ["name"] = (string)ev["name"], ["entry"] = me.DeepClone() });
                    table = null;
                    playing = false;
                }
            }
            if (playing)
                reply["stage"] = new JsonObject
                {
                    ["blackjack"] = new JsonObject
                    {
                        ["mode"] = "blackjack", ["duration"] = TableEnds - Now(), ["template"] = table["template"].DeepClone(),
                        ["entry"] = table["seats"][0].DeepClone(), ["entries"] = table["seats"].DeepClone()
                    }
                };
            if (duel != null)
            {
                MarkCourse();
                JsonObject running = (JsonObject)duel.DeepClone();
                running["duration"] = duelEnds - Now();
                reply["stage"] = new JsonObject { ["duel"] = running };
            }
            if (method == "getInitialData")
            {
                JsonObject icon = (JsonObject)reply["repository"]["lockedFeatures"]["icons"]["icons_duels"];
                icon["visible"] = (int)player["level"] >= (int)icon["level"] ? "enabled_visible" : "disabled_visible";
            }
        }
    }
}
