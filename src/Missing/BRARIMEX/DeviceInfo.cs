using System;

namespace BRARIMEX
{
	/// <summary>
	/// The device id sent in the login form (SocialPlatform.getLoginForm "device_id").
	/// Declared from its caller; not written yet.
	/// </summary>
	public static class DeviceInfo
	{
		public static string deviceId
		{
			get { throw new NotImplementedException(); }
		}
	}
}
