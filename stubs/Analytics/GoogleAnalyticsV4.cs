// Stand-in for the Google Analytics v4 Unity plug-in (GoogleAnalyticsV4 tracker component, EventHitBuilder): logs hits with Debug.Log, no network.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    /// <summary>Every hit logged so far, as "screen NAME" or "event CATEGORY/ACTION" (for tests).</summary>
    public readonly List<string> hits = new List<string>();

    public void LogScreen(string title) { Hit("screen " + title); }
    public void LogEvent(EventHitBuilder builder) { if (builder != null) Hit("event " + builder.GetEventCategory() + "/" + builder.GetEventAction()); }
    void Hit(string text) { hits.Add(text); Debug.Log("[GoogleAnalytics] " + text); }
}

public class EventHitBuilder
{
    string category = "", action = "";
    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory ?? ""; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction ?? ""; return this; }
    public string GetEventCategory() { return category; }
    public string GetEventAction() { return action; }
}
