/*
 * Logs a player in as a guest. It first loads localized texts for the preferred language, then
 * optionally runs SocialCenter authentication, and finally posts a login form without a Facebook
 * token to the mobile/ endpoint. It reuses FacebookPlatform's form building and profile calls.
 */
#pragma warning disable 618
using System;
using FacebookPlugin;
using Prime31;
using BRARIMEX;
using BRARIMEX.Core.Deprecated;
using UnityEngine;
using BRARIMEX.Social;

public class GuestPlatform : FacebookPlatform
{
	private bool allowReauth = true;
	public override void logIn(Action<Pair<string, bool>> onOk, Action<string> onError = null)
	{
		string languageCode = _.GetSystem<LockitSystem>().GetPrefferedSystemLanguage();
		_.GetSystem<LockitSystem>().loadLockit(languageCode, delegate()
		{
			if (allowReauth)
			{
				SocialCenter.authenticate(delegate(bool result)
				{
					authenticateCallback(result, languageCode, onOk, onError);
				});
			}
			else
			{
				authenticateCallback(false, languageCode, onOk, onError);
			}
		});
	}

	private void authenticateCallback(bool result, string languageCode, Action<Pair<string, bool>> onOk, Action<string> onError = null)
	{
		if (!result)
		{
			// After one failed authentication, later logIn calls on this instance skip
			// SocialCenter. The server login below still runs whatever the result.
			allowReauth = false;
		}

		WWWForm form = getLoginForm(languageCode);
		string currentPortal = typeof(GuestPlatform).Name;
		_.Service.callHttpPost(_.BuildParams.FbApiUrl() + "mobile/", delegate (string response)
		{
			JS.Data json = JS.JSON.parse(response);
			bool success = (bool)(json["success"]);
			if (success)
			{
				IsLoggedIn = true;
				// On success the guest portal is remembered as the last one used, and the own
				// profile is fetched to fill its cache.
				LocalSettings.Save("last_portal", currentPortal);
				onOk(new Pair<string,bool>((string)json["data"]["sid"], json["data"].HasProperty("isRegister") && (bool)json["data"]["isRegister"]));
				getMyProfile();
			}
			else
			{
				if (onError != null)
				{
					onError(null);
				}
			}
		}, form);
	}
}
