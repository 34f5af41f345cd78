using System;

/// <summary>
/// LoginSystem calls AppsUtility.sendApps(playerProfile.id) once the profile arrives after login.
/// Declared from its caller; not written yet.
/// </summary>
public static class AppsUtility
{
	public static void sendApps(string playerId)
	{
		throw new NotImplementedException();
	}
}
