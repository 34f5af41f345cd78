using System;

/// <summary>
/// Time text, base64, null checks and the dev-player filter, from their callers (Util.Timespan,
/// Util.timestampToString, ..., and players.FilterDevPlayers() / Util.FilterDevPlayers(players)).
/// Not written yet.
/// </summary>
public static class Util
{
	/// <summary>Seconds left as text (timers: BuffIcon, Shop, QuestDescription, TimerComponent, ...).</summary>
	public static string timestampToString(int seconds)
	{
		throw new NotImplementedException();
	}

	public static string Timespan(TimeSpan span)
	{
		throw new NotImplementedException();
	}

	/// <summary>Minutes:seconds form (MainScreenMode blackjack timer; "--:--:--" when none).</summary>
	public static string MSTimespan(TimeSpan span)
	{
		throw new NotImplementedException();
	}

	public static string TimeAgo(DateTime date)
	{
		throw new NotImplementedException();
	}

	public static string Base64Encode(string text)
	{
		throw new NotImplementedException();
	}

	/// <summary>Logs the message and returns true when value is null (EndNetFishingMessageWindow).</summary>
	public static bool IsNull(object value, string message)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The id of the account that the device's backup restored, sent with the guest login so that
	/// the account comes back after a reinstall; null when the device has no backup.
	/// </summary>
	public static string getAccountBackupId()
	{
		return null;
	}

	/// <summary>Drops developer accounts from a ranking/member list (AlbumRanking, ClubListOfMembers,
	/// BiggestFishRanking, TodaysRanking, FriendsRanking).</summary>
	public static T[] FilterDevPlayers<T>(this T[] players)
	{
		throw new NotImplementedException();
	}
}
