// Stand-in for the game's server: fishing (start, finish, retry) from fishing.json.
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        // The minigame's parameters, the retry price and each fish's weights and rewards.
        private JsonObject fishingData;
        // The attempt (serial, the fish on the hook with its weight, none if no fish takes this
        // gear); after the fish got away it waits for a retry.
        private JsonObject attempt;
        private int serialNumbers;
        private readonly Random fishRandom = new Random();

        private JsonObject FishingData
        {
            get { return fishingData ?? (fishingData = (JsonObject)Load("fishing.json")); }
        }

        // [fisheryId, rodId, reelId, lineId, hookId, baitId, lureId, [mode], null, false, magicFish]:
        // the gear, the magic fish and the fishery become the player's last; a bait is taken; the
        // fish is the magic one when the bait or lure is magic, else the next of the fishery's fish
        // for the mode.
        [Handles("startFishing")]
        private JsonNode StartFishing(JsonArray args)
        {
            string[] slots = { "lastRod", "lastReel", "lastLine", "lastHook", "lastBait", "lastLure" };
            for (int i = 0; i < slots.Length; i++) player[slots[i]] = LastGear(IntArg(args, i + 1));
            player["lastFisheryId"] = IntArg(args, 0);
            player["lastParametersForMagicItems"] = IntArg(args, 10);
            int baitId = IntArg(args, 5);
            if (baitId != 0 && !TakeFromBackpack(baitId, 1))
                return Repo(new JsonObject { ["serialNumber"] = 0, ["typeId"] = 8, ["message"] = "dto.exception.item.depleted" });
            if (baitId != 0) player["lastBait"] = LastGear(baitId);

            string mode = args[7] is JsonArray modes && modes.Count > 0 ? (string)modes[0] : "normal";
            JsonObject[] fishes = Fishery(IntArg(args, 0))["fishes"].AsArray().Cast<JsonObject>()
                .Where(f => f["fishType"].AsArray().Any(t => (string)t == mode)).ToArray();
            JsonObject magicItem = ShopItem(baitId != 0 ? baitId : IntArg(args, 6));
            JsonObject fish = fishes.FirstOrDefault(f => magicItem != null && (bool)magicItem["magic"] && (int)f["id"] == IntArg(args, 10))
                ?? (fishes.Length == 0 ? null : fishes[serialNumbers % fishes.Length]);
            JsonObject kind = fish == null ? null : (JsonObject)FishingData["fish"][fish["id"].ToString()];
            attempt = new JsonObject
            {
                ["serialNumber"] = ++serialNumbers,
                ["fish"] = fish == null ? null : new JsonObject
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

        // Without a fish nothing bites.
        private JsonObject MinigameParams()
        {
            JsonObject reply = (JsonObject)FishingData["minigame"].DeepClone();
            JsonNode fish = attempt["fish"];
            reply["serialNumber"] = (int)attempt["serialNumber"];
            reply["typeId"] = 6;
            reply["tryAgainBanknotes"] = (int)FishingData["tryAgainBanknotes"];
            reply["fishId"] = fish == null ? 0 : (int)fish["fishId"];
            if (fish == null) reply["t1"] = 1000000;
            reply["sonarActive"] = false;
            reply["minigameMessage"] = "";
            return reply;
        }

        // [serial, status (0 caught, 1 got away, 2 retrieved), false]: a caught fish adds its
        // exp, silver and points and becomes the player's catch of its kind if heavier; one that got
        // away waits for a retry.
        [Handles("finishFishing")]
        private JsonNode FinishFishing(JsonArray args)
        {
            JsonObject done = attempt != null && attempt["fish"] != null && (int)attempt["serialNumber"] == IntArg(args, 0) ? attempt : null;
            int status = IntArg(args, 1);
            attempt = status == 1 ? done : null;
            JsonObject caught = null;
            if (done != null && status == 0)
            {
                caught = (JsonObject)done["fish"].DeepClone();
                int fishId = (int)caught["fishId"];
                double weight = (int)caught["fishWeight"] / 1000.0;
                JsonArray catches = player["catches"] as JsonArray;
                if (catches == null) player["catches"] = catches = new JsonArray();
                JsonObject best = catches.OfType<JsonObject>().FirstOrDefault(c => (int)c["id"] == fishId);
                caught["isFishTypePlayerRecord"] = best == null;
                if (best == null) catches.Add(best = new JsonObject { ["id"] = fishId, ["weight"] = "0", ["stars"] = 0, ["pointsEarned"] = 0, ["training"] = null });
                caught["isFishWeightPlayerRecord"] = weight > double.Parse((string)best["weight"], CultureInfo.InvariantCulture);
                if ((bool)caught["isFishWeightPlayerRecord"]) best["weight"] = weight.ToString("0.000", CultureInfo.InvariantCulture);
                JsonObject kind = (JsonObject)FishingData["fish"][fishId.ToString()];
                best["pointsEarned"] = Math.Min(100, (int)best["pointsEarned"] + (int)kind["points"]);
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
