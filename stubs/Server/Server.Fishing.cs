// Stand-in for the game's server: fishing (start, finish, retry) from fishing.json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        // The minigame's parameters, the retry price and each fish's weights and rewards.
        private JsonObject fishingData;
        // The attempt (serial, the fish on the hook with its weight); after the fish got away it waits
        // for a retry.
        private JsonObject attempt;
        private int serialNumbers;
        private readonly Random fishRandom = new Random();
        // The heaviest fish of each kind that the player caught.
        private readonly Dictionary<int, int> bestWeights = new Dictionary<int, int>();

        private JsonObject FishingData
        {
            get { return fishingData ?? (fishingData = (JsonObject)Load("fishing.json")); }
        }

        // [fisheryId, rodId, reelId, lineId, hookId, baitId, lureId, [mode], null, false, magicFish]:
        // the gear and the fishery become the player's last; a bait is taken; the fish is the magic
        // one when the bait or lure is magic, else the next of the fishery's fish for the mode.
        [Handles("startFishing")]
        private JsonNode StartFishing(JsonArray args)
        {
            string[] slots = { null, "lastRod", "lastReel", "lastLine", "lastHook", "lastBait", "lastLure" };
            for (int i = 1; i < slots.Length; i++) player[slots[i]] = LastGear(IntArg(args, i));
            player["lastFisheryId"] = IntArg(args, 0);
            player["lastParametersForMagicItems"] = IntArg(args, 10);
            int baitId = IntArg(args, 5);
            if (baitId != 0 && !TakeFromBackpack(baitId, 1))
                return Repo(new JsonObject { ["serialNumber"] = 0, ["typeId"] = 8, ["message"] = "dto.exception.item.depleted" });
            if (baitId != 0) player["lastBait"] = LastGear(baitId);

            string mode = args[7] is JsonArray modes && modes.Count > 0 ? (string)modes[0] : "normal";
            List<JsonObject> fishes = Fishery(IntArg(args, 0))["fishes"].AsArray().Cast<JsonObject>()
                .Where(f => f["fishType"].AsArray().Any(t => (string)t == mode)).ToList();
            JsonObject magicItem = ShopItem(baitId != 0 ? baitId : IntArg(args, 6));
            JsonObject fish = fishes.FirstOrDefault(f => magicItem != null && (bool)magicItem["magic"] && (int)f["id"] == IntArg(args, 10))
                ?? fishes[serialNumbers % fishes.Count];
            JsonObject kind = (JsonObject)FishingData["fish"][fish["id"].ToString()];
            attempt = new JsonObject
            {
                ["serialNumber"] = ++serialNumbers,
                ["fish"] = new JsonObject
                {
                    ["fishId"] = (int)fish["id"],
                    ["fishWeight"] = fishRandom.Next((int)kind["minWeight"], (int)kind["maxWeight"] + 1),
                    ["name"] = (string)fish["name"],
                    ["big_img_url"] = (string)fish["big_img_url"]
                }
            };
            return Repo(MinigameParams());
        }

        // The item as a last-used piece of gear, with the amount held; none for 0.
        private JsonNode LastGear(int itemId)
        {
            JsonObject item = itemId == 0 ? null : (JsonObject)ShopItem(itemId).DeepClone();
            if (item != null) item["amount"] = Held(itemId);
            return item;
        }

        private JsonObject MinigameParams()
        {
            JsonObject reply = (JsonObject)FishingData["minigame"].DeepClone();
            reply["serialNumber"] = (int)attempt["serialNumber"];
            reply["typeId"] = 6;
            reply["tryAgainBanknotes"] = (int)FishingData["tryAgainBanknotes"];
            reply["fishId"] = (int)attempt["fish"]["fishId"];
            reply["sonarActive"] = false;
            reply["minigameMessage"] = "";
            return reply;
        }

        // [serial, status (0 caught, 1 got away, 2 retrieved), false]: a caught fish adds its
        // exp and silver; one that got away waits for a retry.
        [Handles("finishFishing")]
        private JsonNode FinishFishing(JsonArray args)
        {
            JsonObject done = attempt != null && (int)attempt["serialNumber"] == IntArg(args, 0) ? attempt : null;
            int status = IntArg(args, 1);
            attempt = status == 1 ? done : null;
            JsonObject caught = null;
            if (done != null && status == 0)
            {
                caught = (JsonObject)done["fish"].DeepClone();
                int fishId = (int)caught["fishId"], weight = (int)caught["fishWeight"], best;
                bool known = bestWeights.TryGetValue(fishId, out best);
                caught["isFishTypePlayerRecord"] = !known;
                caught["isFishWeightPlayerRecord"] = known && weight > best;
                if (!known || weight > best) bestWeights[fishId] = weight;
                JsonObject kind = (JsonObject)FishingData["fish"][fishId.ToString()];
                Credit("silver", (int)kind["silver"]);
                AddExp((int)kind["exp"]);
            }
            return WithPlayer(Repo(new JsonObject { ["caughtFish"] = caught, ["lastFishing"] = status == 1 && done != null ? done["fish"].DeepClone() : null }));
        }

        // Each full promotionExp is a level.
        private void AddExp(int exp)
        {
            player["exp"] = (int)player["exp"] + exp;
            while ((int)player["exp"] >= (int)player["promotionExp"])
            {
                player["exp"] = (int)player["exp"] - (int)player["promotionExp"];
                player["level"] = (int)player["level"] + 1;
            }
        }

        // [null]: the fish that got away, on the same serial with new parameters, for the retry
        // price in gold (free: nothing); null when there is none or the player cannot pay.
        [Handles("repeatFishing", "repeatFishingFree")]
        private JsonNode RepeatFishing(string method, JsonArray args)
        {
            if (attempt == null || (method == "repeatFishing" && !Pay("gold", (int)FishingData["tryAgainBanknotes"])))
                return WithPlayer(Repo(null));
            return WithPlayer(Repo(MinigameParams()));
        }
    }
}
