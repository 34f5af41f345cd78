// Stand-in for the game's server: gold packs and store purchases (never confirmed as paid).
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        [Handles("getGoldpacks")]
        private JsonNode GetGoldpacks(JsonArray args)
        {
            return Repo(new JsonObject { ["goldpacks"] = new JsonArray(), ["subscriptions"] = new JsonArray() });
        }

        [Handles("portal:confirmPurchase")]
        private JsonNode ConfirmPurchase(JsonArray args)
        {
            return new JsonObject { ["status"] = false, ["statuses"] = new JsonArray() };
        }
    }
}
