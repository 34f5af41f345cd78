using System;
using System.Globalization;

/// <summary>
/// Time text helpers (ChestButton, DuelsIcon, DuelsBucketsWindow, DuelTopPanel, EventDonateWindow,
/// EventMagazineWindow, MagazineEventOpenedContainer). The unit words are the lockit keys
/// hourUnit, minuteUnit and secondUnit that LotteryEventWindow uses.
/// </summary>
public static class Utils
{
	/// <summary>Hours:minutes:seconds, the same text as Util.timestampToString.</summary>
	public static string GetTimeString(int seconds)
	{
		return Util.timestampToString(seconds);
	}

	/// <summary>Minutes:seconds, minutes going past 60: "62:05" for 3725; a negative time shows as zero.</summary>
	public static string GetMiutesTimeString(int seconds)
	{
		int clamped = Math.Max(0, seconds);
		return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}", clamped / 60, clamped % 60);
	}

	/// <summary>Whole days before the hours:minutes:seconds when there are any: "2d 03:04:05".</summary>
	public static string GetDayTime(int seconds)
	{
		int days = Math.Max(0, seconds) / 86400;
		string time = Util.timestampToString(seconds - days * 86400);
		return days > 0 ? days + "d " + time : time;
	}

	/// <summary>The two largest units with their words: "1h 2min" for 3725, "2min 5s" for 125.</summary>
	public static string GetTimeTwoElementsWithWords(int seconds)
	{
		int clamped = Math.Max(0, seconds);
		LockitSystem lockit = _.GetSystem<LockitSystem>();
		if (clamped >= 3600)
			return clamped / 3600 + lockit.GetLockit("hourUnit") + " " + clamped / 60 % 60 + lockit.GetLockit("minuteUnit");
		return clamped / 60 + lockit.GetLockit("minuteUnit") + " " + clamped % 60 + lockit.GetLockit("secondUnit");
	}
}
