/// <summary>
/// ArrayUtils.IsNullOrEmpty(array) (DailyBonusPopupWindow, EventBlackjackMainConnector).
/// </summary>
public static class ArrayUtils
{
	public static bool IsNullOrEmpty<T>(T[] array)
	{
		return array == null || array.Length == 0;
	}
}
