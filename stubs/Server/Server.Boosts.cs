// Stand-in for the game's server: boosts (buffs) and nets.
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        [Handles("getBuffs")]
        private JsonNode GetBuffs(JsonArray args)
        {
            var buffs = new JsonObject { ["now"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
            foreach (string b in new[] { "net", "food", "xp", "strength", "clubStrength", "quickcatch", "licence", "sonar" })
                buffs[b] = null;
            return Repo(buffs);
        }
    }
}
