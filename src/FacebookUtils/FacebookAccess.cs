/*
 * Provides an internal static logout method with an empty body.
 */
#pragma warning disable 618
using UnityEngine;
using BRARIMEX.Core.Deprecated;
using FacebookSDK.Unity;
using BRARIMEX.Core.Model.D;

namespace FacebookUtils
{
	internal class FacebookAccess
	{
		internal static void logout()
		{
		}
	}
}
