/*
 * Base class for login back ends. It holds the logged-in flag, the player's own profile and the
 * friends list that reset clears. It helps subclasses build a login form from device, language,
 * operating system and provider fields. It also turns a JSON array of players into profiles whose
 * ids and image paths are normalised. Subclasses supply login, logout, profile and friend lookups
 * as futures, plus their backend type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class SocialPlatform
{
	public SocialPlayerProfile MyProfile;
	public List<SocialPlayerProfile> Friends;

	public bool IsLoggedIn { get; protected set; }

	public void reset()
	{
		IsLoggedIn = false;
		MyProfile = null;
		Friends = null;
	}

	protected WWWForm getLoginForm(string locale)
	{
		var fields = new Dictionary<string, string>
		{
			{ "device_id", BRARIMEX.DeviceInfo.deviceId },
			{ "language", locale },
			{ "operating_system", _.Platform.OperatingSystem },
			{ "provider", _.Platform.Provider }
		};
		// The backup id is sent only when one exists, so the form has four or five fields.
		string account_backup_id = Util.getAccountBackupId();
		if (!string.IsNullOrEmpty(account_backup_id))
		{
			fields.Add("account_backup_id", account_backup_id);
		}

		// debug
		Debug.Log ("getting login form " + fields.Select(t => t.Key + ": " + t.Value).Aggregate((t, y) => t + ", " + y) + ", os_version: " + SystemInfo.operatingSystem);

		var form = new WWWForm();
		foreach (var t in fields)
		{
			form.AddField(t.Key, t.Value);
		}

		return form;
	}

	public string[] getFriendsIds()
	{
		return Friends
			.Select(socialProfile => socialProfile.id)
			.ToArray();
	}

	public abstract CachedFuture<SocialPlayerProfile> getProfiles(List<string> ids);
	public abstract CachedFuture<SocialPlayerProfile> getProfile(string id);
	public abstract CachedFuture<SocialPlayerProfile> getFriends();
	public abstract Future<SocialPlayerProfile> getMyProfile();
	public abstract BuildData.BackendType getBackendType();
	public abstract void logIn(Action<Pair<string, bool>> onOk, Action<string> onError);
	public abstract void logOut();

	protected List<SocialPlayerProfile> parsePlayersJson(JS.Data json)
	{
		try
		{
			// A non-array JSON makes the cast fail. The exception is rethrown with the JSON text
			// added, to help diagnosis.
			var asArray = (JS.Array)json;
			return asArray.array
				.Select(player=>JS.Serialization.Deserialize(typeof(SocialPlayerProfile), player.data) as SocialPlayerProfile)
				.Select(cleanProfile)
				.ToList();
		}
		catch (InvalidCastException ice)
		{
			throw new InvalidCastException("Invalid cast exception of json: " + json.ToString() + " inner message: " + ice.Message);
		}
	}

	private static SocialPlayerProfile cleanProfile(SocialPlayerProfile profile)
	{
		if (profile != null)
		{
			if (profile.id != null)
			{
				// Strips embedded double quotes, so an id stored as "\"42\"" becomes "42".
				profile.id = profile.id.Replace ("\"", string.Empty);
			}
			// Any path without "http" is treated as relative and gets the asset URL prefix, for
			// example "img/a.png" becomes AssetUrl() + "img/a.png". photoURL shares the avatar
			// field, so the second check sees the prefixed value and leaves it as is if the prefix
			// contains "http".
			if (!string.IsNullOrEmpty(profile.avatar) && profile.avatar.IndexOf("http") < 0)
			{
				profile.avatar = _.BuildParams.AssetUrl() + profile.avatar;
			}
			if (!string.IsNullOrEmpty(profile.photoURL) && profile.photoURL.IndexOf("http") < 0)
			{
				profile.photoURL = _.BuildParams.AssetUrl() + profile.photoURL;
			}
		}
		return profile;
	}
}
