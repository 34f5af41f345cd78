// Stand-in for the game's server: settings and support (error reports, the app rating vote).
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        [Handles("report")]
        private JsonNode Report(JsonArray args)
        {
            return new JsonObject();
        }

        [Handles("portal:registerPlayerVote")]
        private JsonNode RegisterPlayerVote(JsonArray args)
        {
            return new JsonObject { ["status"] = false };
        }
    }
}
