using System;

/// <summary>
/// The game's ad configuration: the Tapjoy app id that TapjoyAdNetwork.Initialize connects with.
/// Declared from its caller; no value is known.
/// </summary>
public static class Config
{
	public static string TapjoyAppId
	{
		get { throw new NotImplementedException(); }
	}
}
