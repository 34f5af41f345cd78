// Stand-in for the game's server: the personal messages waiting for the player, and his magazines
// (shop items that he holds in his backpack; opening one shows its pages, closing it uses it up).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        // From messages.json: "pending", the messages that wait for the player; "owned", the
        // magazines that he starts with (item id -> amount); "magazines", what each one shows.
        private JsonArray magazines;

        private JsonArray Magazines
        {
            get
            {
                if (magazines == null)
                {
                    JsonObject data = (JsonObject)Load("messages.json");
                    foreach (JsonNode message in (JsonArray)data["pending"]) QueueMessage((JsonObject)message.DeepClone());
                    foreach (KeyValuePair<string, JsonNode> owned in (JsonObject)data["owned"]) AddToBackpack(int.Parse(owned.Key), (int)owned.Value);
                    magazines = (JsonArray)data["magazines"];
                }
                return magazines;
            }
        }

        private IEnumerable<JsonNode> HeldMagazines
        {
            get { return Magazines.Where(m => Held((int)m["id"]) > 0); }
        }

        // The count of magazines held rides on the initial data and on each refresh.
        [SideFields]
        private void MagazinesField(string method, JsonObject reply)
        {
            int amount = HeldMagazines.Sum(m => Held((int)m["id"]));
            if (method == "getInitialData" || method == "refreshMessages")
                reply["magazines"] = new JsonObject { ["amount"] = amount };
        }

        [Handles("openMagazine")]
        private JsonNode OpenMagazine(JsonArray args)
        {
            JsonNode magazine = HeldMagazines.FirstOrDefault();
            if (magazine == null) return new JsonObject { ["faultCode"] = 4, ["faultString"] = "fls.feedback.error.subject" };
            return Repo(magazine.DeepClone());
        }

        // [id]: the magazine has been read; one of that id is used up and counts in the magazine events.
        [Handles("closeMagazine")]
        private JsonNode CloseMagazine(JsonArray args)
        {
            int id = IntArg(args, 0);
            if (TakeFromBackpack(id, 1)) CountMagazine(id);
            return Repo(new JsonObject { ["id"] = id });
        }
    }
}
