using UnityEngine;

//Attach this script to a GameObject in any scene with the "appID" set in the inspector
public class OneSignalInitializer : MonoBehaviour
{
    public string appID;

    /// <summary>
    /// Runs once when the scene starts, so OneSignal is initialised only if this component sits on
    /// an active object.
    /// </summary>
    void Start()
    {
        // Logging helps when setting up OneSignal, Not needed for production apps.
        OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.INFO, OneSignal.LOG_LEVEL.INFO);

        // Registering the opened handler before EndInit lets taps that launched the app reach it.
        OneSignal.StartInit(appID)
            .HandleNotificationOpened(HandleNotificationOpened)
            .EndInit();

        // Shows notifications that arrive while the game is in focus as system notifications.
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    static OneSignal.NotificationOpened notificationOpenedDelegate;

    // Gets fired when the user opens the notification.
    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }
}
