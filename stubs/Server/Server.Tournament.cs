// Stand-in for the game's server: the tournament (its entrants' points and best weights, joining it,
// and the player's catches while he takes part).
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        // tournament.json: the entrants, each with his points and best weight in grams.
        private JsonObject tournament;

        private JsonArray Entrants
        {
            get { tournament ??= (JsonObject)Load("tournament.json"); return tournament["people"].AsArray(); }
        }

        private JsonObject MyEntry
        {
            get { return Entrants.OfType<JsonObject>().FirstOrDefault(p => IsMe((string)p["portalId"])); }
        }

        // GetTournamentInfoDTO: the entrants by points, best first, with their profiles' names,
        // levels and countries, the weight in kg; and whether the player takes part.
        [Handles("getRankingRoom")]
        private JsonNode GetRankingRoom(JsonArray args)
        {
            var people = new JsonArray();
            foreach (JsonObject entry in Entrants.OfType<JsonObject>().OrderByDescending(p => (int)p["points"]))
            {
                string id = (string)entry["portalId"];
                JsonObject person = Profile(IsMe(id) ? caller : Account(id), IsMe(id));
                person["place"] = people.Count + 1;
                person["points"] = (int)entry["points"];
                person["weight"] = (int.Parse((string)entry["weight"]) / 1000.0).ToString("0.000", CultureInfo.InvariantCulture);
                people.Add(person);
            }
            return Repo(new JsonObject { ["people"] = people, ["participating"] = MyEntry != null });
        }

        // The player enters with no points and no fish (once), and gets the ranking.
        [Handles("participateInRoomRanking2")]
        private JsonNode ParticipateInRoomRanking(JsonArray args)
        {
            if (MyEntry == null) Entrants.Add(new JsonObject { ["portalId"] = (string)caller["id"], ["points"] = 0, ["weight"] = "0" });
            return GetRankingRoom(args);
        }

        // A fish caught while the player takes part adds its points and becomes his weight if heavier.
        [SideFields]
        private void TournamentCatch(string method, JsonObject reply)
        {
            JsonObject caught = method == "finishFishing" ? reply["repository"]["caughtFish"] as JsonObject : null;
            JsonObject me = caught == null ? null : MyEntry;
            if (me == null) return;
            me["points"] = (int)me["points"] + (int)FishingData["fish"][((int)caught["fishId"]).ToString()]["points"];
            me["weight"] = Math.Max(int.Parse((string)me["weight"]), (int)caught["fishWeight"]).ToString();
        }
    }
}
