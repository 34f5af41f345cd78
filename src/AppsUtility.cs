using System;

/// <summary>
/// Tells the server, after the login, which of the other apps it asks about are installed on the
/// device; this device can list none, so the list is empty.
/// </summary>
public static class AppsUtility
{
	public static void sendApps(string playerId)
	{
		_.Endpoints.Send(BRARIMEX.MessageType.REPORT_APPS, new object[] { playerId, new string[0] });
	}
}
