// Stand-in for the game's server: settings and support (error reports, the app rating vote).
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        // The error reports that the client sent: {provider, message, stack}.
        private readonly JsonArray reports = new JsonArray();

        public JsonArray Reports
        {
            get { lock (gate) return (JsonArray)reports.DeepClone(); }
        }

        [Handles("report")]
        private JsonNode Report(JsonArray args)
        {
            reports.Add(new JsonObject
            {
                ["provider"] = args.Count > 0 ? args[0]?.DeepClone() : null,
                ["message"] = args.Count > 1 ? args[1]?.DeepClone() : null,
                ["stack"] = args.Count > 2 ? args[2]?.DeepClone() : null
            });
            return new JsonObject();
        }

        // The first vote credits the vote award and marks the player as rated; later votes are refused.
        [Handles("portal:registerPlayerVote")]
        private JsonNode RegisterPlayerVote(JsonArray args)
        {
            JsonObject mobileApi = (JsonObject)initialData["mobileApi"];
            bool first = !(bool)mobileApi["ratedMobile"];
            if (first)
            {
                Credit("gold", (int)mobileApi["voteAward"]);
                mobileApi["ratedMobile"] = true;
            }
            return new JsonObject { ["status"] = first, ["player"] = new JsonObject { ["gold"] = Amount("gold") } };
        }
    }
}
