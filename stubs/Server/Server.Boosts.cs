// Stand-in for the game's server: boosts (buffs), nets and fish training.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        private static readonly string[] BuffTypes = { "net", "food", "xp", "strength", "clubStrength", "quickcatch", "licence", "sonar" };

        // boosts.json: each boost type's duration, each net's times and catch, the fish in training.
        private JsonObject boostsData;
        // The running boosts by fishery, each under its type.
        private readonly Dictionary<int, JsonObject> runningBoosts = new Dictionary<int, JsonObject>();
        // The fish in training by id, each with the time its training ends.
        private Dictionary<int, JsonObject> trainings;

        private JsonObject BoostsData
        {
            get { return boostsData ?? (boostsData = (JsonObject)Load("boosts.json")); }
        }

        private JsonObject RunningBoosts(int fisheryId)
        {
            JsonObject running;
            if (!runningBoosts.TryGetValue(fisheryId, out running)) runningBoosts[fisheryId] = running = new JsonObject();
            return running;
        }

        // [fisheryId] -> the fishery's boosts by type (null for none) and the server's time; a boost
        // is over at its end, a net stays until it is pulled out.
        [Handles("getBuffs")]
        private JsonNode GetBuffs(JsonArray args)
        {
            JsonObject running = RunningBoosts(IntArg(args, 0));
            var buffs = new JsonObject { ["now"] = Now() };
            foreach (string type in BuffTypes)
            {
                JsonNode buff = running[type];
                buffs[type] = buff != null && (type == "net" || (long)buff["endTimestamp"] > Now()) ? buff.DeepClone() : null;
            }
            return Repo(buffs);
        }

        // A licence used (or bought for the fishery) runs there as a boost and keeps it open.
        private bool LicenceRunning(int fisheryId)
        {
            JsonNode licence = RunningBoosts(fisheryId)["licence"];
            return licence != null && (long)licence["endTimestamp"] > Now();
        }

        private static JsonObject Buff(JsonObject item, long setup, long start, long end)
        {
            return new JsonObject { ["item"] = item.DeepClone(), ["setupTimestamp"] = setup, ["startTimestamp"] = start, ["endTimestamp"] = end };
        }

        // [fisheryId, itemId] -> the boosts: takes one out of the backpack and starts it, in place of
        // one of its type (a net is laid); null when the player holds none.
        [Handles("addBuff")]
        private JsonNode AddBuff(JsonArray args)
        {
            // A boost is used where the player is: that fishery is his last one from now on.
            player["lastFisheryId"] = IntArg(args, 0);
            player["currentFisheryId"] = IntArg(args, 0);
            JsonObject item = ShopItem(IntArg(args, 1));
            if (item != null && (string)item["type"] == "net")
            {
                StartNetFishing(args);
                return GetBuffs(args);
            }
            if (item == null || !TakeFromBackpack((int)item["id"], 1)) return Repo(null);
            string type = (string)item["type"] == "seaFood" ? "food" : (string)item["type"];
            RunningBoosts(IntArg(args, 0))[type] = Buff(item, Now(), Now(), Now() + (int)BoostsData["durations"][type]);
            return GetBuffs(args);
        }

        // [fisheryId, itemId] -> {status, fisheryId, timeToReady}: lays the net out of the backpack;
        // it is ready after its time and comes out by itself after as long again.
        [Handles("startNetFishing")]
        private JsonNode StartNetFishing(JsonArray args)
        {
            int fisheryId = IntArg(args, 0), itemId = IntArg(args, 1);
            JsonObject net = BoostsData["nets"][itemId.ToString()] as JsonObject;
            JsonObject running = RunningBoosts(fisheryId);
            bool status = net != null && running["net"] == null && TakeFromBackpack(itemId, 1);
            if (status)
            {
                long ready = Now() + (int)net["ready"];
                running["net"] = Buff(ShopItem(itemId), ready, ready, ready + (int)net["lasts"]);
            }
            return Repo(new JsonObject { ["status"] = status, ["fisheryId"] = fisheryId, ["timeToReady"] = net == null ? 0 : (int)net["ready"] });
        }

        [Handles("isInBackpack")]
        private JsonNode IsInBackpack(JsonArray args)
        {
            return Repo(new JsonObject { ["isInBackpack"] = Held(IntArg(args, 0)) > 0 });
        }

        // Pulling a net out before it is ready costs the initial data's netPayment gold (gems for a
        // net sold for gems) for each started netPayment hours left.
        private int NetPrice(JsonNode net)
        {
            long left = (long)net["setupTimestamp"] - Now();
            JsonNode payment = initialData["netPayment"];
            return left <= 0 ? 0 : (int)Math.Ceiling(left / (3600.0 * (int)payment["hours"])) * (int)payment["gold"];
        }

        [Handles("requestEndNetFishingPrice")]
        private JsonNode RequestEndNetFishingPrice(JsonArray args)
        {
            JsonNode net = RunningBoosts(IntArg(args, 0))["net"];
            return Repo(new JsonObject { ["price"] = net == null ? 0 : NetPrice(net) });
        }

        // [fisheryId] -> the net's catch, whose silver and experience the player gets; the price
        // is taken if the net is not ready yet (null, the net left in, when the player can't pay).
        [Handles("endNetFishing")]
        private JsonNode EndNetFishing(JsonArray args)
        {
            int fisheryId = IntArg(args, 0);
            JsonObject running = RunningBoosts(fisheryId);
            JsonNode net = running["net"];
            if (net == null) return Repo(new JsonObject { ["fisheryId"] = fisheryId, ["fishingOutcome"] = null });
            if (!Pay((int)net["item"]["gems"] > 0 ? "gems" : "gold", NetPrice(net))) return Repo(null);
            running.Remove("net");
            JsonArray outcomes = (JsonArray)BoostsData["nets"][net["item"]["id"].ToString()]["catch"].DeepClone();
            foreach (JsonNode fish in outcomes)
            {
                Credit("silver", (int)fish["gainedSilver"]);
                Credit("exp", (int)fish["gainedExp"]);
            }
            return Repo(new JsonObject { ["fisheryId"] = fisheryId, ["fishingOutcome"] = new JsonObject { ["outcomes"] = outcomes } });
        }

        private Dictionary<int, JsonObject> Trainings
        {
            get
            {
                if (trainings != null) return trainings;
                trainings = new Dictionary<int, JsonObject>();
                foreach (var fish in (JsonObject)BoostsData["training"])
                {
                    JsonObject training = (JsonObject)fish.Value.DeepClone();
                    training["ends"] = Now() + (int)training["duration"];
                    trainings[int.Parse(fish.Key)] = training;
                }
                return trainings;
            }
        }

        // The fish's training (TrainingDTO) with its seconds left, or null when it has none.
        private JsonNode Training(int fishId)
        {
            JsonObject training;
            if (!Trainings.TryGetValue(fishId, out training) || (long)training["ends"] <= Now()) return null;
            return new JsonObject
            {
                ["fish_id"] = fishId,
                ["tokens"] = 0,
                ["training"] = new JsonObject { ["duration"] = (long)training["ends"] - Now(), ["time"] = (int)training["duration"], ["skip"] = training["skip"].DeepClone() }
            };
        }

        // [fishId]: takes the skip's price and ends the training, with the player (null when there
        // is none or the player can't pay).
        [Handles("skipTraining")]
        private JsonNode SkipTraining(JsonArray args)
        {
            int fishId = IntArg(args, 0);
            JsonNode skip = Training(fishId) == null ? null : Trainings[fishId]["skip"];
            if (skip == null || !Pay((string)skip["currency"], (int)skip["value"])) return Repo(null);
            Trainings.Remove(fishId);
            return WithPlayer(Repo(new JsonObject()));
        }
    }
}
