// Stand-in for the Tapjoy SDK (namespace TapjoyUnity): never connects, and no placement ever has content.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public static event Action OnConnectSuccess;
        public static event Action OnConnectFailure;
        public static event Action OnVideoComplete;
        public static event Action<string> OnVideoError;
        /// <summary>
        /// Always false; Connect fails at once, where the real SDK connects over the network and
        /// raises OnConnectSuccess.
        /// </summary>
        public static bool IsConnected { get { return false; } }
        /// <summary>There is no Tapjoy here: reports the connection as failed.</summary>
        public static void Connect(string sdkKey)
        {
            Debug.Log("[Tapjoy] connect (stand-in: no network)");
            Action failed = OnConnectFailure;
            if (failed != null) failed();
        }
        public static void SetUserID(string userId) { }
        public static void SetDebugEnabled(bool enable) { }
    }

    public class TJActionRequest
    {
        public string requestID;
        public string token;
    }

    public class TJPlacement
    {
        public static event Action<TJPlacement> OnContentReady;
        public static event Action<TJPlacement> OnVideoComplete;
        public static event Action<TJPlacement, string> OnVideoError;
        public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

        readonly string name;
        TJPlacement(string name) { this.name = name; }
        public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(placementName); }
        public string GetName() { return name; }
        public bool IsContentReady() { return false; }
        public bool IsContentAvailable() { return false; }
        /// <summary>
        /// No request is made, so OnContentReady never fires.
        /// </summary>
        public void RequestContent() { }
        public void ShowContent() { }
    }
}
