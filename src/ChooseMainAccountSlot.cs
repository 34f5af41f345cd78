/*
 * Shows one account's currencies, level, best fish and experience percent. It keeps the account's
 * sid and the owning window, so a confirmed choice is passed back through onUserChoseAccount.
 */
using System;

using JSData = JS.Data;

public class ChooseMainAccountSlot : WindowComponent {

	string sid;
	ChooseMainAccountWindow chooseMainWindow;
	public void fillWithData (JSData accountData, ChooseMainAccountWindow chooseMainWindow){
		this.chooseMainWindow = chooseMainWindow;
		sid = accountData["sid"].AsString();
		JSData accountInfo = accountData["accountInfo"];
		getText("textSilver").text = accountInfo["silver"].AsString();
		getText("textGold").text = accountInfo["gold"].AsString();
		getText("textGems").text = accountInfo["gems"].AsString();
		getText("textLevel").text = accountInfo["level"].AsString();
		getText("textWeight").text = accountInfo["bestfsh_weight"].AsString();
		// The percent uses integer division: expNum 3 and expDenom 8 give 300 / 8 = 37, shown as
		// "37%". An expDenom of 0 throws DivideByZeroException.
		getText("textExp").text = String.Concat((accountInfo["expNum"].AsInt32() * 100) / accountInfo["expDenom"].AsInt32(),"%");
		JSData bestfsh_fish = accountInfo["bestfsh_fish"];
		if(!bestfsh_fish.IsNullValue) {
			@_.textureManager.SetTexture( getElementByName( "panelFishImage" ), accountInfo["bestfsh_fish"].AsString());
		}
	}

	public void onChooseBtnClick(){
		// The confirm callback closes the yes/no window before it reports the chosen sid.
		GetSystem<WindowSystem>().openYesNo(getLockit("confirmChooseAccount"), delegate {
			@_._WindowsManager.CloseWindow<YesNoWindow>();
			chooseMainWindow.onUserChoseAccount(sid);
		});
	}

}
