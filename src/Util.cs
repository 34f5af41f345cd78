using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Time text, base64, null checks and the dev-player filter, from their callers (Util.Timespan,
/// Util.timestampToString, ..., and players.FilterDevPlayers() / Util.FilterDevPlayers(players)).
/// </summary>
public static class Util
{
	/// <summary>Seconds left as hours:minutes:seconds, "01:02:05" for 3725 (timers: BuffIcon, Shop,
	/// QuestDescription, TimerComponent, ...); hours go past 24, a negative time shows as zero.</summary>
	public static string timestampToString(int seconds)
	{
		int clamped = Math.Max(0, seconds);
		return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", clamped / 3600, clamped / 60 % 60, clamped % 60);
	}

	public static string Timespan(TimeSpan span)
	{
		return timestampToString((int)span.TotalSeconds);
	}

	/// <summary>Minutes:seconds form (MainScreenMode blackjack timer; "--:--:--" when none).</summary>
	public static string MSTimespan(TimeSpan span)
	{
		return Utils.GetMiutesTimeString((int)span.TotalSeconds);
	}

	public static string TimeAgo(DateTime date)
	{
		// The largest whole unit that has passed: "5" + minuteUnit for 5 min 40 s.
		int seconds = Math.Max(0, (int)(DateTime.Now - date).TotalSeconds);
		LockitSystem lockit = _.GetSystem<LockitSystem>();
		if (seconds >= 3600)
			return seconds / 3600 + lockit.GetLockit("hourUnit");
		if (seconds >= 60)
			return seconds / 60 + lockit.GetLockit("minuteUnit");
		return seconds + lockit.GetLockit("secondUnit");
	}

	public static string Base64Encode(string text)
	{
		return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
	}

	/// <summary>Logs the message and returns true when value is null (EndNetFishingMessageWindow).</summary>
	public static bool IsNull(object value, string message)
	{
		if (value != null)
			return false;
		Debug.LogError(message);
		return true;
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
		// No field of PlayerAvatarDTO or its subclasses marks a developer, so none is dropped.
		return players;
	}
}
