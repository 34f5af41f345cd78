/*
 * Username-and-password login back end that talks to the standalone API with form posts. logIn
 * needs credentials from setLoginData, loads localisation, posts them and, on success, stores them
 * for automatic login next start. It can hold the session behind a consent window. Friends are
 * loaded once and resolved through LoginSystem's profile cache. Profile requests are only sent for
 * the current player's marker id or for ids containing "alone".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StandalonePlatform : SocialPlatform
{
	/// <summary>
	/// Marker id that getMyProfile sends to ask the server for the logged-in player's own profile.
	/// </summary>
	private const string ME = "!!me!!";
	private const string ALONE = "alone";

	private string login;
	private string password;

	public StandalonePlatform setLoginData(string login, string password)
	{
		this.login = login;
		this.password = password;
		return this;
	}

	public static bool IsPlayerMe(string id)
	{
		return id == ME;
	}

	public static bool IsPlayerSA(string id)
	{
		// A substring test, so any id containing "alone" anywhere matches.
		return id != null && id.Contains(ALONE);
	}

	public override void logIn(Action<Pair<string, bool>> onOk, Action<string> onError)
	{
		// Credentials are cleared after each successful login, so every call needs setLoginData
		// first.
		if (login == null || password == null)
		{
			throw new Exception("Cannot login if login details were not set!");
		}

		string languageCode = _.GetSystem<LockitSystem>().GetPrefferedSystemLanguage();

		_.GetSystem<LockitSystem>().loadLockit(languageCode, () =>
		{
			var form = new WWWForm();
			form.AddField("mobile", 1);
			form.AddField("login", login);
			form.AddField("password", password);
			form.AddField("lang", languageCode);
			form.AddField("operating_system", _.Platform.OperatingSystem);
			form.AddField("provider", _.Platform.Provider);

			_.Service.callHttpPost(_.BuildParams.SaLoginUrl(), response =>
			{
				var json = JS.JSON.parse(response);
				var success = json["success"].AsBool();
				var responseData = json["data"];
				if (success)
				{
					BRARIMEX.LocalSettings.Save("last_login", login);
					BRARIMEX.LocalSettings.Save("last_password", password);
					login = null;
					password = null;
					IsLoggedIn = true;

					// A missing "player_accepted_rodo" counts as accepted. A false value delays
					// onOk until the consent window closes.
					if (!responseData.HasProperty("player_accepted_rodo") || responseData["player_accepted_rodo"].AsBool())
					{
						onOk(new Pair<string, bool>(
								responseData["sid"].AsString(),
								responseData.HasProperty("isRegister") && responseData["isRegister"].AsBool()));
					}
					else
					{
						var window = _.WindowsManager.OpenWindow<RODOWindowSA>();
						window.OnClosed += () =>
						{
							onOk(new Pair<string, bool>(
								responseData["sid"].AsString(),
								responseData.HasProperty("isRegister") && responseData["isRegister"].AsBool()));
						};
					}
				}
				else
				{
					// Forgetting the portal stops the next start from retrying these credentials
					// automatically, and only the first server error is reported.
					BRARIMEX.LocalSettings.Remove("last_portal");
					onError((string)json["errors"][0]);
				}
			}, form);
		});
	}

	public override CachedFuture<SocialPlayerProfile> getFriends()
	{
		var future = new CachedFuture<SocialPlayerProfile>();

		// Friends is loaded once per login. reset sets it back to null, which makes the next call
		// fetch it again.
		if (Friends == null)
		{
			var prm = new WWWForm();
			prm.AddField("sid", _.SessionId);
			prm.AddField("mobile", 1);
			_.Service.callHttpPost(_.BuildParams.SaApiUrl() + "getFriends", response =>
			{
				_.GetSystem<LoginSystem>().getProfiles(JS.JSON.parse(response)).then(
					friendList =>
					{
						Friends = friendList;
						future.finish(Friends);
					});
			}, prm);
		}
		else
		{
			future.finish(Friends);
		}
		return future;
	}

	public override CachedFuture<SocialPlayerProfile> getProfiles(List<string> ids)
	{
		var future = new CachedFuture<SocialPlayerProfile>();
		var prm = new WWWForm();
		prm.AddField("sid", _.SessionId);
		prm.AddField("mobile", 1);
		prm.AddField("count", ids.Count);
		// Builds a JSON array by joining, for example [a, b] gives ["a","b"], and an empty list
		// gives [""].
		prm.AddField("friendsIds", "[\"" + string.Join("\",\"", ids.ToArray()) + "\"]");
		_.Service.callHttpPost(_.BuildParams.SaApiUrl() + "getProfiles", resp =>
		{
			var friends = parsePlayersJson(JS.JSON.parse(resp));
			future.finish(friends);
		}, prm);
		return future;
	}

	public override Future<SocialPlayerProfile> getMyProfile()
	{
		var future = new Future<SocialPlayerProfile>();
		if (this.MyProfile == null)
		{
			getProfile(ME).then(me =>
			{
				// Only the first profile returned is kept as MyProfile.
				MyProfile = me[0];
				future.finish(this.MyProfile);
			});
		}
		else
		{
			future.finish(this.MyProfile);
		}
		return future;
	}

	public override CachedFuture<SocialPlayerProfile> getProfile(string id)
	{
		var future = new CachedFuture<SocialPlayerProfile>();
		// Other ids get a future that is never finished. An empty server result is logged and also
		// leaves the future unfinished.
		if (!IsPlayerMe(id) && !IsPlayerSA(id))
		{
			return future;
		}

		getProfiles(new List<string>() {id}).then(profile =>
		{
			if (profile == null || profile.Count == 0)
			{
				Debug.LogError(string.Format("can't load profile id={0}", id));
				return;
			}
			future.finish(profile);
		});
		return future;
	}

	public override void logOut()
	{
		// Only the flag changes here. LoginSystem.logOut calls reset afterwards to drop the
		// profile and friends.
		IsLoggedIn = false;
	}

	//podczepienie gracza 
	public void inviteFriend(string name, Action<InviteResponse> onOk = null)
	{
		// The callback is optional. Without it the invite is still sent and the response is
		// ignored.
		var prm = new WWWForm();
		prm.AddField("sid", _.SessionId);
		prm.AddField("mobile", 1);
		prm.AddField("who", name);
		_.Service.callHttpPost(_.BuildParams.SaApiUrl() + "invite", resp =>
		{
			if (onOk != null)
			{
				onOk(JS.Serialization.Deserialize(typeof(InviteResponse), JS.JSON.parse(resp)) as InviteResponse);
			}
		}, prm);
	}

	public override BuildData.BackendType getBackendType()
	{
		return BuildData.BackendType.Standalone;
	}
}
