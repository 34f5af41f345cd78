// Stand-in for the game's server: the fish events from events.json - the hub, joining for the fee,
// each kind's days, rankings and actions (donations, lottery tickets, fish trainings), the blackjack
// event's rooms and shop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        private JsonObject eventsData;
        // The moment the events' times count from.
        private long eventsStart;

        private JsonObject EventsData
        {
            get
            {
                if (eventsData == null)
                {
                    eventsData = (JsonObject)Load("events.json");
                    eventsStart = Now();
                }
                return eventsData;
            }
        }

        private IEnumerable<JsonObject> AllEvents
        {
            get { return EventsData["events"].AsArray().Cast<JsonObject>(); }
        }

        // [id, ...]: the event of that kind (kinds may share ids).
        private JsonObject Event(string type, JsonArray args)
        {
            int id = IntArg(args, 0);
            return AllEvents.FirstOrDefault(e => (int)e["id"] == id && (string)e["type"] == type);
        }

        // Seconds from now to a moment given from the events' start (by the server's clock).
        private long Left(long moment)
        {
            return eventsStart + moment - Now();
        }

        private static long Score(JsonObject ev)
        {
            return (long)ev["score"];
        }

        private bool Running(JsonObject ev)
        {
            return Left((long)ev["begin"]) <= 0 && Left((long)ev["end"]) > 0;
        }

        private static JsonNode Clone(JsonNode node)
        {
            return node == null ? null : node.DeepClone();
        }

        // The days of an event, which split its time evenly; a day over gives its result.
        private JsonArray Days(JsonObject ev)
        {
            JsonArray days = ev["days"] as JsonArray;
            if (days == null) return null;
            long begin = (long)ev["begin"], length = ((long)ev["end"] - begin) / days.Count;
            JsonArray result = new JsonArray();
            for (int i = 0; i < days.Count; i++)
            {
                long from = Left(begin + i * length), to = from + length;
                string status = from > 0 ? "idle" : to > 0 ? "active" : (string)days[i]["result"] ?? "success";
                result.Add(new JsonObject { ["id"] = "d" + (i + 1), ["name"] = (string)days[i]["name"], ["begin"] = from, ["end"] = to, ["status"] = status });
            }
            return result;
        }

        // [id, dayId, ...]: the index of the day ("d1" is the first), or -1.
        private static int DayIndex(JsonObject ev, JsonArray args)
        {
            int index;
            string id = StringArg(args, 1);
            return id.StartsWith("d") && int.TryParse(id.Substring(1), out index) && index <= ev["days"].AsArray().Count ? index - 1 : -1;
        }

        // The event as the hub shows it (EventInHubDTO).
        private JsonObject Card(JsonObject ev)
        {
            return new JsonObject
            {
                ["id"] = (int)ev["id"], ["type"] = (string)ev["type"], ["name"] = (string)ev["name"], ["background"] = (string)ev["background"],
                ["begin"] = Left((long)ev["begin"]), ["end"] = Left((long)ev["end"]), ["participating"] = (bool)ev["participating"],
                ["entry"] = Clone(ev["entry"]), ["levels"] = Clone(ev["levels"]), ["score"] = Score(ev), ["days"] = Days(ev), ["thresholds"] = Clone(ev["thresholds"])
            };
        }

        // Joins a running event in the player's level range for its fee; true once he takes part.
        private bool Join(JsonObject ev)
        {
            if (ev == null) return false;
            if ((bool)ev["participating"]) return true;
            int level = (int)player["level"], from = (int)ev["levels"]["from"], to = (int)ev["levels"]["to"];
            JsonObject entry = ev["entry"] as JsonObject;
            if (!Running(ev) || from != to && (level < from || level > to)) return false;
            if (entry != null && !Pay((string)entry["currency"], (int)entry["value"])) return false;
            ev["participating"] = true;
            return true;
        }

        // The reward for a place in the event's ranking, or null.
        private static JsonNode RankReward(JsonObject ev, int place)
        {
            JsonArray rewards = ev["rankRewards"] as JsonArray;
            return rewards == null ? null : Clone(rewards.FirstOrDefault(r => (int)r["place"] == place));
        }

        // A player of the rankings and the lottery winners (PlayerAvatarDTO): the rival's account
        // gives his level, or the player's own.
        private JsonObject Person(string portalId, bool me)
        {
            JsonObject account = accounts.OfType<JsonObject>().FirstOrDefault(a => (string)a["id"] == portalId);
            return new JsonObject { ["portalId"] = portalId, ["level"] = (me || account["level"] == null ? player["level"] : account["level"]).ToString(), ["countryCode"] = "pl" };
        }

        // The ranking (RankDTO): the player and his rivals by score, with the rewards by place.
        private JsonObject Rank(JsonObject ev, string type = "points")
        {
            string myId = caller == null ? "" : (string)caller["id"];
            var entries = new[] { (id: myId, score: Score(ev), me: true) }
                .Concat(((JsonObject)ev["rivals"]).Select(r => (id: r.Key, score: (long)r.Value, me: false)))
                .OrderByDescending(e => e.score).ToList();
            JsonObject me = null;
            JsonArray players = new JsonArray();
            for (int i = 0; i < entries.Count; i++)
            {
                JsonObject person = With(Person(entries[i].id, entries[i].me), ("place", i + 1), ("score", entries[i].score), ("type", type), ("reward", RankReward(ev, i + 1)));
                if (entries[i].me) me = person;
                else players.Add(person);
            }
            return new JsonObject { ["me"] = me, ["players"] = players, ["rewards"] = Clone(ev["rankRewards"]) ?? new JsonArray(), ["background"] = (string)ev["background"] };
        }

        // The donate and magazine points: the level reached, the player's points, the next level.
        private static JsonObject Points(JsonObject ev)
        {
            JsonArray levels = (JsonArray)ev["pointLevels"];
            int current = Math.Max(0, levels.Count(l => (long)l["value"] <= Score(ev)) - 1);
            return new JsonObject
            {
                ["current"] = Clone(levels[current]), ["yours"] = new JsonObject { ["id"] = (int)levels[current]["id"], ["value"] = Score(ev) },
                ["next"] = Clone(levels[Math.Min(current + 1, levels.Count - 1)])
            };
        }

        private static JsonObject With(JsonObject card, params (string key, JsonNode value)[] fields)
        {
            foreach (var field in fields) card[field.key] = field.value;
            return card;
        }

        // The tasks of a seasonal day or a short event as one quest (QuestDTO).
        private static JsonObject Quest(int id, JsonObject of)
        {
            return new JsonObject { ["id"] = id, ["name"] = (string)of["name"], ["status"] = "active", ["tasks"] = Clone(of["tasks"]) };
        }

        [Handles("getFishEventHub")]
        private JsonNode GetFishEventHub(JsonArray args)
        {
            return Repo(new JsonObject { ["events"] = new JsonArray(AllEvents.Select(e => (JsonNode)Card(e)).ToArray()) });
        }

        // [id]: joins for the fee; the event's card, or null when refused.
        [Handles("enterSeasonalEvent", "enterShortEvent", "enterAlbumEvent", "enterDonateEvent", "enterMagazineEvent")]
        private JsonNode EnterEvent(string path, JsonArray args)
        {
            JsonObject ev = Event(path.Substring(5, path.Length - 10).ToLowerInvariant(), args);
            return WithPlayer(Repo(Join(ev) ? Card(ev) : null));
        }

        [Handles("getSeasonalFishEvent")]
        private JsonNode GetSeasonalFishEvent(JsonArray args)
        {
            return Repo(Card(Event("seasonal", args)));
        }

        // [id, dayId]: the day's quest and the items recommended for it.
        [Handles("getSeasonalFishEventDay")]
        private JsonNode GetSeasonalFishEventDay(JsonArray args)
        {
            JsonObject ev = Event("seasonal", args);
            JsonObject day = (JsonObject)ev["days"][DayIndex(ev, args)];
            return Repo(new JsonObject { ["quest"] = Quest(DayIndex(ev, args) + 1, day), ["recommended"] = Clone(day["recommended"]) });
        }

        // A short event has one quest, the recommended items and its ranking with it.
        [Handles("getShortFishEvent")]
        private JsonNode GetShortFishEvent(JsonArray args)
        {
            JsonObject ev = Event("short", args);
            return Repo(With(Card(ev), ("quest", Quest((int)ev["id"], ev)),
                ("recommended", Clone(ev["recommended"])), ("rank", Rank(ev))));
        }

        [Handles("getFishEventRankRewards")]
        private JsonNode GetFishEventRankRewards(JsonArray args)
        {
            return Repo(Clone(Event("short", args)["rankRewards"]));
        }

        [Handles("getAlbumEvent")]
        private JsonNode GetAlbumEvent(JsonArray args)
        {
            JsonObject ev = Event("album", args);
            return Repo(With(Card(ev), ("recommended", Clone(ev["recommended"])), ("rank", Rank(ev))));
        }

        // [id, dayId]: the day with its fish and the points earned on them.
        [Handles("getAlbumEventDay")]
        private JsonNode GetAlbumEventDay(JsonArray args)
        {
            JsonObject ev = Event("album", args);
            int index = DayIndex(ev, args);
            return Repo(With((JsonObject)Days(ev)[index].DeepClone(), ("fish", Clone(ev["days"][index]["fish"])), ("recommended", Clone(ev["days"][index]["recommended"]))));
        }

        [Handles("getDonateEvent")]
        private JsonNode GetDonateEvent(JsonArray args)
        {
            JsonObject ev = Event("donate", args);
            return Repo(With(Card(ev), ("points", Points(ev))));
        }

        private JsonObject DonateItem(JsonObject item)
        {
            string id = (string)item["id"];
            return new JsonObject { ["id"] = id, ["amount"] = Held(int.Parse(id)), ["points"] = (int)item["points"] };
        }

        // [id, dayId]: the day's items with the amounts held, and the seconds until they change.
        [Handles("getDonateEventDay")]
        private JsonNode GetDonateEventDay(JsonArray args)
        {
            JsonObject ev = Event("donate", args);
            JsonObject day = (JsonObject)ev["days"][DayIndex(ev, args)];
            long period = (long)day["duration"], since = -(long)Days(ev)[DayIndex(ev, args)]["begin"];
            return Repo(new JsonObject
            {
                ["duration"] = period - (since % period + period) % period,
                ["items"] = new JsonArray(day["items"].AsArray().Select(i => (JsonNode)DonateItem((JsonObject)i)).ToArray())
            });
        }

        // [id, dayId, itemId, amount]: gives the items from the backpack for their points, on a day
        // that is on.
        [Handles("donateItems")]
        private JsonNode DonateItems(JsonArray args)
        {
            JsonObject ev = Event("donate", args);
            int index = DayIndex(ev, args), amount = IntArg(args, 3);
            JsonObject item = ev["days"][index]["items"].AsArray().Cast<JsonObject>().First(i => (string)i["id"] == StringArg(args, 2));
            bool dayOn = (string)Days(ev)[index]["status"] == "active";
            if ((bool)ev["participating"] && dayOn && amount > 0 && TakeFromBackpack(int.Parse(StringArg(args, 2)), amount))
                ev["score"] = Score(ev) + amount * (int)item["points"];
            return WithPlayer(Repo(new JsonObject { ["points"] = Points(ev), ["item"] = DonateItem(item) }));
        }

        // [id]: for a player not yet taking part in a running lottery, joins it for the fee; the
        // event with the day that is on.
        [Handles("getLotteryEvent")]
        private JsonNode GetLotteryEvent(JsonArray args)
        {
            JsonObject ev = Event("lottery", args);
            if (Running(ev)) Join(ev);
            JsonNode today = Days(ev).FirstOrDefault(d => (string)d["status"] == "active");
            return WithPlayer(Repo(With(Card(ev), ("day", today == null ? null : (string)today["id"]))));
        }

        // A lottery day: its pool, the draw at its end, the winners once drawn, the player's tickets.
        private JsonObject LotteryDay(JsonObject ev, int index)
        {
            JsonObject day = (JsonObject)ev["days"][index];
            long drawIn = (long)Days(ev)[index]["end"];
            JsonArray winners = new JsonArray();
            if (drawIn <= 0)
                foreach (JsonObject winner in day["winners"]["list"].AsArray().Cast<JsonObject>())
                    winners.Add(With(Person((string)winner["portalId"], false), ("reward", Clone(winner["reward"]))));
            JsonObject tickets = (JsonObject)day["tickets"];
            return new JsonObject
            {
                ["event_id"] = (int)ev["id"], ["container_id"] = "d" + (index + 1), ["background"] = (string)ev["background"], ["pool"] = Clone(day["pool"]),
                ["draw"] = new JsonObject { ["duration"] = drawIn }, ["winners"] = new JsonObject { ["limit"] = (int)day["winners"]["limit"], ["list"] = winners },
                ["tickets"] = new JsonObject
                {
                    ["current"] = day["bought"] == null ? 0 : (int)day["bought"], ["limit"] = (int)tickets["limit"],
                    ["purchase"] = new JsonObject { ["price"] = (int)tickets["price"], ["currency"] = (string)tickets["currency"] }
                }
            };
        }

        [Handles("getLotteryEventDay")]
        private JsonNode GetLotteryEventDay(JsonArray args)
        {
            JsonObject ev = Event("lottery", args);
            return Repo(LotteryDay(ev, DayIndex(ev, args)));
        }

        // [id, dayId, currency, count]: buys tickets for the day's draw, up to its limit, while the
        // draw is still to come.
        [Handles("buyLotteryEventTicket")]
        private JsonNode BuyLotteryEventTicket(JsonArray args)
        {
            JsonObject ev = Event("lottery", args);
            int index = DayIndex(ev, args), count = IntArg(args, 3);
            JsonObject day = (JsonObject)ev["days"][index], tickets = (JsonObject)day["tickets"];
            int bought = day["bought"] == null ? 0 : (int)day["bought"];
            if ((bool)ev["participating"] && (long)Days(ev)[index]["end"] > 0 && bought + count <= (int)tickets["limit"]
                && StringArg(args, 2) == (string)tickets["currency"] && Pay((string)tickets["currency"], count * (int)tickets["price"]))
                day["bought"] = bought + count;
            return WithPlayer(Repo(LotteryDay(ev, index)));
        }

        [Handles("getBlackJackEvent")]
        private JsonNode GetBlackjackEvent(JsonArray args)
        {
            JsonObject ev = Event("blackjack", args);
            return Repo(With(Card(ev), ("templates", Clone(ev["templates"])), ("resources", (string)ev["resources"]),
                ("scores", new JsonObject { ["value"] = Score(ev), ["currency"] = (string)ev["resources"] })));
        }

        // [id]: the event's ranking (the blackjack one in chips).
        [Handles("getSeasonalFishEventRank", "getAlbumEventRank", "getDonateEventRank", "getMagazineEventRank", "getBlackjackEventRank")]
        private JsonNode GetEventRank(string path, JsonArray args)
        {
            string type = path.Substring(3).Replace("FishEventRank", "").Replace("EventRank", "").ToLowerInvariant();
            return Repo(Rank(Event(type, args), type == "blackjack" ? "chip" : "points"));
        }

        // The event's shop: the shop's main categories that it names, bought in with buyInShop.
        [Handles("getBlackjackEventShop")]
        private JsonNode GetBlackjackEventShop(JsonArray args)
        {
            JsonObject ev = Event("blackjack", args);
            JsonArray maincats = new JsonArray(ev["shop"].AsArray().Select(id => Clone(Shop["maincats"].AsArray().First(m => (string)m["id"] == (string)id))).ToArray());
            JsonObject shop = new JsonObject { ["id"] = "event" + (int)ev["id"], ["maincats"] = maincats, ["categories"] = new JsonArray(), ["promosets"] = new JsonArray(), ["all"] = Clone(Shop["all"]) };
            return Repo(new JsonObject { ["shop"] = shop, ["shop_restrictions"] = new JsonArray(), ["shop_background"] = (string)ev["background"], ["resource"] = (string)ev["resources"] });
        }

        [Handles("getMagazineEvent")]
        private JsonNode GetMagazineEvent(JsonArray args)
        {
            JsonObject ev = Event("magazine", args);
            return Repo(With(Card(ev), ("description", (string)ev["description"]), ("points", Points(ev)), ("underlay", (string)ev["background"])));
        }

        // [id, dayId]: the day's kind with its fish to train (or magazines to read) and the points.
        [Handles("getMagazineEventDay")]
        private JsonNode GetMagazineEventDay(JsonArray args)
        {
            JsonObject ev = Event("magazine", args);
            JsonObject day = (JsonObject)ev["days"][DayIndex(ev, args)];
            if (day["items"] == null)
                // An "any" day: the points a magazine (or training) of any kind gives, and how many so far.
                return Repo(new JsonObject { ["id"] = (int)ev["id"], ["cid"] = StringArg(args, 1), ["type"] = (string)day["type"], ["points"] = Points(ev), ["value"] = (int)day["value"], ["total"] = (int)day["total"] });
            JsonArray items = new JsonArray();
            foreach (JsonObject item in day["items"].AsArray().Cast<JsonObject>())
            {
                CountTraining(ev, item);
                JsonObject shown = new JsonObject { ["id"] = (int)item["id"], ["points"] = (int)item["points"], ["total"] = item["total"] == null ? 0 : (int)item["total"] };
                if (item["sets"] != null) shown["training"] = FishTraining(item);
                items.Add(shown);
            }
            return Repo(new JsonObject { ["id"] = (int)ev["id"], ["cid"] = StringArg(args, 1), ["type"] = (string)day["type"], ["points"] = Points(ev), ["items"] = items });
        }

        // A fish to train in a magazine event: its tokens, the next training set (none once all are
        // done: then its tokens are exchanged for knowledge), the training under way (the fish
        // trainings of Server.Boosts, which skipTraining ends).
        private JsonObject FishTraining(JsonObject item)
        {
            JsonArray sets = (JsonArray)item["sets"];
            int done = item["total"] == null ? 0 : (int)item["total"], tokens = (int)item["tokens"], unit = (int)item["exchange"]["unit"];
            JsonObject set = done < sets.Count ? new JsonObject { ["number"] = done + 1, ["tokens"] = (int)sets[done]["tokens"], ["duration"] = (int)sets[done]["duration"] } : null;
            JsonNode running = Training((int)item["id"]);
            return new JsonObject
            {
                ["fish_id"] = (int)item["id"], ["tokens"] = tokens, ["training_set"] = set, ["training_set_current"] = Clone(set), ["training"] = running == null ? null : Clone(running["training"]),
                ["exchange"] = new JsonObject { ["unit"] = unit, ["tokens"] = tokens, ["total"] = new JsonObject { ["tokens"] = tokens, ["knowledge"] = tokens * unit } }
            };
        }

        // The fish of a magazine event that the player takes part in.
        private JsonObject TrainingItem(JsonArray args, out JsonObject ev)
        {
            int fishId = IntArg(args, 0);
            foreach (JsonObject e in AllEvents.Where(e => (string)e["type"] == "magazine" && (bool)e["participating"]))
                foreach (JsonObject item in e["days"].AsArray().Where(d => d["items"] != null).SelectMany(d => d["items"].AsArray()).Cast<JsonObject>())
                    if ((int)item["id"] == fishId && item["sets"] != null)
                    {
                        ev = e;
                        return item;
                    }
            ev = null;
            return null;
        }

        // A training begun for the event counts once it is over (or skipped): one more done, its
        // points for the event.
        private void CountTraining(JsonObject ev, JsonObject item)
        {
            if (item["begun"] == null || Training((int)item["id"]) != null) return;
            item.Remove("begun");
            item["total"] = (item["total"] == null ? 0 : (int)item["total"]) + 1;
            ev["score"] = Score(ev) + (int)item["points"];
        }

        // A magazine read counts on the day that is on of each magazine event the player takes part
        // in: one more read and the day's points (an "any" day's value, or that magazine's points).
        private void CountMagazine(int magazineId)
        {
            foreach (JsonObject ev in AllEvents.Where(e => (string)e["type"] == "magazine" && (bool)e["participating"]))
            {
                int index = Days(ev).Select(d => (string)d["status"]).ToList().IndexOf("active");
                JsonObject day = index < 0 ? null : (JsonObject)ev["days"][index];
                if (day == null || !((string)day["type"]).StartsWith("magazines")) continue;
                JsonObject read = day["items"] == null ? day : day["items"].AsArray().Cast<JsonObject>().FirstOrDefault(i => (int)i["id"] == magazineId);
                if (read == null) continue;
                read["total"] = (int)read["total"] + 1;
                ev["score"] = Score(ev) + (int)(read["value"] ?? read["points"]);
            }
        }

        // [fishId]: starts the fish's next training for its tokens.
        [Handles("startTraining")]
        private JsonNode StartTraining(JsonArray args)
        {
            JsonObject ev;
            JsonObject item = TrainingItem(args, out ev);
            if (item == null) return Repo(null);
            CountTraining(ev, item);
            JsonObject set = (JsonObject)FishTraining(item)["training_set"];
            if (Training((int)item["id"]) == null && set != null && (int)item["tokens"] >= (int)set["tokens"])
            {
                item["tokens"] = (int)item["tokens"] - (int)set["tokens"];
                item["begun"] = true;
                Trainings[(int)item["id"]] = new JsonObject
                {
                    ["duration"] = (int)set["duration"], ["ends"] = Now() + (int)set["duration"], ["skip"] = With((JsonObject)item["skip"].DeepClone(), ("time", (int)set["duration"]))
                };
            }
            return Repo(FishTraining(item));
        }

        // [fishId]: a fish with no training left gives its tokens for knowledge.
        [Handles("exchangeKnowledge")]
        private JsonNode ExchangeKnowledge(JsonArray args)
        {
            JsonObject ev;
            JsonObject item = TrainingItem(args, out ev);
            if (item != null && FishTraining(item)["training_set"] == null)
            {
                Credit("knowledge", (int)item["tokens"] * (int)item["exchange"]["unit"]);
                item["tokens"] = 0;
            }
            return WithPlayer(Repo(new JsonObject()));
        }
    }
}
