// Stand-in for UnityEngine's device-facing statics: Input, KeyCode, Screen, SystemInfo, Handheld, Random, SleepTimeout.
using System;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

    /// <summary>The host has no keyboard or touch screen: its commands press the keys and touch the screen.</summary>
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }
        // The host's touches: a tap between frames lasts through the next frame, a hold until its release.
        static int tappedBeforeFrame = -1;
        static bool held;
        public static int touchCount { get { return held || Time.frameCount == tappedBeforeFrame + 1 ? 1 : 0; } }
        public static void Touch() { tappedBeforeFrame = Time.frameCount; }
        public static void Hold(bool down) { held = down; Touch(); }
        // The host's keys: a key pressed between frames is down during the next frame.
        static KeyCode pressed;
        static int pressedBeforeFrame = -1;
        public static void PressKey(KeyCode key) { pressed = key; pressedBeforeFrame = Time.frameCount; }
        // A new game starts again at frame 0: a key pressed in the last one is forgotten.
        internal static void ReleaseKeys() { pressedBeforeFrame = tappedBeforeFrame = -1; held = false; }
        public static bool GetKeyDown(KeyCode key) { return key == pressed && Time.frameCount == pressedBeforeFrame + 1; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>A fixed portrait phone screen (the host draws nothing); tests may set width/height.</summary>
    public static class Screen
    {
        static int w = 1080, h = 1920;
        public static int width { get { return w; } set { w = value; } }
        public static int height { get { return h; } set { h = value; } }
        public static float dpi { get { return 420f; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int processorFrequency { get { return 0; } }
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static int graphicsMemorySize { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "none (stand-in)"; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static int maxTextureSize { get { return 4096; } }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    /// <summary>UnityEngine.Random: Range(int,int) excludes max, Range(float,float) includes it. Seed settable for tests.</summary>
    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static float value { get { return (float)rng.NextDouble(); } }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }
}
