using System;

namespace BRARIMEX
{
	/// <summary>
	/// Enum value from its name (OneOnOneMessageSystem: toEnum&lt;GoldpackType&gt;(purchaseType, true)).
	/// Declared from its caller; not written yet.
	/// </summary>
	public static class EnumHelper
	{
		public static T toEnum<T>(string value, bool flag)
		{
			throw new NotImplementedException();
		}
	}
}
