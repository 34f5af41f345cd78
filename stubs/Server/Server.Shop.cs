// Stand-in for the game's server: the shop and the backpack.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        [Handles("buy")]
        private JsonNode Buy(JsonArray args)
        {
            Buy(IntArg(args, 0), args.Count > 1 && args[1] != null ? args[1].ToString() : "silver", Math.Max(1, IntArg(args, 2)));
            return new JsonObject { ["repository"] = player.DeepClone(), ["player"] = player.DeepClone() };
        }

        // Takes the price of one pack in the chosen currency; an equipped copy of the item gets the amount.
        private void Buy(int itemId, string currency, int amount)
        {
            JsonObject item = ((JsonArray)((JsonObject)initialData["shop"])["all"]).OfType<JsonObject>().FirstOrDefault(i => (int)i["id"] == itemId);
            if (item == null || item[currency] == null || player[currency] == null) return;
            if (!Pay(currency, (int)item[currency])) return;
            foreach (string slot in new[] { "lastRod", "lastLine", "lastHook", "lastReel", "lastBait", "lastLure" })
            {
                var eq = player[slot] as JsonObject;
                if (eq != null && (int)eq["id"] == itemId) eq["amount"] = (int)eq["amount"] + amount;
            }
        }
    }
}
