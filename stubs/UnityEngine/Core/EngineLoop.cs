// Stand-in for the Unity player loop (no Unity counterpart as a type): the host and the tests drive frames through it.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        internal static bool Building;   // true while the view loader or Instantiate builds a tree

        public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string DataFolder { get; set; } =
            Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string d && d.Length > 0 ? d : Path.Combine(Directory.GetCurrentDirectory(), ".data");

        class InvokeEntry { public MonoBehaviour owner; public string method; public float at; public float rate; public bool dead; }

        // ---- the frame: time, trigger events from the last frame, Start (new components), Update, coroutines,
        // Invoke/InvokeRepeating, LateUpdate, Post()ed actions, WaitForEndOfFrame coroutines, due Destroy()s.
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            RunNextFrameActions();
            StartNew();
            // Only Update, LateUpdate, coroutines and Invoke run in this loop, and FixedUpdate is
            // never sent even though Time.fixedDeltaTime exists. Unity, by contrast, calls
            // FixedUpdate at fixed steps each frame as needed.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.onEnabled && Object.Alive(mb)) Messages.Send(mb, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready()) c.Step();
            RunInvokes();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.onEnabled && Object.Alive(mb)) Messages.Send(mb, "LateUpdate");
            RunPosted();
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.endOfFrame) { c.endOfFrame = false; c.Step(); }
            coroutines.RemoveAll(c => c.done);
            RunDestroys();
        }

        /// <summary>Start for every enabled component that has not started; the host runs it before each command as well.</summary>
        public static void StartNew()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.onEnabled && Object.Alive(mb)) { mb.started = true; Messages.Send(mb, "Start"); }
        }

        /// <summary>Thread-safe: runs the action on the loop thread during the next Frame.</summary>
        public static void Post(Action a) { if (a != null) posted.Enqueue(a); }

        static int requestsInFlight;
        /// <summary>Web requests sent whose answer is not yet queued for the loop; a test lets real time, not game
        /// time, pass while any is out, so that game time does not depend on the machine's speed.</summary>
        public static int RequestsInFlight { get { return System.Threading.Volatile.Read(ref requestsInFlight); } }
        public static void RequestSent() { System.Threading.Interlocked.Increment(ref requestsInFlight); }
        public static void RequestAnswered() { System.Threading.Interlocked.Decrement(ref requestsInFlight); }

        /// <summary>Destroys every scene object now (OnDisable/OnDestroy run), clears coroutines, invokes, queues and the
        /// Resources cache, forgets the loaded PlayerPrefs (re-read from file), sets time and frameCount to 0; the store stops paying, Facebook signs out.</summary>
        public static void Reset()
        {
            Building = false;
            foreach (GameObject go in scene.ToArray()) if (go.m_transform.m_parent == null) DestroyNow(go);
            foreach (GameObject go in scene.ToArray()) DestroyNow(go);
            scene.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); nextFrame.Clear();
            while (posted.TryDequeue(out _)) { }
            Time.ResetTime();
            Input.ReleaseKeys();
            Purchasing.UnityPurchasing.PayPurchases = false;
            FacebookSDK.Unity.FB.Reset();
            Resources.ClearCache();
            PlayerPrefs.Unload();
            Application.LastOpenedUrl = null;
        }

        /// <summary>The app goes to the background (a store dialog, another app) or comes back: OnApplicationPause(paused)
        /// to every enabled behaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.onEnabled && Object.Alive(mb)) GameObject.DeliverTo(mb, "OnApplicationPause", paused);
        }

        internal static void RunNextFrame(Action a) { nextFrame.Add(a); }
        static void RunNextFrameActions()
        {
            if (nextFrame.Count == 0) return;
            Action[] a = nextFrame.ToArray(); nextFrame.Clear();
            foreach (Action x in a) Guard(x);
        }
        static void RunPosted()
        {
            int n = posted.Count;
            while (n-- > 0 && posted.TryDequeue(out Action a)) Guard(a);
        }
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- registry
        internal static void Register(GameObject go) { if (!go.isAsset) scene.Add(go); }
        internal static void RegisterTree(GameObject root)
        {
            foreach (Transform t in AllTransforms(root.m_transform)) { GameObject g = t.m_gameObject; if (g.isAsset) { g.isAsset = false; scene.Add(g); } }
        }
        internal static IEnumerable<GameObject> SceneObjects() { return scene.ToArray(); }
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in scene.ToArray())
            {
                if (!Object.Alive(go) || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray()) if (type.IsInstanceOfType(c) && Object.Alive(c)) yield return c;
            }
        }
        static List<Transform> AllTransforms(Transform root)
        {
            List<Transform> r = new List<Transform> { root };
            for (int i = 0; i < r.Count; i++) r.AddRange(r[i].m_children);
            return r;
        }

        // ---- lifecycle: bring each MonoBehaviour of the tree to the state its object and flag call for
        internal static void Refresh(GameObject go)
        {
            if (go.isAsset || Building) return;
            foreach (Transform t in AllTransforms(go.m_transform))
                foreach (Component c in t.m_gameObject.components.ToArray()) Refresh(c);
        }
        internal static void Refresh(Component c)
        {
            if (c is Animator && !Building && !c.m_gameObject.isAsset) ((Animator)c).Switched();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || Building || !Object.Alive(mb) || mb.m_gameObject.isAsset) return;
            bool active = mb.m_gameObject.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                if (!mb.registered) { mb.registered = true; behaviours.Add(mb); }
                Messages.Send(mb, "Awake");
                if (!Object.Alive(mb)) return;
                active = mb.m_gameObject.activeInHierarchy;
            }
            bool on = active && mb.m_enabled && mb.awoken;
            if (on && !mb.onEnabled) { mb.onEnabled = true; Messages.Send(mb, "OnEnable"); }
            else if (!on && mb.onEnabled)
            {
                mb.onEnabled = false;
                Messages.Send(mb, "OnDisable");
            }
            if (mb.awoken && Object.Alive(mb) && !mb.m_gameObject.activeInHierarchy) StopCoroutines(mb, null);
        }

        // ---- destroy
        internal static void QueueDestroy(Object obj, float t)
        {
            foreach (KeyValuePair<Object, float> p in pendingDestroy) if (ReferenceEquals(p.Key, obj)) return;
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        static void RunDestroys()
        {
            if (pendingDestroy.Count == 0) return;
            float now = Time.time;
            List<KeyValuePair<Object, float>> due = pendingDestroy.FindAll(p => p.Value <= now);
            pendingDestroy.RemoveAll(p => p.Value <= now);
            foreach (KeyValuePair<Object, float> p in due) if (Object.Alive(p.Key)) DestroyNow(p.Key);
        }
        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = obj as Component;
                if (c == null) { obj.destroyed = true; return; }
                // Destroying a Transform here destroys its whole GameObject. Unity refuses to
                // destroy a Transform and logs an error asking for the GameObject to be destroyed
                // instead.
                if (c is Transform) { DestroyNow(c.m_gameObject); return; }
                Finish(c);
                c.m_gameObject.components.Remove(c);
                return;
            }
            List<Transform> all = AllTransforms(go.m_transform);
            foreach (Transform t in all)
                foreach (Component c in t.m_gameObject.components.ToArray())
                    if (c is MonoBehaviour mb && mb.onEnabled && Object.Alive(mb)) { mb.onEnabled = false; Messages.Send(mb, "OnDisable"); }
            foreach (Transform t in all)
            {
                foreach (Component c in t.m_gameObject.components.ToArray()) Finish(c);
                t.m_gameObject.destroyed = true;
                scene.Remove(t.m_gameObject);
            }
            Transform p = go.m_transform.m_parent;
            if (p != null) { p.m_children.Remove(go.m_transform); go.m_transform.m_parent = null; }
        }
        static void Finish(Component c)
        {
            if (c.destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.onEnabled) { mb.onEnabled = false; Messages.Send(mb, "OnDisable"); }
                if (mb.awoken) Messages.Send(mb, "OnDestroy");
                StopCoroutines(mb, null);
                CancelInvoke(mb, null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, owner) && (routine == null || ReferenceEquals(c.root, routine))) c.Stop();
        }

        // ---- Invoke
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + Math.Max(0f, time), rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in invokes) if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) e.dead = true;
            invokes.RemoveAll(e => e.dead);
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in invokes) if (!e.dead && ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) return true;
            return false;
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.dead || Time.time < e.at) continue;
                if (!Object.Alive(e.owner)) { e.dead = true; continue; }
                if (e.rate > 0f) e.at += e.rate; else e.dead = true;
                MethodInfo m = Messages.Find(e.owner.GetType(), e.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Messages.Call(m, e.owner, null);
            }
            invokes.RemoveAll(e => e.dead);
        }
    }

    // finds and calls message methods (any visibility, walking base classes)
    internal static class Messages
    {
        static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> cache = new ConcurrentDictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            return cache.GetOrAdd((type, name, argCount), _ =>
            {
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Flags))
                        if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition) return m;
                return null;
            });
        }
        internal static MethodInfo FindForMessage(Type type, string name, object value)
        {
            MethodInfo m1 = Find(type, name, 1);
            if (m1 != null && (value == null ? !m1.GetParameters()[0].ParameterType.IsValueType : m1.GetParameters()[0].ParameterType.IsInstanceOfType(value))) return m1;
            MethodInfo m0 = Find(type, name, 0);
            return m0 ?? m1;
        }
        internal static void Send(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            if (m != null) Call(m, mb, null);
        }
        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb && m.ReturnType == typeof(IEnumerator)) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); }
            catch (Exception e) { Debug.LogException(e, target as Object); }
            return null;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            if (dt < 0f) dt = 0f;
            frameCount++;
            // realtimeSinceStartup grows only by the deltaTime a caller passes to Frame, so it
            // stands still between frames. In Unity it reads the real clock since startup.
            unscaledDeltaTime = dt; unscaledTime += dt; realtimeSinceStartup += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void ResetTime()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0; timeScale = 1f;
        }
    }
}
