// Stand-in for the game's server: the personal messages waiting for the player and the magazines
// the player owns (open, close).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        // From messages.json: "pending", the messages that wait for the player, and "magazines", the
        // magazines owned, each the MagazineDTO that opening it shows.
        private JsonArray magazines;

        private JsonArray Magazines
        {
            get
            {
                if (magazines == null)
                {
                    JsonObject data = (JsonObject)Load("messages.json");
                    foreach (JsonNode message in (JsonArray)data["pending"]) QueueMessage((JsonObject)message.DeepClone());
                    magazines = (JsonArray)data["magazines"];
                }
                return magazines;
            }
        }

        // The count of magazines owned rides on the initial data and on each refresh.
        [SideFields]
        private void MagazinesField(string method, JsonObject reply)
        {
            JsonArray owned = Magazines;
            if (method == "getInitialData" || method == "refreshMessages")
                reply["magazines"] = new JsonObject { ["amount"] = owned.Count };
        }

        [Handles("openMagazine")]
        private JsonNode OpenMagazine(JsonArray args)
        {
            if (Magazines.Count == 0) return new JsonObject { ["faultCode"] = 4, ["faultString"] = "fls.feedback.error.subject" };
            return Repo(Magazines[0].DeepClone());
        }

        // Takes the read magazine out of those owned.
        [Handles("closeMagazine")]
        private JsonNode CloseMagazine(JsonArray args)
        {
            int id = IntArg(args, 0);
            JsonNode read = Magazines.FirstOrDefault(m => (int)m["id"] == id);
            if (read != null) Magazines.Remove(read);
            return Repo(new JsonObject { ["id"] = id });
        }
    }
}
