// Stand-in for the game's server: fisheries (general info, refresh, buy-in pass) and the player's access to them.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        // Fisheries opened to the player by a pass.
        private readonly HashSet<int> openedFisheries = new HashSet<int>();
        // Whether each fishery was open to the player when he was last told, so a change is sent once.
        private readonly Dictionary<int, bool> toldOpen = new Dictionary<int, bool>();
        // The current content (part of day) of each fishery that has several.
        private readonly Dictionary<int, int> contentIndex = new Dictionary<int, int>();

        /// <summary>
        /// The fishery with its fish as the player caught them (player "catches": id, weight in kg as
        /// text, stars, pointsEarned, training); each fish counts up to 100 points.
        /// </summary>
        [Handles("getFisheryGeneralInfo")]
        private JsonNode GetFisheryGeneralInfo(JsonArray args)
        {
            JsonObject fishery = Fishery(IntArg(args, 0));
            if (fishery == null) return FisheryNotFound();
            JsonArray catches = player["catches"] as JsonArray ?? new JsonArray();
            var fish = new JsonArray();
            int points = 0;
            foreach (JsonNode f in (JsonArray)fishery["fishes"])
            {
                JsonNode caught = catches.FirstOrDefault(c => (int)c["id"] == (int)f["id"]);
                int earned = caught == null ? 0 : (int)caught["pointsEarned"];
                points += earned;
                fish.Add(new JsonObject
                {
                    ["id"] = (int)f["id"],
                    ["weight"] = caught == null ? "" : (string)caught["weight"],
                    ["stars"] = caught == null ? 0 : (int)caught["stars"],
                    ["pointsEarned"] = earned,
                    ["pointsLimit"] = 100,
                    ["training"] = Training((int)f["id"]) ?? (caught == null || caught["training"] == null ? null : caught["training"].DeepClone())
                });
            }
            return Repo(new JsonObject
            {
                ["fishery"] = fishery,
                ["fish"] = fish,
                ["recomended"] = new JsonArray(),
                ["points"] = new JsonObject { ["current"] = points, ["total"] = 100 * fish.Count },
                ["pointsEarned"] = points,
                ["pointsLimit"] = 100 * fish.Count
            });
        }

        /// <summary>Asked when the next content is due: it becomes the current one.</summary>
        [Handles("refreshFishery")]
        private JsonNode RefreshFishery(JsonArray args)
        {
            int id = IntArg(args, 0);
            JsonObject fishery = Fishery(id);
            if (fishery == null) return FisheryNotFound();
            if (FisheryData(id)["contents"] == null) return Repo(fishery);
            contentIndex[id] = ContentIndex(id) + 1;
            return Repo(Fishery(id));
        }

        /// <summary>
        /// The buy-in: takes the fishery's levelGold and opens it, and the player goes there; false
        /// (nothing taken) without a buy-in or with too little gold.
        /// </summary>
        [Handles("obtainFisheryPass")]
        private JsonNode ObtainFisheryPass(JsonArray args)
        {
            int id = IntArg(args, 0);
            JsonObject fishery = FisheryData(id);
            bool paid = fishery != null && (int)fishery["levelGold"] > 0 && Pay("gold", (int)fishery["levelGold"]);
            if (paid)
            {
                openedFisheries.Add(id);
                player["lastFisheryId"] = id;
                player["currentFisheryId"] = id;
            }
            return WithPlayer(Repo(new JsonObject { ["status"] = paid }));
        }

        /// <summary>
        /// The fisheries in the initial data as the player sees them; once he has them, later replies
        /// carry the fisheries whose access has changed since ("fisheries").
        /// </summary>
        [SideFields]
        private void FisheryFields(string method, JsonObject reply)
        {
            bool initial = method == "getInitialData";
            if (!initial && toldOpen.Count == 0) return;
            var all = new JsonArray();
            var changed = new JsonArray();
            foreach (JsonNode data in (JsonArray)initialData["fisheries"])
            {
                JsonObject fishery = Fishery((int)data["id"]);
                bool open = (bool)fishery["activeForPlayer"], told;
                if (!toldOpen.TryGetValue((int)data["id"], out told) || told != open) changed.Add(fishery.DeepClone());
                toldOpen[(int)data["id"]] = open;
                all.Add(fishery);
            }
            if (initial) reply["repository"]["fisheries"] = all;
            else if (changed.Count > 0) reply["fisheries"] = changed;
        }

        private static JsonObject FisheryNotFound()
        {
            return new JsonObject { ["faultCode"] = 3, ["faultString"] = "dto.exception.fishery.notFound" };
        }

        private JsonObject FisheryData(int id)
        {
            return ((JsonArray)initialData["fisheries"]).OfType<JsonObject>().FirstOrDefault(f => (int)f["id"] == id);
        }

        /// <summary>
        /// A copy of the fishery as the player sees it: open when opened for him by a pass, or when he
        /// has its level and holds one of its licences and its vehicle, if it asks for them (items
        /// bought go to the backpack); its current content and the next one
        /// ("arrival": seconds until it comes) from its "contents".
        /// </summary>
        private JsonObject Fishery(int id)
        {
            JsonObject data = FisheryData(id);
            if (data == null) return null;
            var fishery = (JsonObject)data.DeepClone();
            bool needLevel = (int)data["level"] > (int)player["level"] && !openedFisheries.Contains(id);
            JsonArray licences = (JsonArray)data["licences"];
            bool needItem = licences.Count > 0 && !licences.Any(licence => Held((int)licence) > 0) && !LicenceRunning(id) || (int)data["vehicle"] != 0 && Held((int)data["vehicle"]) == 0;
            fishery["playerNeedLevel"] = needLevel;
            fishery["activeForPlayer"] = openedFisheries.Contains(id) || !needLevel && !needItem;
            JsonArray contents = fishery["contents"] as JsonArray;
            fishery.Remove("contents");
            if (contents == null) return fishery;
            JsonObject current = (JsonObject)contents[ContentIndex(id) % contents.Count].DeepClone();
            JsonObject closest = (JsonObject)contents[(ContentIndex(id) + 1) % contents.Count].DeepClone();
            closest["arrival"] = current["duration"].DeepClone();
            current["arrival"] = 0;
            current.Remove("duration");
            closest.Remove("duration");
            fishery["currentContent"] = current;
            fishery["closestContent"] = closest;
            fishery["img_url"] = (string)current["image"];
            return fishery;
        }

        private int ContentIndex(int id)
        {
            int index;
            return contentIndex.TryGetValue(id, out index) ? index : 0;
        }
    }
}
