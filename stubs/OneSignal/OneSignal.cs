// Stand-in for the OneSignal push SDK (global class OneSignal): initialisation is logged, no notification ever arrives.
using UnityEngine;

public class OSNotificationOpenedResult { }

public static class OneSignal
{
    public enum LOG_LEVEL { NONE = 0, FATAL = 1, ERROR = 2, WARN = 3, INFO = 4, DEBUG = 5, VERBOSE = 6 }
    public enum OSInFocusDisplayOption { None = 0, InAppAlert = 1, Notification = 2 }
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public class UnityBuilder
    {
        internal string appId;
        internal NotificationOpened notificationOpenedDelegate;
        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate) { notificationOpenedDelegate = inNotificationOpenedDelegate; return this; }
        public void EndInit() { builder = this; Debug.Log("[OneSignal] init " + appId + " (stand-in: no notifications)"); }
    }

    static UnityBuilder builder;
    public static OSInFocusDisplayOption inFocusDisplayType { get; set; } = OSInFocusDisplayOption.InAppAlert;
    public static UnityBuilder StartInit(string appID) { return new UnityBuilder { appId = appID }; }
    /// <summary>
    /// This stub ignores both levels, unlike OneSignal, which sets its logging level and its
    /// on-screen alert level.
    /// </summary>
    public static void SetLogLevel(LOG_LEVEL inLogLevel, LOG_LEVEL inVisualLevel) { }
}
