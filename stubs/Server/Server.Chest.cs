// Stand-in for the game's server: the treasure box (chest) on the main screen.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        private JsonObject mainScreenData;
        private int chestIndex;
        private long chestReadyAt;

        // The main screen's data (mainscreen.json): the chests in the order they come, the daily
        // bonus per day, the offers.
        private JsonObject MainScreenData
        {
            get { return mainScreenData ?? (mainScreenData = (JsonObject)Load("mainscreen.json")); }
        }

        // The chest to open now or next; null once every chest of the data is claimed.
        private JsonObject Chest()
        {
            return ((JsonArray)MainScreenData["treasureBox"]["chests"]).ElementAtOrDefault(chestIndex) as JsonObject;
        }

        [SideFields]
        private void TreasureBox(string method, JsonObject reply)
        {
            reply["treasureBox"] = Chest() == null ? null
                : new JsonObject { ["available"] = true, ["available_in"] = Math.Max(0, chestReadyAt - Now()) };
        }

        [Handles("getTreasureBoxReward")]
        private JsonNode GetTreasureBoxReward(JsonArray args)
        {
            return Repo(Chest() == null ? null : Chest().DeepClone());
        }

        // [isPremium]: the basic reward, and for a premium claim the premium one for its fee; then
        // the next chest's countdown starts. False when the chest is not ready or the fee not covered.
        [Handles("grantTreasureBoxReward")]
        private JsonNode GrantTreasureBoxReward(JsonArray args)
        {
            JsonObject chest = Chest();
            bool premium = args.Count > 0 && args[0] != null && args[0].ToString() == "true";
            JsonObject fee = chest == null ? null : chest["premium_fee"] as JsonObject;
            bool success = chest != null && chestReadyAt <= Now() && (!premium || fee != null && Pay((string)fee["resource"], (int)fee["amount"]));
            if (success)
            {
                Grant((JsonObject)chest["basic_reward"]);
                if (premium) Grant((JsonObject)chest["premium_reward"]);
                chestIndex++;
                chestReadyAt = Now() + (int)MainScreenData["treasureBox"]["cooldown"];
            }
            return WithPlayer(Repo(new JsonObject { ["success"] = success }));
        }

        // Credits a reward's currencies and puts its items (one unless an amount is given) in the backpack.
        private void Grant(JsonObject reward)
        {
            foreach (var currency in reward["currencies"] as JsonObject ?? new JsonObject()) Credit(currency.Key, (int)currency.Value);
            foreach (JsonNode item in reward["items"] as JsonArray ?? new JsonArray()) AddToBackpack((int)item["id"], (int?)item["amount"] ?? 1);
        }
    }
}
