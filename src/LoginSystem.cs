/*
 * Drives login from game start to a logged-in session. After the game initializes, a coroutine
 * waits for assets and network, loads localisation and fetches the server's required protocol.
 * From there it either auto-logs in with the portal saved last time or opens the login window. The
 * chosen SocialPlatform becomes CurrentPlatform. On success the session id is stored, the profile
 * and friends are fetched, and static events tell listeners that login started, finished or
 * succeeded. A restart logs out, clears the static profile cache and reruns the same preparation,
 * and any actions queued in execAfterRestart run once the protocol arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LoginSystem : AGameSystem
{
	public delegate void OnLoginSuccess ();

	public delegate void OnLoginStarted ();

	public delegate void OnLoginFinished ();

	public delegate void OnLogout ();

	public enum Platform
	{
		GUEST = 0,
		FACEBOOK = 1,
		STANDALONE = 2,
	}

	/// <summary>
	/// True only on the first launch, when the "FirstTime" preference is still missing or 0.
	/// </summary>
	public bool firstTime;

	public SocialPlatform CurrentPlatform;

	/// <summary>
	/// These shared platform instances are what LogIn and ShowLoginScreen assign to
	/// CurrentPlatform.
	/// </summary>
	public static readonly FacebookPlugin.FacebookPlatform FacebookPlatform = new FacebookPlugin.FacebookPlatform();
	public static readonly StandalonePlatform StandalonePlatform = new StandalonePlatform();
	public static readonly GuestPlatform GuestPlatform = new GuestPlatform();

	/// <summary>
	/// Static, so it outlives instances. GetProfiles replaces it and GetProfile appends to it.
	/// RestartGame empties it.
	/// </summary>
	private static List<SocialPlayerProfile> profileCache = new List<SocialPlayerProfile>();

	/// <summary>
	/// Guards the lockit callback, so that repeated load attempts request the protocol only once.
	/// </summary>
	private bool protocolLoaded;

	public static event OnLoginSuccess _OnLoginSuccess;

	public static event OnLoginStarted _OnLoginStarted;

	public static event OnLoginFinished _OnLoginFinished;

	public static event OnLogout onLogout;

	public string portalId { get; private set; }

	public static string AppLink;

	public static event Action execAfterRestart;

	/// <summary>
	/// Runs the queued actions once and then drops them, so they do not fire again after a later
	/// protocol load.
	/// </summary>
	private static void afterRestart()
	{
		if (execAfterRestart != null)
		{
			execAfterRestart ();
			execAfterRestart = null;
		}
	}

	private void Awake()
	{
		_.OnGameInitialized += prepareForLoginScreen;
	}

	void Start()
	{
		firstTime = PlayerPrefs.GetInt("FirstTime", 0) == 0 ? true : false;

		if (firstTime)
		{
			// Any nonzero value marks later launches as not first. The Save call writes it to disk
			// at once.
			PlayerPrefs.SetInt("FirstTime", 10);
			PlayerPrefs.Save ();
			_.Initializer.GetComponent<GoogleAnalyticsV4> ().LogEvent (new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("ApplicationStart"));
		}

		FacebookSDK.Unity.FB.Init ();
		FacebookSDK.Unity.FB.Mobile.ShareDialogMode = FacebookSDK.Unity.ShareDialogMode.NATIVE;
	}

	private void OnDestroy()
	{
		_.OnGameInitialized -= prepareForLoginScreen;
	}

	private void getRequiredProtocol(Action<string> onOk)
	{
		Dictionary<string, string> prm = new Dictionary<string, string>();
		prm["provider"] = _.Platform.Provider;
		_.Service.callHttpGet(_.BuildParams.RequiredProtocolUrl(), onOk, prm);
	}

	private void prepareForLoginScreen()
	{
		StartCoroutine(preparingForLoginScreen());
	}

	/// <summary>
	/// Retries every 5 seconds until a lockit callback has set protocolLoaded. The loop blocks on
	/// network availability on the first pass, and again whenever the last check found no
	/// connection. hasNet is read after the request is issued, so a dropped connection makes the
	/// next pass wait before retrying.
	/// </summary>
	private IEnumerator preparingForLoginScreen()
	{
		yield return new WaitUntil(() => AssetDownloader.ready);
		var lockitSystem = this.GetSystem<LockitSystem>();
		var hasNet = false;
		protocolLoaded = false;
		while (!protocolLoaded)
		{
			if (!hasNet)
			{
				yield return new WaitUntil(() => Application.internetReachability != NetworkReachability.NotReachable);
			}
			lockitSystem.loadLockit(lockitSystem.GetPrefferedSystemLanguage(), () =>
			{
				if (!protocolLoaded)
				{
					protocolLoaded = true;
					getRequiredProtocol((str) =>
					{
						onRequiredProtocol(str);
						afterRestart();
					});
				}
			});

			hasNet = Application.internetReachability != NetworkReachability.NotReachable;
			yield return new WaitForSeconds(5f);
		}
	}

	private void ShowLoginScreen()
	{
		Debug.Log("Showing login screen.");

		_.Initializer.GetComponent<GoogleAnalyticsV4>().LogScreen("LoginScreen");

		// Holds the type name saved by onLoginSucceeded. logOut and a failed standalone login
		// remove it, which leads to the manual login window.
		string last_portal = BRARIMEX.LocalSettings.Load("last_portal");

		// login standalone
		if (last_portal == typeof(StandalonePlatform).Name)
		{
			var login = BRARIMEX.LocalSettings.Load("last_login");
			var pass = BRARIMEX.LocalSettings.Load("last_password");
			// Reuses the stored credentials. setLoginData returns the same instance, so it can be
			// passed straight to LogIn.
			LogIn(StandalonePlatform.setLoginData(login, pass));

			//	login facebook:
		}
		else if (last_portal == typeof(FacebookPlugin.FacebookPlatform).Name)
		{
			LogIn(FacebookPlatform);
		}
		else
		{
			var window = _.WindowsManager.OpenWindow<LoginMainWindow>();
			window.UnblockButtons();
			window.refreshBG();
		}
	}

	[Serializable]
	public class RequiredProtocol
	{
		public int version;
		public string appLink;
		public int connectFbReward;
	}

	private void onRequiredProtocol(string msg)
	{
		var requiredProtocol = JsonUtility.FromJson<RequiredProtocol>(msg);
		FacebookPlugin.FacebookPlatform.connectFbReward = requiredProtocol.connectFbReward;
		AppLink = requiredProtocol.appLink;
		// A server version at or below the client's continues. For example, required 5 against
		// client 4 opens NewVersionWindow.
		if (requiredProtocol.version <= _.Initializer.protocolVersion)
		{
			//	All OK, continue with screen
			ShowLoginScreen();
		}
		else
		{
			//	Game is unsupported
			_.WindowsManager.OpenWindow<NewVersionWindow>();
		}
	}

	//	Includes standalone login
	public void OpenLoginStandalone()
	{
		_.WindowsManager.OpenWindow<LoginPortal>();
	}

	// restart after signing out
	public void RestartGame()
	{
		// logOut runs first, while CurrentPlatform is still set. The final step reruns
		// preparation, which ends by calling afterRestart.
		logOut();
		profileCache.Clear();
		_.WindowsManager.CloseAll();
		_.MessageDispatcher.restartSystems();
		_.Initializer.Reset();
		prepareForLoginScreen();
	}


	//after login problem, (result in logging out)
	public void RestartGameWithMessage(string message = null, int? code = null)
	{
		if (message == null)
		{
			message = "fls.feedback.error.subject";
		}
		// The code is appended on a new line, for example code 42 gives "\n#42".
		string codeMsg = code == null ? string.Empty : "\n#" + code;
		// The lockit lookup is deferred to after the restart, when localisation has been reloaded.
		execAfterRestart += () =>
		{
			string msg = OftenUsedLockits.GetLockit(message) + codeMsg;
			Debug.LogWarning(msg);
			var window = _.WindowsManager.OpenWindow<ReportWindow>();
			window.Init(msg, false);
		};
		RestartGame();
	}

	private static void startLogin()
	{
		if (_OnLoginStarted != null)
		{
			_OnLoginStarted();
		}
	}

	//	Private functions
	private void onLoginFailed(string errorMsg)
	{
		if (_OnLoginFinished != null)
		{
			_OnLoginFinished();
		}
		_.WindowsManager.CloseWindow(_.WindowsManager.GetWindow<PreloaderWindow>(), false);
		var window = _.WindowsManager.OpenWindow<MessageSmallWindow>();
		window.Init(errorMsg, null);
		window.OnClosed += () =>
		{
			RestartGame();
		};
	}

	public void chooseAccount(JS.Data data)
	{
		var window = _.WindowsManager.OpenWindow<ChooseMainAccountWindow>();
		window.FillWithData(data);
	}

	/// <summary>
	/// Resets the preloader's steps to just Logging before the platform starts its own login. The
	/// platform reports back through onLoginSucceeded or onLoginFailed.
	/// </summary>
	public void LogIn(SocialPlatform platform)
	{
		Debug.Log("Login System, logging in platform: " + platform.GetType());
		Debug.Log(
			"Operating system: " + SystemInfo.operatingSystem +
				", app version: " + _.Initializer.playerSettings_version +
				"(" + _.Initializer.playerSettings_bundleVersionCode + ")" +
				", bundleId: " + _.Initializer.bundleIdentifier +
				", device: " + SystemInfo.deviceName +
				" (" + SystemInfo.deviceModel +
				"), shader level: " + SystemInfo.graphicsShaderLevel +
				", memory: " + SystemInfo.systemMemorySize +
				" ( graphic: " + SystemInfo.graphicsMemorySize +
				"), cpu: " + SystemInfo.processorType +
				" (" + SystemInfo.processorCount + " x " + SystemInfo.processorFrequency + ")" +
				", max texture size: " + SystemInfo.maxTextureSize);

		CurrentPlatform = platform;
		_.BuildParams.SetBackend(platform.getBackendType());

		_.GetSystem<PreloaderSystem>().DoneSteps.Clear();
		_.GetSystem<PreloaderSystem>().DoneSteps.AddStep(PreloaderSystem.Step.Logging);

		CurrentPlatform.logIn(onLoginSucceeded, onLoginFailed);
	}

	/// <summary>
	/// For Facebook, CurrentPlatform changes only when the login succeeds, and failures are
	/// ignored. Every other platform goes through the normal LogIn.
	/// </summary>
	public void LateLogIn(SocialPlatform platform)
	{
		if (platform is FacebookPlugin.FacebookPlatform)
		{
			Debug.Log("Login System, logging in platform: " + platform.GetType());
			Debug.Log(
				"Operating system: " + SystemInfo.operatingSystem +
				", app version: " + _.Initializer.playerSettings_version +
				"(" + _.Initializer.playerSettings_bundleVersionCode + ")" +
				", bundleId: " + _.Initializer.bundleIdentifier +
				", device: " + SystemInfo.deviceName +
				" (" + SystemInfo.deviceModel +
				"), shader level: " + SystemInfo.graphicsShaderLevel +
				", memory: " + SystemInfo.systemMemorySize +
				" ( graphic: " + SystemInfo.graphicsMemorySize +
				"), cpu: " + SystemInfo.processorType +
				" (" + SystemInfo.processorCount + " x " + SystemInfo.processorFrequency + ")" +
				", max texture size: " + SystemInfo.maxTextureSize);

			_.BuildParams.SetBackend(platform.getBackendType());

			_.GetSystem<PreloaderSystem>().DoneSteps.Clear();
			_.GetSystem<PreloaderSystem>().DoneSteps.AddStep(PreloaderSystem.Step.Logging);

			(platform as FacebookPlugin.FacebookPlatform).lateLogIn(loginData => { CurrentPlatform = platform; onLoginSucceeded(loginData); }, s => { });
		}
		else
		{
			LogIn(platform);
		}
	}

	public bool IsLoggedIn
	{
		get { return CurrentPlatform != null && CurrentPlatform.IsLoggedIn; }
	}

	public bool IsGuest()
	{
		return CurrentPlatform is GuestPlatform;
	}

	public bool IsStandalone()
	{
		return CurrentPlatform is StandalonePlatform;
	}

	/// <summary>
	/// Order matters here. The platform logs out first, then onLogout handlers run while MyProfile
	/// and Friends are still filled, and only then does reset clear them. CurrentPlatform itself
	/// stays assigned.
	/// </summary>
	public void logOut()
	{
		BRARIMEX.LocalSettings.Remove("last_portal");
		if (CurrentPlatform != null)
		{
			CurrentPlatform.logOut();
		}
		if (onLogout != null)
		{
			onLogout();
		}
		if (CurrentPlatform != null)
		{
			CurrentPlatform.reset();
		}
		_.SessionId = null;
		setPortalId(null);
		_.GetSystem<SoundSystem>().Restart();
	}

	/// <summary>
	/// loginData.first is the session id and loginData.second marks a fresh registration.
	/// _OnLoginFinished fires without waiting for the profile, while _OnLoginSuccess waits for the
	/// friends list and throws if nobody subscribed.
	/// </summary>
	private void onLoginSucceeded(Pair<string, bool> loginData)
	{
		Debug.Log("login succeeded, getting my profile");
		startLogin();
		// Saved so that the next ShowLoginScreen logs in to the same portal automatically.
		BRARIMEX.LocalSettings.Save("last_portal", CurrentPlatform.GetType().Name);
		_.SessionId = loginData.first;

		getMyProfile().then(playerProfile =>
		{
			setPortalId(playerProfile.id);

			Debug.Log(string.Format("{1} ({0}) ", portalId, _.BuildParams.name));

			_.GetSystem<PreloaderSystem>().DoneSteps.AddStep(PreloaderSystem.Step.AfterLogin);

			AppsFlyer.setCustomerUserID(playerProfile.id);
			AppsFlyer.trackRichEvent("af_login", new Dictionary<string, string>());

			if (loginData.second)
			{
				AppsFlyer.trackRichEvent("af_registration_complete", new Dictionary<string, string>());
			}
			AppsUtility.sendApps(playerProfile.id);
		});

		if (_OnLoginFinished != null)
		{
			_OnLoginFinished();
		}

		getFriends().then(friends =>
		{
			if (_OnLoginSuccess != null)
			{
				_OnLoginSuccess();
			}
			else
			{
				throw new Exception("onLoginSuccess was null!");
			}
		});
	}

	public CachedFuture<SocialPlayerProfile> getProfiles(JS.Data ids)
	{
		// Expects a JSON array whose elements each hold an id as a string.
		var asArray = (JS.Array) ids;
		var lst = asArray.array.Select(id => id.data.AsString()).ToList();
		return GetProfiles(lst);
	}

	public CachedFuture<SocialPlayerProfile> GetProfiles(List<string> ids)
	{
		// Only non-null, uncached and distinct ids are requested. For example, [a, b, a, null]
		// with b cached requests just [a]. The callback then replaces the static cache with the
		// list it receives.
		return (CachedFuture<SocialPlayerProfile>) CurrentPlatform
			.getProfiles(ids.Where(t => t != null && profileCache.All(p => p.id != t)).Distinct().ToList())
			.useCache(profileCache)
			.then(profiles => profileCache = profiles);
	}

	public CachedFuture<SocialPlayerProfile> GetProfile(string id)
	{
		// A cache hit returns a new future, already finished with a one-element list. A miss asks
		// the platform and appends only profiles whose ids are not yet cached.
		var future = new CachedFuture<SocialPlayerProfile>();
		SocialPlayerProfile cachedProfile;
		if ((cachedProfile = profileCache.Find(p => p.id == id)) != null)
		{
			future.finish(new List<SocialPlayerProfile> {cachedProfile});
			return future;
		}

		return (CachedFuture<SocialPlayerProfile>) CurrentPlatform.getProfile(id)
			.then(result =>	profileCache.AddRange(result.Where(r => profileCache.All(p => p.id != r.id))));
	}

	public Future<SocialPlayerProfile> getMyProfile()
	{
		return CurrentPlatform == null ? null : CurrentPlatform.getMyProfile();
	}

	public CachedFuture<SocialPlayerProfile> getFriends()
	{
		return CurrentPlatform.getFriends();
	}

	public string[] GetFriendsIds()
	{
		return CurrentPlatform.getFriendsIds();
	}

	/// <summary>
	/// The session is switched to the chosen sid before the call, so "selectAccount" runs under it
	/// with the sid to drop first. The response then finishes login as a non-registration.
	/// </summary>
	public void SelectAccount(string chosenSid, string sidToRemove)
	{
		_.SessionId = chosenSid;
		object[] prms = new object[4];
		prms[0] = sidToRemove;
		prms[1] = null;
		prms[2] = _.Platform.OperatingSystem;
		prms[3] = _.Platform.Provider;
		_.Service.Call(_.BuildParams.PortalApiUrl(), "selectAccount", (json =>
		{

			FacebookPlatform.selectedAccount();
			onLoginSucceeded(new Pair<string, bool>(chosenSid,false));

		}), prms);
	}

	public void setPortalId(string v)
	{
		portalId = v;
	}
}
