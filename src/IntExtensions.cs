using System;
using System.Globalization;

/// <summary>
/// Int extensions the code calls without naming a class: amount.Shorten() (currency and price texts:
/// MainScreenWindow, ShopItemInfo, BuffEndedWindow, ...) and value.RoundToNearest(5) (ClubWindowCreate).
/// </summary>
public static class IntExtensions
{
	static readonly string[] suffixes = { "K", "M", "B" };

	/// <summary>
	/// Amounts under 10 000 stay whole; larger ones become thousands, millions or billions with at
	/// most one decimal, cut down rather than rounded so a player never sees more than he has:
	/// 12 345 gives "12.3K", 250 000 "250K", 1 500 000 "1.5M".
	/// </summary>
	public static string Shorten(this int value)
	{
		long abs = Math.Abs((long)value);
		if (abs < 10000)
			return value.ToString(CultureInfo.InvariantCulture);
		int unit = 0;
		long divisor = 1000;
		while (unit < suffixes.Length - 1 && abs >= divisor * 1000)
		{
			divisor *= 1000;
			unit++;
		}
		// Tenths of the unit; one decimal only while the whole part has fewer than three digits.
		long tenths = abs * 10 / divisor;
		string number = tenths >= 1000 || tenths % 10 == 0
			? (tenths / 10).ToString(CultureInfo.InvariantCulture)
			: (tenths / 10) + "." + (tenths % 10);
		return (value < 0 ? "-" : "") + number + suffixes[unit];
	}

	public static int RoundToNearest(this int value, int step)
	{
		return (int)Math.Round(value / (double)step, MidpointRounding.AwayFromZero) * step;
	}
}
