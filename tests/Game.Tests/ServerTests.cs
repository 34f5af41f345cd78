using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using GameServer;
using Xunit;

public class ServerTests
{
    private static readonly HttpClient http = new HttpClient();

    private static JsonNode Form(Server s, string path, Dictionary<string, string> fields)
    {
        var r = http.PostAsync(s.Url + path, new FormUrlEncodedContent(fields)).Result;
        return JsonNode.Parse(r.Content.ReadAsStringAsync().Result);
    }

    private static JsonNode Call(Server s, string path, string method, string sid, JsonArray args)
    {
        var body = new JsonObject { ["method"] = method, ["sid"] = sid, ["params"] = args }.ToJsonString();
        var r = http.PostAsync(s.Url + path, new StringContent(body, Encoding.UTF8, "application/json")).Result;
        return JsonNode.Parse(r.Content.ReadAsStringAsync().Result);
    }

    private static string Login(Server s, string login, string password, out JsonNode reply)
    {
        reply = Form(s, "/sa/login", new Dictionary<string, string> { ["mobile"] = "1", ["login"] = login, ["password"] = password, ["lang"] = "en" });
        return (bool)reply["success"] ? (string)reply["data"]["sid"] : null;
    }

    [Fact]
    public void LangAndProtocolAnswer()
    {
        using (var s = new Server())
        {
            s.Start();
            var lang = Form(s, "/lang", new Dictionary<string, string> { ["lang"] = "xx" });
            Assert.Equal(s.Url + "/lang/en.xml", (string)lang["data"]["langfileUrl"]);
            Assert.StartsWith("<?xml", http.GetStringAsync(s.Url + "/lang/en.xml").Result);
            Assert.Equal(1, (int)JsonNode.Parse(http.GetStringAsync(s.Url + "/protocol?provider=x").Result)["version"]);
        }
    }

    [Fact]
    public void StandaloneLoginChecksPasswordAndTerms()
    {
        using (var s = new Server())
        {
            s.Start();
            JsonNode reply;
            Assert.Null(Login(s, "angler", "wrong", out reply));
            Assert.Single(reply["errors"].AsArray());
            Assert.NotNull(Login(s, "newbie", "fish123", out reply));
            Assert.False((bool)reply["data"]["player_accepted_rodo"]);
            Form(s, "/sa/acceptRodo", new Dictionary<string, string>());
            Login(s, "newbie", "fish123", out reply);
            Assert.True((bool)reply["data"]["player_accepted_rodo"]);
        }
    }

    [Fact]
    public void GameMessagesNeedSessionAndReturnRepository()
    {
        using (var s = new Server())
        {
            s.Start();
            JsonNode reply;
            string sid = Login(s, "angler", "fish123", out reply);
            var me = Form(s, "/sa/api/getProfiles", new Dictionary<string, string> { ["sid"] = sid, ["friendsIds"] = "[\"!!me!!\"]" });
            Assert.Contains("alone", (string)me[0]["id"]);
            Assert.Equal(1, (int)Call(s, "/api/mobile", "getBuffs", "nobody", new JsonArray(1))["faultCode"]);
            var init = Call(s, "/api/mobile", "getInitialData", sid, new JsonArray())["repository"];
            int fishery = (int)init["profile"]["lastFisheryId"];
            var info = Call(s, "/api/mobile", "getFisheryGeneralInfo", sid, new JsonArray(fishery))["repository"];
            Assert.Equal(fishery, (int)info["fishery"]["id"]);
            Assert.Equal(2, (int)Call(s, "/api/mobile", "noSuchMethod", sid, new JsonArray())["faultCode"]);
        }
    }
}
