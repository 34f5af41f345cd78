/*
 * Popup offering to end net fishing for a price: Init fills localized text from the model's net
 * payment and the requested price, and a confirm click hands off to NetBuffSystem.endNet.
 */
using g = _;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;


public class EndNetFishingMessageWindow : WindowComponent {

	NetBuffSystem netBuffSystem;

    public Image icon;

	public void Init (RequestEndNetFishingPriceDTO msg) {

		netBuffSystem = this.GetSystem<NetBuffSystem>();

		NetPaymentDTO netPayment = g.Model.NetPayment;
		// Without payment data the window closes itself at once, leaving its text unfilled.
		if (Util.IsNull(netPayment, "Net Payment is null!")) {
			g.WindowsManager.CloseWindow(this, false);
			return;
		}
		int gold = netPayment.gold;
		int hours = netPayment.hours;
		if (Util.IsNull(gold, "NetPayment.Gold is null!") || Util.IsNull(hours, "NetPayment.hours is null!")) {
			g.WindowsManager.CloseWindow(this, false);
			return;
		}

        GetElementByName<Text>("textTitle").text = GetLockit("netPaymentPopupTitle");
        // The template's br tags become line breaks and each placeholder is substituted, with gold
        // in shortened form.
        GetElementByName<Text>("textMessage").text = GetLockit("netPaymentPopupMsg").Replace("<br>", "\n").Replace("{gold}", gold.Shorten()).Replace("{hour}", hours.ToString()).Replace("{price}", msg.price.ToString());
		GetElementByName<Text> ("textConfirm").text = GetLockit ("netPaymentPopupButtonLabel").Replace ("{price}", msg.price.ToString ());
        // The static flag picks the gem or the gold currency sprite for the icon.
        var gemmyNetPaymennt = BuffsDTO.netForGemes;
        icon.sprite = gemmyNetPaymennt ? g.GetSystem<GraphicsSystem>().GetCurrencySprite(Currency.EditorCurrency.Gems) 
            : g.GetSystem<GraphicsSystem>().GetCurrencySprite(Currency.EditorCurrency.Gold);
	}

	public void onClick () {
		netBuffSystem.endNet ();
	}	
}
