/*
 * Boots the game when its object wakes. It hooks Unity log messages into the debug window, keeps
 * the screen awake, picks dev or release build data, and sets up the static _ hub, social center,
 * asset downloads, push notifications and a performance monitor. After that it passes every frame
 * to _.Tick and, while showDebug is set, draws a scrollable log with font-size buttons. Changing
 * ReleaseMode reruns Redraw, raises _VersionChanged and toggles SDK debug output, so the dev
 * overlay, build data and listeners change together.
 */
using System;
using UnityEngine;
using OneSignalPush.MiniJSON;
using I2.Loc;
using Versioning;
using Versioning.Types;


public class Initializer : MonoBehaviour
{
    public delegate void VersionChanged(bool release);

    /// <summary>
    /// Shared log text drawn by OnGUI; Log appends to it and passes it through TruncateInv with a
    /// limit of 2000 after each entry.
    /// </summary>
    private static string debugLog = string.Empty;
    /// <summary>
    /// Static, so the +/- buttons change the size for every instance and the value lasts across
    /// frames.
    /// </summary>
    private static int fontSize = 20;

    public static event VersionChanged _VersionChanged;

    public enum _Version
    {
        Letsfish,
        Letsfishdevnew
    }


    public GameObject SystemsObject;

    [SerializeField]
    private int clickCount;

    private int _clicksQueue;
    /// <summary>
    /// Each read increments the counter before returning it, so the first read gives 1; even
    /// reading it just to inspect it changes it.
    /// </summary>
    public int clicksQueue { get { _clicksQueue++; return _clicksQueue; } }
    /// <summary>
    /// True while the counter is below clickCount; with clickCount 3 it stays true after two reads
    /// of clicksQueue and turns false after the third.
    /// </summary>
    public bool sendQueue { get { return _clicksQueue < clickCount; } }

    /// <summary>
    /// Number put before each Log entry; it is never reset, so numbering keeps counting up for the
    /// whole run.
    /// </summary>
    private static int index;
    private static Vector2 scrollPos;

    public static bool showDebug;

    public GameObject DevOverlay;

    public bool ReleaseMode
    {
        get
        {
            return _ReleaseMode;
        }

        set
        {
            // Only a real change runs ChangeVersion, so assigning the current value raises no
            // event; the backing field starts as true.
            if (_ReleaseMode != value)
            {
                Debug.Log("Changing release mode to: " + value);

                _ReleaseMode = value;
                ChangeVersion(value);
            }
        }
    }

    [ReadOnly] public string TimestampOfBuild;

    public string googleAnalyticsId;

    [Header("Used in google play - will change player settings")]
    public _Version BundleId;

    public string playerSettings_version;
    public int playerSettings_bundleVersionCode;

    [Header("Asset Bundle")] public int assetBundleVersion;
    public bool getAssetBundleFromFishDevMobile = false;

    [Header("This will change according to player settings.")]
    [ReadOnly]
    public long protocolVersion;

    [Header("Version")]

    [ReadOnly]
    public string bundleIdentifier;

    public Texture2D IconWhiteBack;
    public Texture2D IconTransparent;
    public Texture2D IconDev;

    bool _ReleaseMode = true;

    void OnGUI()
    {
        if (showDebug)
        {
            var buttonStyle = new GUIStyle(GUI.skin.button);
            buttonStyle.fontSize = fontSize;
            buttonStyle.stretchHeight = true;
            buttonStyle.wordWrap = true;
            buttonStyle.alignment = TextAnchor.LowerLeft;
            
            var scrollStyle = new GUIStyle(GUI.skin.verticalSlider);
            scrollStyle.fixedWidth = Screen.width / 12f;
            
            var button = GUILayout.Height(Screen.height / 16f);
            
            // The view spans the full width and half the screen height; scrollPos is static so the
            // position survives between frames.
            scrollPos =
                GUILayout.BeginScrollView(scrollPos, false, true, scrollStyle, scrollStyle,
                GUILayout.Width(Screen.width),
                GUILayout.Height(Screen.height * 0.5f));
            
            GUILayout.Label(debugLog, buttonStyle);
            
            GUILayout.EndScrollView();
            
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("-", button))
            {
                fontSize--;
            }
            if (GUILayout.Button("+", button))
            {
                fontSize++;
            }

            GUILayout.EndHorizontal();
        }
    }

    void ChangeVersion(bool release)
    {
        // Redraw runs before listeners are called, so handlers already see the new BuildParams and
        // overlay state.
        Redraw();

        if (_VersionChanged != null)
        {
            _VersionChanged(release);
        }

        // SDK debug output is on only in dev mode.
        TapjoyUnity.Tapjoy.SetDebugEnabled(!release);
    }

    public static void Log(string str)
    {
        debugLog += index + ": " + str + "\n";
        debugLog =debugLog.TruncateInv(2000);
        index++;
    }

    public void Reset()
    {
        _.Reset();
    }
    /// <summary>
    /// Order matters here: Redraw sets BuildParams first, _.Initializer is assigned before _.Init
    /// so _.AsyncCall has a component to run on, and onReady fires only after the hub and social
    /// center are set up.
    /// </summary>
    void Awake()
    {
        Application.logMessageReceived += DebugWindow.Log;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Input.multiTouchEnabled = false;
        Redraw();

        _.Initializer = this;
        _.Init(SystemsObject);
        if (BRARIMEX.Social.SocialCenter.isAvailible())
        {
            BRARIMEX.Social.SocialCenter.init(_.Platform);
        }
        _.onReady();
        GetComponent<AssetDownloader>().Init(assetBundleVersion, getAssetBundleFromFishDevMobile);
        InitOneSignal();

        InitPerformanceMonitor();
    }

    void Redraw()
    {
        initDevOverlay();
        // Release picks FishFb and dev picks FishdevMobile; the _.BuildParams setter also stores
        // the chosen name in PlayerPrefs.
        _.BuildParams = ReleaseMode ? BuildData.FishFb : BuildData.FishdevMobile;
    }

    void InitOneSignal()
    {
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
            .HandleNotificationOpened(HandleNotificationOpened)
            .EndInit();
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }

    void InitPerformanceMonitor()
    {
        // Adds the monitor only when it is absent, so an existing component is not duplicated.
        if (GetComponent<PerformanceMonitor>() == null)
        {
            gameObject.AddComponent<PerformanceMonitor>();
        }
    }

    void Update()
    {
        // Drives the hub's per-frame work: the service queue and Escape handling.
        _.Tick();
    }

    void initDevOverlay()
    {
        DevOverlay.SetActive(!ReleaseMode);
    }

    public void OnClickDebug()
    {
        _.WindowsManager.OpenWindow<DebugWindow>().Init();
    }
}
