/*
 * No-op classes mirroring the Heyzap members that HeyzapAdNetwork calls; every method does nothing
 * except IsAvailable.
 */
namespace HeyzapDummy {
	public class HeyzapAds {
		internal static string FLAG_NO_OPTIONS;

		internal static void Start (string v, string fLAG_NO_OPTIONS)
		{
		}

		internal static void ShowMediationTestSuite ()
		{
		}
	}

	public class HZIncentivizedShowOptions{
		public string IncentivizedInfo {
			get;
			internal set;
		}

		public string Tag {
			get;
			internal set;
		}
	}
	
	public class BaseAd {
		internal static bool IsAvailable ()
		{
			// Returns true for every ad type, since the ad classes share this static method.
			return true;
		}

		internal static void Show ()
		{
		}
	}

	/// <summary>
	/// Inherits IsAvailable and Show from BaseAd unchanged.
	/// </summary>
	public class HZInterstitialAd:BaseAd{
		
	}

	public class HZIncentivizedAd:BaseAd {
		public delegate void AdDisplayListener(string adState,string adTag);
		internal static void SetDisplayListener (AdDisplayListener listener)
		{
		}

		internal static void Fetch ()
		{
		}

		internal static void ShowWithOptions (HZIncentivizedShowOptions options)
		{
		}

		internal static void AddCustomParameter (string v1, string v2)
		{
		}
	}

	public class HZVideoAd:BaseAd {
		
	}
}
