/*
 * Static hub that holds the game's shared service, model, window manager, dispatcher and timer so
 * any code can reach them. Init builds them once, Reset replaces only the server-facing parts and
 * the model, and Tick, called each frame by Initializer, drives the service queue and the back
 * button. Its members assume Init has run and Initializer has been assigned.
 */
using System;
using System.Collections;
using OneSignalPush.MiniJSON;
using UnityEngine;
using strange.extensions.signal.impl;
using Versioning;

/** 
 *  @file: Global access point to Model, EnpointFactory, MessageDispatcher & windows action
 */
public static class _ {

    public const bool AllowQuittingApplication = false;
    private static BuildData _BuildParams = null;
    public static GameModel Model;
    public static Service Service;
    public static ServerActions Endpoints;
    public static MessageDispatcher MessageDispatcher;
    public static WindowsManager WindowsManager;
    public static InitialDataDTO InitialData;
    public static Initializer Initializer;
    public static bool IsInitialized;
    public static string SessionId;
    public static RemoteTextureManager TextureManager;
    public static TimerUpdater Timer;
    public static BRARIMEX.Platform Platform;

    #region Events

    public static event Action OnGameInitialized;
    public static event Action OnBackClick;

    #endregion

    public static void onReady()
    {
        // With no subscribers it does nothing.
        if (OnGameInitialized != null) OnGameInitialized();
    }

    #region System API

    /// <summary>
    /// Replaces Service, ServerActions and GameModel and clears InitialData. Timer, windows,
    /// dispatcher, texture manager and IsInitialized stay as they are, so Init is not needed again.
    /// </summary>
    public static void Reset()
    {
        Service = new Service();
        Endpoints = new ServerActions();
        Model = new GameModel();
        InitialData = null;
    }

    public static void Init(GameObject systemsObject)
    {
        // A second call logs an error and keeps the existing objects. Timer and WindowsManager are
        // looked up in the scene, so both must be present when this runs.
        if (!IsInitialized) {
            Timer = GameObject.FindObjectOfType<TimerUpdater>();
            Timer.Init();
            WindowsManager = GameObject.FindObjectOfType<WindowsManager>();
            Service = new Service();
            Endpoints = new ServerActions();
            MessageDispatcher = new MessageDispatcher(systemsObject);
            WindowsManager.Init();
            TextureManager = new RemoteTextureManager();
            Model = new GameModel();
            IsInitialized = true;
            Platform = BRARIMEX.Platform.FromRuntime(Application.platform);
        } else {
            Debug.LogError("Don't try to init it twice.");
        }
    }

    public static void AsyncCall(IEnumerator e) {
        // Runs on the Initializer component, so the coroutine stops if that GameObject is
        // deactivated or destroyed.
        Initializer.StartCoroutine(e);
    }

    public static T GetSystem<T>() where T : AGameSystem
    {
        // Needs Init to have created MessageDispatcher.
        return MessageDispatcher.getSystem<T>();
    }

    public static void Tick()
    {
        // Skipped until a Service exists; the current game time is passed on each frame.
        if (Service != null) Service.TryProcessQueue(Time.time);
        if (!Input.GetKeyDown(KeyCode.Escape)) return;

        // Escape goes to back-click subscribers when there are any; only with none does it call
        // quit.
        if (OnBackClick != null) OnBackClick();
        else quit();
    }

    public static void quit()
    {
    }
    #endregion

    #region Debug
    static public void Log(string msg)
    {
        global::Initializer.Log(msg);
    }
    #endregion

    /// <summary>
    /// Build params determine prod/dev, iOS/Android, etc
    /// </summary>
    public static BuildData BuildParams
    {
        get { return _BuildParams;  }
        set
        {
            // Every assignment writes the name under lastBuildParams in PlayerPrefs, so the last
            // choice is kept between sessions.
            Debug.Log("Build params: " + value.name);
            PlayerPrefs.SetString("lastBuildParams", value.name);
            _BuildParams = value; 
        }
    }
}
