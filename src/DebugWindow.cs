/*
 * Keeps an in-memory log of recent messages and shows it in a scrollable debug window, with a
 * dropdown of debug actions. The static Log method collects messages, newest first, whether or not
 * a window exists. Init picks a subset of them by log type and fills the scroll view from it
 * through fillSlot. Init also rebuilds the dropdown, whose option index selects the entry of
 * ALL_ACTIONS with the same index. The last filter is kept in static state, so Refresh can reapply
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using CI.HttpClient;
using Heyzap;
using I2.Loc;
using UnityEngine.Events;


/// <summary>
/// One captured log entry; time is the local time at which DebugWindow.Log stored it.
/// </summary>
public class DebugMessage
{
	public LogType type;
	public string message;
	public string trace;
	public DateTime time;

	public DebugMessage(string message, string trace, LogType type, DateTime time)
	{
		this.message = message;
		this.trace = trace;
		this.type = type;
		this.time = time;
	}
}


public class DebugWindow : WindowComponent
{
	const int MESSAGES_COUNT = 200;
	/// <summary>
	/// The filter used by the latest Init call, or null for no filter; the Refresh action reads it.
	/// </summary>
	static LogType?lastType = null;
	/// <summary>
	/// Newest message sits at index 0, because Log inserts at the front.
	/// </summary>
	static readonly List<DebugMessage> Messages = new List<DebugMessage>();
	/// <summary>
	/// Either the same list object as Messages (no filter) or a filtered copy; fillSlot indexes
	/// into it.
	/// </summary>
	static List<DebugMessage> filteredMessages = new List<DebugMessage>();

	/// <summary>
	/// A named dropdown entry. The constructor is private, so the only instances are the static
	/// fields below.
	/// </summary>
	class Action
	{
		public readonly string    name;
		public readonly System.Action<DebugWindow> onClick;

		Action(string name, System.Action<DebugWindow> onClick)
		{
			this.name = name;
			// Wraps the callback so that each run first logs the action's name and then calls the
			// given delegate.
			this.onClick = dw => {
				Debug.Log("Action will run: " + name);
				onClick(dw);
			};
		}

		private static readonly Action Refresh = new Action("Refresh", debugWindow => {
			if (lastType.HasValue) debugWindow.Init(lastType.Value);
			else debugWindow.Init();
		});

		private static readonly Action ConsumeAllGoldpacks = new Action("ConsumeAllGoldpacks", debugWindow => {
			_.GetSystem<PaymentsSystem>().ConsumeAllGoldpacks();
		});

		/// <summary>
		/// Clears the shared log. Init is then called with no type, so any active filter is dropped
		/// too.
		/// </summary>
		private static readonly Action Clear = new Action("Clear", debugWindow => {
			Messages.Clear();
			debugWindow.Init();
		});

		private static readonly Action HeyzapShowTestSuite = new Action("HeyzapShowTestSuite", debugWindow => {
			HeyzapAds.ShowMediationTestSuite();
		});

		private static readonly Action OpenGoldpackLotteryWindowNew = new Action("OpenGoldpackLotteryNew", debugWindow =>
		{
			if (_.GetSystem<PaymentsSystem>().Goldpacks.FirstOrDefault(t => t.Value(Currency.Gold) == _.GetSystem<PaymentsSystem>().Goldpacks.First(v => v.Value(Currency.Gold) > 0).Value(Currency.Gold)) != null)
			{
				_.WindowsManager.OpenWindow<GoldpackLotteryNew>(false).Init(GoldpackType.GOLDPACK,
					goldpackBoughtAmount: _.GetSystem<PaymentsSystem>().Goldpacks.First(t => t.Value(Currency.Gold) > 0).Value(Currency.Gold),
					hasBonus: true);
			}
		});

		private static readonly Action ToggleWaterAnimationDebug = new Action("ToggleWaterAnimationDebug", debugWindow => {
			// Relies on the water debug panel being the second child (index 1) of the dev overlay.
			GameObject waterAnimationDebug = (_.Initializer.DevOverlay.transform.GetChild(1)).gameObject;
			waterAnimationDebug.SetActive(!waterAnimationDebug.activeSelf);
			// Init is called only when the panel has just been switched on, so it reads the
			// current fishery at that moment.
			if(waterAnimationDebug.activeSelf)
				waterAnimationDebug.transform.GetChild(0).gameObject.GetComponent<WaterAnimationDebug>().Init();
		});

		private static readonly Action ShowTapjoyRewardedAd = new Action("Show Tapjoy Rewarded App (main screen)", debugWindow => {
			if (_.GetSystem<AdSystem>().TapjoyAdNetwork.ShowRewarded(null, AdSystem.Source.MainScreenIconRewardedClicked, () => { Debug.Log(  "Tapjoy ad finished."); })) Debug.Log("Showing rewarded tapjoy.");
			else if (_.GetSystem<AdSystem>().TapjoyNoFloorAdNetwork.ShowRewarded(null, AdSystem.Source.MainScreenIconRewardedClicked, () => { Debug.Log("Tapjoy nofloor ad finished"); })) Debug.Log("Showing rewarded tapjoy no floor.");
			else Debug.Log("No reward ready for " + AdSystem.Source.MainScreenIconRewardedClicked.Id + " tapjoy nor tapjoy_nofloor");
		});

		private static readonly Action ShowHeyzapRewardedAd = new Action("Show Heyzap Rewarded App (main screen)", debugWindow => {
			if (_.GetSystem<AdSystem>().HeyzapAdNetwork.ShowRewarded(null, AdSystem.Source.MainScreenIconRewardedClicked, () => { Debug.Log("Heyzap ad finished."); })) Debug.Log("Showing rewarded heyzap.");
			else Debug.Log("No reward ready for heyzap");
		});

		private static readonly Action ShowFpsCounter = new Action("Show FPS graph", debugWindow => {
			var fpsCounter = Camera.main.GetComponent<DentedPixelPerformance.FPSGraphC>();
			fpsCounter.enabled = !fpsCounter.enabled;
		});

		private static readonly Action ShowRibbonPopup = new Action("ShowRibbonPopup", debugWindow => {
			_.WindowsManager.OpenWindow<RibbonBasicPopupWindow>(false).InitPossibilities();
		});

		private static readonly Action ShowRandomItemPopup = new Action("ShowRandomItemPopup", debugWindow => {
			_.WindowsManager.OpenWindow<RibbonBasicPopupWindow>(false)
				.Init(new RandomItemMessageDTO
				{
					item_id = _.Model.ShopModel.GetRandomItem().id,
					amount = UnityEngine.Random.Range(0, 10),
					topic = _.GetSystem<LockitSystem>().GetLockit("questMgrAwardLabel")
				});
		});

		private static readonly Action ToggleSimpleDebug = new Action("Toggle Simple Debug", debugWindow => {
			Initializer.showDebug = !Initializer.showDebug;
		});

		private static readonly Action FilterAll = new Action("Filter All", debugWindow => debugWindow.Init());
		private static readonly Action FilterErrors = new Action("Filter only Errors",
			debugWindow => debugWindow.Init(LogType.Error));
		private static readonly Action FilterWarnings = new Action("Filter only Warnings",
			debugWindow => debugWindow.Init(LogType.Warning));
		private static readonly Action FilterLogs = new Action("Filter only Logs",
			debugWindow => debugWindow.Init(LogType.Log));
		private static readonly Action FilterExceptions = new Action("Filter only Exceptions",
			debugWindow => debugWindow.Init(LogType.Exception));
		private static readonly Action FilterAsserts = new Action("Filter only Asserts",
			debugWindow => debugWindow.Init(LogType.Assert));


		private static readonly Action CheckAds = new Action("Check Ads Avability", debugWindow =>
		{
			var backendSaidYes = _.GetSystem<AdSystem>().backendAllowsBanknoteRewarded;
			var reallyCanShow = _.GetSystem<AdSystem>().AnyNetworkReady(AdSystem.Source.MainScreenIconRewardedClicked);
			Debug.LogWarning("backend: " + backendSaidYes + "\nprovider: " + reallyCanShow);
		});

		/// <summary>
		/// The order here is the dropdown order: Init adds option i for element i, and the listener
		/// runs ALL_ACTIONS[valueChosen]. Reordering this array changes which action each option
		/// runs.
		/// </summary>
		public static readonly Action[] ALL_ACTIONS = new[]
		{
			Refresh,
			ConsumeAllGoldpacks,
			Clear,
			HeyzapShowTestSuite,

			ToggleSimpleDebug,
			ToggleWaterAnimationDebug,
			ShowFpsCounter,

			FilterAll,
			FilterLogs,
			FilterWarnings,
			FilterErrors,
			FilterAsserts,
			FilterExceptions,

			CheckAds,
		};
	}

	int orientIdx;

	/// <summary>
	/// Once the list holds more than 200 entries, the last (oldest) one is removed before the
	/// insert. The count then stays at 201: at 201 one is removed and one is added.
	/// </summary>
	public static void Log(string log, string trace, LogType type)
	{
		if (Messages.Count > MESSAGES_COUNT)
		{
			Messages.RemoveAt(Messages.Count - 1);
		}
		Messages.Insert(0, new DebugMessage(log, trace, type, DateTime.Now));
	}

	/// <summary>
	/// Called by the scroll view for each visible slot index i in the range 0 to
	/// filteredMessages.Count - 1.
	/// </summary>
	void fillSlot(int i, WindowElement slot)
	{
		(slot as DebugItem).init(filteredMessages[i]);
	}

	public void Init(LogType? type = null)
	{
		lastType = type;

		// With no type, the view shares the live list. Messages logged later can then appear at
		// the front without a new Init.
		filteredMessages = Messages;
		if (type.HasValue)
		{
			filteredMessages = Messages.Where(x => x.type == type && type.HasValue).ToList();
		}

		var scroll = GetElementByName<SlotsWheel>("Scroll View");
		scroll.PopulateScroll<DebugItem>(fillSlot, filteredMessages.Count);

		var dropDown = GetElementByName<Dropdown>("Dropdown");
		// Earlier listeners are removed first, so repeated Init calls don't make one choice run
		// several actions.
		dropDown.onValueChanged.RemoveAllListeners();
		dropDown.onValueChanged.AddListener(delegate(int valueChosen) {
			Action.ALL_ACTIONS[valueChosen].onClick(this);
		});

		// Options are cleared and re-added on every Init, so the dropdown always matches
		// ALL_ACTIONS.
		dropDown.ClearOptions();
		foreach (var action in Action.ALL_ACTIONS)
		{
			dropDown.options.Add(new Dropdown.OptionData(action.name));
		}
	}
}
