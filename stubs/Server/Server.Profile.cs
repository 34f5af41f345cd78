// Stand-in for the game's server: player profiles (stats, badges, album, trophies, talents) and the
// rankings. The logged-in player's own part is in profile.json ("me") and his catches (player.json),
// the other players' in accounts.json and the anglers' in clubs.json ("stats").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        private JsonObject profileData;

        private JsonObject ProfileData
        {
            get { return profileData ?? (profileData = (JsonObject)Load("profile.json")); }
        }

        private JsonObject MyStats { get { return (JsonObject)ProfileData["me"]; } }
        private JsonObject Talents { get { return (JsonObject)ProfileData["talents"]; } }

        private bool IsMe(string id)
        {
            return id == (string)caller["id"];
        }

        // Another player's account, or one of the anglers of clubs.json.
        private JsonObject Account(string id)
        {
            return accounts.OfType<JsonObject>().FirstOrDefault(a => (string)a["id"] == id) ?? ClubPlayer(id);
        }

        // The players the rankings know: the logged-in one and every other account.
        private IEnumerable<string> PlayerIds()
        {
            return new[] { (string)caller["id"] }.Concat(accounts.Select(a => (string)a["id"]).Where(id => !IsMe(id)));
        }

        private int Level(string id)
        {
            JsonObject acc = Account(id);
            return IsMe(id) || acc == null || acc["level"] == null ? (int)player["level"] : (int)acc["level"];
        }

        private JsonObject Stats(string id)
        {
            return IsMe(id) ? MyStats : (JsonObject)Account(id)?["stats"];
        }

        private JsonObject FishItem(int fishId)
        {
            return ((JsonArray)initialData["fisheries"]).SelectMany(f => (JsonArray)f["fishes"])
                .OfType<JsonObject>().First(f => (int)f["id"] == fishId);
        }

        // The album points: the own profile's, or those of another player's account.
        private int Points(string id)
        {
            return IsMe(id) ? int.Parse((string)player["pointsEarned"]) : (int?)Account(id)["pointsEarned"] ?? 0;
        }

        private static double Kilograms(JsonNode weight)
        {
            return double.Parse((string)weight, CultureInfo.InvariantCulture);
        }

        // PlayerAvatarDTO: the social part is filled in by the client from the portal's profiles.
        private JsonObject Avatar(string id)
        {
            return new JsonObject
            {
                ["portalId"] = id, ["level"] = Level(id).ToString(), ["countryCode"] = "pl",
                ["elo"] = IsMe(id) ? (int)player["elo"] : (int)Stats(id)["elo"],
                ["pointsEarned"] = Points(id), ["social"] = new JsonObject()
            };
        }

        private JsonArray Catches()
        {
            return player["catches"] as JsonArray ?? new JsonArray();
        }

        private JsonNode Heaviest()
        {
            return Catches().OrderByDescending(c => Kilograms(c["weight"])).FirstOrDefault();
        }

        // ProfileDTO: the own profile, whose fish is his heaviest catch, or another player's from his
        // account; bestFish is the item of that fish.
        private JsonObject ProfileOf(string id)
        {
            JsonObject profile;
            if (IsMe(id))
            {
                profile = (JsonObject)player.DeepClone();
                JsonNode heaviest = Heaviest();
                profile["fish"] = heaviest == null ? null : new JsonObject { ["id"] = (int)heaviest["id"], ["weight"] = (string)heaviest["weight"] };
            }
            else
            {
                JsonObject stats = Stats(id);
                profile = new JsonObject { ["level"] = Level(id), ["pointsEarned"] = Points(id).ToString() };
                foreach (string key in new[] { "rankName", "elo", "fish" }) profile[key] = stats[key].DeepClone();
            }
            if (profile["fish"] != null) profile["bestFish"] = FishItem((int)profile["fish"]["id"]).DeepClone();
            return profile;
        }

        // [{id_str, id}, ...] of every continent of the album.
        private JsonArray AlbumContinents()
        {
            return new JsonArray(ProfileData["albumContinents"].AsArray()
                .Select(c => (JsonNode)new JsonObject { ["id_str"] = c["id_str"].DeepClone(), ["id"] = c["id"].DeepClone() }).ToArray());
        }

        // [playerId]: PlayerStatsDTO; talents only for the own profile.
        [Handles("getPlayerStats")]
        private JsonNode GetPlayerStats(JsonArray args)
        {
            string id = StringArg(args, 0);
            if (Stats(id) == null) return new JsonObject { ["faultCode"] = 4, ["faultString"] = "dto.exception.player.notFound" };
            return Repo(PlayerStats(id));
        }

        private JsonObject PlayerStats(string id)
        {
            return new JsonObject
            {
                ["player"] = ProfileOf(id),
                ["badges"] = Stats(id)["badges"].DeepClone(),
                ["trophies"] = TrophiesOf(id),
                ["talents"] = IsMe(id) ? MyTalents() : null,
                ["album"] = AlbumContinents()
            };
        }

        // ---- Album ----

        // [0, playerId]: AlbumMainPageDTO; [continentId, playerId]: the continent's fish with the
        // player's progress (AlbumContinentFishDTO); [-1, playerId]: the fish in training. Each
        // fish's training is the running one, as the fisheries answer it.
        [Handles("getAlbumPage")]
        private JsonNode GetAlbumPage(JsonArray args)
        {
            int page = IntArg(args, 0);
            string id = StringArg(args, 1);
            JsonObject album = (JsonObject)Stats(id)["album"];
            if (page == 0)
            {
                JsonObject main = new JsonObject
                {
                    ["points"] = Points(id),
                    ["place"] = album["place"].DeepClone(), ["percentage"] = album["percentage"].DeepClone(),
                    ["rares"] = new JsonArray(album["rares"].AsArray().Select(f => (JsonNode)new JsonObject { ["id"] = (int)f }).ToArray())
                };
                return Repo(main);
            }
            // The own album's fish are his catches.
            JsonArray caught = IsMe(id) ? new JsonArray(Catches().Select(c => (JsonNode)new JsonObject
            {
                ["id"] = c["id"].DeepClone(), ["weight"] = c["weight"].DeepClone(), ["stars"] = c["stars"].DeepClone(),
                ["pointsEarned"] = c["pointsEarned"].DeepClone(), ["pointsLimit"] = 100, ["training"] = c["training"]?.DeepClone()
            }).ToArray()) : album["fish"].AsArray();
            var fish = new JsonArray();
            foreach (JsonNode continent in ProfileData["albumContinents"].AsArray().Where(c => page == -1 || (int)c["id"] == page))
                foreach (JsonNode fishery in continent["fisheries"].AsArray())
                    foreach (JsonNode item in Fishery((int)fishery)["fishes"].AsArray())
                    {
                        int fishId = (int)item["id"];
                        JsonNode progress = caught.FirstOrDefault(f => (int)f["id"] == fishId);
                        JsonObject shown = progress != null ? (JsonObject)progress.DeepClone()
                            : new JsonObject { ["id"] = fishId, ["pointsEarned"] = 0, ["pointsLimit"] = 100, ["stars"] = 0, ["weight"] = "0" };
                        JsonNode training = Training(fishId);
                        if (training != null) shown["training"] = training;
                        if (page != -1 || shown["training"] != null) fish.Add(shown);
                    }
            return Repo(fish);
        }

        // ---- Trophies ----

        private JsonObject TrophiesOf(string id)
        {
            JsonObject own = (JsonObject)Stats(id)["trophies"];
            int limit = (int)own["limit"];
            var trophies = new JsonArray(own["trophies"].AsArray().Select(t => t == null ? null
                : (JsonNode)new JsonObject { ["fish"] = FishItem((int)t["fish"]).DeepClone(), ["weight"] = t["weight"].DeepClone() }).ToArray());
            JsonNode next = IsMe(id) ? ProfileData["trophyTiers"].AsArray().FirstOrDefault(t => (int)t["limit"] > limit) : null;
            return new JsonObject { ["limit"] = limit, ["trophies"] = trophies, ["next"] = next == null ? null : next.DeepClone() };
        }

        [Handles("getMyTrophies")]
        private JsonNode GetMyTrophies(JsonArray args)
        {
            return Repo(TrophiesOf((string)caller["id"]));
        }

        // [fishId, fisheryId, weight, slot]: the fish goes into that slot (replacing what was there).
        [Handles("addTrophy")]
        private JsonNode AddTrophy(JsonArray args)
        {
            JsonObject own = (JsonObject)MyStats["trophies"];
            JsonArray trophies = own["trophies"].AsArray();
            int slot = IntArg(args, 3);
            if (slot < 0 || slot >= (int)own["limit"]) return Repo(TrophiesOf((string)caller["id"]));
            while (trophies.Count <= slot) trophies.Add(null);
            trophies[slot] = new JsonObject { ["fish"] = IntArg(args, 0), ["weight"] = IntArg(args, 2) };
            return Repo(TrophiesOf((string)caller["id"]));
        }

        // [tierId, gold]: takes the next tier's gold and raises the limit; refused (nothing taken)
        // for another tier or without the gold.
        [Handles("buyMoreTrophies")]
        private JsonNode BuyMoreTrophies(JsonArray args)
        {
            JsonObject trophies = TrophiesOf((string)caller["id"]);
            JsonNode next = trophies["next"];
            if (next != null && (int)next["id"] == IntArg(args, 0) && Pay("gold", (int)next["gold"]))
            {
                MyStats["trophies"]["limit"] = (int)next["limit"];
                trophies = TrophiesOf((string)caller["id"]);
            }
            return WithPlayer(Repo(trophies));
        }

        // ---- Talents ----

        private JsonObject MyTalents()
        {
            JsonObject talents = (JsonObject)Talents.DeepClone();
            JsonObject levels = (JsonObject)(Talents["mine"] ?? new JsonObject());
            talents["mine"] = new JsonArray(levels.Select(l => (JsonNode)new JsonObject { ["talentId"] = int.Parse(l.Key), ["level"] = (int)l.Value }).ToArray());
            return talents;
        }

        private IEnumerable<JsonObject> Paths()
        {
            return Talents["all"].AsArray().Cast<JsonObject>();
        }

        private int TalentLevel(int talentId)
        {
            JsonNode level = Talents["mine"]?[talentId.ToString()];
            return level == null ? 0 : (int)level;
        }

        private JsonObject StatsReply()
        {
            return WithPlayer(Repo(PlayerStats((string)caller["id"])));
        }

        // [groupId]: an available path becomes the selected one, the others are disabled until it
        // is completed.
        [Handles("chooseTalentGroup")]
        private JsonNode ChooseTalentGroup(JsonArray args)
        {
            JsonObject chosen = Paths().FirstOrDefault(p => (int)p["groupId"] == IntArg(args, 0));
            if (chosen == null || (string)chosen["status"] != "available") return Repo(null);
            foreach (JsonObject path in Paths().Where(p => (string)p["status"] == "available")) path["status"] = "disabled";
            chosen["status"] = "selected";
            return StatsReply();
        }

        // [talentId]: the next level of a talent of the selected path, for its cost in talent
        // points; once every talent of the path is at its last level the path is completed and the
        // other paths are available again.
        [Handles("buyNextLevelOfTalent")]
        private JsonNode BuyNextLevelOfTalent(JsonArray args)
        {
            int talentId = IntArg(args, 0);
            JsonObject path = Paths().FirstOrDefault(p => (string)p["status"] == "selected"
                && p["talents"].AsArray().Any(t => (int)t["talentId"] == talentId));
            if (path == null) return Repo(null);
            JsonArray levels = path["talents"].AsArray().First(t => (int)t["talentId"] == talentId)["levels"].AsArray();
            int level = TalentLevel(talentId);
            if (level >= levels.Count || !Pay("talentPoints", (int)levels[level]["cost"])) return Repo(null);
            if (Talents["mine"] == null) Talents["mine"] = new JsonObject();
            Talents["mine"][talentId.ToString()] = level + 1;
            if (path["talents"].AsArray().All(t => TalentLevel((int)t["talentId"]) >= t["levels"].AsArray().Count))
            {
                path["status"] = "completed";
                foreach (JsonObject other in Paths().Where(p => (string)p["status"] == "disabled")) other["status"] = "available";
            }
            return StatsReply();
        }

        // Takes the reset's gold, gives back the talent points spent and makes every path available.
        [Handles("resetTalents")]
        private JsonNode ResetTalents(JsonArray args)
        {
            if (!Pay("gold", (int)Talents["reset"]["gold"])) return Repo(null);
            foreach (JsonObject path in Paths())
            {
                foreach (JsonNode talent in path["talents"].AsArray())
                    Credit("talentPoints", talent["levels"].AsArray().Take(TalentLevel((int)talent["talentId"])).Sum(l => (int)l["cost"]));
                path["status"] = "available";
            }
            Talents["mine"] = new JsonObject();
            return StatsReply();
        }

        // ---- Rankings ----

        // The level buckets of the initial data as BucketDescDTOs, the one that holds the level
        // selected.
        private JsonArray Buckets(int level, out int min, out int max)
        {
            JsonArray levelBuckets = initialData["buckets"]["level"].AsArray();
            JsonNode mine = levelBuckets.LastOrDefault(b => (int)b["since"] <= level) ?? levelBuckets[0];
            min = (int)mine["since"];
            int index = levelBuckets.IndexOf(mine);
            max = index + 1 < levelBuckets.Count ? (int)levelBuckets[index + 1]["since"] : int.MaxValue;
            return new JsonArray(levelBuckets.Select(b => (JsonNode)new JsonObject
            {
                ["bucketName"] = b["name"].DeepClone(), ["bucketMinLevel"] = b["since"].DeepClone(), ["selected"] = b == mine
            }).ToArray());
        }

        private IEnumerable<string> InBucket(int min, int max)
        {
            return PlayerIds().Where(id => Level(id) >= min && Level(id) < max);
        }

        // [level, todays]: the level's bucket, its players by the weight of the day's ranked fish.
        [Handles("getLevelRank")]
        private JsonNode GetLevelRank(JsonArray args)
        {
            int min, max;
            JsonArray buckets = Buckets(IntArg(args, 0), out min, out max);
            string day = args.Count > 1 && args[1] != null && (bool)args[1] ? "today" : "yesterday";
            int place = 0;
            var players = new JsonArray();
            foreach (string id in InBucket(min, max).OrderByDescending(id => (int)Stats(id)["rank"][day]["weight"]))
            {
                JsonObject row = Avatar(id);
                row["fisheryId"] = 1;
                row["weight"] = Stats(id)["rank"][day]["weight"].DeepClone();
                row["points"] = Stats(id)["rank"][day]["points"].DeepClone();
                row["place"] = ++place;
                players.Add(row);
            }
            return Repo(new JsonObject
            {
                ["name"] = buckets.First(b => (bool)b["selected"])["bucketName"].DeepClone(),
                ["rankFish"] = new JsonObject { ["id"] = ProfileData["levelRank"]["rankFish"][day].DeepClone() },
                ["minLvl"] = min, ["players"] = players, ["buckets"] = buckets,
                ["rewards"] = ProfileData["levelRank"]["rewards"].DeepClone()
            });
        }

        // [level]: the level's bucket, its players by album points, and the own row.
        [Handles("getAlbumRanking")]
        private JsonNode GetAlbumRanking(JsonArray args)
        {
            int min, max, place = 0;
            JsonArray buckets = Buckets(IntArg(args, 0), out min, out max);
            var players = new JsonArray();
            JsonObject me = null;
            foreach (string id in InBucket(min, max).OrderByDescending(Points))
            {
                JsonObject row = Avatar(id);
                row["points"] = Points(id);
                row["place"] = ++place;
                players.Add(row);
                if (IsMe(id)) me = (JsonObject)row.DeepClone();
            }
            return Repo(new JsonObject { ["players"] = players, ["me"] = me, ["buckets"] = buckets });
        }

        // The biggest fish of every player.
        [Handles("getFishRank")]
        private JsonNode GetFishRank(JsonArray args)
        {
            var biggest = new JsonArray();
            Func<string, int> grams = id => (int)Math.Round(Kilograms(ProfileOf(id)["fish"]["weight"]) * 1000);
            foreach (string id in PlayerIds().Where(id => ProfileOf(id)["fish"] != null).OrderByDescending(grams))
            {
                JsonObject row = Avatar(id);
                row["bestFish"] = ProfileOf(id)["bestFish"].DeepClone();
                row["weight"] = grams(id);
                row["fisheryId"] = 1;
                biggest.Add(row);
            }
            return Repo(new JsonObject { ["biggest"] = biggest });
        }

        // The initial data's friends are PlayerAvatarDTOs too: the client fills in their social part.
        [SideFields]
        private void FriendsSocial(string method, JsonObject reply)
        {
            if (method != "getInitialData") return;
            foreach (JsonObject friend in reply["repository"]["friends"].AsArray().Cast<JsonObject>())
                friend["social"] = new JsonObject();
        }
    }
}
