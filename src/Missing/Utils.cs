using System;

/// <summary>
/// Time text helpers (ChestButton, DuelsIcon, DuelsBucketsWindow, DuelTopPanel, EventDonateWindow,
/// EventMagazineWindow, MagazineEventOpenedContainer). Declared from its callers; not written yet.
/// </summary>
public static class Utils
{
	public static string GetTimeString(int seconds)
	{
		throw new NotImplementedException();
	}

	public static string GetMiutesTimeString(int seconds)
	{
		throw new NotImplementedException();
	}

	public static string GetDayTime(int seconds)
	{
		throw new NotImplementedException();
	}

	public static string GetTimeTwoElementsWithWords(int seconds)
	{
		throw new NotImplementedException();
	}
}
