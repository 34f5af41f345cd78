/// <summary>
/// The game's ad configuration: the Tapjoy app id that TapjoyAdNetwork.Initialize connects with.
/// No id is known: a placeholder, as HeyzapAdNetwork's publisher id is.
/// </summary>
public static class Config
{
	public static string TapjoyAppId
	{
		get { return "YOUR_TAPJOY_APP_ID"; }
	}
}
