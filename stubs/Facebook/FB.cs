// Stand-in for the Facebook SDK (FacebookSDK.Unity): there is no Facebook here, so logins come back with an error and never a token; Graph calls return an error.
using System;
using System.Collections.Generic;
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
        public static AccessToken CurrentAccessToken { get; private set; }
        public string TokenString { get; private set; }
        public string UserId { get; private set; }
    }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get { return null; } }
    }

    public static class FB
    {
        const string NoFacebook = "Facebook is not available (stand-in)";

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return false; } }

        public static class Mobile
        {
            public static ShareDialogMode ShareDialogMode { get; set; }
        }

        public static void Init() { IsInitialized = true; }
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            Debug.Log("[Facebook] login asked (stand-in: no Facebook)");
            if (callback != null) callback(new Result { Error = NoFacebook, RawResult = "", ResultDictionary = new Dictionary<string, object>() });
        }
        public static void LogOut() { }
        public static void API(string query, HttpMethod method, Action<IGraphResult> callback)
        {
            if (callback != null) callback(new Result { Error = NoFacebook, RawResult = "", ResultDictionary = new Dictionary<string, object>() });
        }
        public static void AppRequest(string message, object actionType, string objectId, IEnumerable<string> to, string data, string title, Action<IResult> callback)
        {
            Debug.Log("[Facebook] app request (stand-in: not sent)");
        }
        public static void LogAppEvent(string logEvent) { Debug.Log("[Facebook] app event " + logEvent); }
    }
}

// src imports Facebook.Unity but takes nothing from it.
namespace Facebook.Unity { internal static class NamespaceMarker { } }
