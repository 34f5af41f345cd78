using System;

namespace BRARIMEX
{
	/// <summary>
	/// The device id sent in the login form (SocialPlatform.getLoginForm "device_id").
	/// </summary>
	public static class DeviceInfo
	{
		public static string deviceId
		{
			get { return UnityEngine.SystemInfo.deviceUniqueIdentifier; }
		}
	}
}
