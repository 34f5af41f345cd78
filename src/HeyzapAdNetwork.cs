/*
 * Wraps the Heyzap SDK as an AdNetwork: user-initiated sources use incentivized ads, and other
 * sources use interstitials. Initialize starts the SDK once, fetches ads, fetches again once
 * initial data exists, and installs a listener. That listener restores portrait orientation and
 * runs the pending reward callback when a video completes. Only one callback is held, so a second
 * show before completion replaces the first.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System;
using UnityEngine.Events;
using Heyzap;

public class HeyzapAdNetwork : AdNetwork {
	public bool initialized=false;
	private const string CATEGORY_NAME = "Limited";
	private UnityAction AfterShow;
	
	internal override void Initialize() {
		if (!initialized) {
			HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", 0);
			initialized = true;
			HZIncentivizedAd.Fetch ();
			HZVideoAd.Fetch ();
		}
		if (_.InitialData == null) {
			// The handler unsubscribes itself, so this extra fetch happens once per subscription.
			PreloaderSystem.OnGotInitialData += OnGotInitialData;
		} else {
			OnGotInitialData ();
		}

		// Add Listeners for Incentivized Ads
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState,string adTag) {
			Debug.Log("Heyzap Ad Listener caught an event: "+adState+", "+adTag);
			if ( adState.Equals("incentivized_result_complete") ) {
				// The user has watched the entire video and should be given a reward.
				Screen.orientation = ScreenOrientation.Portrait;
				if(AfterShow != null){
					AfterShow();
					// Cleared after running, so each stored callback grants its reward only once.
					AfterShow=null;
				}
			}
			if ( adState.Equals("hide") || adState.Equals("failed") ) {
				// The ad has been hidden from view.
				Debug.Log("Ad has been removed from view. Setting portrait orientation.");
				Screen.orientation = ScreenOrientation.Portrait;
			}
			if ( adState.Equals("available") ) {
				// The HZIncentivizedAd.fetch() request has returned, and there is
				// now an ad ready to be shown.
				Debug.Log("Heyzap, incentivized ad is available");
				// A fetched ad lets every rewarded source refresh its icon.
				foreach (var source in AdSystem.Source.AllRewardedForBanknotes) {
					if(_.GetSystem<AdSystem> ().UpdateRewardedIcon!=null)
						_.GetSystem<AdSystem> ().UpdateRewardedIcon (source);
				}
			}
		};
		HZIncentivizedAd.SetDisplayListener(listener);
	}

	void OnGotInitialData(){
		HZIncentivizedAd.Fetch ();
		PreloaderSystem.OnGotInitialData -= OnGotInitialData;
	}

	internal override bool IsReady(AdSystem.Source source) {
		return source.IsUserInitiated ? HZIncentivizedAd.IsAvailable () : HZInterstitialAd.IsAvailable ();
	}

	[System.Serializable]
	class CustomParams{
		[System.Serializable]
		internal class Definition{
			public string category;
			public string type;
			public string adId;
		}
		public Definition definition;
		public string game_id, player_id, config_id, client_ip, amount, operating_system, category;
	}

	internal override bool ShowRewarded(RewardDTO rewardDTO, AdSystem.Source clickLocation, UnityAction afterShow) {
		var show = false;
		if (HZIncentivizedAd.IsAvailable()) {
			// Stored before showing so the listener finds it when the video completes.
			AfterShow=afterShow;
			show = true;
			var options = new HZIncentivizedShowOptions ();
			// Reward context travels as encoded JSON from GetCustomParams; the tag records which
			// source was clicked.
			options.IncentivizedInfo = GetCustomParams ();
			options.Tag = clickLocation.ToString ();
			_.Log ("HZ Show Ad");
			HZIncentivizedAd.ShowWithOptions (options);
		}
		return show;
	}

	/// <summary>
	/// Serialises the ad definition plus game, player and platform identifiers with JsonUtility and
	/// passes the JSON to Util.Base64Encode; client_ip is left empty.
	/// </summary>
	string GetCustomParams(){
		var definition = new CustomParams.Definition () {
			category = CATEGORY_NAME,
			type = "advertisement",
			adId = AdSystem.currentId
		};
		var p = new CustomParams () {
			definition = definition,
			game_id = _.Model.InitSettings.gameId, 
			player_id = _.GetSystem<LoginSystem> ().portalId,
			config_id = _.Platform.OperatingSystem,
			client_ip = string.Empty,
			amount = "1",
			operating_system = _.Platform.OperatingSystem,
			category = CATEGORY_NAME
		};
		_.Log ("HZ Adding Id: "+p.definition.adId);
		Debug.LogWarning (_.Model.InitSettings.gameId + " " + _.GetSystem<LoginSystem> ().portalId);
		return Util.Base64Encode(UnityEngine.JsonUtility.ToJson (p));
	}

	internal override bool ShowContextual(AdSystem.Source source) {
		var show = false;
		if (HZInterstitialAd.IsAvailable()) {
			show = true;
			// Interstitials register no completion callback.
			HZInterstitialAd.Show();
		}
		return show;
	}

	internal override bool ShowRewardedWihoutBackend(UnityAction afterShow, AdSystem.Source source) {
		var show = false;
		if (HZIncentivizedAd.IsAvailable()) {
			AfterShow = afterShow;
			show = true;
			// Shows without custom parameters, then asks AdSystem for a new ad id.
			HZIncentivizedAd.Show();
			AdSystem.GenerateNewId();
		}
		return show;
	}
}
