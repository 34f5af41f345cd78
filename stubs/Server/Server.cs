// Stand-in for the game's server: one player's state from data files, answered over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public sealed partial class Server : IDisposable
    {
        private readonly string dataDir;
        private readonly int port;
        private readonly object gate = new object();
        private readonly bool log = Environment.GetEnvironmentVariable("GAME_SERVER_LOG") == "1";
        private HttpListener listener;

        // State (guarded by gate).
        private JsonObject initialData;   // InitialDataDTO template without profile
        private JsonObject player;        // ProfileDTO of the one player
        private JsonArray accounts;       // [{login,password,id,name,player_accepted_rodo,friends:[ids]}]
        private JsonObject protocol;
        private readonly Dictionary<string, JsonObject> sessions = new Dictionary<string, JsonObject>(); // sid -> account
        private readonly Dictionary<string, JsonObject> guests = new Dictionary<string, JsonObject>(); // device -> its guest account
        private JsonObject lastSaAccount;
        private JsonObject caller;        // the account of the game message being answered
        private int counter;

        public Server(int port = 0, string dataDir = null)
        {
            this.port = port != 0 ? port : FreePort();
            this.dataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "ServerData");
        }

        public string Url { get { return "http://127.0.0.1:" + port; } }

        public void Start()
        {
            initialData = (JsonObject)Load("initialData.json");
            player = (JsonObject)Load("player.json");
            accounts = (JsonArray)Load("accounts.json");
            protocol = (JsonObject)Load("protocol.json");
            listener = new HttpListener();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "GameServer" }.Start();
        }

        public void Dispose()
        {
            try { if (listener != null) listener.Close(); } catch (ObjectDisposedException) { }
            listener = null;
        }

        private JsonNode Load(string name)
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, name)));
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        private void Loop()
        {
            var l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string path = req.Url.AbsolutePath;
            string body;
            using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            if (path.StartsWith("/assets/"))
            {
                Asset(ctx, path.Substring(8));
                return;
            }
            int status = 200;
            string reply, type = "application/json";
            try
            {
                lock (gate) reply = Route(req.HttpMethod, path, req.Url.Query, body, ref status, ref type);
            }
            catch (Exception e)
            {
                reply = Err(e.Message).ToJsonString();
            }
            if (log) Console.Error.WriteLine(req.HttpMethod + " " + path + " " + Short(body) + " -> " + status + " " + Short(reply));
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "");
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type + "; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        // Pictures: files under the data folder's assets/, by the path after /assets/.
        private void Asset(HttpListenerContext ctx, string relative)
        {
            string root = Path.GetFullPath(Path.Combine(dataDir, "assets"));
            string file = Path.GetFullPath(Path.Combine(root, relative));
            bool found = file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file);
            if (log) Console.Error.WriteLine("GET /assets/" + relative + " -> " + (found ? 200 : 404));
            try
            {
                byte[] bytes = found ? File.ReadAllBytes(file) : new byte[0];
                ctx.Response.StatusCode = found ? 200 : 404;
                ctx.Response.ContentType = "image/png";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        private static string Short(string s)
        {
            s = (s ?? "").Replace("\n", " ");
            return s.Length > 200 ? s.Substring(0, 200) + "..." : s;
        }

        private string Route(string method, string path, string query, string body, ref int status, ref string type)
        {
            Dictionary<string, string> form = Form(method == "GET" ? query.TrimStart('?') : body);
            if (path == "/lang") return Lang(form);
            if (path.StartsWith("/lang/") && path.EndsWith(".xml"))
            {
                string file = Path.Combine(dataDir, "lang", Path.GetFileName(path));
                type = "text/xml";
                if (File.Exists(file)) return File.ReadAllText(file);
                status = 404;
                return "";
            }
            if (path == "/protocol") return protocol.ToJsonString();
            if (path == "/fb/mobile/" || path == "/fb/mobile") return Get(form, "user_token") == null ? GuestLogin(form) : FacebookLogin(form);
            if (path.StartsWith("/fb/mobilePayment/init"))
                return new JsonObject { ["init"] = new JsonObject { ["txid"] = "tx" + (++counter) } }.ToJsonString();
            if (path == "/sa/login") return SaLogin(form);
            if (path == "/sa/acceptRodo") return AcceptRodo(form);
            if (path.StartsWith("/sa/api/")) return SaApi(path.Substring(8), form);
            if (path == "/api/portal" || path == "/api/mobile")
            {
                JsonObject call = JsonNode.Parse(body).AsObject();
                string m = (string)call["method"];
                string sid = call["sid"] == null ? null : (string)call["sid"];
                JsonArray args = call["params"] as JsonArray ?? new JsonArray();
                JsonNode res = path == "/api/portal" ? Portal(m, sid, args) : Game(m, sid, args);
                return res == null ? "null" : res.ToJsonString();
            }
            status = 404;
            type = "text/plain";
            return "not found";
        }

        private static Dictionary<string, string> Form(string s)
        {
            var d = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(s) || s.TrimStart().StartsWith("{")) return d;
            foreach (string part in s.Split('&'))
            {
                if (part.Length == 0) continue;
                int i = part.IndexOf('=');
                string k = WebUtility.UrlDecode(i < 0 ? part : part.Substring(0, i));
                d[k] = i < 0 ? "" : WebUtility.UrlDecode(part.Substring(i + 1));
            }
            return d;
        }

        private static string Get(Dictionary<string, string> form, string key)
        {
            string v;
            return form.TryGetValue(key, out v) ? v : null;
        }

        private static JsonObject Ok(JsonObject data)
        {
            return new JsonObject { ["success"] = true, ["data"] = data };
        }

        private static JsonObject Err(string msg)
        {
            return new JsonObject { ["success"] = false, ["errors"] = new JsonArray(msg) };
        }

        // 1. Localisation.
        private string Lang(Dictionary<string, string> form)
        {
            string lang = (Get(form, "lang") ?? "en").ToLowerInvariant();
            if (lang.Length == 0 || lang.Any(c => !char.IsLetter(c)) || !File.Exists(Path.Combine(dataDir, "lang", lang + ".xml")))
                lang = "en";
            return Ok(new JsonObject { ["langfileUrl"] = Url + "/lang/" + lang + ".xml" }).ToJsonString();
        }

        // 3. Guest login.
        private string GuestLogin(Dictionary<string, string> form)
        {
            string device = Get(form, "device_id") ?? "";
            JsonObject account;
            bool isRegister = !guests.TryGetValue(device, out account);
            if (isRegister) guests[device] = account = new JsonObject { ["id"] = "guest_" + device, ["name"] = (string)player["name"], ["friends"] = new JsonArray() };
            return Ok(new JsonObject { ["sid"] = NewSession(account), ["isRegister"] = isRegister }).ToJsonString();
        }

        private string NewSession(JsonObject account)
        {
            string sid = "sid" + (++counter) + "_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            sessions[sid] = account;
            return sid;
        }

        // 4. Standalone login and API.
        private string SaLogin(Dictionary<string, string> form)
        {
            string login = Get(form, "login"), password = Get(form, "password");
            JsonObject account = accounts.OfType<JsonObject>().FirstOrDefault(a => (string)a["login"] == login);
            if (account == null || (string)account["password"] != password)
                return Err("Wrong login or password").ToJsonString();
            bool isRegister = account["logged"] == null;
            account["logged"] = true;
            lastSaAccount = account;
            return Ok(new JsonObject
            {
                ["sid"] = NewSession(account),
                ["isRegister"] = isRegister,
                ["player_accepted_rodo"] = (bool)account["player_accepted_rodo"]
            }).ToJsonString();
        }

        private string AcceptRodo(Dictionary<string, string> form)
        {
            JsonObject account;
            string sid = Get(form, "sid");
            if (sid == null || !sessions.TryGetValue(sid, out account)) account = lastSaAccount;
            if (account != null) account["player_accepted_rodo"] = true;
            return Ok(new JsonObject()).ToJsonString();
        }

        private string SaApi(string name, Dictionary<string, string> form)
        {
            JsonObject me;
            sessions.TryGetValue(Get(form, "sid") ?? "", out me);
            if (name == "getFriends")
                return (me == null ? new JsonArray() : (JsonArray)me["friends"].DeepClone()).ToJsonString();
            if (name == "getProfiles")
            {
                JsonArray ids = JsonNode.Parse(Get(form, "friendsIds") ?? "[]").AsArray();
                return Profiles(ids.Select(i => (string)i), me).ToJsonString();
            }
            if (name == "invite")
            {
                // A player found by name gets the invite (kept on his account); no one, or oneself, is an error.
                string who = Get(form, "who") ?? "";
                JsonObject invited = accounts.OfType<JsonObject>().FirstOrDefault(a => string.Equals((string)a["name"], who.Trim(), StringComparison.OrdinalIgnoreCase));
                if (invited == null || invited == me)
                    return new JsonObject { ["action"] = "error", ["message"] = invited == null ? "There is no player named " + who : "You cannot invite yourself" }.ToJsonString();
                JsonArray invitedBy = (JsonArray)(invited["invitedBy"] ??= new JsonArray());
                if (me != null && !invitedBy.Any(i => (string)i == (string)me["id"])) invitedBy.Add((string)me["id"]);
                return new JsonObject { ["action"] = "domestic", ["message"] = "Invitation sent to " + (string)invited["name"] }.ToJsonString();
            }
            return Err("unknown method").ToJsonString();
        }

        private JsonObject Profile(JsonObject account, bool mine)
        {
            return new JsonObject
            {
                ["id"] = (string)account["id"],
                ["avatar"] = (string)account["avatar"] ?? "",
                ["name"] = (string)account["name"],
                ["countryCode"] = "pl",
                ["level"] = mine || account["level"] == null ? (int)player["level"] : (int)account["level"],
                ["isFbUser"] = false,
                ["wantsToBeFriend"] = false
            };
        }

        private JsonArray Profiles(IEnumerable<string> ids, JsonObject me)
        {
            var res = new JsonArray();
            foreach (string id in ids)
            {
                if (string.IsNullOrEmpty(id)) continue;
                if (id == "!!me!!" || (me != null && id == (string)me["id"])) { if (me != null) res.Add(Profile(me, true)); continue; }
                JsonObject acc = accounts.OfType<JsonObject>().FirstOrDefault(a => (string)a["id"] == id) ?? ClubPlayer(id);
                if (acc != null) res.Add(Profile(acc, false));
            }
            return res;
        }

        // 5. Portal.
        private JsonNode Portal(string method, string sid, JsonArray args)
        {
            JsonObject me;
            string argSid = args.Count > 0 && args[0] is JsonValue ? args[0].ToString() : null;
            if (!sessions.TryGetValue(sid ?? argSid ?? "", out me)) sessions.TryGetValue(argSid ?? "", out me);
            switch (method)
            {
                case "getPlayerInfo":
                    return me == null ? new JsonArray() : new JsonArray(Profile(me, true));
                case "getFriends":
                    return me == null ? new JsonArray() : me["friends"].DeepClone();
                case "getProfiles":
                    var ids = args.Count > 0 && args[0] is JsonArray a ? a.Select(i => (string)i) : Enumerable.Empty<string>();
                    return Profiles(ids, me);
                case "selectAccount":
                    return SelectAccount(me, argSid);
            }
            return Handle("portal:" + method, args) ?? new JsonObject { ["faultCode"] = 2, ["faultString"] = "unknown method" };
        }

        // 6. Game messages: each area's partial file answers its methods ([Handles]); the side
        // fields of every reply ([SideFields]) come after.
        private JsonNode Game(string method, string sid, JsonArray args)
        {
            if (sid == null || !sessions.ContainsKey(sid))
                return new JsonObject { ["faultCode"] = 1, ["faultString"] = "fls.feedback.error.subject" };
            Func<string, JsonArray, JsonNode> handler;
            caller = sessions[sid];
            if (!Handlers().TryGetValue(method, out handler))
                return new JsonObject { ["faultCode"] = 2, ["faultString"] = "unknown method" };
            JsonNode reply = handler(method, args);
            JsonObject obj = reply as JsonObject;
            if (obj != null && !obj.ContainsKey("faultCode"))
                foreach (Action<string, JsonObject> side in sideFields) side(method, obj);
            return reply;
        }

        // The handlers by request path ("portal:" and "sa:" before the portal's and the standalone API's).
        private Dictionary<string, Func<string, JsonArray, JsonNode>> handlers;
        private readonly List<Action<string, JsonObject>> sideFields = new List<Action<string, JsonObject>>();

        private Dictionary<string, Func<string, JsonArray, JsonNode>> Handlers()
        {
            if (handlers != null) return handlers;
            handlers = new Dictionary<string, Func<string, JsonArray, JsonNode>>();
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                HandlesAttribute handles = m.GetCustomAttribute<HandlesAttribute>();
                if (handles != null)
                {
                    Func<string, JsonArray, JsonNode> handler;
                    if (m.GetParameters().Length == 2)
                        handler = m.CreateDelegate<Func<string, JsonArray, JsonNode>>(this);
                    else
                    {
                        Func<JsonArray, JsonNode> plain = m.CreateDelegate<Func<JsonArray, JsonNode>>(this);
                        handler = (path, args) => plain(args);
                    }
                    foreach (string path in handles.Paths) handlers.Add(path, handler);
                }
                if (m.GetCustomAttribute<SideFieldsAttribute>() != null)
                    sideFields.Add(m.CreateDelegate<Action<string, JsonObject>>(this));
            }
            return handlers;
        }

        private JsonNode Handle(string path, JsonArray args)
        {
            Func<string, JsonArray, JsonNode> handler;
            return Handlers().TryGetValue(path, out handler) ? handler(path, args) : null;
        }

        // One-on-one messages wait here until the next refreshMessages reply carries them (a test
        // may queue its own).
        private readonly List<JsonNode> pendingMessages = new List<JsonNode>();

        public void QueueMessage(JsonObject message)
        {
            lock (gate) pendingMessages.Add(message);
        }

        /// <summary>
        /// The server's clock; a test sets it to its simulated time, so that what runs by the clock
        /// (chests, offers, boosts, quests, tournaments, events, rooms) runs with the game.
        /// </summary>
        public Func<DateTimeOffset> Clock = () => DateTimeOffset.UtcNow;

        private long Now()
        {
            return Clock().ToUnixTimeSeconds();
        }

        private JsonObject WithPlayer(JsonObject reply)
        {
            reply["player"] = player.DeepClone();
            return reply;
        }

        private int Amount(string currency)
        {
            return player[currency] == null ? 0 : (int)player[currency];
        }

        // Takes the price if the player has it; false (nothing taken) otherwise.
        private bool Pay(string currency, int price)
        {
            if (price > Amount(currency)) return false;
            player[currency] = Amount(currency) - price;
            return true;
        }

        private void Credit(string currency, int amount)
        {
            player[currency] = Amount(currency) + amount;
        }

        private static JsonObject Repo(JsonNode value)
        {
            return new JsonObject { ["repository"] = value };
        }

        private static int IntArg(JsonArray args, int i)
        {
            if (args.Count <= i || args[i] == null) return 0;
            int v;
            return int.TryParse(args[i].ToString(), out v) ? v : 0;
        }
    }
}
