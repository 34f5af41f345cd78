// Stand-in for the game's server: clubs, their members, applications, chat, boosts and ranking.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        // clubs.json: the other anglers, the clubs (members, applications, shouts, the bonuses their
        // members shared), the anglers who apply to a club the player founds, boosts and ranking.
        private JsonObject clubsData;

        private JsonObject ClubsData
        {
            get
            {
                if (clubsData != null) return clubsData;
                clubsData = (JsonObject)Load("clubs.json");
                foreach (JsonObject shout in ClubList.SelectMany(c => c["shouts"].AsArray()).Cast<JsonObject>())
                {
                    shout["id"] = ++counter;
                    shout["ts"] = Now() - (int)shout["ago"];
                }
                return clubsData;
            }
        }

        private IEnumerable<JsonObject> ClubList
        {
            get { return ClubsData["clubs"].AsArray().Cast<JsonObject>(); }
        }

        private JsonObject Club(int id)
        {
            return ClubList.FirstOrDefault(c => (int)c["id"] == id);
        }

        private string Me
        {
            get { return (string)caller["id"]; }
        }

        private int MyClubId
        {
            get { return player["clubPersonal"] is JsonObject personal ? (int)personal["id"] : 0; }
        }

        private static JsonObject Member(JsonObject club, string id)
        {
            return club == null ? null : club["members"].AsArray().Cast<JsonObject>().FirstOrDefault(m => (string)m["id"] == id);
        }

        private bool LeadsClub(int clubId)
        {
            JsonObject me = MyClubId == clubId ? Member(Club(clubId), Me) : null;
            return me != null && (string)me["type"] == "leader";
        }

        // One of the other anglers of clubs.json, or null (the profile lookups also find them).
        private JsonObject ClubPlayer(string id)
        {
            return ClubsData["players"].AsArray().Cast<JsonObject>().FirstOrDefault(p => (string)p["id"] == id);
        }

        // A player as lists show him (PlayerAvatarDTO fields): the player himself or an angler of the data.
        private JsonObject ClubAvatar(string id)
        {
            JsonObject other = ClubPlayer(id);
            string name = other == null ? (string)player["name"] : (string)other["name"];
            string level = (other == null ? player["level"] : other["level"]).ToString();
            string country = other == null ? "pl" : (string)other["countryCode"];
            return new JsonObject
            {
                ["portalId"] = id, ["level"] = level, ["countryCode"] = country,
                ["social"] = new JsonObject { ["id"] = id, ["name"] = name, ["level"] = int.Parse(level), ["countryCode"] = country }
            };
        }

        private JsonObject Symbol(int symbolId)
        {
            return initialData["club"]["symbols"].AsArray().Cast<JsonObject>().First(s => (int)s["id"] == symbolId).DeepClone().AsObject();
        }

        private static JsonObject Front(JsonObject club)
        {
            var front = new JsonObject();
            foreach (string key in new[] { "id", "name", "description", "symbol", "type", "level", "prestige" }) front[key] = club[key].DeepClone();
            front["season"] = 1;
            front["members"] = new JsonObject { ["count"] = club["members"].AsArray().Count, ["limit"] = club["limit"].DeepClone() };
            return front;
        }

        private static JsonObject ClubListReply(IEnumerable<JsonObject> clubs)
        {
            return Repo(new JsonObject { ["clubs"] = new JsonArray(clubs.Select(c => (JsonNode)Front(c)).ToArray()), ["current_page"] = 1, ["prev_page"] = 0, ["next_page"] = 0 });
        }

        private static JsonObject Success(bool success)
        {
            return Repo(new JsonObject { ["success"] = success });
        }

        // The player becomes a member of the club; the bonuses its members shared reach him on refreshMessages.
        private void Join(JsonObject club, string type)
        {
            club["members"].AsArray().Add(new JsonObject { ["id"] = Me, ["type"] = type, ["points"] = 0, ["sent"] = 0, ["received"] = 0 });
            player["clubInfo"] = new JsonObject { ["id"] = club["id"].DeepClone(), ["name"] = club["name"].DeepClone(), ["symbol"] = Symbol((int)club["symbol"]) };
            player["clubPersonal"] = new JsonObject
            {
                ["id"] = club["id"].DeepClone(), ["member"] = new JsonObject { ["type"] = type },
                ["buff"] = new JsonObject { ["points"] = ClubsData["buffPoints"].DeepClone(), ["request"] = null }
            };
            foreach (JsonNode bonus in club["bonuses"].AsArray()) QueueMessage((JsonObject)bonus.DeepClone());
            club["bonuses"] = new JsonArray();
        }

        private void LeaveMyClub()
        {
            JsonObject club = Club(MyClubId);
            if (club != null) club["members"].AsArray().Remove(Member(club, Me));
            player["clubInfo"] = null;
            player["clubPersonal"] = null;
        }

        private bool LevelFits(JsonObject club)
        {
            return club != null && (int)club["level"] <= (int)player["level"] && MyClubId == 0;
        }

        [Handles("getSuggestedClubs")]
        private JsonNode GetSuggestedClubs(JsonArray args)
        {
            return ClubListReply(ClubList.Where(c => (int)c["id"] != MyClubId));
        }

        // [text, page]: the clubs whose name holds the text.
        [Handles("searchClub")]
        private JsonNode SearchClub(JsonArray args)
        {
            string text = StringArg(args, 0);
            return ClubListReply(ClubList.Where(c => ((string)c["name"]).Contains(text, StringComparison.OrdinalIgnoreCase)));
        }

        // [clubId]: an open club with room, for a player of its level who has no club.
        [Handles("enterClub")]
        private JsonNode EnterClub(JsonArray args)
        {
            JsonObject club = Club(IntArg(args, 0));
            bool success = LevelFits(club) && (string)club["type"] == "open" && club["members"].AsArray().Count < (int)club["limit"];
            if (success) Join(club, "member");
            return WithPlayer(Success(success));
        }

        // [clubId]: an application to a private club, once.
        [Handles("applyToClub")]
        private JsonNode ApplyToClub(JsonArray args)
        {
            JsonObject club = Club(IntArg(args, 0));
            bool success = LevelFits(club) && (string)club["type"] == "private"
                && !club["applications"].AsArray().Any(a => (string)a["id"] == Me);
            if (success) club["applications"].AsArray().Add(new JsonObject { ["id"] = Me, ["at"] = Now() });
            return Success(success);
        }

        [Handles("getClub")]
        private JsonNode GetClub(JsonArray args)
        {
            JsonObject club = Club(IntArg(args, 0));
            return Repo(club == null ? null : Front(club));
        }

        // [clubId]: the members by prestige points (ClubMemberDTO[]).
        [Handles("getClubMembers")]
        private JsonNode GetClubMembers(JsonArray args)
        {
            JsonObject club = Club(IntArg(args, 0));
            var members = new JsonArray();
            if (club != null)
            {
                var clubInfo = new JsonObject { ["id"] = club["id"].DeepClone(), ["name"] = club["name"].DeepClone(), ["symbol"] = Symbol((int)club["symbol"]) };
                foreach (JsonObject m in club["members"].AsArray().Cast<JsonObject>().OrderByDescending(m => (int)m["points"]))
                {
                    JsonObject member = ClubAvatar((string)m["id"]);
                    member["clubInfo"] = clubInfo.DeepClone();
                    member["place"] = members.Count + 1;
                    member["points"] = m["points"].DeepClone();
                    member["gifts"] = new JsonObject { ["sent"] = m["sent"].DeepClone(), ["received"] = m["received"].DeepClone() };
                    member["type"] = m["type"].DeepClone();
                    members.Add(member);
                }
            }
            return Repo(members);
        }

        // [clubId, portalId]: the leader removes another member.
        [Handles("kickFromClub")]
        private JsonNode KickFromClub(JsonArray args)
        {
            JsonObject club = Club(IntArg(args, 0));
            JsonObject member = Member(club, StringArg(args, 1));
            bool success = LeadsClub(IntArg(args, 0)) && member != null && (string)member["id"] != Me;
            if (success) club["members"].AsArray().Remove(member);
            return Repo(success);
        }

        [Handles("leaveClub")]
        private JsonNode LeaveClub(JsonArray args)
        {
            bool success = MyClubId != 0 && MyClubId == IntArg(args, 0);
            if (success) LeaveMyClub();
            return WithPlayer(Success(success));
        }

        // [clubId]: the leader closes his club.
        [Handles("removeClub")]
        private JsonNode RemoveClub(JsonArray args)
        {
            bool success = LeadsClub(IntArg(args, 0));
            if (success)
            {
                ClubsData["clubs"].AsArray().Remove(Club(MyClubId));
                LeaveMyClub();
            }
            return WithPlayer(Success(success));
        }

        // [name, description, symbol, type, level, members limit]: a new club led by the player, or
        // null for a player in a club or a name that is too short, too long or taken.
        [Handles("createClub")]
        private JsonNode CreateClub(JsonArray args)
        {
            string name = StringArg(args, 0).Trim();
            if (MyClubId != 0 || name.Length < 3 || name.Length > 25 || ClubList.Any(c => string.Equals((string)c["name"], name, StringComparison.OrdinalIgnoreCase)))
                return Repo(null);
            var club = new JsonObject
            {
                ["id"] = ClubList.Max(c => (int)c["id"]) + 1, ["name"] = name, ["prestige"] = 0, ["members"] = new JsonArray(),
                ["applications"] = new JsonArray(ClubsData["newClubApplicants"].AsArray().Select(id => (JsonNode)new JsonObject { ["id"] = id.DeepClone(), ["at"] = Now() }).ToArray()),
                ["shouts"] = new JsonArray(), ["bonuses"] = new JsonArray()
            };
            EditClub(club, args, 1);
            ClubsData["clubs"].AsArray().Add(club);
            Join(club, "leader");
            // The new leader has no boosts to give yet, as the game shows him.
            player["clubPersonal"]["buff"]["points"] = 0;
            return WithPlayer(Repo(Front(club)));
        }

        // [clubId, description, symbol, type, level, members limit]: the leader's changes.
        [Handles("editClub")]
        private JsonNode EditClub(JsonArray args)
        {
            JsonObject club = Club(IntArg(args, 0));
            if (!LeadsClub(IntArg(args, 0))) return Repo(null);
            EditClub(club, args, 1);
            player["clubInfo"]["symbol"] = Symbol((int)club["symbol"]);
            return WithPlayer(Repo(Front(club)));
        }

        private void EditClub(JsonObject club, JsonArray args, int first)
        {
            club["description"] = StringArg(args, first);
            club["symbol"] = IntArg(args, first + 1);
            club["type"] = StringArg(args, first + 2);
            club["level"] = Math.Max(1, IntArg(args, first + 3));
            club["limit"] = IntArg(args, first + 4);
        }

        // [clubId]: the applicants with the seconds since they applied (ClubApplicant[]).
        [Handles("getClubApplications")]
        private JsonNode GetClubApplications(JsonArray args)
        {
            JsonObject club = Club(IntArg(args, 0));
            var applicants = new JsonArray();
            foreach (JsonObject a in club == null ? new JsonObject[0] : club["applications"].AsArray().Cast<JsonObject>())
                applicants.Add(new JsonObject { ["avatar"] = ClubAvatar((string)a["id"]), ["application"] = new JsonObject { ["issued"] = Now() - (long)a["at"], ["type"] = "apply" } });
            return Repo(applicants);
        }

        // [clubId, portalId]: the leader takes the applicant in, or turns him away.
        [Handles("acceptClubApplication", "rejectClubApplication")]
        private JsonNode AnswerClubApplication(string path, JsonArray args)
        {
            JsonObject club = Club(IntArg(args, 0));
            JsonNode application = club == null ? null : club["applications"].AsArray().FirstOrDefault(a => (string)a["id"] == StringArg(args, 1));
            bool success = LeadsClub(IntArg(args, 0)) && application != null;
            if (success)
            {
                club["applications"].AsArray().Remove(application);
                if (path == "acceptClubApplication")
                    club["members"].AsArray().Add(new JsonObject { ["id"] = StringArg(args, 1), ["type"] = "member", ["points"] = 0, ["sent"] = 0, ["received"] = 0 });
            }
            return Success(success);
        }

        // [clubId, 0]: the club's shouts, newest first.
        [Handles("clubShoutboxFetch")]
        private JsonNode ClubShoutboxFetch(JsonArray args)
        {
            JsonObject club = Club(IntArg(args, 0));
            IEnumerable<JsonNode> shouts = club == null ? new JsonNode[0] : club["shouts"].AsArray().OrderByDescending(s => (long)s["ts"]).Select(s => s.DeepClone());
            return Repo(new JsonObject { ["shoutbox"] = new JsonArray(shouts.ToArray()) });
        }

        private void Shout(JsonObject shout)
        {
            shout["id"] = ++counter;
            shout["ts"] = Now();
            shout["cid"] = MyClubId;
            JsonObject club = Club(MyClubId);
            if (club != null) club["shouts"].AsArray().Add(shout);
        }

        // [text, clubId]: the player's message in his club's chat.
        [Handles("clubShout")]
        private JsonNode ClubShout(JsonArray args)
        {
            string text = StringArg(args, 0).Trim();
            bool success = text.Length > 0 && MyClubId != 0 && MyClubId == IntArg(args, 1);
            if (success) Shout(new JsonObject { ["class"] = "ShoutboxClubMessage", ["pid"] = Me, ["msg"] = "{player}: " + text });
            return Success(success);
        }

        // A request for boosts (sendClubGiftRequestMessage) shows in the club's chat.
        private void ClubGiftRequest()
        {
            JsonObject request = (JsonObject)ClubsData["giftRequest"].DeepClone();
            request["class"] = "RequestShoutboxClubMessage";
            request["pid"] = Me;
            Shout(request);
        }

        private int GiftPoints
        {
            get { return MyClubId == 0 ? 0 : (int)player["clubPersonal"]["buff"]["points"]; }
        }

        // [portalId, clubId]: the boosts the player may send (BuffSendRequestDTO), or why he may not.
        [Handles("clubBuffSendRequest")]
        private JsonNode ClubBuffSendRequest(JsonArray args)
        {
            bool canSend = GiftPoints > 0;
            var buffs = new JsonArray();
            foreach (JsonObject buff in canSend ? ClubsData["buffs"].AsArray().Cast<JsonObject>() : new JsonObject[0])
            {
                JsonObject item = (JsonObject)ShopItem((int)buff["id"]).DeepClone();
                item["multiplier"] = buff["multiplier"].DeepClone();
                buffs.Add(item);
            }
            return Repo(new JsonObject { ["canSend"] = canSend, ["message"] = canSend ? "" : ClubsData["noGiftPoints"].DeepClone(), ["buffs"] = buffs, ["pid"] = StringArg(args, 0) });
        }

        // [to, clubId, itemId]: one of the player's gift points becomes a boost for a clubmate.
        [Handles("clubBuffSend")]
        private JsonNode ClubBuffSend(JsonArray args)
        {
            string to = StringArg(args, 0);
            JsonObject club = Club(MyClubId), receiver = Member(club, to);
            bool success = GiftPoints > 0 && MyClubId == IntArg(args, 1) && receiver != null && to != Me
                && ClubsData["buffs"].AsArray().Any(b => (int)b["id"] == IntArg(args, 2));
            if (success)
            {
                player["clubPersonal"]["buff"]["points"] = GiftPoints - 1;
                Member(club, Me)["sent"] = (int)Member(club, Me)["sent"] + 1;
                receiver["received"] = (int)receiver["received"] + 1;
                Shout(new JsonObject { ["class"] = "BonusShoutboxClubMessage", ["sid"] = Me, ["pid"] = to, ["msg"] = ClubsData["giftSent"].DeepClone() });
            }
            return WithPlayer(Success(success));
        }

        // Whether a club bonus of a bought pack waits to be drawn (distributeClubBonus).
        [Handles("clubBonusAvailable")]
        private JsonNode ClubBonusAvailable(JsonArray args)
        {
            return Repo(new JsonObject { ["available"] = clubBonusesOwed > 0 });
        }

        // The clubs by prestige (ClubRankingDTO), the player's among them, the time left and the rewards by place.
        [Handles("getClubRanking")]
        private JsonNode GetClubRanking(JsonArray args)
        {
            var clubs = new JsonArray();
            JsonNode mine = null;
            foreach (JsonObject club in ClubList.OrderByDescending(c => (int)c["prestige"]))
            {
                var entry = new JsonObject
                {
                    ["id"] = club["id"].DeepClone(), ["name"] = club["name"].DeepClone(), ["symbol"] = Symbol((int)club["symbol"]),
                    ["place"] = clubs.Count + 1, ["score"] = club["prestige"].DeepClone()
                };
                if ((int)club["id"] == MyClubId) mine = entry.DeepClone();
                clubs.Add(entry);
            }
            JsonObject ranking = ClubsData["ranking"].AsObject();
            return Repo(new JsonObject { ["clubs"] = clubs, ["mineClub"] = mine, ["timeLeft"] = ranking["timeLeft"].DeepClone(), ["rewards"] = ranking["rewards"].DeepClone() });
        }
    }
}
