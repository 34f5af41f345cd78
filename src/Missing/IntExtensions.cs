using System;

/// <summary>
/// Int extensions the code calls without naming a class: amount.Shorten() (currency and price texts:
/// MainScreenWindow, ShopItemInfo, BuffEndedWindow, ...) and value.RoundToNearest(5) (ClubWindowCreate).
/// Not written yet.
/// </summary>
public static class IntExtensions
{
	public static string Shorten(this int value)
	{
		throw new NotImplementedException();
	}

	public static int RoundToNearest(this int value, int step)
	{
		throw new NotImplementedException();
	}
}
