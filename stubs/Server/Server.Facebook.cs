// Stand-in for the game's server: Facebook logins (fb/mobile/ with the user's access token) and the
// choice between a Facebook account and the device's guest account (the portal's selectAccount). The
// Facebook accounts are in facebook.json, by their users' tokens; one not played here yet holds its own
// level and currencies, which become the one player's when it is logged into.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        private JsonArray facebookAccounts;

        private JsonArray FacebookAccounts
        {
            get { return facebookAccounts ?? (facebookAccounts = (JsonArray)Load("facebook.json")); }
        }

        // The token's account: where the device's guest has played too, both, for the player to choose
        // from (no string sid); where the user has none, the device's guest account (or a new one)
        // becomes his and is credited the connect reward.
        private string FacebookLogin(Dictionary<string, string> form)
        {
            string token = Get(form, "user_token");
            JsonObject account = FacebookAccounts.OfType<JsonObject>().FirstOrDefault(a => (string)a["token"] == token), guest;
            guests.TryGetValue(Get(form, "device_id") ?? "", out guest);
            if (account != null && guest != null && guest != account)
                return Ok(new JsonObject { ["fbAccount"] = Choice(account), ["guestAccount"] = Choice(guest) }).ToJsonString();
            bool isRegister = account == null && guest == null;
            if (account == null)
            {
                account = guest ?? new JsonObject { ["id"] = "fb_" + (++counter), ["name"] = (string)player["name"], ["friends"] = new JsonArray() };
                account["token"] = token;
                FacebookAccounts.Add(account);
                Credit("gold", (int)protocol["connectFbReward"]);
            }
            TakeFigures(account);
            return Ok(new JsonObject
            {
                ["sid"] = NewSession(account), ["isRegister"] = isRegister,
                ["fbAccount"] = new JsonObject { ["accountInfo"] = new JsonObject { ["portalId"] = (string)account["id"] } }
            }).ToJsonString();
        }

        // One account of the choice: its session, and its figures (its own, or the one player's) with
        // its best fish's weight in grams and picture.
        private JsonObject Choice(JsonObject account)
        {
            JsonObject figures = account["gold"] == null ? player : account;
            JsonNode fish = figures == player ? Heaviest() : account["fish"];
            return new JsonObject
            {
                ["sid"] = NewSession(account),
                ["accountInfo"] = new JsonObject
                {
                    ["portalId"] = (string)account["id"], ["gems"] = (int)figures["gems"], ["gold"] = (int)figures["gold"],
                    ["silver"] = (int)figures["silver"], ["level"] = (int)figures["level"],
                    ["bestfsh_weight"] = fish == null ? 0 : (int)(Kilograms(fish["weight"]) * 1000 + 0.5),
                    ["bestfsh_fish"] = fish == null ? null : (string)FishItem((int)fish["id"])["big_img_url"]
                }
            };
        }

        private void TakeFigures(JsonObject account)
        {
            foreach (string key in new[] { "level", "gold", "gems", "silver" })
            {
                if (account[key] == null) continue;
                player[key] = account[key].DeepClone();
                account.Remove(key);
            }
        }

        // [sid to drop, ...] in the chosen account's session: the chosen account keeps the Facebook login
        // and the other goes (a guest's from its device).
        private JsonNode SelectAccount(JsonObject chosen, string otherSid)
        {
            JsonObject other;
            if (chosen == null || !sessions.TryGetValue(otherSid ?? "", out other))
                return new JsonObject { ["faultCode"] = 1, ["faultString"] = "fls.feedback.error.subject" };
            sessions.Remove(otherSid);
            if (chosen["token"] == null)
            {
                chosen["token"] = (string)other["token"];
                FacebookAccounts.Remove(other);
                FacebookAccounts.Add(chosen);
            }
            else
            {
                TakeFigures(chosen);
                foreach (string device in guests.Where(g => g.Value == other).Select(g => g.Key).ToList()) guests.Remove(device);
            }
            return new JsonObject();
        }
    }
}
