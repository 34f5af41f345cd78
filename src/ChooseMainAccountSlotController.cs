/*
 * Fills one account choice slot from a PlayersAchievement: a recommend marker when isBetter, the
 * gems, gold and silver counters, the level text and the best fish. The choose button opens a
 * confirm dialog. On yes, it sets the login platform, selects this slot's Sid together with the
 * other slot's Sid, and closes both the dialog and the account choice window.
 */
using Assets.Scripts.UI.Main;
using System;

public class ChooseMainAccountSlotController
{
	private string Sid;

	private string OtherSid;

	private ChooseMainAccountWindow ChooseMainWindow;

	private SocialPlatform platform;

	public ChooseMainAccountSlotController(ChooseMainAccountSlotView view, ChooseMainAccountWindow.PlayersAchievement achiev, string otherSid, bool isBetter, SocialPlatform platform)
	{
		this.Sid = achiev.Sid;
		this.OtherSid = otherSid;
		this.platform = platform;
		view.SetLockits();
		view.GetElementByName("recommend", false).SetActive(isBetter);
		// Each currency controller is created for its effect on the view; the instance is not
		// kept.
		new PlayersCurrencyController(view.GetElementByName<InjectPrefab>("gems", false).GetComponentFromInstance<PlayersCurrencyView>(), Currency.Gems, achiev.Gems, null);
		new PlayersCurrencyController(view.GetElementByName<InjectPrefab>("gold", false).GetComponentFromInstance<PlayersCurrencyView>(), Currency.Gold, achiev.Gold, null);
		new PlayersCurrencyController(view.GetElementByName<InjectPrefab>("silver", false).GetComponentFromInstance<PlayersCurrencyView>(), Currency.Silver, achiev.Silver, null);
		view.GetText("textLevel").text = _.GetSystem<LockitSystem>().GetLockit("fls.reward.level.header").Replace("{level}", achiev.Level.ToString());
		view.GetElementByName<InjectPrefab>("panelFishInfo", false).GetComponentFromInstance<ShowMeAFish>().Init(achiev.BestFishImagePath, achiev.BestFishWeight);
		UnityEngine.UI.Button elementByName = view.GetElementByName<UnityEngine.UI.Button>("chooseBtn", false);
		// Old listeners are removed so a reused button runs only this controller's handler.
		elementByName.onClick.RemoveAllListeners();
		elementByName.onClick.AddListener(new UnityEngine.Events.UnityAction(this.onChooseBtnClick));
	}

	public void onChooseBtnClick()
	{
		YesNoWindow window = _.WindowsManager.OpenWindow<YesNoWindow>(false);
		window.Init(_.GetSystem<LockitSystem>().GetLockit("confirmChooseAccount"), delegate
		{
			_.GetSystem<LoginSystem>().CurrentPlatform = this.platform;
			// This slot's Sid is passed first and the other account's Sid second.
			_.GetSystem<LoginSystem>().SelectAccount(this.Sid, this.OtherSid);
			window.onBackClick();
			_.WindowsManager.CloseWindow<ChooseMainAccountWindow>();
		}, null);
	}
}
