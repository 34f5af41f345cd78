// Stand-in for the game's server: the main screen's messages (initial data, profile, refresh, news).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        [Handles("getInitialData")]
        private JsonNode GetInitialData(JsonArray args)
        {
            var repo = (JsonObject)initialData.DeepClone();
            repo["profile"] = player.DeepClone();
            return new JsonObject { ["repository"] = repo };
        }

        [Handles("getPlayerInfo")]
        private JsonNode GetPlayerInfo(JsonArray args)
        {
            return Repo(player.DeepClone());
        }

        [Handles("refreshMessages")]
        private JsonNode RefreshMessages(JsonArray args)
        {
            var reply = new JsonObject();
            if (pendingMessages.Count > 0)
            {
                reply["oneOnOneMessages"] = new JsonArray(pendingMessages.Select(m => m.DeepClone()).ToArray());
                pendingMessages.Clear();
            }
            return reply;
        }

        [Handles("newsRead")]
        private JsonNode NewsRead(JsonArray args)
        {
            return Repo(initialData["news"].DeepClone());
        }

        [Handles("reportApps")]
        private JsonNode ReportApps(JsonArray args)
        {
            return Repo(new JsonObject { ["success"] = true });
        }
    }
}
