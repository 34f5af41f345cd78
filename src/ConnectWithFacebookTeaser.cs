/*
 * Fills the teaser with the connect reward amount and texts, and attaches a late-connect
 * controller to the view inside the injected connect button.
 */
using UnityEngine;

public class ConnectWithFacebookTeaser : WindowComponent {
    public void Init() {
        GetText("amountText").text = FacebookPlugin.FacebookPlatform.connectFbReward.ToString();
        GetText("connectText").text = GetLockit("loginWithFacebookLabel");
        GetText("descriptionText").text = GetLockit("facebookBonusesDescription");
        new ConnectWithFacebookController(GetElementByName<InjectPrefab>("connectButton").GetComponentFromInstance<ConnectWithFacebookView>(), GetLockit("loginWithFacebookLabel"), ConnectWithFacebookController.Action.LateConnectFb);
    }
}
