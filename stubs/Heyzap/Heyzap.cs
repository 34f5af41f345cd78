// Stand-in for the Heyzap ads SDK (namespace Heyzap): an incentivized ad is there once fetched (the
// display listener hears "available") and stays there; showing it plays it at once, reporting
// "incentivized_result_complete" then "hide" ("failed" when none was fetched). No interstitial is
// ever available.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public static void Start(string publisherId, int options) { Debug.Log("[Heyzap] start (stand-in)"); }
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
        static bool fetched;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Fetch()
        {
            fetched = true;
            Report("available", null);
        }

        public static bool IsAvailable() { return fetched; }

        public static void Show() { ShowWithOptions(new HZIncentivizedShowOptions()); }

        public static void ShowWithOptions(HZIncentivizedShowOptions showOptions)
        {
            if (!fetched)
            {
                Report("failed", showOptions.Tag);
                return;
            }
            Debug.Log("[Heyzap] incentivized ad played (stand-in) " + showOptions.Tag);
            Report("incentivized_result_complete", showOptions.Tag);
            Report("hide", showOptions.Tag);
        }

        static void Report(string state, string tag)
        {
            if (listener != null) listener(state, tag);
        }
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
