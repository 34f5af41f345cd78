/*
 * Implements the social platform on top of the Facebook Unity SDK and the game's own backend.
 * Logging in asks Facebook for read permissions and stores the granted list. It then resolves a
 * two-letter language, loads localized texts for it and posts the access token to the backend's
 * mobile/ endpoint. The reply either completes the login with a session id or hands the reply to
 * account choice. Friend and profile lookups go through the portal API, and the friend list and
 * own profile are cached on the instance after the first answer. Friend-related Graph and request
 * calls only run when user_friends is among the granted permissions.
 */
using System;
using System.Collections.Generic;
using BRARIMEX.Core.Deprecated.Extensions;
using UnityEngine;
using FacebookSDK.Unity;
using System.Linq;
using BRARIMEX.Core.Deprecated;
using Prime31;

namespace FacebookPlugin
{
	public class FacebookPlatform : SocialPlatform
	{
		public const int MaxFacebookInvite = 25;
		public static int connectFbReward = 50;

		/// <summary>
		/// Filled from the login result and null until a Facebook login succeeds, which makes the
		/// permission checks below skip their callbacks.
		/// </summary>
		private List<string> grantedPermissions = null;

		/// <summary>
		/// Reports whether the permission is in the list stored at login. When no list is stored
		/// yet, onResult is not called at all, so callers neither proceed nor receive a false
		/// answer.
		/// </summary>
		private void hasGrantedPermission(string permission, Action<bool> onResult)
		{
			if (grantedPermissions == null)
			{
				return;
			}
			onResult(grantedPermissions.Contains(permission));
		}

		private void performIfHasGrantedPermission(string permission, Action onPermissionGranted)
		{

			hasGrantedPermission(permission, delegate(bool hasGranted)
			                     {
				if (hasGranted)
				{
					onPermissionGranted();
				}
			});
		}
		
		/// <summary>
		/// On cancel or error the game is restarted, and onError is called only for an actual
		/// error, not for a cancel. The initialization check only logs; the login call is made
		/// regardless.
		/// </summary>
		public override void logIn(Action<Pair<string, bool>> onOk, Action<string> onError = null)
		{
			string[] permissions = {"public_profile", "user_friends"};
			if(!FB.IsInitialized)
			{
				Debug.Log("Failed to initialize Facebook");
			}
			FB.LogInWithReadPermissions(permissions, delegate(ILoginResult result)
			                            {
				if (result.Cancelled || result.Error != null)
				{
					_.GetSystem<LoginSystem>().RestartGame();

					if ( result.Error != null && onError != null)
					{
						onError(result.Error);
					}
					return;
				}
				// The permissions value is a comma-separated string, so
				// "public_profile,user_friends" becomes a list of two entries.
				this.grantedPermissions = ((string)result.ResultDictionary["permissions"]).Split(',').ToList();
				loginFishUser(AccessToken.CurrentAccessToken.TokenString, onOk, onError);
			});
		}

		/// <summary>
		/// Same flow as logIn, except that a failed or cancelled login leaves the game running and
		/// a preloader window opens before the backend login starts.
		/// </summary>
		public void lateLogIn(Action<Pair<string, bool>> onOk, Action<string> onError = null)
		{
			string[] permissions = {"public_profile", "user_friends"};
			if(!FB.IsInitialized)
			{
				Debug.Log("Failed to initialize Facebook");
			}
			FB.LogInWithReadPermissions(permissions, delegate(ILoginResult result)
			                            {
				Debug.Log("rezult");
				Debug.Log(result.Error);
				if (result.Cancelled || result.Error != null)
				{				
					if ( result.Error != null && onError != null)
					{
						onError(result.Error);
					}
					return;
				}
				this.grantedPermissions = ((string)result.ResultDictionary["permissions"]).Split(',').ToList();
				_.WindowsManager.OpenWindow<PreloaderWindow>(true);
				loginFishUser(AccessToken.CurrentAccessToken.TokenString, onOk, onError);
			});
		}

		/// <summary>
		/// Prefers the language saved in settings. Only when none is set does it ask the Graph API
		/// for the user's locale, keeping its first two letters lowercased, so "en_US" gives "en".
		/// </summary>
		private void getMyLocale(Action<string> onGotLocale, Action<string> onError)
		{
			string loadedLocale = _.GetSystem<SettingsSystem>().CurrentLang;
			if (!string.IsNullOrEmpty(loadedLocale))
			{
				onGotLocale(loadedLocale);
				return;
			}
			FB.API("/me?fields=locale"  ,HttpMethod.GET, delegate(IGraphResult result)
			                            {
				if(result.Error != null)
				{
					if (onError != null)
					{
						onError(result.Error);
					}
					return;
				}
				onGotLocale(((string)result.ResultDictionary["locale"]).Substring(0,2).ToLower());
			});
		}

		/// <summary>
		/// The steps are chained in order: the language is resolved, localized texts are loaded for
		/// it, and only then is the login form posted, so the failure message below can be looked
		/// up in the loaded texts.
		/// </summary>
		private void loginFishUser(string accessToken, Action<Pair<string, bool>> onOk, Action<string> onError)
		{
			getMyLocale(delegate (string locale)
			{
				_.GetSystem<LockitSystem>().loadLockit(locale, delegate()
                {
                    WWWForm form = getLoginForm(locale);
                    form.AddField("user_token", accessToken);
                    _.Service.callHttpPost(_.BuildParams.FbApiUrl() + "mobile/", delegate (string response)
                    {
                        Debug.Log("Responce from mobile/ received");
                        JS.Data json = JS.JSON.parse(response);
                        // Success needs a parsed reply whose success property is true; a null
                        // reply or a missing or false flag takes the failure path.
                        bool success = json != null && json.HasProperty("success") && (bool)json["success"];
                        if (success)
                        {
                            _.GetSystem<LoginSystem>().setPortalId(json["data"]["fbAccount"]["accountInfo"]["portalId"].AsString());
                           resolveLogin(json, onOk);
                        }
                        else
                        {
							_.GetSystem<LoginSystem>().RestartGame();
							if (onError != null)
							{
								onError(_.GetSystem<LockitSystem>().GetLockit("mobile.fbloginError"));
							}
                        }
                    }, form);
                });
            }, onError);
		}

        private void resolveLogin(JS.Data resp, Action<Pair<string, bool>> onOk)
        {
            // A string sid completes the login with that session and an isRegister flag that
            // defaults to false when absent. Otherwise LoginSystem.chooseAccount receives the
            // reply and IsLoggedIn stays false until selectedAccount is called.
            bool isMultiAccount = resp["data"]["sid"].IsString;
            if (!isMultiAccount)
            {
                _.GetSystem<LoginSystem>().chooseAccount(resp);
            }
            else
            {
                IsLoggedIn = true;
                onOk(new Pair<string, bool>((string)resp["data"]["sid"], resp["data"].HasProperty("isRegister") && (bool)resp["data"]["isRegister"]));
            }
        }

        public void selectedAccount()
        {
            IsLoggedIn = true;
        }
		
		/// <summary>
		/// A reply counts as good when it is an array or has a true status; otherwise the game
		/// restarts and the returned future is never finished. Friends stays null until the first
		/// reply arrives, so calls made before then each send their own request.
		/// </summary>
		public override CachedFuture<SocialPlayerProfile> getFriends()
		{
			CachedFuture<SocialPlayerProfile> future = new CachedFuture<SocialPlayerProfile>();
			if (Friends == null)
			{
				_.Service.Call(_.BuildParams.PortalApiUrl(), "getFriends",  delegate(JS.Data json)
				{
					if (json is JS.Array || (bool)json["status"])
					{
						_.GetSystem<LoginSystem>().getProfiles(json).then(delegate(List<SocialPlayerProfile> friendList)
						{
							Friends = friendList;
							future.finish(Friends);
						});
					}
					else
					{
						_.GetSystem<LoginSystem>().RestartGame();
					}
				}, 100);
			}
			else
			{
				future.finish(Friends);
			}
			return future;
		}

		/// <summary>
		/// Not cached: every call queries the portal API for the given ids.
		/// </summary>
		public override CachedFuture<SocialPlayerProfile> getProfiles(List<string> ids)
		{
			CachedFuture<SocialPlayerProfile> future = new CachedFuture<SocialPlayerProfile>();
			_.Service.Call(_.BuildParams.PortalApiUrl(), "getProfiles",  delegate(JS.Data json)
           	{
				future.finish(parsePlayersJson(json));
           	}, ids);
			return future;
		}

		/// <summary>
		/// Caches the first parsed entry of the getPlayerInfo reply, which is requested with the
		/// current session id.
		/// </summary>
		public override Future<SocialPlayerProfile> getMyProfile()
		{
			Future<SocialPlayerProfile> future = new Future<SocialPlayerProfile>();
			if (MyProfile == null)
			{
				_.Service.Call(_.BuildParams.PortalApiUrl(), "getPlayerInfo",  delegate(JS.Data json)
                {
					MyProfile = parsePlayersJson(json)[0];
					future.finish(MyProfile);
                }, _.SessionId);
			}
			else
			{
				future.finish(MyProfile);
			}
			return future;
		}

		public override CachedFuture<SocialPlayerProfile> getProfile(string id)
		{
			CachedFuture<SocialPlayerProfile> future = new CachedFuture<SocialPlayerProfile>();
			// For an id that is not the player's own but passes IsPlayerSA, no request is made and
			// the returned future is never finished.
			if (!StandalonePlatform.IsPlayerMe(id) && StandalonePlatform.IsPlayerSA(id))
			{
				return future;
			}
			getProfiles(new List<string>() { id }).then(delegate(List<SocialPlayerProfile> profile)
			{
				future.finish(profile);
			});
			return future;
		}

		public override void logOut()
		{
			IsLoggedIn = false;
			FB.LogOut();
		}
		
		/// <summary>
		/// Does nothing when user_friends is not granted. A Graph error throws inside the callback
		/// instead of reaching onOk, and a reply without invitable_friends yields an empty result
		/// object.
		/// </summary>
		public void getInvitableFriends(Action<List<SocialPlayerProfile>> onOk)
		{
			hasGrantedPermission("user_friends", delegate(bool hasPermission) {
				if (!hasPermission)
				{
					return;
				}
				FB.API("/me?fields=invitable_friends", HttpMethod.GET, delegate(IGraphResult result)
				{
					if (result.Error != null)
					{
						throw new Exception("Failed to fetch friends! Error: " + result.Error);
					}
					
					FacebookFriendsResult friends;
                    if (result.ResultDictionary == null || !result.ResultDictionary.ContainsKey("invitable_friends"))
                    {
                        friends = new FacebookFriendsResult();
                    }
                    else 
                    {
                        friends = Json.decodeObject<FacebookFriendsResult>(result.ResultDictionary["invitable_friends"]);
                    }
					
					List<SocialPlayerProfile> allFriends = new List<SocialPlayerProfile>();
					foreach (FacebookFriend f in friends.data)
					{
						// Each entry's id, name and picture URL are copied onto a profile.
						SocialPlayerProfile friend = new SocialPlayerProfile() { id = f.id, displayName = f.name, avatar = f.picture.data.url};
						allFriends.Add(friend);
					}
					onOk(allFriends);
				});
			});
		}
		
		/// <summary>
		/// The request is only sent when user_friends was granted; otherwise the call has no
		/// effect.
		/// </summary>
		public void request(string text = "", List<string> to = null)
		{	
			performIfHasGrantedPermission("user_friends", delegate()
			{
				sendFriendRequest(text, to);
			});
		}
		
		private static void sendFriendRequest(string text, List<string> to)
		{
			// Only the message text and recipient ids are passed; the remaining request options
			// are left null or empty.
			FB.AppRequest(text, null, null, to, string.Empty, string.Empty, null);
		}

		public override BuildData.BackendType getBackendType()
		{
			return BuildData.BackendType.Fb;
		}


	}
}
