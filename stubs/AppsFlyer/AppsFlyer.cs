// Stand-in for the AppsFlyer SDK (global class AppsFlyer): logs the calls, sends nothing.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static void setCustomerUserID(string id) { Debug.Log("[AppsFlyer] customer user id " + id); }
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        List<string> parts = new List<string>();
        if (eventValues != null) foreach (KeyValuePair<string, string> kv in eventValues) parts.Add(kv.Key + "=" + kv.Value);
        Debug.Log("[AppsFlyer] event " + eventName + " {" + string.Join(", ", parts) + "}");
    }
}
