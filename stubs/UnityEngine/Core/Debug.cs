// Stand-in for UnityEngine.Debug, LogType and Application: console logging, logMessageReceived, platform facts, OpenURL.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static readonly object gate = new object();
        /// <summary>
        /// Fixed at true in this stub; Unity gives true only in the Editor and in Development
        /// Builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        /// <summary>
        /// The context object is ignored here and in the other overloads that take one; Unity
        /// attaches it to the console entry so the object can be selected from the message.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            string condition = exception.GetType().FullName + ": " + exception.Message;
            Write(LogType.Exception, condition, exception.StackTrace ?? "");
        }
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static void Write(LogType type, object message, string stack)
        {
            string text = message == null ? "Null" : message.ToString();
            if (stack == null) stack = type == LogType.Log ? "" : Environment.StackTrace;
            string line = "[" + type + "] " + text.Replace("\r", "").Replace("\n", " | ");
            if (type == LogType.Exception)
            {
                string first = stack.Split('\n')[0].Trim();
                if (first.Length > 0) line += " (" + first + ")";
            }
            lock (gate) Console.Error.WriteLine(line);
            Application.LogCallback cb = Application.logCallbacks;
            if (cb == null) return;
            foreach (Application.LogCallback d in cb.GetInvocationList())
            {
                try { d(text, stack, type); }
                catch (Exception e) { lock (gate) Console.Error.WriteLine("[Exception] in logMessageReceived handler: " + e.GetType().Name + ": " + e.Message); }
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
        LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
    }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum ApplicationInstallMode { Unknown = 0, Store = 1, DeveloperBuild = 2, Adhoc = 3, Enterprise = 4, Editor = 5 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallbacks;
        public static event LogCallback logMessageReceived { add { logCallbacks += value; } remove { logCallbacks -= value; } }

        /// <summary>Stand-in: the last URL passed to OpenURL (nothing is opened).</summary>
        public static string LastOpenedUrl;
        public static void OpenURL(string url) { LastOpenedUrl = url; Debug.Log("Application.OpenURL " + url); }

        /// <summary>
        /// Fixed values in this stub; Unity reports the platform and network reachability of the
        /// device the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool genuineCheckAvailable { get { return false; } }
        public static ApplicationInstallMode installMode { get { return ApplicationInstallMode.Unknown; } }
        public static string installerName { get { return ""; } }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.game.client"; } }
        public static string bundleIdentifier { get { return identifier; } }
        public static string persistentDataPath { get { return Dir("persistent"); } }
        public static string temporaryCachePath { get { return Dir("cache"); } }
        /// <summary>
        /// Only logs in this stub; Unity closes the running player and ignores the call in the
        /// Editor.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }

        static string Dir(string sub)
        {
            string p = Path.Combine(EngineLoop.DataFolder, sub);
            Directory.CreateDirectory(p);
            return p;
        }
    }
}
