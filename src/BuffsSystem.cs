/*
 * Counts down timed buffs against server time and broadcasts each type's remaining seconds. A
 * BuffsDTO message fills BuffsModel, records the server clock offset and enables the component.
 * After that, Update ticks about once a second and raises onBuffUpdate for every buff type. An
 * expired buff seen while the main screen is on top is marked inactive and checked with
 * IS_IN_BACKPACK; the reply removes it and opens BuffEndedWindow. Using an item sends ADD_BUFF or
 * START_NET_FISHING, and fishery changes reload the list.
 */
using UnityEngine;
using System;
using JS;
using BRARIMEX;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.Serialization;

public class BuffsSystem : AGameSystem {
	public delegate void OnBuffUpdate(int remaining, BuffType type, BuffDTO buff);
	public delegate void OnBuffsChange();
	public static event OnBuffUpdate onBuffUpdate;
	public static event OnBuffsChange onBuffsChange;
	static readonly System.Array ALL_BUFF_TYPES = Enum.GetValues(typeof(BuffType));
	double sinceLastUpdate = 0;
	public int timeDiff {
		get;
		private set;
	}
	NetBuffSystem netBuffSystem;
	
	void Start () {
		netBuffSystem = GetSystem<NetBuffSystem> ();
		FisherySystem.onFisheryInfoAfterChange += onFisheryInfoAfterChange;
		
		// we want to stop it until profile and backpack are initialized
		enabled = false;
	}

	public override void Restart () {
		// Disabled until the next BuffsDTO arrives, so no countdown runs on stale data.
		enabled = false;
	}
	
	static BuffsModel BuffsModel {
		get { 
			if (_.Model.BuffsModel == null)
				throw new Exception ("Buffs model is null.");
			return _.Model.BuffsModel;
		}
	}
	
	[SubscribeTo(typeof(IsInBackpackDTO))]
	public void onIsInBackpack(MessageType mt, IsInBackpackDTO msg, Data json, BuffDTO buff) {
		// seaFood buffs are stored under the food key, so the type is mapped before removal.
		BuffsModel.removeBuff (buff.item.type == "seaFood" ? "food" : buff.item.type);
		_.WindowsManager.OpenWindow<BuffEndedWindow> (false).init (buff.item, msg.isInBackpack);
	}
	
	[SubscribeTo(typeof(BuffsDTO))]
	public void onBuffs(MessageType mt, BuffsDTO msg ,Data json, object obj) {
		if (msg == null)
			return;
		BuffsModel.setBuffs(msg);
		// Offset from local to server seconds: server now 1000 at unscaledTime 40 gives 960, so
		// five seconds later updateBuffs computes 1005.
		timeDiff = msg.now - (int)Time.unscaledTime;
		if (onBuffsChange != null) {
			onBuffsChange ();
		}

		if (mt.Equals (MessageType.BUY_AND_ADD_BUFF)) {
			Send (MessageType.GET_PLAYER_INFO);
		}

		// Enabling lets Unity start calling Update, which drives the countdown.
		enabled = true;
	}

	void sendMessageIfWaiting(BuffDTO buff){
		Send (MessageType.IS_IN_BACKPACK, new object[] { buff.item.id }, false, buff);
	}
	
	void expire(BuffDTO buff){
		sendMessageIfWaiting (buff);
	}

	public void onBuffClick(BuffType icon) {
		// Non-members clicking clubStrength are urged to join a club; otherwise an empty slot
		// opens the backpack for that type, and an active buff ignores the click.
		if (!_.Model.Profile.IsInClub () && icon == BuffType.clubStrength) {
			GetSystem<BackpackSystem>().EncourageToJoinClub();
		} else {
			BuffDTO buff = BuffsModel.get (icon);
			if(buff == null){
				GetSystem<BackpackSystem>().OpenBackpack(new BuffItem (icon));
			}
		}
	}

	void updateBuffs () {
		if (BuffsModel.isInitialized()) { // data got from server?
			int now = (int)Time.unscaledTime + timeDiff;
			foreach (BuffType buffType in ALL_BUFF_TYPES) {
				BuffDTO buff = BuffsModel.get (buffType);
				int remaining = 0;
				if (buff != null && BuffsModel.isActive(buff)) {
					// Net buffs are timed by NetBuffSystem; absent or inactive buffs report 0 so
					// their icons clear.
					remaining = (buffType == BuffType.net) ? netBuffSystem.updateNet (now, buff) : updateBuff (now, buff);
				}
				try {
					if (onBuffUpdate != null) {
						onBuffUpdate (remaining, buffType, buff);
					}
				} catch (NullReferenceException e) {
					Debug.LogWarning ("Exception: " + e.Message + ", stack: " + e.StackTrace);
				}
			}
		}
	}
	
	int updateBuff(int now, BuffDTO buff){
		int remaining = buff.endTimestamp - now;
		// Expiry is handled only while the main screen is on top; otherwise the buff stays active
		// and is rechecked, e.g. end 1010 at now 1012 waits with -2.
		if (remaining <= 0 && _.WindowsManager.IsWindowOnTop(typeof(MainScreenWindow))) {
			BuffsModel.setActive (buff, false);
			sendMessageIfWaiting(buff);
		}
		return remaining;
	}

	[SubscribeTo(typeof(StartNetFishingDTO))]
	public void onStartNetFishing(MessageType mt, StartNetFishingDTO msg, Data json, object obj) {
		loadBuffs (MessageType.GET_BUFFS);
	}

	public void loadBuffs(BuffMessageType buffMsg) {
		int fisheryId=_.Model.Profile.currentFisheryId;
		if (fisheryId <= 0) {
			fisheryId=_.Model.Profile.lastFisheryId;
		}
		_.Endpoints.Send ((MessageType)buffMsg, new object[] { fisheryId });
	}

	public bool useBuff(ShopItemDTO item) {
		int fisheryId = _.Model.Profile.currentFisheryId;
		if (fisheryId == 0) {
			fisheryId = _.Model.Profile.lastFisheryId;
		}
		if (item.type == BuffType.licence.ToString ()) {
			// A licence applies to the fishery it belongs to, not the current one.
			fisheryId = _.Model.FisheryModel.GetFisheryByLicenceId (item.id).id;
		}
		BuffType type = BuffsModel.strToBuffType(item.type);

		if (type.Equals (BuffType._null_) && !type.Equals(BuffType.licence)) {
			return false;
		}

		// The START_NET_FISHING reply reaches onStartNetFishing, which reloads buffs.
		if (item.type == BuffType.net.ToString ()) {
			_.Endpoints.Send (MessageType.START_NET_FISHING, new object[] { fisheryId, item.id });
		} else {
			addBuff (item);
		}
		_.Model.BackpackModel.IsDirty = true;
		return true;
	}

	static void addBuff(ShopItemDTO item){
		int fisheryId = _.Model.Profile.currentFisheryId;
		if (fisheryId == 0) {
			fisheryId = _.Model.Profile.lastFisheryId;
		}
		if (item.type == BuffType.licence.ToString ()) {
			fisheryId = _.Model.FisheryModel.GetFisheryByLicenceId (item.id).id;
		}
		_.Endpoints.Send(MessageType.ADD_BUFF, new object[] { fisheryId, item.id });
	}

	void Update () {
		sinceLastUpdate += _.Timer.realDeltaTime;
		if (sinceLastUpdate > 1) {
			// Reset to zero rather than reduced by 1, so overshoot is dropped and ticks stay at
			// least a second apart.
			sinceLastUpdate = 0;
			if (enabled) {
				updateBuffs ();
			}
		}
	}

	public void onUseAgainClicked (BuyButtonComponent buyBtn, bool isInBackpack) {
		ShopItemDTO item = buyBtn.ItemComponent.ItemDTO;
		if (_.WindowsManager.IsWindowOnTop (typeof(StorageMainCategories))) {
			_.WindowsManager.CloseAllAbove (typeof(MainScreenWindow));
		}
		if (isInBackpack) {
			addBuff (item);
		} else if (!item.inShop || item.Worth (Currency.Gems, true) > 0 && !_.Model.Profile.gemsAvailable) {
			BuffType buffType = BuffsModel.strToBuffType (item.type);
			GetSystem<BackpackSystem> ().OpenBackpack (new BuffItem (buffType));
		} else {
			GetSystem<ShopSystem>().buyItem (buyBtn);
		}
	}

	public void onFisheryInfoAfterChange () {
		loadBuffs (MessageType.GET_BUFFS_AFTER_CHANGE_FISHERY);
	}
}
