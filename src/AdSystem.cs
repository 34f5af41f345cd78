/*
 * Decides when ads are shown and which ad networks serve them. When initial data arrives, the ad
 * settings become a per-source table of ActionFiringAd entries (an ad kind plus a counter
 * condition) and ordered contextual and rewarded network lists inside an AdNetworkWaterfall. Game
 * code then calls ActionFired with a Source. The matching entry's counter is bumped, and when its
 * condition holds and a network is ready, the backend is asked before the waterfall shows the ad.
 * A hashed id, regenerated one frame after each settings load, is sent with every watch request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using pelvelia.lockit.forgame;
using PELVELIA.Initialization;
using BRARIMEX;
using UnityEngine;
using UnityEngine.Events;

public class AdSystem : AGameSystem {

    /// <summary>
    /// The constructor is private, so only the six static instances below exist; they serve as
    /// dictionary keys by reference.
    /// </summary>
    public class Source {
		public readonly bool IsUserInitiated;

	    private Source(string id, bool userInitiated) {
				Id = id;
				IsUserInitiated = userInitiated;
			}

		public readonly string Id;

		public static readonly Source
            MainScreenIconRewardedClicked = new Source("MainScreen", true),
            IapShopIconRewardedClicked = new Source("IapShop", true),
            BuyMoreCurrencyIconRewardedClicked = new Source("BuyMoreCurrency", true),
            RepeatFishingAfterFailedForAdsClicked = new Source("RepeatFishingAfterFailedForAdsClicked", true),
            FisheryChanged = new Source("FisheryChanged", false),
            FishingWindowClosed = new Source("FishingWindowClosed", false);

		/// <summary>
		/// The sources whose icons are refreshed after each backend watch reply;
		/// RepeatFishingAfterFailedForAdsClicked is not among them.
		/// </summary>
		public static readonly Source[] AllRewardedForBanknotes = { MainScreenIconRewardedClicked, IapShopIconRewardedClicked, BuyMoreCurrencyIconRewardedClicked };
	}

	/// <summary>
	/// Gates only sources that are not user-initiated in ActionFired; set from settings or
	/// EnableInterstitials and cleared by Restart.
	/// </summary>
	private bool BackendAllowsInterstitials;
	
	private AdNetworkWaterfall AdNetworkWaterfall = new AdNetworkWaterfall();

	/// <summary>
	/// Filled only in InitialDataHasArrived; a source without an entry makes ActionFired return
	/// after logging, with no ad and no icon update.
	/// </summary>
	public readonly System.Collections.Generic.Dictionary<Source, ActionFiringAd> ActionsFirings =
		new System.Collections.Generic.Dictionary<Source, ActionFiringAd>() {};


	/// <summary>
	/// Combined with rewarded readiness in IsRewardAvailable and overwritten by every AD_WATCHING
	/// reply.
	/// </summary>
	public bool backendAllowsBanknoteRewarded;

	public System.Action<Source> UpdateRewardedIcon;

	public AdsDTO AdsDTO;

	public TapjoyAdNetwork TapjoyAdNetwork;
    public TapjoyNoFloorAdNetwork TapjoyNoFloorAdNetwork;
  	public HeyzapAdNetwork HeyzapAdNetwork;

    /// <summary>
    /// Static and shared by all instances; null until GenerateNewId first runs.
    /// </summary>
    public static string currentId;

    public static event Action onNewAdId;

    public AdSystem()
    {
    }

    /// <summary>
    /// True only when the backend flag is set and at least one rewarded network in the current
    /// waterfall reports ready for this source.
    /// </summary>
    internal bool IsRewardAvailable(Source source) {

        return this.backendAllowsBanknoteRewarded && AnyNetworkReady(source);
	}

    public bool AnyNetworkReady(Source source) {
        return this.AdNetworkWaterfall.IsAnyNetworkReady(AdNetworkWaterfall.AdType.Rewarded, source);
    }

    /// <summary>
    /// Drops the table, waterfall, flags and settings, but leaves the network instances and
    /// currentId as they are.
    /// </summary>
    public override void Restart() {
        this.AdNetworkWaterfall = new AdNetworkWaterfall();
        this.BackendAllowsInterstitials = false;

        this.ActionsFirings.Clear();
        this.backendAllowsBanknoteRewarded = false;
        this.AdsDTO = null;
    }

	[SubscribeTo(typeof(InitialDataDTO))]
	public void InitialDataHasArrived(BRARIMEX.MessageType mt, InitialDataDTO msg, JS.Data json, BuffDTO buff) {
			// Every load clears and rebuilds the table and waterfall, so entry counters restart at
			// zero.
			var adDTO = msg.initSettings.ads;
			ActionsFirings.Clear();
			AdNetworkWaterfall = new AdNetworkWaterfall();
			AdsDTO = adDTO;

			// With null settings the table stays empty, so ActionFired does nothing for any
			// source, while both backend flags keep their previous values.
			if (adDTO != null) {
				Debug.Log("Ad settings: " + JsonUtility.ToJson(adDTO));
				BackendAllowsInterstitials = adDTO.showing.interstitials.enabled;

				// Only positive frequencies register an entry; for example 3 gives ShowEvery 3, so
				// an interstitial is considered on the 3rd, 6th and later window closes.
				if (adDTO.showing.interstitials.frequency.afterFishing > 0) { //mniej niż zero wyłącza
					ActionsFirings[Source.FishingWindowClosed] = new ActionFiringAd(new ActionFiringAd.AdToShow.Contextual(), new ActionFiringAd.ConditionWithValue(ActionFiringAd.Condition.ShowEvery, adDTO.showing.interstitials.frequency.afterFishing));
				}



				if (adDTO.showing.interstitials.frequency.fisheryEnter > 0) { //mniej niż zero wyłącza
					ActionsFirings[Source.FisheryChanged] = new ActionFiringAd(new ActionFiringAd.AdToShow.Contextual(), new ActionFiringAd.ConditionWithValue(ActionFiringAd.Condition.ShowEvery, adDTO.showing.interstitials.frequency.fisheryEnter));
				}

				// Each user-initiated source gets a rewarded ad paying the configured gold amount,
				// with ShowEvery 1, so the condition holds on every click (n % 1 == 0). Add cannot
				// hit a duplicate because the table was cleared above.
				ActionsFirings.Add(Source.BuyMoreCurrencyIconRewardedClicked, new ActionFiringAd(new ActionFiringAd.AdToShow.Rewarded(new RewardDTO() { currencies = new CurrenciesDTO() { gold = AdsDTO.showing.rewarded.amount } }), new ActionFiringAd.ConditionWithValue(ActionFiringAd.Condition.ShowEvery, 1)));
				ActionsFirings.Add(Source.IapShopIconRewardedClicked, new ActionFiringAd(new ActionFiringAd.AdToShow.Rewarded(new RewardDTO() { currencies = new CurrenciesDTO() { gold = AdsDTO.showing.rewarded.amount } }), new ActionFiringAd.ConditionWithValue(ActionFiringAd.Condition.ShowEvery, 1)));
				ActionsFirings.Add(Source.MainScreenIconRewardedClicked, new ActionFiringAd(new ActionFiringAd.AdToShow.Rewarded(new RewardDTO() { currencies = new CurrenciesDTO() { gold = AdsDTO.showing.rewarded.amount } }), new ActionFiringAd.ConditionWithValue(ActionFiringAd.Condition.ShowEvery, 1)));
				ActionsFirings.Add(Source.RepeatFishingAfterFailedForAdsClicked, new ActionFiringAd(new ActionFiringAd.AdToShow.Rewarded(new RewardDTO() { currencies = new CurrenciesDTO() { gold = AdsDTO.showing.rewarded.amount } }), new ActionFiringAd.ConditionWithValue(ActionFiringAd.Condition.ShowEvery, 1)));

				backendAllowsBanknoteRewarded = adDTO.showing.rewarded.enabled;

				// Fresh network instances on each load, initialized before any waterfall list
				// refers to them.
				HeyzapAdNetwork = new HeyzapAdNetwork();
				HeyzapAdNetwork.Initialize();

				TapjoyAdNetwork = new TapjoyAdNetwork();
				TapjoyAdNetwork.Initialize();

                TapjoyNoFloorAdNetwork = new TapjoyNoFloorAdNetwork();
                TapjoyNoFloorAdNetwork.Initialize();

				// The order of ids is the waterfall order. A null list leaves the contextual
				// waterfall empty. An unknown id throws NotImplementedException, which skips the
				// rewarded list and the id generation below.
				if (adDTO.waterfall.contextual != null)
                {
                    foreach (string idOfNetwork in adDTO.waterfall.contextual) {
					AdNetwork network = null;

						switch (idOfNetwork) {
						case "heyzap":
							network =  HeyzapAdNetwork;
							break;
						case "tapjoy":
							network = TapjoyAdNetwork;
							break;
                        case "tapjoy_nofloor":
                                network = TapjoyNoFloorAdNetwork;
                                break;
                        default:
							throw new NotImplementedException("There is no case for " + idOfNetwork + " ad network.");
						}

						AdNetworkWaterfall.Add(AdNetworkWaterfall.AdType.Contextual, network);
					}
				}


				// Same id-to-network mapping for rewarded ads; this list is read without a null
				// check.
				foreach (string idOfNetwork in adDTO.waterfall.rewarded) {
				AdNetwork network = null;
					switch (idOfNetwork) {
					case "heyzap":
						network = HeyzapAdNetwork;
						break;
					case "tapjoy":
						network = TapjoyAdNetwork;
						break;
                        case "tapjoy_nofloor":
                            network = TapjoyNoFloorAdNetwork;
                            break;
                        default:
						throw new NotImplementedException("There is no case for " + idOfNetwork + " ad network.");
					}

					AdNetworkWaterfall.Add(AdNetworkWaterfall.AdType.Rewarded, network);
				}
			}

        
        // Runs whether or not ad settings were present.
        StartCoroutine(LateGen());
	}
    /// <summary>
    /// yield return null waits one frame before the new id is generated and subscribers are
    /// notified.
    /// </summary>
    IEnumerator LateGen()
    {
        yield return null;
        GenerateNewId();
    }

	/// <summary>
	/// Entry point for every ad opportunity. The afterShow callback is passed on to the ad's Show
	/// call and runs only if an ad is actually shown.
	/// </summary>
	public void ActionFired(Source source, UnityAction afterShow = null) {
		_.Log("ActionFiredActionFiredActionFired" + source);
		_.Log("ActionFiredActionFiredActionFired" + afterShow);
		if (source == null) {
			throw new ArgumentNullException("ActionFired source is null");
		}

		// User-initiated sources always pass this check; automatic ones are dropped while
		// interstitials are off.
		if (!source.IsUserInitiated && !BackendAllowsInterstitials) {
			Debug.Log("Action fired " + source.Id + ", but interstitials are off.");
			return;
		}

		Debug.Log("Action fired: " + source.Id + " " + (ActionsFirings.ContainsKey(source) ? " there is an action for this adsource" : " there is no action for this adsource "));

		bool isAnythingToShow = false;
		if (ActionsFirings.ContainsKey(source))
		{
			var action = ActionsFirings[source];

			// Build guard for rewarded ads: throws when the production bundle runs without the
			// FishFb build, or the development bundle runs with it.
			if (action._AdToShow is ActionFiringAd.AdToShow.Rewarded) {
				var buildGarbage = BRARIMEX.Platform.FromRuntime(UnityEngine.Application.platform);
				if (_.Initializer.bundleIdentifier == buildGarbage.ProductionBundleId && _.BuildParams != BuildData.FishFb) {
					throw new Exception("Reklamy za banknoty na " + _.Initializer.bundleIdentifier + " można oglądać tylko na fish-fb, bo inaczej się Bartek wkurza, że mu devove logi na produkcję spływają.");
				}

				if (_.Initializer.bundleIdentifier == buildGarbage.DevelopmentBundleId && _.BuildParams == BuildData.FishFb) {
					throw new Exception("Reklamy za banknoty na " + _.Initializer.bundleIdentifier + " można oglądać tylko na fishdevach, bo i tak to nie bedzie działać.");
				}
			}
        
			// The counter advances on every fire that gets past the guards, shown or not; with
			// ShowEvery 3, fires 1 and 2 are skipped and fire 3 is checked.
			action.ActualValue++;
			var conditionWithValue = action._ConditionWithValue;
			if (conditionWithValue.Condition.IsMet(conditionWithValue.Value, action.ActualValue)) {
				isAnythingToShow = action._AdToShow.IsAvaliable(source, AdNetworkWaterfall);
				// The placement attempt is reported with its readiness result whether or not a
				// network was ready.
				Send(BRARIMEX.MessageType.AD_ATTEMPT_PLACEMENT, new object[]{ isAnythingToShow, source.Id }, false, null);
				if (isAnythingToShow)
				{
					// The ad is shown only inside the reply callback, so it waits for the backend.
					// It is shown whatever msg.available holds; that value only changes the flag
					// read by later IsRewardAvailable calls.
					_.Endpoints.SendAndRespond<AvailableDTO>(BRARIMEX.MessageType.AD_WATCHING, new object[]{ source.Id, currentId }, true, delegate(AvailableDTO msg) {
						_.Log("Ad Watching response: " + msg.available);
						action._AdToShow.Show(source, AdNetworkWaterfall, afterShow);
						backendAllowsBanknoteRewarded = msg.available;

						foreach (var s in Source.AllRewardedForBanknotes) { // updateRewardedIconForThisSource
							if (UpdateRewardedIcon != null)
								UpdateRewardedIcon(s);
						}
					});

					_.Log("Ad Watching: " + currentId);
				} else
				{
					Debug.LogWarning("No network was ready when showing " + source.Id);
					// Only user-initiated sources get a message window; automatic ones just log.
					if (source.IsUserInitiated)
						_.WindowsManager.OpenWindow<MessageSmallWindow>().Init(GetSystem<LockitSystem>().GetLockit("advertisement.notReady"));
				}
			}

			// Runs for any source with an entry, even when its condition was not met, so its icon
			// reflects the current state.
			if (UpdateRewardedIcon != null) // updateRewardedIconForThisSource
				UpdateRewardedIcon(source);
		}
	}

	internal void EnableInterstitials(bool v) {
		Debug.Log("Changing interstitials from " + BackendAllowsInterstitials + " to " + v);
		BackendAllowsInterstitials = v;
	}

    /// <summary>
    /// Joins the time since startup, the local date-time string and a random float with '#', then
    /// hashes the result with SHA1Util.
    /// </summary>
    private static string GenerateUniqueId() {
        char delimeter = '#';
        var generatedId = new StringBuilder();
        generatedId.Append(Time.realtimeSinceStartup);
        generatedId.Append(delimeter);
        generatedId.Append(DateTime.Now.ToString());
        generatedId.Append(delimeter);
        generatedId.Append(UnityEngine.Random.value);

        return SHA1Util.SHA1HashStringForUTF8String(generatedId.ToString());
    }

    /// <summary>
    /// currentId is set before onNewAdId fires, so subscribers read the new value.
    /// </summary>
    public static void GenerateNewId()
    {
        currentId = GenerateUniqueId();
        _.Log("Generate id: " + currentId);
        if (onNewAdId != null) onNewAdId();
    }
}

/// <summary>
/// Pairs an ad kind with a counter condition; one instance per source entry, holding that source's
/// fire count.
/// </summary>
public class ActionFiringAd {
	public class ConditionWithValue {
		public Condition Condition;
		public int Value;

		public ConditionWithValue(Condition condition, int value) {
			Condition = condition;
			Value = value;
		}
	}

	public class Condition {
		/// <summary>
		/// Arguments are (configured value, counter). OneTime holds only when the counter equals
		/// the value exactly, so value 2 fires only on the second call. ShowEvery holds at every
		/// multiple.
		/// </summary>
		public static readonly Condition OneTime = new Condition("one time", (value, actualValue) => value == actualValue),
			ShowEvery = new Condition("show every", (value, actualValue) => (actualValue % value) == 0);

		private readonly Func<int, int, bool> IsMetFunction;
		private readonly string Name;

		private Condition(string name, Func<int, int, bool> p) {
			IsMetFunction = p;
			Name = name;
		}

		internal bool IsMet(int value, int actualValue) {
			Debug.Log("Checking if conditions of " + Name + " are met: " + actualValue + ", " + value);
			return IsMetFunction(value, actualValue);
		}
	}

	/// <summary>
	/// Starts at 0 and is incremented by ActionFired before IsMet, so the first check sees 1.
	/// </summary>
	public int ActualValue;
	public readonly AdToShow _AdToShow;
	public readonly ConditionWithValue _ConditionWithValue;

	public ActionFiringAd(AdToShow adToShow, ConditionWithValue conditionWithValue) {
		_AdToShow = adToShow;
		_ConditionWithValue = conditionWithValue;
	}

	/// <summary>
	/// The variants differ in which waterfall list they check for readiness and which waterfall
	/// show method they call.
	/// </summary>
	public abstract class AdToShow {
		public class Contextual : AdToShow {
			public Contextual() {}

			public override bool IsAvaliable(AdSystem.Source clickLocation, AdNetworkWaterfall waterfall) {
				return waterfall.IsAnyNetworkReady(AdNetworkWaterfall.AdType.Contextual, clickLocation);
			}

			/// <summary>
			/// afterShow is not forwarded, so callbacks passed for contextual sources are never
			/// invoked here.
			/// </summary>
			public override bool Show(AdSystem.Source clickLocation, AdNetworkWaterfall waterfall, UnityAction afterShow) {
				return waterfall.ShowContextual(clickLocation);
			}
		}

		public class Rewarded : AdToShow {
			public readonly RewardDTO RewardDTO;

			public Rewarded(RewardDTO rewardDTO) {
				RewardDTO = rewardDTO;
			}

			public override bool Show(AdSystem.Source clickLocation, AdNetworkWaterfall waterfall, UnityAction afterShow) {
				return waterfall.ShowRewarded(RewardDTO, clickLocation, afterShow);
			}

			public override bool IsAvaliable(AdSystem.Source clickLocation, AdNetworkWaterfall waterfall) {
				return waterfall.IsAnyNetworkReady(AdNetworkWaterfall.AdType.Rewarded, clickLocation);
			}
		}

		/// <summary>
		/// Checks rewarded readiness like Rewarded but shows through ShowRewardedWithoutBackend
		/// with no RewardDTO.
		/// </summary>
		public class RewardedWithoutReward : AdToShow {
			public RewardedWithoutReward() {}

			public override bool Show(AdSystem.Source clickLocation, AdNetworkWaterfall waterfall, UnityAction afterShow) {
				return waterfall.ShowRewardedWithoutBackend(afterShow, clickLocation);
			}

			public override bool IsAvaliable(AdSystem.Source clickLocation, AdNetworkWaterfall waterfall) {
				return waterfall.IsAnyNetworkReady(AdNetworkWaterfall.AdType.Rewarded, clickLocation);
			}
		}

		protected AdToShow() {}

		/// <returns>if there was no backend or show failed, returns false</returns>
		public abstract bool Show(AdSystem.Source clickLocation, AdNetworkWaterfall waterfall, UnityAction afterShow);

		/// <summary>
		/// Asks the waterfall whether any network of this ad kind is ready for the given source.
		/// </summary>
		public abstract bool IsAvaliable(AdSystem.Source clickLocation, AdNetworkWaterfall waterfall);
	}
}
