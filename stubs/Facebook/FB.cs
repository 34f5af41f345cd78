// Stand-in for the Facebook SDK (FacebookSDK.Unity), a sign-in service that is not rebuilt: its users are in
// Facebook/facebook.json beside the assemblies, and the setting FACEBOOK_USER (a user's id; default the first)
// names the one who signs in. A login grants the permissions asked and gives his access token; a Graph call
// "/me?fields=..." answers those fields of his record; an app request logs whom it went to. Logins fail only
// when a test sets FB.LoginError.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace FacebookSDK.Unity
{
    public enum HttpMethod { GET = 0, POST = 1, DELETE = 2 }
    public enum ShareDialogMode { AUTOMATIC = 0, NATIVE = 1, WEB = 2, FEED = 3 }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
    }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get; set; } = "";
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        /// <summary>Set by a test: each login answers this error instead of signing in.</summary>
        public static string LoginError;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static class Mobile
        {
            public static ShareDialogMode ShareDialogMode { get; set; }
        }

        internal static void Reset()
        {
            LoginError = null;
            AccessToken.CurrentAccessToken = null;
        }

        private static JsonArray users;

        private static JsonObject User()
        {
            users ??= JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Facebook", "facebook.json")))["users"].AsArray();
            string id = Environment.GetEnvironmentVariable("FACEBOOK_USER");
            return (JsonObject)(users.FirstOrDefault(u => (string)u["id"] == id) ?? users[0]);
        }

        /// <summary>
        /// Marks the SDK initialized at once and takes no callbacks, unlike the real FB.Init, which
        /// finishes asynchronously and reports through its init delegate.
        /// </summary>
        public static void Init() { IsInitialized = true; }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            Result result = new Result { Error = LoginError };
            if (LoginError == null)
            {
                JsonObject user = User();
                AccessToken.CurrentAccessToken = new AccessToken { TokenString = (string)user["token"], UserId = (string)user["id"] };
                result.AccessToken = AccessToken.CurrentAccessToken;
                // Every permission asked counts as granted, with no login dialog, where the real
                // SDK lets the user choose what to grant.
                result.ResultDictionary["permissions"] = string.Join(",", permissions);
                Debug.Log("[Facebook] logged in as " + (string)user["name"]);
            }
            callback(result);
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        public static void API(string query, HttpMethod method, Action<IGraphResult> callback)
        {
            Result result = new Result();
            string[] parts = query.Split('?');
            // Only "/me" is answered here, from the local user record with no network request, and
            // any other path gets an error, whereas the real FB.API sends any query to the Graph
            // API.
            if (!IsLoggedIn || parts[0] != "/me")
            {
                result.Error = IsLoggedIn ? "Unknown path " + parts[0] : "Not logged in";
            }
            else
            {
                JsonObject user = User();
                string fields = parts.Length > 1 ? parts[1].Replace("fields=", "") : "";
                foreach (string field in fields.Split(',').Where(f => user[f] != null))
                {
                    JsonNode value = user[field];
                    result.ResultDictionary[field] = value is JsonValue ? (object)value.ToString() : value;
                }
            }
            callback(result);
        }

        public static void AppRequest(string message, object actionType, string objectId, IEnumerable<string> to, string data, string title, Action<IResult> callback)
        {
            JsonArray friends = IsLoggedIn ? User()["invitable_friends"]["data"].AsArray() : new JsonArray();
            List<string> names = (to ?? new string[0]).Select(id => (string)friends.FirstOrDefault(f => (string)f["id"] == id)?["name"] ?? id).ToList();
            Debug.Log("[Facebook] app request \"" + message + "\" sent to " + (names.Count == 0 ? "nobody" : string.Join(", ", names)));
            if (callback != null) callback(new Result());
        }

        public static void LogAppEvent(string logEvent) { Debug.Log("[Facebook] app event " + logEvent); }
    }
}

// src imports Facebook.Unity but takes nothing from it.
namespace Facebook.Unity { internal static class NamespaceMarker { } }
