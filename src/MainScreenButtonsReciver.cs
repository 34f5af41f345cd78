/*
 * Handles main-screen button presses. Each handler opens a window or calls a game system, and most
 * of them also report the click to Google Analytics while the login system marks the session as
 * first-time. The report is an event with category FirstTime and an action for each button. When
 * the initializer's sendQueue flag is set, a second event follows, whose category is
 * FirstTimeAction followed by the initializer's clicksQueue value. Four buttons are wired in Awake
 * only for this reporting, and the remaining handlers are public methods, some of which forward
 * events to the current main screen mode.
 */
using System;
using BRARIMEX;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainScreenButtonsReciver : MonoBehaviour
{
	/// <summary>
	/// Cached in Awake from the same GameObject; it is used to toggle the profile button and as the
	/// sender of mode events.
	/// </summary>
	private MainScreenWindow mainScreen;

	/// <summary>
	/// These serialized buttons get listeners in Awake that only log first-time analytics and open
	/// nothing.
	/// </summary>
	[SerializeField]
	private Button news;

	[SerializeField]
	private Button buffs;

	[SerializeField]
	private Button profile;

	[SerializeField]
	private Button dailyBonus;

	private void Awake()
	{
		// This must run before any handler that reads mainScreen, such as onSlideFriendsToggle or
		// the mode event handlers.
		this.mainScreen = base.GetComponent<MainScreenWindow>();
		news.onClick.AddListener(delegate
		{
			if (_.GetSystem<LoginSystem>().firstTime)
			{
				EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("NewsButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
				// For example, with a clicksQueue of 3, the queued event has category
				// FirstTimeAction3 and action NewsButton.
				if (_.Initializer.sendQueue)
				{
					EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("NewsButton");
					_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
				}
			}
		});
		// Same first-time logging as the news button, with action BuffsButton.
		buffs.onClick.AddListener(delegate
		{
			if (_.GetSystem<LoginSystem>().firstTime)
			{
				EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("BuffsButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
				if (_.Initializer.sendQueue)
				{
					EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("BuffsButton");
					_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
				}
			}
		});
		// Same first-time logging, with action ProfileButton.
		profile.onClick.AddListener(delegate
		{
			if (_.GetSystem<LoginSystem>().firstTime)
			{
				EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("ProfileButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
				if (_.Initializer.sendQueue)
				{
					EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("ProfileButton");
					_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
				}
			}
		});
		// Same first-time logging, with action DailyButton.
		dailyBonus.onClick.AddListener(delegate
		{
			if (_.GetSystem<LoginSystem>().firstTime)
			{
				EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("DailyButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
				if (_.Initializer.sendQueue)
				{
					EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("DailyButton");
					_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
				}
			}
		});
	}

	/// <summary>
	/// Chooses the ad rewards popup variant according to the payments redesign flag; no analytics
	/// are logged.
	/// </summary>
	public void onRewardedClick()
	{
		if (_.Model.IsPaymentsRedesignOn)
		{
			_.WindowsManager.OpenWindow<AdRewardsPopUpNew>(false);
		}
		else
		{
			_.WindowsManager.OpenWindow<AdRewardsPopUp>(false);
		}
	}

	/// <summary>
	/// Opens the championship window first, then logs the first-time events with action
	/// ChampionshipButton.
	/// </summary>
	public void onChampionshipClick()
	{
		_.GetSystem<ChampionshipSystem>().OpenChampionshipWnd();
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("ChampionshipButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
			if (_.Initializer.sendQueue)
			{
				EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("ChampionshipButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
			}
		}
	}

	/// <summary>
	/// Opens the tournament window, then logs first-time events with action TournamentButton.
	/// </summary>
	public void onTournamentClick()
	{
		_.GetSystem<TournamentSystem>().OpenTournamentWnd();
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("TournamentButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
			if (_.Initializer.sendQueue)
			{
				EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("TournamentButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
			}
		}
	}

	/// <summary>
	/// Opens the rankings selection window and calls prepare on it, then logs with action
	/// SelectRankingsButton.
	/// </summary>
	public void onSelectRankingsClick()
	{
		_.WindowsManager.OpenWindow<SelectRankings>(false).prepare();
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("SelectRankingsButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
			if (_.Initializer.sendQueue)
			{
				EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("SelectRankingsButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
			}
		}
	}

	/// <summary>
	/// Only guests get the Facebook connect teaser here; any other login type raises an exception.
	/// </summary>
	public void onFbConnectClick()
	{
		if (_.GetSystem<LoginSystem>().IsGuest())
		{
			ConnectWithFacebookController.ShowTeaser();
		}
		else
		{
			throw new Exception("You shouldn't see facebook button if already on facebook or standalone.");
		}
	}

	/// <summary>
	/// Opens the main events window, then logs first-time events with action EventButton.
	/// </summary>
	public void onEventClick()
	{
		_.GetSystem<EventsSystem>().OpenMainEventsWnd();
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("EventButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
			if (_.Initializer.sendQueue)
			{
				EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("EventButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
			}
		}
	}

	/// <summary>
	/// Hands the start to the fishing system, then logs with action StartFishingButton.
	/// </summary>
	public void onStartFishingClick()
	{
		_.GetSystem<FishingSystem>().onStartFishingClick();
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("StartFishingButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
			if (_.Initializer.sendQueue)
			{
				EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("StartFishingButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
			}
		}
	}

	/// <summary>
	/// Opens the backpack at its main categories, then logs with action BackpackButton.
	/// </summary>
	public void onBackpackClick()
	{
		_.GetSystem<BackpackSystem>().openBackpackMainCategories();
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("BackpackButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
			if (_.Initializer.sendQueue)
			{
				EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("BackpackButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
			}
		}
	}

	/// <summary>
	/// Opens the gold packs window through the payments system; the analytics action is
	/// GoldpacksButton.
	/// </summary>
	public void onMoneyClick()
	{
		_.GetSystem<PaymentsSystem>().OpenGoldpacksWindow();
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("GoldpacksButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
			if (_.Initializer.sendQueue)
			{
				EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("GoldpacksButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
			}
		}
	}

	/// <summary>
	/// Opens the shop main categories, then logs with action ShopButton.
	/// </summary>
	public void onShopClick()
	{
		_.GetSystem<ShopSystem>().OpenShopMainCategories();
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("ShopButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
			if (_.Initializer.sendQueue)
			{
				EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("ShopButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
			}
		}
	}

	/// <summary>
	/// Opens the maps through the fishery system, then logs with action MapButton.
	/// </summary>
	public void onMapClick()
	{
		_.GetSystem<FisherySystem>().openMaps();
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("MapButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
			if (_.Initializer.sendQueue)
			{
				EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("MapButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
			}
		}
	}

	/// <summary>
	/// Opens the club window with a new ClubWindowOpenContextMe and 0 as the second argument, then
	/// logs with action ClubButton.
	/// </summary>
	public void onClubClick()
	{
		ClubWindowOpenContextMe clubWindowOpenContextMe = new ClubWindowOpenContextMe();
		_.GetSystem<ClubSystem>().OpenClubWindow(clubWindowOpenContextMe, 0);
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("ClubButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
			if (_.Initializer.sendQueue)
			{
				EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("ClubButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
			}
		}
	}

	/// <summary>
	/// Expects the clicked GameObject to carry an EquipmentIcon, which is passed to the backpack
	/// system to open; then logs with action EquipmentButton.
	/// </summary>
	public void onEquipmentClick(GameObject equipmentIcon)
	{
		EquipmentIcon component = equipmentIcon.GetComponent<EquipmentIcon>();
		_.GetSystem<BackpackSystem>().OpenBackpack(component);
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("EquipmentButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
			if (_.Initializer.sendQueue)
			{
				EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("EquipmentButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
			}
		}
	}

	/// <summary>
	/// Opens settings, then logs with action SettingsButton.
	/// </summary>
	public void onSettingsClicked()
	{
		_.GetSystem<SettingsSystem>().openSettings();
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("SettingsButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
			if (_.Initializer.sendQueue)
			{
				EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("SettingsButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
			}
		}
	}

	/// <summary>
	/// Opens quests, then logs with action QuestButton.
	/// </summary>
	public void onQuestsClick()
	{
		_.GetSystem<QuestsSystem>().openQuests();
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("QuestButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
			if (_.Initializer.sendQueue)
			{
				EventHitBuilder queuedEvent = new EventHitBuilder().SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("QuestButton");
				_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(queuedEvent);
			}
		}
	}

	/// <summary>
	/// Acts only when the chest's available_in is zero or below: it then requests the treasure box
	/// reward from the server and opens the reward popup with the reply. Otherwise the click does
	/// nothing.
	/// </summary>
	public void onChestClick()
	{
		if (_.GetSystem<ChestSystem>().chest.available_in <= 0)
		{
			_.Endpoints.SendAndRespond<TreasureBoxRewardDTO>(MessageType.GET_TREASURE_BOX_REWARD, new object[0], true, delegate(TreasureBoxRewardDTO reward)
			{
				_.WindowsManager.OpenWindow<TreasureBoxRewardPopUp>(false).Init(reward);
			});
		}
	}

	/// <summary>
	/// Opens the magic fish chooser for the last bait, or for the last lure when no bait is set.
	/// </summary>
	public void selectMagic()
	{
		ChooseMagicFishWindow chooseMagicFishWindow = _.WindowsManager.OpenWindow<ChooseMagicFishWindow>(false);
		ShopItemDTO shopItemDTO = _.Model.Profile.lastBait ?? _.Model.Profile.lastLure;
		chooseMagicFishWindow.init(shopItemDTO.name);
	}

	/// <summary>
	/// Shows the player profile button while the friends slide is toggled, and hides it otherwise.
	/// </summary>
	public void onSlideFriendsToggle(SlidePanel slide)
	{
		this.mainScreen.GetElementByName("btnPlayerProfile", false).SetActive(slide.toggled);
	}

	/// <summary>
	/// Forwards a surrenderClick event to the current main screen mode, with this screen as the
	/// sender.
	/// </summary>
	public void OnSurrenderClick()
	{
		MainScreenMode.current.SendEvent(this.mainScreen, "surrenderClick");
	}

	/// <summary>
	/// Forwards infoClick to the current main screen mode in the same way.
	/// </summary>
	public void OnInfoClick()
	{
		MainScreenMode.current.SendEvent(this.mainScreen, "infoClick");
	}

	/// <summary>
	/// Opens the promotion hub with Init(0) and logs only the FirstTime event with action
	/// PromohubButton; no queued event is sent here.
	/// </summary>
	public void onPromoHubClick()
	{
		_.WindowsManager.OpenWindow<PromotionHub>(false).Init(0);
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			EventHitBuilder firstTimeEvent = new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("PromohubButton");
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(firstTimeEvent);
		}
	}

	/// <summary>
	/// Opens the duel window only when the duels icon is enabled among the locked features;
	/// otherwise the click is ignored.
	/// </summary>
	public void OnDuelIconClick()
	{
		if (_.Model.LockedFeatures.icons.icons_duels.isEnabled)
		{
			DuelWindow.OpenDuelWindow();
		}
	}
}
