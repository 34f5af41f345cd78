/*
 * Keeps open windows on a stack whose head is the top, and drives opening, closing, focus and
 * visibility. OpenWindow instantiates a prefab inside a new container under the canvas, pushes it
 * and raises OnWindowOpen. CloseWindow runs the window's callbacks, closes its container, removes
 * the window and raises AfterWindowClose. Handlers on those events recompute which windows stay
 * active and whether the cross-promo icon shows. Prefabs are looked up by type name in two
 * serialized path lists and cached after the first load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Com.TheFallenGames.OSA.Core;
using Facebook.Unity;
using UnityEngine;
using BRARIMEX;
using Lockit;
using System.IO;
using TMPro;
using BeatsGameAPI;
using BrarimexCommon.Crosspromo;

public class WindowsManager : MonoBehaviour {

    [SerializeField]
    Canvas Canvas;
    [SerializeField]
    GameObject WindowContainerPrefab;
    [SerializeField]
    public GameObject Blende;
    [SerializeField]
    public PrefabPath[] WindowComponentPrefabPaths;
    [SerializeField]
    public PrefabPath[] WindowElementPrefabPaths;
    /// <summary>
    /// Holds the loaded prefab for each window or element type, so Resources.Load runs once per
    /// type.
    /// </summary>
    private Dictionary<Type, GameObject> PrefabCache = new Dictionary<Type, GameObject>();
    /// <summary>
    /// The head is the top window: Push adds at the front, and First() or Peek() read it.
    /// </summary>
    private StackList<WindowComponent> Stack = new StackList<WindowComponent>();
    /// <summary>
    /// Popups waiting for OnPopUpClosed, which makes them visible one at a time.
    /// </summary>
    private Queue<WindowComponent> PopUpQueue = new Queue<WindowComponent>();
    private WindowComponent CurrentPopUp;

    private WindowComponent _focused;

    public event OnWindowOpen OnWindowOpen;

    public event OnWindowClose OnWindowClose;

    public event OnWindowClose AfterWindowClose;

    /// <summary>
    /// Callbacks fire only on a real change: the old window gets OnFocusLost before the new one
    /// gets OnFocus. Setting null clears focus without any OnFocus call.
    /// </summary>
    private WindowComponent focused {
        get {
            return _focused;
        }
        set {
            if (_focused != value) {
                if (_focused != null && value != null) {
                    Debug.LogWarning(_focused.name + " -> " + value.name);
                }
                if (_focused != null) {
                    _focused.OnFocusLost();
                }
                _focused = value;
                if (_focused != null) {
                    _focused.OnFocus();
                }
            }
        }
    }

    public bool IsTallScreen {
        get {
            return false;
        }
    }

    private void Awake() {
        initCrossPromo();
    }

    /// <summary>
    /// Closes whatever is open, then hooks UpdateVisibility to window opening and to after-close so
    /// visibility is recomputed after every stack change. Each call adds these hooks again.
    /// </summary>
    public void Init() {
        CloseAll();
        if (Stack.Count != 0) {
            Debug.LogError("I told you to close all, but you didn't clean up the stack.");
        }
        float F = Time.realtimeSinceStartup;
        float S = Time.realtimeSinceStartup;
        Debug.Log("Populated prefabs, time: " + (S - F).ToString("0.0"));
        OnWindowOpen += wc => UpdateVisibility();
        AfterWindowClose += wc => UpdateVisibility();
    }

    private T LoadPrefab<T>() where T : WindowComponent {
        // The container's edges are set to its anchors and its scale is reset, because SetParent
        // keeps the world placement and can leave a non-unit scale under the canvas.
        GameObject cont = Instantiate(WindowContainerPrefab);
        cont.transform.SetParent(Canvas.transform);
        cont.name = "Container of " + typeof(T).Name;
        RectTransform contRT = cont.transform as RectTransform;
        contRT.offsetMin = contRT.offsetMax = Vector2.zero;
        contRT.localScale = Vector3.one;
        GameObject gO = Instantiate(GetPrefab<T>());
        gO.name = typeof(T).Name;
        if (gO.GetComponent<WindowComponent>() == null) {
            throw new Exception(typeof(T).Name + " does not inherit from WindowComponent, please add it to inheritation.");
        }
        // The window learns its container here; OpenWindow uses it to open the window and
        // CloseWindow to close it.
        gO.GetComponent<WindowComponent>().Container = cont.GetComponent<WindowContainer>();
        // The offsets are read before reparenting and restored afterwards, because SetParent with
        // the world position kept changes them.
        Vector2 min = gO.GetComponent<RectTransform>().offsetMin;
        Vector2 max = gO.GetComponent<RectTransform>().offsetMax;
        gO.transform.SetParent(cont.transform);
        RectTransform gORT = gO.transform as RectTransform;
        gORT.localScale = Vector3.one;
        gORT.offsetMin = min;
        gORT.offsetMax = max;
        return gO.GetComponent<T>();
    }

    private void UpdateVisibility() {
        // Walks the stack from the top and keeps windows active until two fullscreen windows have
        // been passed. For a stack of popup, A, B, C (top to bottom) with A, B and C fullscreen:
        // the popup and A stay active while the count goes from 2 to 1, B stays and the count
        // reaches 0, and C is hidden.
        int fullCount = 2;
        // Works on a copy so that stale entries can be removed from Stack inside the loop.
        WindowComponent[] wcStack = Stack.ToArray();
        foreach (WindowComponent wc in wcStack) {
            if (wc == null || wc.gameObject == null) {
                // wc was destroyed for some reason
                Debug.LogWarning("Window component was destroyed, but we still had it in stack. " + wc);
                Stack.Remove(wc);
            } else {
                wc.gameObject.SetActive(fullCount > 0);
                if (wc.IsFullscreen()) {
                    fullCount--;
                }
            }
        }
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape, which is also the Android back key, acts only on the top window and only if
            // that window allows manual closing.
            WindowComponent wc = GetWindowOnTop();
            if (wc != null && wc.CanBeManuallyClosed()) {
                wc.onBackClick();
            }
        }
        if (Input.touchCount > 0) {
            _.Timer.RegisterSomeAction();
        }
        // Peek returns null on an empty stack, so focus is cleared when no window is open.
        focused = Stack.Peek();
    }

    public Canvas GetCanvas() {
        return Canvas;
    }

    public T OpenWindow<T>(bool immediate = false, bool addToQueue = true) where T : WindowComponent {
        WindowComponent previousWC = GetWindowOnTop();
        // The new instance is not on the stack yet, so GetWindow<T> finds only an earlier copy; a
        // unique window replaces that older copy.
        T newWC = LoadPrefab<T>();
        if (newWC.isUniqueWindow()) {
            T existingWC = GetWindow<T>();
            if (existingWC != null) {
                CloseWindow(existingWC);
            }
        }
        // The window is pushed before OnWindowOpen is raised, so the handlers see it on top.
        Stack.Push(newWC);
        newWC.Container.Open(newWC, immediate);
        newWC.SetLockits();
        if (newWC.isBlockingOneOnOne()) {
            _.GetSystem<OneOnOneMessageSystem>().Block();
        }
        if (OnWindowOpen != null) { 
            OnWindowOpen(newWC);
        }
        newWC.gameObject.AddComponent<ImageFinder>();
        return newWC;
    }

    private void CloseWindowOnTop(bool immediate = false) {
        CloseWindow(GetWindowOnTop(), immediate);
    }

    public void CloseWindow(WindowComponent wc, bool immediate = false, bool addToQueue = true) {
        if (wc == null) {
            Debug.LogError("Why would you close window if there isn't any.");
            return;
        }
        // The order matters. onClose runs first, then the unlock, then OnWindowClose while the
        // window is still on the stack; OnWindowClose is raised only for visible windows.
        if (wc.onClose != null) {
            wc.onClose();
        }
        Debug.Log(wc.GetType() + " closed.");
        if (wc.isBlockingOneOnOne()) {
            _.GetSystem<OneOnOneMessageSystem>().Unlock();
        }
        if (wc.IsVisible && OnWindowClose != null) {
            OnWindowClose(wc);
        }
        if (wc.Container != null) {
            wc.Container.Close(immediate);
        }

        Stack.Remove(wc);
        // OnClosed is cleared after it runs, so it fires at most once even if the window is closed
        // again.
        if (wc.OnClosed != null) {
            wc.OnClosed();
            wc.OnClosed = null;
        }
        // Raised after removal, so handlers that read GetWindowOnTop see the window that was
        // below.
        if (AfterWindowClose != null) {
            AfterWindowClose(wc);
        }
    }

    public void CloseAll() {
        // Only the first close passes immediate = false. With three windows, the top one closes
        // with false and the next two with true.
        int i = 0;
        while (Stack.Count > 0) {
            CloseWindowOnTop(i != 0);
            i++;
        }
        if (_.TextureManager != null) {
            _.TextureManager.CleanManager();
        }
    }

    /// <summary>
    /// Closes windows from the top until one whose exact type is windowType is on top, and leaves
    /// that window open. Subclasses do not match, and if no such window exists, every window is
    /// closed.
    /// </summary>
    public void CloseAllAbove(Type windowType) {
        WindowComponent window = Stack.FirstOrDefault();
        while (window != null) {
            if (window.GetType() != windowType) {
                CloseWindow(window);

            } else {
                break;
            }
            window = Stack.FirstOrDefault();
        }
    }

    public void CloseAllAbove<T>() {
        CloseAllAbove(typeof(T));
    }

    public WindowComponent GetWindowOnTop() {
        if (Stack.Count == 0) {
            return null;
        }
        return Stack.First();
    }

    public bool IsWindowOnTop(Type windowType) {
        return Stack.Count > 0 && Stack.First().GetType() == windowType;
    }

    public T GetWindow<T>() where T : WindowComponent {
        // Enumerates from the head, so it returns the topmost window of exactly type T, or null if
        // there is none.
        return Stack.Where(window => window.GetType() == typeof(T)).Cast<T>().FirstOrDefault();
    }

    public T[] GetWindows<T>() where T : WindowComponent {
        return Stack.Where(window => window.GetType() == typeof(T)).Cast<T>().ToArray();
    }

    public GameObject GetPrefab<T>() {
        return GetPrefab(typeof(T));
    }

    public GameObject GetPrefab(Type type) {
        // Component types are checked before element types. A type derived from neither base
        // throws, and so do the base types themselves.
        PrefabPath[] pathKeeper = null;
        if (type.IsSubclassOf(typeof(WindowComponent))) {
            pathKeeper = WindowComponentPrefabPaths;
        } else if(type.IsSubclassOf(typeof(WindowElement))) {
            pathKeeper = WindowElementPrefabPaths;
        } else {
            throw new Exception(type.Name + " is a subclass of unknown origin.");
        }
        PrefabPath path = null;
        foreach (PrefabPath pp in pathKeeper) {
            // TypeString must equal Type.ToString(), which is the namespace-qualified name.
            if (pp.TypeString == type.ToString()) {
                path = pp;
                break;
            }
        }
        if (path == null) {
            throw new Exception("WindowPrefabs of size " + pathKeeper.Length + " doesn't have type " + type.Name + ", assign WindowComponent to new prefab and add it to Assets/Resources/Prefabs/Components");
        }
        // Resources.Load returns null for a missing path, and that case throws here.
        if (!PrefabCache.ContainsKey(type)) {
            PrefabCache[type] = (GameObject)Resources.Load(path.Path);
            if (PrefabCache[type] == null) {
                throw new Exception(string.Format("There's no prefab of type {0}. Try repopulating list of prefabs using Initializer or check whether you put prefab in Resources/Windows and attached a WindowComponent to it!", type));
            }

        }
        return PrefabCache[type];
    }

    public void CloseWindow<T>() where T : WindowComponent {
        T window = GetWindow<T>();
        if (window != null) {
            CloseWindow(window);
        }
    }

    public S GetSubWindow<T, S>() where T : WindowComponent where S : WindowElement {
        T window = GetWindow<T>();
        if (window == null) {
            return null;
        }
        // Searches T's own object and its children for the first S component.
        return window.GetComponentInChildren<S>();
    }

    public void GoToMainScreen() {
        // Needs a MainScreenWindow on the stack: every window above it closes, and then its
        // container and panels are shown again.
        CloseAllAbove(typeof(MainScreenWindow));
        ShowMainScreen();
    }

    public void ShowMainScreen() {
        WindowContainer container = GetWindow<MainScreenWindow>().Container;
        container.gameObject.SetActive(true);
        GetWindow<MainScreenWindow>().SetPanelsHidden(false);
    }

    public void HideMainScreen() {
        GetWindow<MainScreenWindow>().SetPanelsHidden(true);
    }

    [Obsolete]
    System.Collections.IEnumerator SetMainScreenVisible(bool visible) {
        WindowContainer container = GetWindow<MainScreenWindow>().Container;
        Transform bg = container.transform.GetChild(0).GetChild(0);
        if (visible) {
            container.gameObject.SetActive(true);
        } else {
            GameObjectExtensions.IterateChildren(bg, delegate (Transform t) {
            });
        }

        Action<float> update = (p) => {
        };
        float startTime = Time.time;
        // part rises from 0 toward 1 over fullTime seconds of scaled time; one second in, part is
        // 0.5. After the loop, update gets a final value of 1.
        float part = 0f;
        float fullTime = 2f;
        while (part < 1f) {
            update(part);
            yield return null;
            part = (Time.time - startTime) / fullTime;
        }
        update(1f);
        if (!visible) {
            container.gameObject.SetActive(false);
        }
        yield return null;
    }

    private void OnPopUpClosed() {
        // Each call reveals at most one queued popup, in queue order.
        if (PopUpQueue.Count > 0) {
            CurrentPopUp = PopUpQueue.Dequeue();
            CurrentPopUp.IsVisible = true;
        }
    }

    private void initCrossPromo() {
        // The cross-promo icon shows only while MainScreenWindow is on top. A newly opened window
        // decides this when it opens, and the new top window decides it after each close.
        OnWindowOpen += wnd => {
            if (wnd is MainScreenWindow) {
                ShowCrossPromo();
            } else {
                HideCrossPromo();
            }
        };
        AfterWindowClose += wnd => {
            WindowComponent onTop = _.WindowsManager.GetWindowOnTop();
            if (onTop is MainScreenWindow) {
                ShowCrossPromo();
            } else {
                HideCrossPromo();
            }
        };
    }

    private void ShowCrossPromo() {
        // The icon is shown only in release mode, while HideCrossPromo runs in every mode.
        if (_.Initializer.ReleaseMode) {
            CrosspromoController cpc = BrarimexCommon.MonoBehaviourSingleton<BrarimexCommon.Crosspromo.CrosspromoController>.get;
            cpc.playerId = _.GetSystem<LoginSystem>().portalId;
            // The vertical position depends on IsTallScreen, which returns false, so 0.05 is
            // passed.
            cpc.TryToShowIcon(FindObjectOfType<Canvas>(), new Vector2(0.72f, IsTallScreen ? 0.07f : 0.05f), _.GetSystem<LockitSystem>().GetLockit("mobile.crosspromoText"));
        }
    }

    private void HideCrossPromo() {
        BrarimexCommon.MonoBehaviourSingleton<BrarimexCommon.Crosspromo.CrosspromoController>.get.DisposeRunningInstance();
    }

    [Serializable]
    public class PrefabPath {
        /// <summary>
        /// The path given to Resources.Load for the type named in TypeString.
        /// </summary>
        public string Path;
        public string TypeString;
    }
}
