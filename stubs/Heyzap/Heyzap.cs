// Stand-in for the Heyzap ads SDK (namespace Heyzap): starts nothing, and no ad is ever available.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public static void Start(string publisherId, int options) { Debug.Log("[Heyzap] start (stand-in: no ads)"); }
        public static void ShowMediationTestSuite() { }
    }

    public class HZIncentivizedShowOptions
    {
        public string Tag { get; set; }
        public string IncentivizedInfo { get; set; }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static AdDisplayListener listener;
        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static void Fetch() { }
        public static bool IsAvailable() { return false; }
        public static void Show() { }
        public static void ShowWithOptions(HZIncentivizedShowOptions showOptions) { }
    }

    public static class HZInterstitialAd
    {
        public static bool IsAvailable() { return false; }
        public static void Show() { }
    }

    public static class HZVideoAd
    {
        public static void Fetch() { }
    }
}
