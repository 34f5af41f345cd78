// Stand-in for the game's server: fisheries (general info, refresh).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        [Handles("getFisheryGeneralInfo", "refreshFishery")]
        private JsonNode GetFisheryGeneralInfo(string method, JsonArray args)
        {
            JsonObject fishery = Fishery(IntArg(args, 0));
            if (fishery == null) return new JsonObject { ["faultCode"] = 3, ["faultString"] = "dto.exception.fishery.notFound" };
            if (method == "refreshFishery") return Repo(fishery.DeepClone());
            var fish = new JsonArray();
            foreach (JsonNode f in (JsonArray)fishery["fishes"]) fish.Add(new JsonObject { ["id"] = (int)f["id"], ["training"] = Training((int)f["id"]) });
            return Repo(new JsonObject
            {
                ["fishery"] = fishery.DeepClone(),
                ["fish"] = fish,
                ["recomended"] = new JsonArray(),
                ["points"] = new JsonObject { ["current"] = 0, ["total"] = 100 },
                ["pointsEarned"] = 0,
                ["pointsLimit"] = 100
            });
        }

        private JsonObject Fishery(int id)
        {
            return ((JsonArray)initialData["fisheries"]).OfType<JsonObject>().FirstOrDefault(f => (int)f["id"] == id);
        }
    }
}
