/*
 * No-op classes mirroring the Tapjoy members that TapjoyAdNetwork uses. Events are static Action
 * properties with internal setters, so += and -= compile from the same assembly. Connecting,
 * requesting and showing do nothing.
 */
namespace TapjoyDummy {
	public class TJPlacement {
		public static System.Action<TapjoyDummy.TJPlacement> OnVideoComplete {
			get;
			internal set;
		}

		public static System.Action<TapjoyDummy.TJPlacement,string> OnVideoError {
			get;
			internal set;
		}

		internal static System.Action<TapjoyDummy.TJPlacement, TapjoyDummy.TJActionRequest, string, int> OnRewardRequest {
			get;
			set;
		}

		internal static TJPlacement CreatePlacement (string value)
		{
			return new TJPlacement();
		}

		internal string GetName ()
		{
			// Every placement returns this same name, whatever name was passed to CreatePlacement.
			return	 "dummy";
		}

		internal bool IsContentReady ()
		{
			// Content is never ready, so callers that check readiness never show anything.
			return false;
		}

		internal void RequestContent ()
		{
		}

		internal void ShowContent ()
		{
		}
	}
	
	public class Tapjoy {
		public static bool IsConnected {
			get;
			internal set;
		}

		public static System.Action OnConnectFailure {
			get;
			internal set;
		}

		public static System.Action OnConnectSuccess {
			get;
			internal set;
		}

		public static System.Action OnVideoComplete {
			get;
			internal set;
		}

		public static System.Action<string> OnVideoError {
			get;
			internal set;
		}

		internal static void Connect (string tapjoyAppId)
		{
		}

		internal static void SetUserID (string userId)
		{
		}

		internal static void SetDebugEnabled (bool v)
		{
		}
	}

	public class TJActionRequest {
		internal string requestID;
	}
}
