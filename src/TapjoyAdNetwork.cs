/*
 * Wraps Tapjoy placements as an AdNetwork. Initialize maps each ad source to a named placement,
 * subscribes to Tapjoy's static events and connects. After both connection and initial data, it
 * sets a JSON user id and requests content for placements not yet ready. Showing a placement
 * stores the caller's callback keyed by placement, and that placement's video-complete event runs
 * and removes it. Finished or failed videos trigger new content requests, and content-ready events
 * refresh rewarded icons. Because the events are shared, IsMyPlacement lets each subclass handle
 * only the placements whose names it owns.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System;
using TapjoyUnity;
using System.Collections.Generic;
using System.Linq;
using TapjoyActionRequest = TapjoyUnity.TJActionRequest;
using TJPlacement = TapjoyUnity.TJPlacement;
using UnityEngine.Events;

public class TapjoyAdNetwork : AdNetwork {
	#region implemented abstract members of AdNetwork
	/// <summary>
	/// Source to placement; unmapped sources cannot be shown, and IsReady throws
	/// KeyNotFoundException for them.
	/// </summary>
	protected Dictionary<AdSystem.Source, TapjoyUnity.TJPlacement> Placements = new Dictionary<AdSystem.Source, TapjoyUnity.TJPlacement>();
	/// <summary>
	/// Pending completion callback per placement, at most one each.
	/// </summary>
	protected Dictionary<TapjoyUnity.TJPlacement, UnityAction> AfterShow = new Dictionary<TapjoyUnity.TJPlacement, UnityAction>();

	/// <summary>
	/// Hook for subclasses to derive placement names; the base uses the name unchanged.
	/// </summary>
	protected virtual string PlacementName(string name){
		return name;
	}
	
	internal override void Initialize ()
	{
		// A filled Placements map marks the network as initialised, so repeated calls only warn.
		if (Placements.Count > 0) {
			Debug.LogWarning (GetType () + " ad network is already initialized.");
			return;
		}

		// tapjoy
		var sourceToId = new Dictionary<AdSystem.Source,string> (){ 
			{ AdSystem.Source.FishingWindowClosed, PlacementName ("afterFishing") },
			{ AdSystem.Source.FisheryChanged, PlacementName ("fisheryChange") }, 
			{ AdSystem.Source.MainScreenIconRewardedClicked, PlacementName ("iconRewarded") },
			{ AdSystem.Source.IapShopIconRewardedClicked, PlacementName ("iconRewarded") },
			{ AdSystem.Source.BuyMoreCurrencyIconRewardedClicked, PlacementName ("iconRewarded") },
			{ AdSystem.Source.RepeatFishingAfterFailedForAdsClicked, PlacementName ("fishingFailed") }
		};

		Dictionary<string, TJPlacement> knownTJPlacements = new Dictionary<string, TJPlacement> ();
		foreach (var kvp in sourceToId) {
			var placement = knownTJPlacements.ContainsKey(kvp.Value) ? knownTJPlacements[kvp.Value] : TJPlacement.CreatePlacement (kvp.Value);
			Placements.Add (kvp.Key, placement);
		}

		Tapjoy.OnConnectFailure += OnConnectFailure;
		Tapjoy.OnConnectSuccess += OnConnectSuccess;
		Tapjoy.OnVideoComplete += Tapjoy_OnVideoComplete;
		Tapjoy.OnVideoError += Tapjoy_OnVideoError;
		TJPlacement.OnVideoComplete += OnVideoComplete;
		TJPlacement.OnRewardRequest += TJPlacement_OnRewardRequest;
		TJPlacement.OnVideoError += TJPlacement_OnVideoError;
		// if a content is done loading, update the state for any concerned ad location flow
		TJPlacement.OnContentReady += TJPlacement_OnContentReady;
		

		// When a connection already exists, the success path runs directly.
		if (Tapjoy.IsConnected) {
			Debug.Log (GetType () + " has already self connected.");
			OnConnectSuccess ();//already connected
		} else {
			Debug.Log (GetType () + " Connecting with id: "+Config.TapjoyAppId);
			Tapjoy.Connect (Config.TapjoyAppId);
		}
	}

	private void TJPlacement_OnContentReady (TapjoyUnity.TJPlacement placement) {
		if (IsMyPlacement (placement)) {
			// Every source whose placement has this name; for example, iconRewarded becoming ready
			// refreshes the main-screen, IAP-shop and buy-more-currency sources.
			var concernedPlancements = Placements.Where (kvp => kvp.Value.GetName () == placement.GetName ());
			Debug.Log (GetType () + " Content " + placement.GetName () + " is ready. activating callback for placements " + (concernedPlancements.Count () == 0 ? "none" : concernedPlancements.Select (t => t.Key.Id).Aggregate ((t, y) => t + ", " + y)));
			if (concernedPlancements.Count () > 0) {
				foreach (var source in concernedPlancements.Select (t => t.Key)) {
					if (_.GetSystem<AdSystem> ().UpdateRewardedIcon != null)
						_.GetSystem<AdSystem> ().UpdateRewardedIcon (source);
				}
			}
		}
	}

	protected virtual bool IsMyPlacement(TapjoyUnity.TJPlacement placement){
		// Names without the _nofloor suffix belong to this class; TapjoyNoFloorAdNetwork claims
		// the rest.
		return placement.GetName().IndexOf("_nofloor") == -1;
	}

	internal override bool IsReady (AdSystem.Source source) {
		return Placements [source].IsContentReady ();
	}

	void TJPlacement_OnVideoError (TapjoyUnity.TJPlacement placement, string errorMessage) {
		if (IsMyPlacement (placement)) {
			Debug.Log (GetType () + " On Video error for placement: " + placement.GetName () + ", message: " + errorMessage);
		}
	}

	void TJPlacement_OnRewardRequest (TapjoyUnity.TJPlacement placement, TapjoyUnity.TJActionRequest request, string itemId, int quantity) {
		if (IsMyPlacement (placement)) {
			Debug.Log (GetType () + " On Reward request for placement: " + placement.GetName () + ", request: " + request.requestID + ", item: " + itemId + " , quantity: " + quantity);
		}
	}

	void Tapjoy_OnVideoError (string errorMessage) {
		Debug.Log (GetType () + " A video had error: " + errorMessage);
		// Any video ending, successful or not, requests content for every placement that is not
		// ready.
		RequestContents ();
	}

	void Tapjoy_OnVideoComplete () {
		Debug.Log (GetType () + " A video has completed requesting contents.");
		RequestContents ();
	}

	void OnVideoComplete (TJPlacement placement){
		if (IsMyPlacement (placement)) {
			Debug.Log (GetType () + " video complete for placement " + placement.GetName ());
			try {
				// If the callback throws, Remove is skipped, and the stale entry is replaced with
				// a warning at the next show.
				if (AfterShow.ContainsKey (placement)) {
					AfterShow [placement] ();
					AfterShow.Remove (placement);
				}
			} catch (NullReferenceException e) {
				Debug.LogWarning ("There was a nre: " + e.Message + ", stack: " + e.StackTrace);
			}
		}
	}

	void OnConnectSuccess () {
		// The user id needs initSettings, so connection success waits for initial data when it has
		// not arrived.
		if (_.InitialData == null || _.InitialData.initSettings == null) {
			PreloaderSystem.OnGotInitialData += PreloaderSystem_onGotInitialDataAndConnectSuccess;
		} else {
			PreloaderSystem_onGotInitialDataAndConnectSuccess ();
		}
	}

	void PreloaderSystem_onGotInitialDataAndConnectSuccess () {
		AddUserId ();
		// Removing before adding keeps a single subscription if this runs more than once.
		AdSystem.onNewAdId -= AddUserId;
		AdSystem.onNewAdId += AddUserId;
		RequestContents ();
		// Unsubscribes itself so it runs once per subscription.
		PreloaderSystem.OnGotInitialData -= PreloaderSystem_onGotInitialDataAndConnectSuccess;
	}

	void AddUserId () {
		// Logs and skips while the model or game id is unavailable; a later onNewAdId call tries
		// again.
		if (_.Model != null && _.Model.InitSettings != null && _.Model.InitSettings.gameId != null) {
			UserId userId = new UserId () {
				portalId = _.GetSystem<LoginSystem> ().portalId,
				gameId = _.Model.InitSettings.gameId,
				platform = _.Platform.OperatingSystem,
				adId = AdSystem.currentId
			};
			_.Log ("TJ Adding Id: " + userId.adId);
			var userIdStr = JsonUtility.ToJson (userId);
			Debug.Log (GetType () + " on connect success, setting user id: " + userIdStr);
			Tapjoy.SetUserID (userIdStr);
		} else {
			_.Log ("TJ Adding Id not ready");
		}
	}

	void RequestContents () {
		// Distinct avoids requesting the same placement object twice.
		foreach (var placement in Placements.Values.Distinct()) {
			if (!placement.IsContentReady ()) {
				placement.RequestContent ();
			}
		}
	}

	void OnConnectFailure () {
		Debug.Log (GetType () + " connect failure.");
	}


	bool ShowAd(AdSystem.Source location){
		// A source without a mapping warns and reports failure instead of throwing.
		if (!Placements.ContainsKey (location)) {
			Debug.LogWarning (GetType () + " There no placement for location " + location + " in " + GetType () + " defined.");
			return false;
		}
		if (Placements [location].IsContentReady ()) {
			// A new ad id is generated before every show.
			AdSystem.GenerateNewId ();
			_.Log ("TJ Show Ad");
			Placements [location].ShowContent ();
			return true;
		}
		return false;
	}
	internal override bool ShowContextual(AdSystem.Source location){
		return ShowAd (location);
	}

	internal override bool ShowRewarded (RewardDTO rewardDTO, AdSystem.Source clickLocation, UnityAction afterShow) {
		// rewardDTO is not used; rewarded and backend-free shows behave the same.
		return ShowRewardedWihoutBackend (afterShow, clickLocation);
	}

	internal override bool ShowRewardedWihoutBackend(UnityAction afterShow, AdSystem.Source clickLocation) {
		var success = ShowAd (clickLocation);
		if (success) {
			// The callback is registered only after a successful show; any leftover callback for
			// the placement is replaced.
			if (AfterShow.ContainsKey (Placements [clickLocation])) {
				Debug.LogWarning (GetType () + " There is already an afterShow action in the dictionary. It should be always removed.");
				AfterShow.Remove (Placements [clickLocation]);
			}
			AfterShow.Add (Placements [clickLocation], afterShow);
		}
		return success;
	}

	[System.Serializable]
	class UserId {
		public string portalId;
		public string gameId;
		public string platform;
		public string adId;
	}
	#endregion
}
