// Stand-in for the game's server: quests (the log, starting, bribing, exchanging and acknowledging).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        // quests.json: {"categories": [QuestsCategoryDTO without unvisited], "clubPool": [QuestDTO]},
        // the pool holding the club quests that an exchange hands out in turn.
        private JsonObject quests;

        private JsonObject Quests
        {
            get { return quests ?? (quests = (JsonObject)Load("quests.json")); }
        }

        private IEnumerable<JsonObject> AllQuests()
        {
            return ((JsonArray)Quests["categories"]).SelectMany(c => ((JsonArray)c["quests"]).OfType<JsonObject>());
        }

        private double ClockSeconds()
        {
            return Clock().ToUnixTimeMilliseconds() / 1000.0;
        }

        // The "quests" field: every category with its unvisited count; a started timed quest counts
        // its time down, and one past its time has failed.
        private JsonArray QuestCategories()
        {
            foreach (JsonObject quest in AllQuests().Where(q => (string)q["status"] == "active" && (int)q["time"] > 0))
            {
                int left = (int)Math.Ceiling((int)quest["time"] - (ClockSeconds() - (double)quest["startedOn"]));
                quest["trem"] = Math.Max(0, left);
                if (left <= 0) quest["status"] = "failure";
            }
            var categories = new JsonArray();
            foreach (JsonObject category in ((JsonArray)Quests["categories"]).OfType<JsonObject>())
            {
                var list = (JsonArray)category["quests"];
                categories.Add(new JsonObject
                {
                    ["category"] = (string)category["category"],
                    ["unvisited"] = list.Count(q => !(bool)q["visited"]),
                    ["quests"] = list.DeepClone()
                });
            }
            return categories;
        }

        private JsonObject WithQuests(JsonObject reply)
        {
            reply["quests"] = QuestCategories();
            return reply;
        }

        private JsonObject Quest(JsonArray args)
        {
            int id = IntArg(args, 0);
            return AllQuests().FirstOrDefault(q => (int)q["id"] == id);
        }

        [Handles("getQuests")]
        private JsonNode GetQuests(JsonArray args)
        {
            JsonArray categories = QuestCategories();
            return new JsonObject
            {
                ["repository"] = new JsonArray(categories.SelectMany(c => ((JsonArray)c["quests"]).Select(q => q.DeepClone())).ToArray()),
                ["quests"] = categories
            };
        }

        [Handles("startQuest")]
        private JsonNode StartQuest(JsonArray args)
        {
            JsonObject quest = Quest(args);
            bool started = quest != null && (string)quest["status"] == "idle";
            if (started)
            {
                quest["status"] = "active";
                quest["startedOn"] = ClockSeconds();
                quest["trem"] = (int)quest["time"];
            }
            return WithQuests(Repo(started));
        }

        // bribeQuest pays the bribe and the quest succeeds; skipQuest pays the exchange price and the
        // next club quest of the pool takes the quest's place.
        [Handles("bribeQuest", "skipQuest")]
        private JsonNode BribeOrExchangeQuest(string method, JsonArray args)
        {
            JsonObject quest = Quest(args);
            bool bribe = method == "bribeQuest";
            JsonArray pool = (JsonArray)Quests["clubPool"];
            bool success = quest != null && (bribe || ((string)quest["category"] == "club" && pool.Count > 0))
                && PayQuestPrice((JsonObject)quest[bribe ? "bribe" : "skip"]);
            if (success && bribe)
            {
                quest["status"] = "success";
                foreach (JsonObject task in ((JsonArray)quest["tasks"]).OfType<JsonObject>())
                {
                    task["have"] = (int)task["required"];
                    task["status"] = "success";
                }
            }
            else if (success)
            {
                JsonArray club = (JsonArray)((JsonArray)Quests["categories"]).First(c => (string)c["category"] == "club")["quests"];
                JsonNode next = pool[0];
                pool.RemoveAt(0);
                club[club.IndexOf(quest)] = next;
                quest["status"] = "skipped";
            }
            var reply = Repo(new JsonObject { ["success"] = success, ["quest"] = quest == null ? null : quest.DeepClone() });
            return WithQuests(WithPlayer(reply));
        }

        // The price in its first currency above zero, in the client's order: silver, gold, gems.
        private bool PayQuestPrice(JsonObject price)
        {
            string currency = new[] { "silver", "gold", "gems" }.FirstOrDefault(c => price[c] != null && (int)price[c] > 0);
            return currency == null || Pay(currency, (int)price[currency]);
        }

        // Acknowledging a succeeded quest pays its rewards.
        [Handles("acknowledgeQuest")]
        private JsonNode AcknowledgeQuest(JsonArray args)
        {
            JsonObject quest = Quest(args);
            bool status = quest != null && !(bool)quest["acknowledged"];
            if (status)
            {
                quest["acknowledged"] = true;
                if ((string)quest["status"] == "success")
                {
                    foreach (var reward in new Dictionary<string, string> { ["rewardSilver"] = "silver", ["rewardGold"] = "gold",
                        ["rewardGems"] = "gems", ["rewardExp"] = "exp", ["rewardTalentPts"] = "talentPoints", ["clubBuffPoints"] = "clubBuffPoints" })
                        if (quest[reward.Key] != null) Credit(reward.Value, (int)quest[reward.Key]);
                    if (quest["ingame_points"] != null) Credit("club_rank", (int)quest["ingame_points"]["club_rank"]);
                }
            }
            return WithQuests(WithPlayer(Repo(new JsonObject { ["status"] = status })));
        }
    }
}
