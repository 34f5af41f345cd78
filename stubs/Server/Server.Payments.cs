// Stand-in for the game's server: gold packs, store purchases of packs and offers (never confirmed
// as paid unless a test says so), the club bonus of a bought pack, and the ads' settings, placements
// and rewards.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        /// <summary>Test switch: confirmPurchase finds the store's purchases paid. Off, none is.</summary>
        public bool PurchasesPaid;

        // From payments.json: "goldpacks", the packs on sale (id = the store's product id);
        // "clubBonusPrizes", the shop items that the cards of a pack's club bonus hold; "adReward",
        // what a watched rewarded ad gives, up to "adsPerDay" times a day.
        private JsonObject paymentsData;
        private int clubBonusesOwed;
        private bool creditedByPurchase;
        private readonly JsonArray adPlacements = new JsonArray();
        private long adWatchesDay;
        private int adWatches;

        private JsonObject PaymentsData
        {
            get { return paymentsData ?? (paymentsData = (JsonObject)Load("payments.json")); }
        }

        /// <summary>Each ad placement that the client tried: [shown, source].</summary>
        public JsonArray AdPlacements
        {
            get { lock (gate) return (JsonArray)adPlacements.DeepClone(); }
        }

        [Handles("getGoldpacks")]
        private JsonNode GetGoldpacks(JsonArray args)
        {
            return Repo(new JsonObject { ["goldpacks"] = PaymentsData["goldpacks"].DeepClone(), ["subscriptions"] = new JsonArray() });
        }

        // [receipt {product_id, receipt}, price, currency, provider]: the pack is credited once paid,
        // and a one-on-one "purchase" message tells of it (with its club bonus, if it has one).
        [Handles("portal:confirmPurchase")]
        private JsonNode ConfirmPurchase(JsonArray args)
        {
            string productId = args.Count > 0 && args[0] is JsonObject receipt ? (string)receipt["product_id"] : null;
            JsonObject pack = ((JsonArray)PaymentsData["goldpacks"]).OfType<JsonObject>().FirstOrDefault(p => (string)p["id"] == productId);
            // An offer (mainscreen.json) is sold under its id and credits its reward.
            JsonObject offer = ((JsonArray)MainScreenData["offers"]).OfType<JsonObject>().FirstOrDefault(o => (string)o["id"] == productId);
            string status = pack == null && offer == null ? "unknown" : PurchasesPaid ? "ok" : "unpaid";
            if (status == "ok" && offer != null)
            {
                Grant((JsonObject)offer["reward"]);
                creditedByPurchase = true;
            }
            else if (status == "ok")
            {
                string currency = pack["gems"] != null ? "gems" : "gold";
                Credit(currency, (int)pack[currency]);
                creditedByPurchase = true;
                bool bonus = pack["clubBonus"] != null;
                if (bonus) clubBonusesOwed++;
                QueueMessage(new JsonObject { ["type"] = "purchase", ["purchase"] = currency == "gems" ? "gempack" : "goldpack", ["amount"] = (int)pack[currency], ["bonus"] = bonus });
            }
            return new JsonObject { ["statuses"] = new JsonArray(new JsonObject { ["status"] = status, ["product_id"] = productId }) };
        }

        // The player's new amounts ride on the next reply after a purchase credited them.
        [SideFields]
        private void PlayerAfterPurchase(string method, JsonObject reply)
        {
            if (!creditedByPurchase) return;
            creditedByPurchase = false;
            if (!reply.ContainsKey("player")) WithPlayer(reply);
        }

        // The club bonus owed for a bought pack: one prize won (put in the backpack), the others
        // shown on the cards not picked. Nothing when no bonus is owed.
        [Handles("distributeClubBonus")]
        private JsonNode DistributeClubBonus(JsonArray args)
        {
            if (clubBonusesOwed == 0) return Repo(new JsonObject { ["won"] = null, ["other"] = new JsonArray() });
            clubBonusesOwed--;
            JsonNode[] prizes = ((JsonArray)PaymentsData["clubBonusPrizes"]).OrderBy(p => Random.Shared.Next()).Select(p => p.DeepClone()).ToArray();
            AddToBackpack((int)prizes[0]["id"], (int)prizes[0]["amount"]);
            return Repo(new JsonObject { ["won"] = prizes[0], ["other"] = new JsonArray(prizes.Skip(1).ToArray()) });
        }

        [Handles("adsEligibility")]
        private JsonNode AdsEligibility(JsonArray args)
        {
            return Repo(initialData["initSettings"]["ads"].DeepClone());
        }

        [Handles("adAttemptPlacement")]
        private JsonNode AdAttemptPlacement(JsonArray args)
        {
            adPlacements.Add(args.DeepClone());
            return Repo(new JsonObject { ["success"] = true });
        }

        [Handles("getAdRewards")]
        private JsonNode GetAdRewards(JsonArray args)
        {
            return Repo(PaymentsData["adReward"].DeepClone());
        }

        // [source, adId]: a rewarded ad is watched. Within the day's number its reward is credited
        // and told in a one-on-one "advertisement" message; available tells whether another is left.
        [Handles("adWatching")]
        private JsonNode AdWatching(JsonArray args)
        {
            if (adWatchesDay != Now() / 86400)
            {
                adWatchesDay = Now() / 86400;
                adWatches = 0;
            }
            int perDay = (int)PaymentsData["adsPerDay"];
            if (adWatches < perDay)
            {
                adWatches++;
                JsonObject reward = (JsonObject)PaymentsData["adReward"].DeepClone();
                Grant(reward);
                QueueMessage(new JsonObject { ["type"] = "advertisement", ["reward"] = reward });
            }
            return Repo(new JsonObject { ["available"] = adWatches < perDay });
        }
    }
}
