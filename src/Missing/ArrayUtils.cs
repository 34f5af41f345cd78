using System;

/// <summary>
/// ArrayUtils.IsNullOrEmpty(array) (DailyBonusPopupWindow, EventBlackjackMainConnector).
/// Declared from its callers; not written yet.
/// </summary>
public static class ArrayUtils
{
	public static bool IsNullOrEmpty<T>(T[] array)
	{
		throw new NotImplementedException();
	}
}
