using System;

namespace BRARIMEX
{
	/// <summary>
	/// Enum value from its name (OneOnOneMessageSystem: toEnum&lt;GoldpackType&gt;(purchaseType, true));
	/// the flag ignores case.
	/// </summary>
	public static class EnumHelper
	{
		public static T toEnum<T>(string value, bool flag)
		{
			return (T)Enum.Parse(typeof(T), value, flag);
		}
	}
}
